/// <summary>
/// Builds one road shoulder strip of a chunk.
/// </summary>
public class RoadShoulderMeshGenerator
{
    public RoadShoulderMeshGeneratorType type = RoadShoulderMeshGeneratorType.None;

    public RoadShoulderMeshGenerator(RoadShoulderMeshGeneratorType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Public entry point. lastChunk is not passed on, so a subclass overrides the protected
    /// overload and builds from this chunk alone.
    /// </summary>
    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    /// <summary>
    /// Override point; the base version adds nothing to the builder.
    /// </summary>
    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }
}
