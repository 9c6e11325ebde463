/*
 * Uses the default serializable factory for RoadBakingData, adding no behaviour.
 */
using UnityEngine;

public class RoadBakingFactory : DefaultDataSerializableFactory<RoadBakingData>
{
}
