/// <summary>
/// Builds a chunk's road surface. When the generator changes from the previous chunk's, the old one's
/// end hook runs before the new one's start hook, then this chunk's mesh is built.
/// </summary>
public class TrackMeshGenerator
{
    public TrackMeshGeneratorType type = TrackMeshGeneratorType.None;
    public bool hasFloor = true;

    public TrackMeshGenerator(TrackMeshGeneratorType type)
    {
        this.type = type;
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
        TrackMeshGenerator lastGenerator = lastChunk != null ? lastChunk.trackMeshGenerator : null;
        if (lastGenerator != this)
        {
            if (lastGenerator != null)
                lastGenerator.OnEndGeneratorType(this, builder, trackPoints, trackMaterial, chunk);
            OnStartGeneratorType(lastGenerator, builder, trackPoints, trackMaterial, chunk);
        }
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void OnEndGeneratorType(TrackMeshGenerator newTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }
}
