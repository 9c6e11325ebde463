using UnityEngine;

/// <summary>
/// Marked start point of a chunk, in the chunk's space.
/// </summary>
public class TrackChunkStartPosition : IDataSerializable
{
    [DataSerializable]
    public Vector3 position;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
    }
}
