using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Editor hook for TrackWaypoint data: keeps waypoint transforms continuous across the chunks of a
/// SegmentSequence and draws a width gizmo.
/// </summary>
public class CustomDataSerializableWaypointBehavior : CustomDataSerializableBehavior
{
	public override IDataSerializable Update (DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
	{
		TrackWaypoint wp = (TrackWaypoint)data;

		DataSerializableBehavior chunkSeq = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
		DataSerializableBehavior chunk = dataBehavior.FindParentWithDataOfType(typeof(TrackChunk));

		if (chunk == null ||  chunkSeq == null)
			return data;
		
		DataSerializableArrayBehavior chunkArrayBehavior = chunk.GetArrayBehavior("waypoints");
		DataSerializableArrayBehavior chunkSeqArrayBehavior = chunkSeq.GetArrayBehavior("chunks");

		if (chunkArrayBehavior == null || chunkSeqArrayBehavior == null)
			return data;

		DataSerializableProxyBehavior[] chunksSortedProxies = chunkSeqArrayBehavior.GetSortedProxies();
		int chunkIndex = System.Array.IndexOf((DataSerializableBehavior[])chunksSortedProxies, chunk);

		DataSerializableProxyBehavior[] sortedProxies = chunkArrayBehavior.GetSortedProxies();
		int index = System.Array.IndexOf((DataSerializableBehavior[])sortedProxies, dataBehavior);

		if (chunkIndex < 0 || index < 0)
			return data; // not found

		// The first waypoint of every chunk sits at the chunk origin, so chunks join end to start.
		if (index == 0)
		{
			if (wp.position != Vector3.zero)
			{
				wp.position = Vector3.zero;
				dataBehavior.transform.localPosition = wp.position;
				dirty = true;
			}
		}

		// Only the very first waypoint of the whole sequence is forced to no rotation at all.
		if (index == 0 && chunkIndex == 0)
		{
			if (wp.rotation != Quaternion.identity)
			{
				wp.rotation = Quaternion.identity;
				dataBehavior.transform.localRotation = wp.rotation;
				dirty = true;
			}
		}

		// The last waypoint of the last chunk keeps only its yaw; pitch and roll are cleared.
		if (index == sortedProxies.Length - 1 && chunkIndex == chunksSortedProxies.Length - 1)
		{
			if (wp.rotation.eulerAngles.x != 0 || wp.rotation.eulerAngles.z != 0)
			{
				wp.rotation = Quaternion.Euler(0, wp.rotation.eulerAngles.y, 0);
				dataBehavior.transform.localRotation = wp.rotation;
				dirty = true;
			}
		}

		// The last waypoint of an inner chunk keeps yaw and roll but loses pitch, so the roll can
		// carry into the next chunk.
		if (index == sortedProxies.Length - 1 && chunkIndex < chunksSortedProxies.Length - 1)
		{
			if (wp.rotation.eulerAngles.x != 0)
			{
				wp.rotation = Quaternion.Euler(0, wp.rotation.eulerAngles.y, wp.rotation.eulerAngles.z);
				dataBehavior.transform.localRotation = wp.rotation;
				dirty = true;
			}
		}


		// The first waypoint of a later chunk copies the roll of the previous chunk's last
		// waypoint and clears yaw and pitch; this overrides the position-zero step above for
		// rotation.
		if (index == 0 && chunkIndex > 0)
		{
			DataSerializableBehavior prevChunkProxy = chunksSortedProxies[chunkIndex - 1];
			DataSerializableArrayBehavior prevChunkArrayBehavior = prevChunkProxy.GetArrayBehavior("waypoints");

			if (prevChunkArrayBehavior != null)
			{
				DataSerializableProxyBehavior[] prevChunkWaypointsSortedProxies = prevChunkArrayBehavior.GetSortedProxies();

				// A previous chunk with zero or one waypoint is skipped, so its single waypoint is
				// never used as a roll source.
				if (prevChunkWaypointsSortedProxies.Length > 1)
				{
					DataSerializableBehavior prevChunkWaypointProxy = prevChunkWaypointsSortedProxies[prevChunkWaypointsSortedProxies.Length - 1];
					Quaternion prevWaypointRotation = prevChunkWaypointProxy.transform.localRotation;

					if (wp.rotation.eulerAngles.y != 0 || wp.rotation.eulerAngles.x != 0 || wp.rotation.eulerAngles.z != prevWaypointRotation.eulerAngles.z)
					{
						wp.rotation = Quaternion.Euler(0, 0, prevWaypointRotation.eulerAngles.z);
						dataBehavior.transform.localRotation = wp.rotation;
						dirty = true;
					}
				}
			}
		}

		// Returning the same instance when nothing changed lets the caller see no new data.
		if (dirty)
			return wp;
		
		return data; // no changes
	}

	public override void OnDrawGizmos (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
		TrackWaypoint wp = (TrackWaypoint)data;
		Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
		Gizmos.color = Color.magenta;
		// Box width is twice halfWidth, e.g. halfWidth 4 gives an 8 unit wide box; the green box
		// marks local forward.
		Gizmos.DrawCube(Vector3.zero, new Vector3(wp.halfWidth * 2, 1, 1));
		Gizmos.color = Color.green;
		Gizmos.DrawCube(new Vector3(0,0,1), new Vector3(0.5f, 0.5f, 1));
	}

	public override void OnDrawGizmosSelected (DataSerializableBehavior dataBehavior, IDataSerializable data)
	{
		OnDrawGizmos(dataBehavior, data);
	}

	public override bool UseTransformPosition()
	{
		return true;
	}

	public override bool UseTransformRotation()
	{
		return true;
	}
}
