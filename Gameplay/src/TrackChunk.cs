using UnityEngine;
using VacuumShaders.CurvedWorld;

/// <summary>
/// A piece of road: its waypoints (in its own space), how they are interpolated and which generators
/// build its meshes. position and rotation place it in its segment, after the chunk before it.
/// </summary>
public class TrackChunk : IDataSerializable
{
    [DataSerializable(factory = typeof(TrackWaypointFactory))]
    public TrackWaypoint[] waypoints = new TrackWaypoint[0];

    [DataSerializable(factory = typeof(TrackChunkStartPositionFactory))]
    public TrackChunkStartPosition startPosition = new TrackChunkStartPosition();

    [DataSerializable]
    public TrackMaterialType trackType;

    [DataSerializable]
    public WaypointInterpolatorType interpolatorType;

    public TrackMeshGenerator trackMeshGenerator = new TrackMeshGeneratorDefault();
    public RoadShoulderMeshGenerator roadShoulderMeshGenerator;
    public SidewallMeshGenerator sidewallMeshGenerator;
    public ExtraSidewallMeshGenerator extraSidewallMeshGenerator;
    public WaypointModifier waypointModifier;

    // Set when the chunk is laid out.
    public TrackWaypoint[] interpolatedWaypoints = new TrackWaypoint[0];
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Segment segment;
    public TrackChunkDebugInfo debugInfo;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<TrackWaypoint>("waypoints", ref waypoints, DefaultDataSerializableFactory<TrackWaypoint>.Instance);
        dataSerializer.Serialize<TrackChunkStartPosition>("startPosition", ref startPosition, DefaultDataSerializableFactory<TrackChunkStartPosition>.Instance);
        dataSerializer.Serialize<TrackMaterialType>("trackType", ref trackType);
        dataSerializer.Serialize<WaypointInterpolatorType>("interpolatorType", ref interpolatorType);
        dataSerializer.Serialize<WaypointModifier>("waypointModifier", ref waypointModifier, WaypointModifierFactory.Instance);

        // The generators are stored by their type and made again from it on loading.
        TrackMeshGeneratorType trackMeshType = trackMeshGenerator != null ? trackMeshGenerator.type : TrackMeshGeneratorType.None;
        dataSerializer.Serialize<TrackMeshGeneratorType>("trackMeshGenerator", ref trackMeshType);
        if (trackMeshType != (trackMeshGenerator != null ? trackMeshGenerator.type : TrackMeshGeneratorType.None))
            trackMeshGenerator = NewTrackMeshGenerator(trackMeshType);

        RoadShoulderMeshGeneratorType shoulderType = roadShoulderMeshGenerator != null ? roadShoulderMeshGenerator.type : RoadShoulderMeshGeneratorType.None;
        dataSerializer.Serialize<RoadShoulderMeshGeneratorType>("roadShoulderMeshGenerator", ref shoulderType);
        if (shoulderType != (roadShoulderMeshGenerator != null ? roadShoulderMeshGenerator.type : RoadShoulderMeshGeneratorType.None))
            roadShoulderMeshGenerator = shoulderType == RoadShoulderMeshGeneratorType.Default ? new RoadShoulderMeshGeneratorDefult() : null;

