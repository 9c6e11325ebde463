/*
 * Samples a three-point quadratic Bézier into 11 evenly spaced points for path tweens. For editor
 * gizmos only, it draws any point list as a Catmull-Rom spline that passes through every point.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贝塞尔曲线
/// </summary>
public static class MyBezier
{
    public static Vector3[] GetBezier(Vector3[] controlPoints)
    {
        int numPoints = 50;
        Vector3[] realPoints = new Vector3[11];
        int index = 0;
        // Of the 51 steps, only multiples of 5 are kept, giving t = 0, 0.1, ..., 1.0 for exactly
        // 11 slots. controlPoints needs at least three entries.
        for (int i = 0; i <= numPoints; i++)
        {
            if (i % 5 == 0)
            {
                float t = (float)i / numPoints;
                realPoints[index] = CalculateCubicBezierPoint(t, controlPoints[0], controlPoints[1], controlPoints[2]);
                index++;
            }
        }
        return realPoints;
    }

    static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Evaluates (1-t)²·p0 + 2(1-t)t·p1 + t²·p2, a quadratic form, so p1 pulls the curve toward
        // it but is not passed through.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uut2 = 2 * u * t;
        Vector3 p = uu * p0;
        p += uut2 * p1; 
        p += tt * p2;
        return p;
    }


    //--------下面只是为了画出来看效果

    public static void SetDrawGizmosCurved(Vector3[] waypoints)
    {
        // Pads the list with one point on each side so the end segments have neighbours: the front
        // copies waypoints[1] and the back repeats the last point. For example, 11 waypoints give
        // 13 entries and 130 drawn segments.
        Vector3[] gizmoPoints = new Vector3[waypoints.Length + 2];
        waypoints.CopyTo(gizmoPoints, 1);
        gizmoPoints[0] = waypoints[1];
        gizmoPoints[gizmoPoints.Length - 1] = gizmoPoints[gizmoPoints.Length - 2];

        Vector3[] pointList;
        Vector3 newPos;
        int smooth = gizmoPoints.Length * 10;
        float resolution = smooth;
        pointList = new Vector3[(int)resolution + 1];
        for (int i = 0; i <= resolution; i++)
        {
            float t = i / resolution;
            newPos = GetPointOnCurve(gizmoPoints, t);
            pointList[i] = newPos;
        }
        Vector3 prevPos = pointList[0];
        for (int i = 1; i < pointList.Length; i++)
        {
            newPos = pointList[i];
            Gizmos.DrawLine(newPos, prevPos);
            prevPos = newPos;
        }
    }

    static Vector3 GetPointOnCurve(Vector3[] gizmoPoints, float t)
    {
        int numSections = gizmoPoints.Length - 3;
        int tSec = (int)Mathf.Floor(t * numSections);
        // Clamping to the last section lets t = 1 use section numSections-1 with u = 1 instead of
        // reading past the array. At u = 0 the formula returns b, and at u = 1 it returns c.
        int currPt = numSections - 1;
        if (currPt > tSec)
        {
            currPt = tSec;
        }
        float u = t * numSections - currPt;
        Vector3 a = gizmoPoints[currPt];
        Vector3 b = gizmoPoints[currPt + 1];
        Vector3 c = gizmoPoints[currPt + 2];
        Vector3 d = gizmoPoints[currPt + 3];

        return .5f * (
            (-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b
        );
    }   
}
