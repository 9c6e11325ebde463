/*
 * Generates dense waypoints along straight chords between source waypoints. Each segment is cut
 * into ceil(length / resolution) equal steps, plus one on the last segment. Rotation is
 * spherically blended and the other fields linearly blended by the step parameter; then distances
 * are normalized and the end points replaced by the source ones.
 */
using UnityEngine;

public class WaypointInterpolatorLineal : WaypointInterpolator
{
	public WaypointInterpolatorLineal() : base(WaypointInterpolatorType.直线) { }

	public override TrackWaypoint[] Generate( TrackWaypoint[] waypoints , int resolution )
	{
		float r = resolution;
		int interpolateResult = 0;

		for( int i = 0 ; i < waypoints.Length-1 ; i++ )
		{
			float l = (waypoints[i+1].position-waypoints[i].position).magnitude;
			int c = Mathf.CeilToInt( l / r );
			if( i == waypoints.Length-2 ) c++;
			interpolateResult += c;
		}

		TrackWaypoint[] interpolatedWaypoints = new TrackWaypoint[interpolateResult];
		int j=0;
		float trackDistAbs = 0;
		for( int i = 0 ; i < waypoints.Length-1 ; i++ )
		{
			TrackWaypoint w = waypoints[i];
			Quaternion ori = w.rotation;
			Vector3 wPos = w.position;
			TrackWaypoint ww = waypoints[i+1];
			Quaternion qua = ww.rotation;
			Vector3 d = ww.position-wPos;
			// A 20-unit segment with resolution 8 gives c = 3, steps of about 6.67 units and t
			// advancing by 1/3.
			int c = Mathf.CeilToInt( d.magnitude / r );
			float t = 0;
			float denom = 1f/(float)c;
			Vector3 every = d/(float)c;
			float dist = every.magnitude;
			Vector3 iniP = wPos;
			TrackWaypoint interpolated = new TrackWaypoint();

			// Records the distance at which this source waypoint begins and the index of its first
			// dense point.
			waypoints[i].trackDistanceAbsolute = trackDistAbs;

			if( i == waypoints.Length-2 ) c++;
			waypoints[i].interpolatedStartAt = j;
			for( int cur = c-1 ; cur >= 0 ; cur-- )
			{
				// Point j sits at iniP with parameter t; wpPos, one step further, becomes the next
				// point.
				Vector3 wpPos = iniP + every;
				Quaternion auxQ = Quaternion.Slerp(ori,qua,t);
				interpolated.rotation = auxQ;
				interpolated.position = iniP;
				interpolated.halfWidth = Mathf.Lerp(w.halfWidth,ww.halfWidth,t);
				interpolated.height = Mathf.Lerp(w.height,ww.height,t);
				interpolated.leftSegment = Vector2.Lerp(w.leftSegment,ww.leftSegment,t);
				interpolated.rightSegment = Vector2.Lerp(w.rightSegment,ww.rightSegment,t);
				interpolated.trackDistanceAbsolute = trackDistAbs;
				interpolated.trackColor = Color32.Lerp( w.trackColor , ww.trackColor , t );
				interpolated.sidewallColor = Color32.Lerp( w.sidewallColor , ww.sidewallColor , t );
				interpolated.dontTrackCamera = w.dontTrackCamera || ww.dontTrackCamera;
				interpolatedWaypoints[j++] = interpolated;
				t = t+denom;
				iniP = wpPos;
				// Steps are equal, so the distance grows by the same amount each time.
				trackDistAbs += dist;
			}
		}

		// Normalizes by the last point's distance, then swaps in the source end waypoints.
		if( interpolateResult > 0 ) NormalizeTrackDistance( interpolatedWaypoints[interpolateResult-1].trackDistanceAbsolute , waypoints , interpolatedWaypoints );
		if( interpolatedWaypoints.Length > 0 )
		{
			interpolatedWaypoints[0] = waypoints[0];
			interpolatedWaypoints[interpolatedWaypoints.Length-1] = waypoints[waypoints.Length-1];
		}

		return interpolatedWaypoints;
	}
}