        ExtraSidewallMeshGeneratorType extraType = extraSidewallMeshGenerator != null ? extraSidewallMeshGenerator.type : ExtraSidewallMeshGeneratorType.None;
        dataSerializer.Serialize<ExtraSidewallMeshGeneratorType>("extraSidewallMeshGenerator", ref extraType);
        if (extraType != (extraSidewallMeshGenerator != null ? extraSidewallMeshGenerator.type : ExtraSidewallMeshGeneratorType.None))
            extraSidewallMeshGenerator = extraType != ExtraSidewallMeshGeneratorType.None ? new ExtraSidewallMeshGenerator(extraType) : null;
    }

    private static TrackMeshGenerator NewTrackMeshGenerator(TrackMeshGeneratorType type)
    {
        switch (type)
        {
            case TrackMeshGeneratorType.Default: return new TrackMeshGeneratorDefault();
            case TrackMeshGeneratorType.Empty: return new TrackMeshGeneratorEmpty();
            case TrackMeshGeneratorType.Water: return new TrackMeshGeneratorWater();
        }
        return null;
    }

    public bool CanBeInitialized()
    {
        return waypoints != null && waypoints.Length >= 2;
    }

    /// <summary>
    /// Interpolates the waypoints, one point every resolution units, and measures the chunk.
    /// </summary>
    public void Init(int resolution)
    {
        interpolatedWaypoints = WaypointInterpolatorFactory.GetInterpolator(interpolatorType).Generate(waypoints, resolution);
    }

    /// <summary>
    /// The first chunk stands at the given place; each later one at the end of the chunk before it,
    /// facing that end's heading (its roll stays in the waypoints).
    /// </summary>
    public void InitPosition(TrackChunk previousChunk, Vector3 startPosition, Quaternion startRotation)
    {
        if (previousChunk == null)
        {
            position = startPosition;
            rotation = startRotation;
            return;
        }
        TrackWaypoint last = previousChunk.LastWaypoint();
        last.Transform(previousChunk.position, previousChunk.rotation);
        position = last.position;
        rotation = Quaternion.LookRotation(last.forward, Vector3.up);
    }

    public TrackWaypoint LastWaypoint()
    {
        return waypoints[waypoints.Length - 1];
    }

    /// <summary>
    /// Road length of the chunk, known once Init has run.
    /// </summary>
    public float Length()
    {
        return LastWaypoint().trackDistanceAbsolute;
    }

    /// <summary>
    /// A copy of the chunk's settings, with its own waypoint array; the generators are shared.
    /// </summary>
    public TrackChunk CloneConfiguration()
    {
        TrackChunk chunk = new TrackChunk();
        chunk.waypoints = (TrackWaypoint[])waypoints.Clone();
        chunk.startPosition = new TrackChunkStartPosition();
        chunk.startPosition.position = startPosition != null ? startPosition.position : Vector3.zero;
        chunk.trackType = trackType;
        chunk.interpolatorType = interpolatorType;
        chunk.trackMeshGenerator = trackMeshGenerator;
        chunk.roadShoulderMeshGenerator = roadShoulderMeshGenerator;
        chunk.extraSidewallMeshGenerator = extraSidewallMeshGenerator;
        chunk.waypointModifier = waypointModifier;
        chunk.debugInfo = debugInfo;
        return chunk;
    }

    /// <summary>
    /// Mirrors the chunk left to right.
    /// </summary>
    public void Flip()
    {
        for (int i = 0; i < waypoints.Length; i++)
        {
            TrackWaypoint w = waypoints[i];
            w.position.x = -w.position.x;
            w.rotation = new Quaternion(w.rotation.x, -w.rotation.y, -w.rotation.z, w.rotation.w);
            Vector2 leftSegment = w.leftSegment;
            w.leftSegment = w.rightSegment;
            w.rightSegment = leftSegment;
            waypoints[i] = w;
        }
        startPosition.position.x = -startPosition.position.x;
    }

    /// <summary>
    /// A straight chunk of the given length, looking like the end of chunkCopyLookFrom when given.
    /// </summary>
    public static TrackChunk GetStraightChunk(float len, TrackChunk chunkCopyLookFrom)
    {
        TrackChunk chunk = chunkCopyLookFrom != null ? chunkCopyLookFrom.CloneConfiguration() : new TrackChunk();
        TrackWaypoint look = new TrackWaypoint();
        look.halfWidth = 5f;
        look.trackColor = new Color32(255, 255, 255, 255);
        look.sidewallColor = look.trackColor;
        if (chunkCopyLookFrom != null && chunkCopyLookFrom.waypoints.Length > 0)
            look = chunkCopyLookFrom.LastWaypoint();

        TrackWaypoint start = look;
        start.position = Vector3.zero;
        start.rotation = Quaternion.identity;
        TrackWaypoint end = start;
        end.position = new Vector3(0, 0, len);
        chunk.waypoints = new TrackWaypoint[] { start, end };
        chunk.startPosition = new TrackChunkStartPosition();
        chunk.waypointModifier = null;
        return chunk;
    }

    /// <summary>
    /// Whether a point (in the space the chunk stands in) lies on the road of this chunk; hitInfo
    /// gets the road waypoint under it. Needs Init.
    /// </summary>
    public bool IsPointInside(Vector3 point, out TrackChunkHitInfo hitInfo)
    {
        hitInfo = new TrackChunkHitInfo();
        if (interpolatedWaypoints.Length < 2)
            return false;
        Vector3 local = Quaternion.Inverse(rotation) * (point - position);
        float t;
        TrackWaypoint waypoint = WaypointInterpolator.Interpolate(interpolatedWaypoints, local, out t, 0);
        float across = Vector3.Dot(local - waypoint.position, waypoint.tangent);
        waypoint.Transform(position, rotation);
        hitInfo.waypoint = waypoint;
        return t >= 0 && t <= 1 && Mathf.Abs(across) <= waypoint.halfWidth;
    }

    /// <summary>
    /// Whether the road of this chunk (its edges, in the space the chunk stands in) meets the bounds.
    /// Needs Init.
    /// </summary>
    public bool IntersectsBounds(Bounds bounds)
    {
        if (interpolatedWaypoints.Length == 0)
            return false;
        Bounds road = new Bounds(position + rotation * interpolatedWaypoints[0].position, Vector3.zero);
        for (int i = 0; i < interpolatedWaypoints.Length; i++)
        {
            road.Encapsulate(position + rotation * interpolatedWaypoints[i].positionLeft);
            road.Encapsulate(position + rotation * interpolatedWaypoints[i].positionRight);
        }
        return road.Intersects(bounds);
    }
}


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
