/*
 * Same two-pass layout as the Hermite generator, but each track edge follows a cubic Bezier curve
 * evaluated by De Casteljau's method. Point counts, linear stepping of width, height and segments,
 * the interpolatedStartAt and distance bookkeeping, normalization and the end-point replacement
 * work the same way as in that generator.
 */
using UnityEngine;

public class WaypointInterpolatorDeCasteljau : WaypointInterpolator
{
	public WaypointInterpolatorDeCasteljau() : base(WaypointInterpolatorType.贝塞尔曲线) { }

	public override TrackWaypoint[] Generate( TrackWaypoint[] waypoints , int resolution )
	{
		float r = resolution;
		int interpolateResult = 0;

		// Sizing pass: ceil(length / resolution) points per segment, plus one on the last segment.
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
		for( int wI = 0 ; wI < waypoints.Length-1 ; wI++ )
		{
			TrackWaypoint w = waypoints[wI];
			Vector3 wTan = w.tangent;
			Vector3 wForward = w.forward;
			Vector3 r0 = w.position - wTan*w.halfWidth;
			Vector3 l0 = w.position + wTan*w.halfWidth;

			TrackWaypoint ww = waypoints[wI+1];
			Vector3 wwTan = ww.tangent;
			Vector3 wwForward = ww.forward;			
			Vector3 r1 = ww.position - wwTan*ww.halfWidth;
			Vector3 l1 = ww.position + wwTan*ww.halfWidth;

			Vector3 diff = ww.position - w.position; 
			float dist = diff.magnitude;
			int c = Mathf.CeilToInt( dist / r );
			float t = 0;
			float denom = 1f/(float)c;
			float dd = 1f/(float)c;

			Vector3 iniPosition = w.position;
			float iniHW = w.halfWidth;
			float iniHeight = w.height;
			Vector2 iniLS = w.leftSegment;
			Vector2 iniRS = w.rightSegment;
			float hwD = (ww.halfWidth-w.halfWidth)*denom;
			float hD = (ww.height-w.height)*denom;
			Vector2 lsD = (ww.leftSegment-w.leftSegment)*denom;
			Vector2 rsD = (ww.rightSegment-w.rightSegment)*denom;

			waypoints[wI].trackDistanceAbsolute = trackDistAbs;

			// The last segment's extra point keeps the step size dd that was fixed above.
			if( wI == waypoints.Length-2 ) c++;
			waypoints[wI].interpolatedStartAt = j;

			for( int cur = c-1 ; cur >= 0 ; cur-- )
			{
				// Inner control points lie half the chord length out from each end: forward from
				// the start waypoint and backward from the end waypoint's forward. A 20-unit
				// segment puts them 10 units out. The curve is sampled at t + dd, the next point.
				Vector3 posL = MathUtils.BezierDeCasteljau ( r0 , r0 + wForward*dist*0.5f , r1 - wwForward*dist*0.5f , r1 , t + dd );
				Vector3 posR = MathUtils.BezierDeCasteljau ( l0 , l0 + wForward*dist*0.5f , l1 - wwForward*dist*0.5f , l1 , t + dd );

				// The centre is the midpoint of the two edges. The current point faces it, with up
				// taken from the cross of the travel and edge directions.
				Vector3 newPosition = posL + (posR-posL)*0.5f;
				Vector3 forward = newPosition - iniPosition;
				float magnitudeDT = forward.magnitude;
				Vector3 newForward = forward / magnitudeDT;
				Vector3 dirPt = (posR-posL).normalized;
				Vector3 newTangent = Vector3.Cross(newForward, dirPt);
				Quaternion rot = Quaternion.LookRotation(newForward,newTangent);
				
				interpolatedWaypoints[j].position = iniPosition;
				interpolatedWaypoints[j].rotation = rot;	
				interpolatedWaypoints[j].halfWidth = iniHW;
				interpolatedWaypoints[j].height = iniHeight;
				interpolatedWaypoints[j].leftSegment = iniLS;
				interpolatedWaypoints[j].rightSegment = iniRS;
				interpolatedWaypoints[j].trackDistanceAbsolute = trackDistAbs;
				interpolatedWaypoints[j].trackColor = Color32.Lerp( w.trackColor , ww.trackColor , t );
				interpolatedWaypoints[j].sidewallColor = Color32.Lerp( w.sidewallColor , ww.sidewallColor , t );
				interpolatedWaypoints[j].dontTrackCamera = w.dontTrackCamera || ww.dontTrackCamera;
				j++;
				t = t+dd;
				iniHW += hwD;
				iniHeight += hD;
				iniLS += lsD;
				iniRS += rsD;
				iniPosition = newPosition;
				// Distance grows by the chord to the next centre point.
				trackDistAbs += magnitudeDT;
			}
		}

		// Normalizes by the last point's absolute distance, then swaps in the source end
		// waypoints.
		if( interpolateResult > 0 ) NormalizeTrackDistance( interpolatedWaypoints[interpolateResult-1].trackDistanceAbsolute , waypoints , interpolatedWaypoints );
		if( interpolateResult > 0 )
		{
			interpolatedWaypoints[0] = waypoints[0];
			interpolatedWaypoints[interpolatedWaypoints.Length-1] = waypoints[waypoints.Length-1];
		}

		return interpolatedWaypoints;
	}
}
