using System.Linq;
using UnityEngine;

/// <summary>
/// Holds a point on a track path and the waypoint it is measured from.
/// </summary>
public class SplineTrackInfo {
    public Vector3 position;
    public int wayPointIndex;
    /// <summary>
    /// Distance from wayPointIndex 
    /// </summary>
    public float deltaDistance;
}
