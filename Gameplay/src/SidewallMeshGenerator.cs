using UnityEngine;

/// <summary>
/// A chunk's side walls, outside the road shoulders. No road sets one, so it builds nothing.
/// </summary>
public class SidewallMeshGenerator
{
    public SidewallMeshGeneratorType type;

    public void Offset(Vector2 left, Vector2 right)
    {
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
    }
}
