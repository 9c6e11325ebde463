/*
 * Base set of hooks that take a DataSerializableBehavior and its data; each one does nothing here,
 * so subclasses override only the hooks they need.
 */
using UnityEngine;

public class CustomDataSerializableBehavior
{
	public virtual void Init (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
	}

	/// <summary>
	/// Returns the data unchanged and leaves dirty alone; overrides may return other data or set
	/// dirty to true.
	/// </summary>
	public virtual IDataSerializable Update (DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
	{
		return data;
	}

	public virtual void OnGUI (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
	}

	public virtual void OnDrawGizmos (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
	}

	public virtual void OnDrawGizmosSelected (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
	}

	public virtual bool UseTransformRotation()
	{
		return false;
	}

	public virtual bool UseTransformPosition()
	{
		return false;
	}

	public virtual bool UseTransformScale()
	{
		return false;
	}
}
