/*
 * Stores an enemy container's local transform, its ID and type, and its distance, duration and
 * speed values. It exchanges them with a DataSerializer through string keys that equal the field
 * names.
 */
using UnityEngine;

public class EnemyContainerData : IDataSerializable
{
	[DataSerializable]
	public Vector3 localPosition;

	[DataSerializable]
	public Quaternion localRotation;

	[DataSerializable]
	public Vector3 localScale;

	[DataSerializable]
	public int containerID;

	[DataSerializable]
	public float activeDistance;

	[DataSerializable]
	public float fixedDistance;

	[DataSerializable]
	public float keepDuration;

	[DataSerializable]
	public float keepDistance;

	[DataSerializable]
	public float keepSpeed;

	[DataSerializable]
	public int containerType;

	/// <summary>
	/// Each field is passed by ref, so the serializer can assign it as well as read it.
	/// fixedDistance is declared before the keep values but is written after keepSpeed.
	/// </summary>
	public void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("localPosition", ref localPosition);
		dataSerializer.Serialize("localRotation", ref localRotation);
		dataSerializer.Serialize("localScale", ref localScale);
		dataSerializer.Serialize("containerID", ref containerID);
		dataSerializer.Serialize("activeDistance", ref activeDistance);
		dataSerializer.Serialize("keepDuration", ref keepDuration);
		dataSerializer.Serialize("keepDistance", ref keepDistance);
		dataSerializer.Serialize("keepSpeed", ref keepSpeed);
		dataSerializer.Serialize("fixedDistance", ref fixedDistance);
		dataSerializer.Serialize("containerType", ref containerType);
	}
}
