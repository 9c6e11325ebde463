/*
 * Uses the default serializable factory for LightmapBakingArrayData, adding no behaviour.
 */
using UnityEngine;

public class LightmapBakingArrayFactory : DefaultDataSerializableFactory<LightmapBakingArrayData>
{
} 
