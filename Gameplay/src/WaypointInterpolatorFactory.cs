/*
 * Names the available interpolation methods and hands out one shared interpolator object per
 * method.
 */
using UnityEngine;

public enum WaypointInterpolatorType
{
	三次插值样条曲线,
	直线,
	贝塞尔曲线
};

public class WaypointInterpolatorFactory 
{
	static WaypointInterpolatorCubicHermitSpline cspline = new WaypointInterpolatorCubicHermitSpline();
	static WaypointInterpolatorLineal lineal = new WaypointInterpolatorLineal();
	static WaypointInterpolatorDeCasteljau decasteljau = new WaypointInterpolatorDeCasteljau();

	/// <summary>
	/// Every call returns the same static object for a given type; values outside the enum fall
	/// back to WaypointInterpolatorLineal.
	/// </summary>
	public static WaypointInterpolator GetInterpolator( WaypointInterpolatorType type )
	{
		switch( type )
		{
		case WaypointInterpolatorType.三次插值样条曲线:	return cspline;
		case WaypointInterpolatorType.直线:				return lineal;
		case WaypointInterpolatorType.贝塞尔曲线:			return decasteljau;
		default:										return lineal;
		}
	}
}
