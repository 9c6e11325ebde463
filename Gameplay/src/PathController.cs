/*
 * Builds a path from every transform under splineRootTF, gives their positions to the required
 * PathInterpolator as timed spline nodes, and measures the path by summing 100 sampled chords.
 * Awake gathers the transforms and runs this setup once, so Init, GetStartPoint and
 * GetMoveDirection depend on it having run. Init places the object at the first point and starts a
 * PathTrackInfo, and each GetMoveDirection call then advances it. OnDrawGizmos repeats the setup
 * in the editor and draws the sampled curve, the path points, and blue markers where stop-point
 * params fall. The pathPointDatas list is shared by reference with the interpolator through
 * SetPointDatas.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Splines/Path Controller")]
[RequireComponent(typeof(PathInterpolator))]
public class PathController : MonoBehaviour
{
    //---------------------------------------------------
    //Exposed fields
    //---------------------------------------------------
    [HowinInspectorLabel("路径闭合")]
    public bool AutoClose = true;

    [HideInInspector]
    public List<PathPointData> pathPointDatas = new List<PathPointData>(); //路径点控制数据
    [HowinInspectorLabel("路径点根节点")]
    public Transform splineRootTF = null;
    private bool HideOnExecute = false;
    /// <summary>
    /// Total time span of the spline; node times are spread evenly over 0 to Duration, and the
    /// sampling loops walk the same span.
    /// </summary>
    private float Duration = 10f;
    [HowinInspectorLabel("路径类型")]
    public PathEnum pathEnum;
    [HowinInspectorLabel("路径终点销毁对象")]
    public bool beEndDestroy = false;
    [System.NonSerialized]
    public int pathId = 0;//路径id
    private PathInterpolator mSplineInterp;
    private Transform[] mTransforms;
    /// <summary>
    /// Sum of 100 chord lengths; the interpolator uses it to turn distance travelled into a 0–1
    /// param for matching pathPointDatas.
    /// </summary>
    private float pathSamLength;//路径长度
    #region Monobehaviour Events

    void Awake()
    {
        //获取路径数据
        mTransforms = GetTransforms();
        mSplineInterp = GetComponent(typeof(PathInterpolator)) as PathInterpolator;
        GetPathSamLength();

        if (HideOnExecute)
            DisableTransforms();

    }
    #endregion
    /// <summary>
    /// 获取路径长度
    /// </summary>
    void GetPathSamLength()
    {
        // Reset first, so an empty or single-point path leaves the length at zero.
        pathSamLength = 0;
        Transform[] trans = GetTransforms();

        if (trans == null || trans.Length < 2) return;

        if (mSplineInterp == null)
            mSplineInterp = GetComponent(typeof(PathInterpolator)) as PathInterpolator;
        SetUpSplineInterpolator(mSplineInterp, trans);
        mSplineInterp.SetPathEnum(pathEnum);//设置路径类型
        mSplineInterp.SetPointDatas(pathPointDatas);//设置路径数据

        // Sampling starts from the first transform, which is the curve's value at time zero, so
        // the first chord is measured from the real start.
        Vector3 prev = trans[0].position;
        //100个均分点，取这100个点的距离和
        for (int i = 1; i <= 100; i++)
        {
            // Samples run from Duration/100 up to Duration; with Duration 10, i = 50 gives time 5.
            float param = i * Duration / 100f;
            Vector3 nextpt = mSplineInterp.GetHermiteAtTime(param);
            pathSamLength += Vector3.Distance(prev, nextpt);
            prev = nextpt;
        }

        // Stored on the interpolator because SetDirection divides travelled distance by it.
        mSplineInterp.SetPathSamLength(pathSamLength);
    }

    public void OnDrawGizmos()
    {
        Transform[] trans = GetTransforms();

        if (trans == null || trans.Length < 2) return;

        // Keeps the root at its parent's origin; with the first child zeroed in
        // SetUpSplineInterpolator, the path starts at this object.
        splineRootTF.localPosition = Vector3.zero;//路径根节点设置 vector3.0;

        if (mSplineInterp == null)
            mSplineInterp = GetComponent(typeof(PathInterpolator)) as PathInterpolator;
        SetUpSplineInterpolator(mSplineInterp, trans);
        mSplineInterp.SetPathEnum(pathEnum);//设置路径类型
        // Rebuilds the nodes, hands over pathPointDatas and refreshes pathSamLength, which the
        // loop below divides by.
        GetPathSamLength();//获取路径长度


        float dis = 0;
        float outdis = 0;
        Vector3 prevpt = trans[0].position;
        for (var i = 1; i <= 100; i++)
        {
            float size = i * Duration / 100f;
            Vector3 nextpt = mSplineInterp.GetHermiteAtTime(size);
            // Red brightness is twice the chord length, so chords of 0.5 units or more draw at
            // full red.
            float colorindex = ((nextpt - prevpt).magnitude) * 2;
            Gizmos.color = new Color(colorindex, 0f, 0.0f, 1);
            Gizmos.DrawLine(prevpt, nextpt);
            outdis = Vector3.Distance(nextpt, prevpt);
            float retdis = dis + outdis;
            // Both ends of this chord are expressed as fractions of pathSamLength; a blue sphere
            // marks the chord's end when a stop-point param falls inside it.
            if (DrawPathControlData(dis / pathSamLength, retdis / pathSamLength))
            {
                Gizmos.color = new Color(0, 0, 1, 1);
                Gizmos.DrawSphere(nextpt, 0.4f);
            }
            prevpt = nextpt;
            dis = retdis;

        }

        for (int i = 0; i < trans.Length; i++)
        {
            // Green rises with the index; for example, four points get 0, 0.25, 0.5 and 0.75.
            float p = i * 1f / trans.Length;
            Gizmos.color = new Color(0, p, 0, 1);
            Gizmos.DrawSphere(trans[i].transform.position, 0.3f);
        }

    }

    /// <summary>
    /// Returns true on the first data whose clamped param lies in (curParam, nextParam]; the clamp
    /// writes back into the data, so drawing also corrects out-of-range params.
    /// </summary>
    private bool DrawPathControlData(float curParam, float nextParam)
    {
        if (pathPointDatas != null && pathPointDatas.Count > 0)
        {
            for (int i = 0; i < pathPointDatas.Count; i++)
            {
                Gizmos.color = new Color(0, 0, 1, 1);
                AdjustPointParam(pathPointDatas[i]);
                if(pathPointDatas[i].param > curParam && pathPointDatas[i].param <= nextParam)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 初始化轨迹
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    public void Init(PathTrackInfo pathTrackInfo)
    {
        // mTransforms is null when splineRootTF was unset during Awake.
        if (mTransforms.Length >= 1)
           gameObject.transform.position = mTransforms[0].position;//获取路径的开始点
        // Needs at least three nodes, since StartInterpolation reads indices 1 and 2.
        mSplineInterp.StartInterpolation(pathTrackInfo, pathEnum);//开始一个路径
    }
    /// <summary>
    /// 获取当前点移动，下个点的方向
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    public PathTrackInfo GetMoveDirection(PathTrackInfo pathTrackInfo)
    {
        return mSplineInterp.GetMoveDirection(pathTrackInfo);
    }
    /// <summary>
    /// 获取开始点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetStartPoint()
    {
        // Assumes Awake found at least one path point.
        return mTransforms[0].position;
    }
    /// <summary>
    /// 设置路径
    /// </summary>
    /// <param name="interp"></param>
    /// <param name="trans"></param>
    private void SetUpSplineInterpolator(PathInterpolator interp, Transform[] trans)
    {
        // Clears earlier nodes; without it, each rebuild would append another copy of the path.
        interp.SetReset();

        // A closed path needs one extra span back to the start. With 4 points and Duration 10,
        // closed gives step 2.5 (times 0, 2.5, 5 and 7.5, joining at 10), and open gives 10/3.
        float step = AutoClose ? Duration / trans.Length : Duration / (trans.Length - 1);

        int i = 0;
        for (; i < trans.Length; i++)
        {
            // The first point snaps to the root's origin, so the path always begins there.
            if (i == 0) trans[i].localPosition = Vector3.zero;//路径节点初始化

            // Every node gets easing (0, 1), which MathUtils.Ease applies when sampling by time.
            interp.AddPoint(trans[i].position, step * i, new Vector2(0, 1));
        }
        if (AutoClose)
        {
            // Here i equals trans.Length, so the joining time is step × count, which is Duration.
            interp.SetAutoCloseMode(step * i);
        }
        else
        {
            interp.SetInput();
        }
    }
    /// <summary>
    /// 得到所有路径点
    /// </summary>
    /// <returns></returns>
    private Transform[] GetTransforms()
    {
        //获取根节点下的所有子节点
        if (splineRootTF != null)
        {
            // GetComponentsInChildren returns the root itself and all its descendants, not only
            // direct children, in hierarchy order; that order sets the path order.
            List<Transform> items =
                new List<Component>(splineRootTF.GetComponentsInChildren(typeof(Transform))).ConvertAll<Transform>(delegate (Component c)
                {
                    return (Transform)c;
                });


            // The root is dropped so that only its descendants become path points.
            items.Remove(splineRootTF);

            return items.ToArray();
        }
        else return null;
    }
    /// <summary>
    /// 隐藏路径点根节点
    /// </summary>
    private void DisableTransforms()
    {
        if (splineRootTF != null)
        {
            splineRootTF.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Clamps param into [0, 1] in place.
    /// </summary>
    public void AdjustPointParam(PathPointData data)
    {
        if (data.param > 1f)
        {
            data.param = 1f;
        }
        else if (data.param < 0)
        {
            data.param = 0f;
        }
    }

    public void AddPathPoint(float param)
    {
        PathPointData pointData = new PathPointData();
        pointData.param = param;
        pathPointDatas.Add(pointData);
    }

    /// <summary>
    /// Indices at or beyond the count are ignored.
    /// </summary>
    public void RemovePathPoint(int index)
    {
        if (pathPointDatas.Count > index)
        {
            pathPointDatas.RemoveAt(index);
        }
    }
}
