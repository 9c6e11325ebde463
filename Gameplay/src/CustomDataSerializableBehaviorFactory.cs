/// <summary>
/// Picks the level editor hook for a kind of record; records without one get null.
/// </summary>
public static class CustomDataSerializableBehaviorFactory
{
    public static CustomDataSerializableBehavior GetCustomBehavior(IDataSerializable data)
    {
        if (data is TrackChunk) return new CustomDataSerializableTrackChunkBehavior();
        if (data is TrackWaypoint) return new CustomDataSerializableWaypointBehavior();
        if (data is TrackChunkStartPosition) return new CustomDataSerializableTrackChunkStartPositionBehavior();
        if (data is ObstacleGroupData) return new CustomDataSerializableObstacleGroupBehavior();
        return null;
    }
}
