/// <summary>
/// Builds one road shoulder strip of a chunk, with the same start and end hooks as TrackMeshGenerator.
/// </summary>
public class RoadShoulderMeshGenerator
{
    public RoadShoulderMeshGeneratorType type = RoadShoulderMeshGeneratorType.None;

    public RoadShoulderMeshGenerator(RoadShoulderMeshGeneratorType type)
    {
        this.type = type;
    }

    public void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk, TrackChunk lastChunk)
    {
        RoadShoulderMeshGenerator lastGenerator = lastChunk != null ? lastChunk.roadShoulderMeshGenerator : null;
        if (lastGenerator != this)
        {
            if (lastGenerator != null)
                lastGenerator.OnEndGeneratorType(this, builder, trackPoints, trackMaterial, chunk);
            OnStartGeneratorType(lastGenerator, builder, trackPoints, trackMaterial, chunk);
        }
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(RoadShoulderMeshGenerator lastGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void OnEndGeneratorType(RoadShoulderMeshGenerator newGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }
}
