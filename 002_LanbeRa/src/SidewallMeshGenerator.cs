using UnityEngine;

/// <summary>
/// Builds a chunk's side walls, outside the road shoulders (Offset gives the outer shoulder edge on
/// each side, as across and up distances from the road edge). Same start and end hooks as
/// TrackMeshGenerator; the base builds nothing.
/// </summary>
public class SidewallMeshGenerator
{
    public SidewallMeshGeneratorType type = SidewallMeshGeneratorType.None;
    protected Vector2 leftOffset;
    protected Vector2 rightOffset;

    public SidewallMeshGenerator(SidewallMeshGeneratorType type)
    {
        this.type = type;
    }

    public void Offset(Vector2 left, Vector2 right)
    {
        leftOffset = left;
        rightOffset = right;
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
        SidewallMeshGenerator lastGenerator = lastChunk != null ? lastChunk.sidewallMeshGenerator : null;
        if (lastGenerator != this)
        {
            if (lastGenerator != null)
                lastGenerator.OnEndGeneratorType(this, builder, trackPoints, trackMaterial, chunk);
            OnStartGeneratorType(lastGenerator, builder, trackPoints, trackMaterial, chunk);
        }
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(SidewallMeshGenerator lastGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void OnEndGeneratorType(SidewallMeshGenerator newGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }
}
