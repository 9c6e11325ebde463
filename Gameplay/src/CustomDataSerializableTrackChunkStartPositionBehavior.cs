/*
 * Draws a blue sphere of radius 1.5 at the object's origin in its local space, the same whether or
 * not it is selected, and reports that it uses the transform position.
 */
using UnityEngine;

public class CustomDataSerializableTrackChunkStartPositionBehavior : CustomDataSerializableBehavior
{
    public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(Vector3.zero, 1.5f);
    }

    public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        OnDrawGizmos(dataBehavior, data);
    }


    public override bool UseTransformPosition()
	{
		return true;
	}
}
