/*
 * Uses the default serializable factory for DeadTriggerData, adding no behaviour.
 */
using UnityEngine;
public class DeadTriggerFactory : DefaultDataSerializableFactory<DeadTriggerData>
{
}
