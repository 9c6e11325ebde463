using UnityEngine;

/// <summary>
/// One cross-section of the road that the mesh generators build from: the middle, both edges, both
/// segment points, the road's up (normal) and across (tangent) directions, its colour and width.
/// </summary>
public struct TrackPoint
{
    public Vector3 position;
    public Vector3 left;
    public Vector3 right;
    public Vector3 leftSegment;
    public Vector3 rightSegment;
    public Vector3 normal;
    public Vector3 tangent;
    public Color32 trackColor;
    public float width;
}
