/*
 * Turns two or three path transforms into an 11-point quadratic Bézier sample through MyBezier,
 * keeps it in realPoints, and can tween a transform along those points. In the editor,
 * OnDrawGizmos recomputes and draws the curve on every repaint. At runtime a subclass must fill
 * realPoints before SetPathMove is called.
 */
using DG.Tweening;
using UnityEngine;

public class BezierPathBase : MonoBehaviour
{
    public Transform[] pathPointTFs = new Transform[0];                 // 路径点
    [System.NonSerialized]
    public Vector3[] realPoints = new Vector3[11];              // 控制的间隔点，主要是为 Gizmos等拿的（贝塞尔曲线用的） 
    public Ease ease = Ease.Linear;
    public float time;
    protected Vector3[] threePoints = new Vector3[3];
    /// <summary>
    /// 路径移动设置
    /// </summary>
    public Tween SetPathMove(Transform moveTF, float mTime) {
        TweenParams tParams = new TweenParams();
        // Runs through realPoints as an open Catmull-Rom path in full 3D with 10 subdivisions per
        // segment; SetOptions(false) keeps it from closing back to the start.
        Tween tween = moveTF.DOPath(realPoints, mTime, PathType.CatmullRom, PathMode.Full3D, 10).SetAs(tParams).SetEase(ease)
            .SetOptions(false, AxisConstraint.None, AxisConstraint.None);
        return tween ;
    }

    /// <summary>
    /// 获得三个点，因为画贝塞尔需要三个点，这里是先判断是否够三个点，不够三个点就自动添加一个中点出来
    /// </summary>
    protected Vector3[] GetThreePoint(Transform[] points)
    {
        Vector3[] threePoints = new Vector3[3];
        threePoints[0] = points[0].position;
        // Needs at least two transforms, and any beyond the third are ignored. With exactly two,
        // such as (0,0,0) and (0,0,10), the middle control point becomes (0,0,5), which gives a
        // straight line.
        if (points.Length > 2)
        {
            threePoints[1] = points[1].position;
            threePoints[2] = points[2].position;
        }
        else
        {
            threePoints[2] = points[1].position;
            threePoints[1] = (threePoints[0] + threePoints[2]) / 2f;

        }
        return threePoints;

    }

    void OnDrawGizmos()
    {

        threePoints = GetThreePoint(pathPointTFs);
        realPoints = MyBezier.GetBezier(threePoints);
        Gizmos.color = Color.red;
        MyBezier.SetDrawGizmosCurved(realPoints);
    }
}
