/*
 * Generates dense waypoints by running a cubic Hermite curve along the left and right edges of
 * each segment and taking their midpoint as the track centre. A first pass sizes the output. A
 * second pass fills it and records in each source waypoint its absolute distance and the index of
 * its first dense point. Width, height and segment values step linearly; afterwards distances are
 * normalized and the end points replaced by the source ones.
 */
using UnityEngine;

public class WaypointInterpolatorCubicHermitSpline : WaypointInterpolator
{
	public WaypointInterpolatorCubicHermitSpline() : base(WaypointInterpolatorType.三次插值样条曲线) { }

	public override TrackWaypoint[] Generate( TrackWaypoint[] waypoints , int resolution )
	{
		float r = resolution;
		int interpolateResult = 0;

		// Each segment yields ceil(length / resolution) points, and the last segment one extra for
		// the final end. Lengths 20 and 10 with resolution 8 give 3 + 2 + 1 = 6.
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
			// Edge points sit halfWidth along the tangent on either side of the centre; r uses
			// minus and l uses plus.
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
			// The Hermite end tangents are the waypoint forwards scaled by the chord length, so
			// the bend scales with the segment size.
			Vector3 p1 = wForward * dist;
			Vector3 p2 = wwForward * dist;
			
			float iniHW = w.halfWidth;
			float iniHeight = w.height;
			Vector2 iniLS = w.leftSegment;
			Vector2 iniRS = w.rightSegment;
			float hwD = (ww.halfWidth-w.halfWidth)*denom;
			float hD = (ww.height-w.height)*denom;
			Vector2 lsD = (ww.leftSegment-w.leftSegment)*denom;
			Vector2 rsD = (ww.rightSegment-w.rightSegment)*denom;

			waypoints[wI].trackDistanceAbsolute = trackDistAbs;

			// The extra point of the last segment is added after dd is fixed, so its step size
			// matches the other samples.
			if( wI == waypoints.Length-2 ) c++;
			waypoints[wI].interpolatedStartAt = j;

			for( int cur = c-1 ; cur >= 0 ; cur-- )
			{
				// Each pass evaluates the curves one step ahead (t2) to find the next point. The
				// point written now keeps iniPosition and faces toward that next point.
				float t2 = t+dd;
				float t2Cube = t2*t2*t2;
				float t2Squared = t2*t2;

				//en vez de hacer hermit entre left/right y luego dar la normal y bitangente de cada uno de ellos, puedo hacer una interpolado entre los extremos y de ahi sale solo
				Vector3 posL = (2f*t2Cube-3f*t2Squared+1f)*r0 + (t2Cube-2f*t2Squared+t2)*p1 + (-2f*t2Cube+3f*t2Squared)*r1 + (t2Cube-t2Squared)*p2;
				// Hermite basis: 2t³−3t²+1, t³−2t²+t, −2t³+3t² and t³−t² weight the start point,
				// start tangent, end point and end tangent.
				Vector3 posR = (2f*t2Cube-3f*t2Squared+1f)*l0 + (t2Cube-2f*t2Squared+t2)*p1 + (-2f*t2Cube+3f*t2Squared)*l1 + (t2Cube-t2Squared)*p2;
			
				Vector3 newPosition = posL + (posR-posL)*0.5f;
				Vector3 forward = newPosition - iniPosition;
				float magnitudeDT = forward.magnitude;
				Vector3 newForward = forward / magnitudeDT;
				Vector3 dirPt = (posR-posL).normalized;
				// Up for the rotation is the cross of the travel direction and the edge-to-edge
				// direction, so it follows the tilt between the two edges.
				Vector3 newTangent = Vector3.Cross(newForward, dirPt);
				Quaternion rot = Quaternion.LookRotation(newForward,newTangent);
				
				interpolatedWaypoints[j].position = iniPosition;
				interpolatedWaypoints[j].rotation = rot;	
				interpolatedWaypoints[j].halfWidth = iniHW;
				interpolatedWaypoints[j].height = iniHeight;
				interpolatedWaypoints[j].leftSegment = iniLS;
				interpolatedWaypoints[j].rightSegment = iniRS;
				interpolatedWaypoints[j].trackDistanceAbsolute = trackDistAbs;
				// Colours blend by t, the current point's parameter, while the geometry above uses
				// the next one.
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
				// Each point stores the distance walked before it; the chord to the next point is
				// added afterwards.
				trackDistAbs += magnitudeDT;
			}
		}

		// The total length is the last point's absolute distance; normalizing fills the normalized
		// distances of both arrays.
		if( interpolateResult > 0 ) NormalizeTrackDistance( interpolatedWaypoints[interpolateResult-1].trackDistanceAbsolute , waypoints , interpolatedWaypoints );
		if( interpolatedWaypoints.Length > 0 )
		{
			// The first and last dense points are replaced by the source end waypoints.
			interpolatedWaypoints[0] = waypoints[0];
			interpolatedWaypoints[interpolatedWaypoints.Length-1] = waypoints[waypoints.Length-1];
		}

		return interpolatedWaypoints;
	}
}
