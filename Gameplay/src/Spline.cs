using UnityEngine;

/// <summary>
/// A ground's guide line: the middle of its road, as world points, measured by distance along it.
/// </summary>
public class Spline : MonoBehaviour
{
    public Vector3[] points = new Vector3[0];
    public float lengthTotal;
    private float[] distances;

    /// <summary>
    /// Measures the line again from its points.
    /// </summary>
    public void Init()
    {
        distances = new float[points.Length];
        lengthTotal = 0;
        for (int i = 1; i < points.Length; i++)
        {
            lengthTotal += Vector3.Distance(points[i - 1], points[i]);
            distances[i] = lengthTotal;
        }
    }

    /// <summary>
    /// Index of the point that starts the piece of line holding the distance (clamped to the line).
    /// </summary>
    private int GetIndexAtDistance(float distance)
    {
        if (distances == null || distances.Length != points.Length)
            Init();
        int i = 0;
        while (i < points.Length - 2 && distances[i + 1] < distance)
            i++;
        return i;
    }

    public SplineTrackInfo GetPointAtDistance(float distance)
    {
        SplineTrackInfo info = new SplineTrackInfo();
        if (points.Length == 0)
            return info;
        distance = Mathf.Clamp(distance, 0, lengthTotal);
        int i = GetIndexAtDistance(distance);
        info.wayPointIndex = i;
        info.deltaDistance = distance - distances[i];
        if (i + 1 < points.Length)
        {
            float pieceLength = distances[i + 1] - distances[i];
            info.position = pieceLength > 0 ? Vector3.Lerp(points[i], points[i + 1], info.deltaDistance / pieceLength) : points[i];
        }
        else
        {
            info.position = points[i];
        }
        return info;
    }

    /// <summary>
    /// Heading of the line at the distance.
    /// </summary>
    public Quaternion GetQuaternionAtDistance(float distance)
    {
        if (points.Length < 2)
            return transform.rotation;
        int i = GetIndexAtDistance(Mathf.Clamp(distance, 0, lengthTotal));
        Vector3 direction = points[i + 1] - points[i];
        return direction.sqrMagnitude > 0 ? Quaternion.LookRotation(direction, Vector3.up) : transform.rotation;
    }
}
