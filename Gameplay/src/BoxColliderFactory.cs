/*
 * Uses the default serializable factory for BoxColliderData, adding no behaviour.
 */
using UnityEngine;

public class BoxColliderFactory : DefaultDataSerializableFactory<BoxColliderData>
{
}
