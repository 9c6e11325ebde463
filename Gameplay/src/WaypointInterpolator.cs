/*
 * Base for turning sparse track waypoints into dense ones and for sampling a waypoint array.
 * Subclasses override Generate and call NormalizeTrackDistance after filling in absolute
 * distances. The static methods then look up a point, either by projecting a position onto the
 * segments or by normalized track distance, and blend the waypoint fields between the two
 * neighbours.
 */
using UnityEngine;

public class WaypointInterpolator 
{
	public WaypointInterpolatorType type;

	public WaypointInterpolator(WaypointInterpolatorType type)
	{
		this.type = type;
	}

	/// <summary>
	/// The base returns null; WaypointInterpolatorCubicHermitSpline,
	/// WaypointInterpolatorDeCasteljau and WaypointInterpolatorLineal override it.
	/// </summary>
	public virtual TrackWaypoint[] Generate( TrackWaypoint[] waypoints , int resolution )
	{
		return null;
	}

	/// <summary>
	/// Divides every absolute distance by the total so values run from 0 to 1; a total of 50 and an
	/// absolute distance of 20 give 0.4. It then pins the first and last entries of both arrays
	/// exactly to 0 and to the total. Nothing changes when the total is not positive or either
	/// array has fewer than two entries.
	/// </summary>
	protected static void NormalizeTrackDistance( float distanceAbsolute , TrackWaypoint[] waypoints , TrackWaypoint[] interpolatedWaypoints )
	{
		if( distanceAbsolute > 0 && interpolatedWaypoints.Length > 1 && waypoints.Length > 1 )
		{
			float distanceAbsoluteReciprocal = 1f / distanceAbsolute;
			for( int i = interpolatedWaypoints.Length-1 ; i >= 0 ; i-- )
				interpolatedWaypoints[i].trackDistanceNormalized = interpolatedWaypoints[i].trackDistanceAbsolute * distanceAbsoluteReciprocal;

			for( int i = waypoints.Length-1 ; i >= 0 ; i-- )
				waypoints[i].trackDistanceNormalized = waypoints[i].trackDistanceAbsolute * distanceAbsoluteReciprocal;

			interpolatedWaypoints[0].trackDistanceNormalized = 0;
			interpolatedWaypoints[0].trackDistanceAbsolute = 0;
			interpolatedWaypoints[interpolatedWaypoints.Length-1].trackDistanceNormalized = 1;
			interpolatedWaypoints[interpolatedWaypoints.Length-1].trackDistanceAbsolute = distanceAbsolute;

			waypoints[0].trackDistanceNormalized = 0;
			waypoints[0].trackDistanceAbsolute = 0;
			waypoints[waypoints.Length-1].trackDistanceNormalized = 1;
			waypoints[waypoints.Length-1].trackDistanceAbsolute = distanceAbsolute;
		}
	}

    #region 瞬移摄像机的时候用到的 以下4个方法列出来的是 面前点位置 左右边缘的点位置 高度方向的左右点位置 赛道距离

    //插值位置坐标（给一个赛道坐标 获取赛道插值坐标）
    public static TrackWaypoint Interpolate(TrackWaypoint[] waypoints, Vector3 pos)
    {
        float lastT;
        // Starts at the first segment and discards the unclamped parameter.
        return Interpolate(waypoints, pos, out lastT, 0);
    }

