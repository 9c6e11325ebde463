/// <summary>
/// Where a point lies on a chunk: the road waypoint under it, in the space the chunk stands in.
/// </summary>
public struct TrackChunkHitInfo
{
    public TrackWaypoint waypoint;
}
