/*
 * Uses the default serializable factory for LightmapBakingData, adding no behaviour.
 */
using UnityEngine;

public class LightmapBakingFactory : DefaultDataSerializableFactory<LightmapBakingData>
{
}