    //插值位置坐标 (和上边的方法不同只是多了两个out的参数返回 一个是插值时的插值插的位置 一个是插值时的点)
    public static TrackWaypoint Interpolate(TrackWaypoint[] waypoints, Vector3 pos, out float lastT, int startAtIndex)
    {
        //插值数量
        int limit = waypoints.Length - 1;
        TrackWaypoint interpolated = new TrackWaypoint();

        lastT = 0;
        for (int i = startAtIndex; i < limit; ++i)
        {
            float t;
            //把一个指定的点到一条指定线上的投影为一个点
            t = MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(waypoints[i].position, waypoints[i + 1].position, pos);
            // The first segment whose end is not behind the position is used; t = 1.4 on segment 0
            // moves on to segment 1. The last segment is taken regardless, so positions past the
            // end clamp to the final waypoint.
            if (t <= 1 || i == limit - 1)
            {
                TrackWaypoint a = waypoints[i];
                TrackWaypoint b = waypoints[i + 1];

                // lastT keeps the unclamped value, so callers can tell how far outside the segment
                // the position lay.
                lastT = t;
                t = Mathf.Clamp01(t); //将t夹在 0-1之间 注意下边有个小小的变化
                interpolated.position = MathUtils.Lerp(a.position, b.position, t);
                interpolated.rotation = Quaternion.Lerp(a.rotation, b.rotation, t);
                interpolated.halfWidth = MathUtils.Lerp(a.halfWidth, b.halfWidth, t);
                interpolated.height = MathUtils.Lerp(a.height, b.height, t);
                interpolated.leftSegment = MathUtils.Lerp(a.leftSegment, b.leftSegment, t);
                interpolated.rightSegment = MathUtils.Lerp(a.rightSegment, b.rightSegment, t);
                interpolated.trackDistanceNormalized = MathUtils.Lerp(a.trackDistanceNormalized, b.trackDistanceNormalized, t);
                interpolated.trackDistanceAbsolute = MathUtils.Lerp(a.trackDistanceAbsolute, b.trackDistanceAbsolute, t);
                interpolated.trackColor = MathUtils.Lerp(a.trackColor, b.trackColor, t);
                interpolated.sidewallColor = MathUtils.Lerp(a.sidewallColor, b.sidewallColor, t);
                // The flag is set if either neighbour has it.
                interpolated.dontTrackCamera = a.dontTrackCamera || b.dontTrackCamera;
                break;
            }
        }

        return interpolated;
    }

    //插值位置坐标 按距离插值 给一个赛道距离 获取插完后的赛道坐标 
    public static TrackWaypoint InterpolateFromTrackDistance(TrackWaypoint[] waypoints, float trackDistance)
    {
        int limit = waypoints.Length - 1;
        TrackWaypoint interpolated = new TrackWaypoint();

        // Distances outside [0,1] clamp to the ends. The first pair that brackets the value is
        // used, and t is the fraction between their normalized distances: 0.25 between 0.2 and 0.4
        // gives t = 0.25.
        trackDistance = Mathf.Clamp01(trackDistance);
        for (int i = 0; i < limit; ++i)
        {
            if (trackDistance >= waypoints[i].trackDistanceNormalized && trackDistance <= waypoints[i + 1].trackDistanceNormalized)
            {
                TrackWaypoint a = waypoints[i];
                TrackWaypoint b = waypoints[i + 1];

                float t = (trackDistance - a.trackDistanceNormalized) / (b.trackDistanceNormalized - a.trackDistanceNormalized);
                interpolated.position = Vector3.Lerp(a.position, b.position, t);
                interpolated.rotation = Quaternion.Lerp(a.rotation, b.rotation, t);
                interpolated.halfWidth = Mathf.Lerp(a.halfWidth, b.halfWidth, t);
                interpolated.height = Mathf.Lerp(a.height, b.height, t);
                interpolated.leftSegment = Vector2.Lerp(a.leftSegment, b.leftSegment, t);
                interpolated.rightSegment = Vector2.Lerp(a.rightSegment, b.rightSegment, t);
                interpolated.trackDistanceNormalized = Mathf.Lerp(a.trackDistanceNormalized, b.trackDistanceNormalized, t);
                interpolated.trackDistanceAbsolute = Mathf.Lerp(a.trackDistanceAbsolute, b.trackDistanceAbsolute, t);
                interpolated.trackColor = Color32.Lerp(a.trackColor, b.trackColor, t);
                interpolated.sidewallColor = Color32.Lerp(a.sidewallColor, b.sidewallColor, t);
                interpolated.dontTrackCamera = a.dontTrackCamera || b.dontTrackCamera;
                break;
            }
        }

        // When no pair brackets the value, for example before NormalizeTrackDistance has run, a
        // default waypoint is returned.
        return interpolated;
    }
    #endregion
}
