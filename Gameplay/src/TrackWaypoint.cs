using UnityEngine;

/// <summary>
/// One point of a track chunk, in the chunk's space. A value type: copies are independent, so write
/// through the array element. The road's cross-section runs from positionLeft over the two segment
/// points to positionRight; leftSegment and rightSegment give each segment point as (inward distance
/// from its edge, height above it).
/// </summary>
public struct TrackWaypoint : IDataSerializable
{
    [DataSerializable]
    public Vector3 position;
    [DataSerializable]
    public Quaternion rotation;
    [DataSerializable]
    public float halfWidth;
    [DataSerializable]
    public float height;
    [DataSerializable]
    public Vector2 leftSegment;
    [DataSerializable]
    public Vector2 rightSegment;
    [DataSerializable]
    public Color32 trackColor;
    [DataSerializable]
    public Color32 sidewallColor;
    [DataSerializable]
    public bool dontTrackCamera;

    // Filled by the interpolators.
    public float trackDistanceAbsolute;
    public float trackDistanceNormalized;
    public int interpolatedStartAt;

    public Vector3 forward { get { return rotation * Vector3.forward; } }

    /// <summary>
    /// Points across the road, from the left edge to the right edge.
    /// </summary>
    public Vector3 tangent { get { return rotation * Vector3.right; } }

    public Vector3 normal { get { return rotation * Vector3.up; } }

    public Vector3 positionMiddle { get { return position; } }

    public Vector3 positionLeft { get { return position - tangent * halfWidth; } }

    public Vector3 positionRight { get { return position + tangent * halfWidth; } }

    public Vector3 positionSegmentLeft { get { return positionLeft + tangent * leftSegment.x + normal * leftSegment.y; } }

    public Vector3 positionSegmentRight { get { return positionRight - tangent * rightSegment.x + normal * rightSegment.y; } }

    /// <summary>
    /// Moves this waypoint from its chunk's space into the space the chunk stands in.
    /// </summary>
    public void Transform(Vector3 chunkPosition, Quaternion chunkRotation)
    {
        position = chunkPosition + chunkRotation * position;
        rotation = chunkRotation * rotation;
    }

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("rotation", ref rotation);
        dataSerializer.Serialize("halfWidth", ref halfWidth);
        dataSerializer.Serialize("height", ref height);
        dataSerializer.Serialize("leftSegment", ref leftSegment);
        dataSerializer.Serialize("rightSegment", ref rightSegment);
        dataSerializer.Serialize("trackColor", ref trackColor);
        dataSerializer.Serialize("sidewallColor", ref sidewallColor);
        dataSerializer.Serialize("dontTrackCamera", ref dontTrackCamera);
    }
}
