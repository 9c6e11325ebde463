/// <summary>
/// One cross-section per waypoint, taken straight from the waypoint's edges and segment points.
/// </summary>
public class TrackPointGeneratorDefault : TrackPointGenerator
{
    public TrackPointGeneratorDefault() : base(TrackPointGeneratorType.Default)
    {
    }

    /// <summary>
    /// Passes the work to the static version, which other code can call without an instance.
    /// </summary>
    public override TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints)
    {
        return GeneratePointsDefault(waypoints);
    }

    public static TrackPoint[] GeneratePointsDefault(TrackWaypoint[] waypoints)
    {
        // One point per waypoint, in the same order; an empty array gives an empty result.
        TrackPoint[] points = new TrackPoint[waypoints.Length];
        for (int i = 0; i < waypoints.Length; i++)
        {
            TrackWaypoint w = waypoints[i];
            // Edges and segment points come from the waypoint's rotation-based properties, so the
            // points are in whatever space the waypoints are in.
            points[i].position = w.positionMiddle;
            points[i].left = w.positionLeft;
            points[i].right = w.positionRight;
            points[i].leftSegment = w.positionSegmentLeft;
            points[i].rightSegment = w.positionSegmentRight;
            points[i].normal = w.normal;
            points[i].tangent = w.tangent;
            points[i].trackColor = w.trackColor;
            // TrackPoint stores the full width, so a halfWidth of 1.5 gives a width of 3.
            points[i].width = w.halfWidth * 2f;
        }
        return points;
    }
}
