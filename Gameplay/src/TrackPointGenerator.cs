/// <summary>
/// Turns a chunk's interpolated waypoints into the cross-sections its meshes are built from.
/// </summary>
public class TrackPointGenerator
{
    public TrackPointGeneratorType type;

    public TrackPointGenerator(TrackPointGeneratorType type)
    {
        this.type = type;
    }

    public virtual TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints)
    {
        return new TrackPoint[0];
    }
}
