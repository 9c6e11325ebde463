/*
 * Keeps a chunk object's local transform in step with the matching track chunk of its parent
 * SegmentSequence. Init copies position and rotation once, and Update copies them again, setting
 * dirty only when a value differs. Both find the chunk through the same lookup. The lookup returns
 * null at any missing link, and then the transform is left untouched.
 */
using UnityEngine;

public class CustomDataSerializableTrackChunkBehavior : CustomDataSerializableBehavior
{
    public override void Init(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        TrackChunk trackChunk = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
        if (trackChunk != null)
        {
            dataBehavior.transform.localPosition = trackChunk.position;
            dataBehavior.transform.localRotation = trackChunk.rotation;
        }
    }

    public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
    {
        TrackChunk trackChunk = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
        if (trackChunk != null)
        {
            if (dataBehavior.transform.localPosition != trackChunk.position)
            {
                dataBehavior.transform.localPosition = trackChunk.position;
                dirty = true;
            }
            if (dataBehavior.transform.localRotation != trackChunk.rotation)
            {
                dataBehavior.transform.localRotation = trackChunk.rotation;
                dirty = true;
            }
        }
        return data;
    }

    private TrackChunk FindFirstTrackChunkInstanceInGenerator(DataSerializableBehavior dataBehavior)
    {
        // The lookup needs a parent holding SegmentSequence data and a waypoints array on this
        // object; if either is missing it gives null.
        DataSerializableBehavior parent = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
        DataSerializableArrayBehavior waypointBehavior = dataBehavior.GetArrayBehavior("waypoints");
        if (parent == null || waypointBehavior == null)
            return null;

        SegmentSequence sequence = (SegmentSequence)parent.GetDataSerializable();
        DataSerializableArrayBehavior chunkBehavior = parent.GetArrayBehavior("chunks");
        if (sequence == null || sequence.chunks == null ||  chunkBehavior == null)
            return null;

        DataSerializableProxyBehavior[] sortedChunks = chunkBehavior.GetSortedProxies();
        // This object's index among the sorted chunk proxies picks the matching entry in
        // sequence.chunks. For example, index 2 reads chunks[2], while -1 (not found) or an index
        // past the end of the array gives null.
        int chunkIdx = System.Array.IndexOf<DataSerializableBehavior>(sortedChunks, dataBehavior);
        if (chunkIdx < 0 || chunkIdx >= sequence.chunks.Length) 
            return null;
        int trackNumber = sequence.GetFirstTrackChunkNumber(sequence.chunks[chunkIdx]);
        if (trackNumber < 0) 
            return null;

        return sequence.GetTrackChunkByNumber(trackNumber, false);
    }

    /// <summary>
    /// Position and rotation are both driven from the track chunk, so both flags report true.
    /// </summary>
    public override bool UseTransformPosition()
    {
        return true;
    }
    public override bool UseTransformRotation()
    {
        return true;
    }

}
