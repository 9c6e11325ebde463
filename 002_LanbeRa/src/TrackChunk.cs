using UnityEngine;
using VacuumShaders.CurvedWorld;


/// <summary>
/// Empty subclasses give attributes a concrete factory type to name.
/// </summary>
public class TrackChunkFactory : DefaultDataSerializableFactory<TrackChunk>
{
}

public class TrackChunkStartPositionFactory : DefaultDataSerializableFactory<TrackChunkStartPosition>
{
}

public class TrackWaypointFactory : DefaultDataSerializableFactory<TrackWaypoint>
{
}
