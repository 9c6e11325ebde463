using UnityEngine;

public static partial class MathUtils
{
    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
    {
        return a + (b - a) * t;
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }

    public static Color32 Lerp(Color32 a, Color32 b, float t)
    {
        return new Color32((byte)Lerp(a.r, b.r, t), (byte)Lerp(a.g, b.g, t), (byte)Lerp(a.b, b.b, t), (byte)Lerp(a.a, b.a, t));
    }

    /// <summary>
    /// Point at t on the cubic Bezier curve p0..p3, by De Casteljau's repeated interpolation.
    /// </summary>
    public static Vector3 BezierDeCasteljau(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 a = Lerp(p0, p1, t);
        Vector3 b = Lerp(p1, p2, t);
        Vector3 c = Lerp(p2, p3, t);
        Vector3 d = Lerp(a, b, t);
        Vector3 e = Lerp(b, c, t);
        return Lerp(d, e, t);
    }

    /// <summary>
    /// Where the point projects onto the line through a and b, on the ground plane (y left out):
    /// 0 at a, 1 at b, outside 0..1 beyond them.
    /// </summary>
    public static float ProjectPointToLineSegmentIgnoringYAndReturnT(Vector3 a, Vector3 b, Vector3 point)
    {
        Vector2 ab = new Vector2(b.x - a.x, b.z - a.z);
        Vector2 ap = new Vector2(point.x - a.x, point.z - a.z);
        float lengthSquared = ab.sqrMagnitude;
        if (lengthSquared == 0) return 0;
        return Vector2.Dot(ap, ab) / lengthSquared;
    }
}
