/*
 * Subclass that overrides nothing, so every hook keeps the base behavior.
 */
using UnityEngine;

public class CustomDataSerializableObstacleGroupBehavior : CustomDataSerializableBehavior {
}
