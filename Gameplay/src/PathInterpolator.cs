/*
 * Stores a path as a list of SplineNodes (position, time, easing) and evaluates it either as a
 * cubic Hermite curve with Catmull–Rom tangents or as straight segments, chosen by pathEnum. A
 * caller configures it with SetReset, one AddPoint per point, then SetInput for an open path or
 * SetAutoCloseMode for a closed one; both pad the list with an extra node at each end, so every
 * real segment has neighbours for its tangents. GetHermiteAtTime samples the path by time, while
 * StartInterpolation and GetMoveDirection move a PathTrackInfo segment by segment. On each step,
 * SetDirection adds the distance travelled and picks up any PathPointData whose param was crossed,
 * and CheckCurrentEnd uses that data to hold at stop points or to advance, loop or finish.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
public class PathInterpolator : MonoBehaviour
{
    private enum eEndPointsMode
    {
        AUTO = 0,
        MANUAL,
        AUTOCLOSED
    }

    private eEndPointsMode mEndPointsMode = eEndPointsMode.AUTO;
    private List<SplineNode> mNodes = new List<SplineNode>();


    /// <summary>
    /// After SetPointDatas this is the same list instance as the controller's, so edits made there
    /// show here.
    /// </summary>
    private List<PathPointData> pathPointDatas = new List<PathPointData>();

    private PathEnum pathEnum;//路径类型

    private float pathSamLength;//路径长度
    //开始一个路径
    public void StartInterpolation(PathTrackInfo pathTrackInfo, PathEnum mPathEnum)
    {
        // Index 0 is a padding node, so travel starts on the segment from node 1 to node 2.
        pathTrackInfo.pathPointId = 1;//路径点Id
        pathEnum = mPathEnum;
        pathTrackInfo.position = mNodes[pathTrackInfo.pathPointId].Point;//位置 路径的第一个点的位置
        pathTrackInfo.curDirect = mNodes[pathTrackInfo.pathPointId + 1].Point - mNodes[pathTrackInfo.pathPointId].Point;//方向


    }
    /// <summary>
    /// 设置路径显示模式
    /// </summary>
    /// <param name="mPathEnum"></param>
    public void SetPathEnum(PathEnum mPathEnum)
    {
        pathEnum = mPathEnum;
    }

    public void SetPathSamLength(float pathSamLength)
    {
        this.pathSamLength = pathSamLength;
    }

    public void SetPointDatas(List<PathPointData> pathPointDatas)
    {
        this.pathPointDatas = pathPointDatas;
    }

    public void SetReset()
    {
        mNodes.Clear();//每次配置时先清除
        mEndPointsMode = eEndPointsMode.AUTO;
    }
    public void AddPoint(Vector3 pos, float timeInSeconds, Vector2 easeInOut)
    {
        mNodes.Add(new SplineNode(pos, timeInSeconds, easeInOut));//添加节点
    }
    public void SetInput()
    {
        if (mNodes.Count < 2)
            throw new Exception("Invalid number of points");
        //为每个路径添加一个起点和首节点的分开并且添加一个终点和尾节点
        if (mEndPointsMode == eEndPointsMode.AUTO)
        {

            // Duplicating the ends gives the first and last segments a neighbour; for example, A,
            // B, C becomes A, A, B, C, C.
            mNodes.Insert(0, mNodes[0]);
            mNodes.Add(mNodes[mNodes.Count - 1]);
        }
    }

    public void SetAutoCloseMode(float joiningPointTime)
    {
        //为每个路径添加一个起点和首节点的分开,添加一个中间节点，放置在最后一个路径节点和第一个路径节点之间连接，让其形成一个封闭的控制曲线
        mEndPointsMode = eEndPointsMode.AUTOCLOSED;
        //将第一节点添加到最后一个
        mNodes.Add(new SplineNode(mNodes[0]));
        //第一节点的时间修改为上个节点的时间
        mNodes[mNodes.Count - 1].Time = joiningPointTime;
        //取出第一个节点和第二第一节点的方向向量
        Vector3 a = (mNodes[1].Point - mNodes[0].Point).normalized;
        //取出倒数第二个节点和最后一个节点的方向向量
        Vector3 b = (mNodes[mNodes.Count - 2].Point - mNodes[mNodes.Count - 1].Point).normalized;
        // Length of the first real segment.
        float c = (mNodes[1].Point - mNodes[0].Point).magnitude;
        //倒数第二个节点和最后一个节点的距离
        float e = (mNodes[mNodes.Count - 2].Point - mNodes[mNodes.Count - 1].Point).magnitude;
        //复制第一个路径节点作为新的起点
        SplineNode start = new SplineNode(mNodes[0]);
        //设置start 路径位置为 第二个节点与最后节点的距离+第一个节点（举个例子）0到1的点，0在1的左边，那么新生成的点就在1的右边，即第二个方向
        start.Point = mNodes[0].Point + b * c;
        // start sits at the first point, offset toward the last real point by the first segment's
        // length; end sits at the first point, offset toward the second point by the closing
        // segment's length. This lines up the tangents on both sides of the seam.
        SplineNode end = new SplineNode(mNodes[mNodes.Count - 1]);
        end.Point = mNodes[0].Point + a * e;
        mNodes.Insert(0, start);
        mNodes.Add(end);
    }

    public PathTrackInfo GetMoveDirection(PathTrackInfo pathTrackInfo)
    {
        // Fewer than four nodes cannot supply the four points a segment needs.
        if (mNodes.Count < 4 || pathTrackInfo == null)
        {
            return pathTrackInfo;
        }
        else
        {
            if (pathEnum == PathEnum.直线路径)
            {
                UpdatePathLine(pathTrackInfo);
            }
            else
            {
                UpdatePathCurve(pathTrackInfo);
            }

            return pathTrackInfo;
        }

    }
    /// <summary>
    /// 直线更新
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    private void UpdatePathLine(PathTrackInfo pathTrackInfo)
    {
        // Per-frame distance divided by 5; for example, curSpeed 10 at 0.02 s per frame moves 0.04
        // units.
        float speed = GetSpeed(pathTrackInfo) / 5;//获取行走的速度

        Vector3 curpoint = mNodes[pathTrackInfo.pathPointId].Point;//当前路径节点点
        Vector3 nextpoint = mNodes[pathTrackInfo.pathPointId + 1].Point;//下一个路径节点点

        // Steps from the current position along the segment direction, not from the node.
        Vector3 nextpos = pathTrackInfo.position + (nextpoint - curpoint).normalized * speed;//下一个坐标点

        // Fraction of the segment covered, measured from the segment's start node.
        pathTrackInfo.movePercent = Mathf.Abs((nextpos - curpoint).magnitude / (nextpoint - curpoint).magnitude);//计算行走百分比
        if (pathTrackInfo.movePercent >= 1)
        {
            // Snaps to the segment end. If CheckCurrentEnd holds at a stop point, the next frame
            // overshoots again and snaps back to the same node, so the unit stays put.
            SetDirection(pathTrackInfo, nextpoint);//设置方向
            CheckCurrentEnd(pathTrackInfo);//检测路径是否结束
        }
        else
        {
            SetDirection(pathTrackInfo, nextpos);//设置方向
        }

    }
    /// <summary>
    /// 曲线更新
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    private void UpdatePathCurve(PathTrackInfo pathTrackInfo) 
    {
        if (pathTrackInfo.movePercent >= 1)
        {
            // Returns true only when the path has finished. The unit does not move this frame
            // when the path has finished or is held at a stop point.
            if (CheckCurrentEnd(pathTrackInfo) || pathTrackInfo.movePercent >= 1) return;
        }
        // Curve movement ignores curSpeed and advances a fixed 0.001 per call, so each segment
        // takes 1000 calls whatever its length.
        pathTrackInfo.movePercent += 0.001f;
        Vector3 pos = Vector3.zero;//获取插值位置
        
        pos = GetHermiteInternal(pathTrackInfo.pathPointId, pathTrackInfo.movePercent);
        SetDirection(pathTrackInfo, pos);
    }
    /// <summary>
    /// 设置方向 和路径点数据
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    /// <param name="curpos"></param>
    private void SetDirection(PathTrackInfo pathTrackInfo, Vector3 curpos)
    {
        // Progress is distance over pathSamLength, so params are compared as 0–1 fractions of the
        // sampled length.
        float prevParam = pathTrackInfo.curSamLen / pathSamLength;//移动前的路径百分比
        pathTrackInfo.moveDis += (curpos - pathTrackInfo.position).magnitude; //移动的距离
        pathTrackInfo.curSamLen += (curpos - pathTrackInfo.position).magnitude; //更新路径长度
        // Adds this step's displacement; neither this class nor PathTrackInfo.Init resets it.
        pathTrackInfo.direction += curpos - pathTrackInfo.position;//x z y轴上的方向偏移量
        pathTrackInfo.position = curpos;//更新位置
        float curParam = pathTrackInfo.curSamLen / pathSamLength;//移动后的路径百分比
        for (int i = 0; i < pathPointDatas.Count; i++)
        {
            // Takes the first data whose param lies in [prev, cur]; when none matches, the
            // previous pathPointData stays set.
            if (pathPointDatas[i].param >= prevParam && pathPointDatas[i].param <= curParam)
            {
                pathTrackInfo.pathPointData = pathPointDatas[i];//经过的路径点数据
                return;
            }
        }
    }
    /// <summary>
    /// 检测路径是否结束
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    private bool CheckCurrentEnd(PathTrackInfo pathTrackInfo)
    {
        // A held stop returns before movePercent is reset, leaving it at 1 or more, so both update
        // methods keep the unit in place.
        if (pathTrackInfo.CheckStopMove()) return false;//若是不能走  则直接返回 （检测到停止路径 触发器数据）停止路径点

        pathTrackInfo.movePercent = 0f;
        // The last segment a unit can start is Count − 3, since the Hermite evaluation reads index
        // + 2; an open path of 4 points has 6 nodes and segments 1 to 3.
        if (pathTrackInfo.pathPointId < mNodes.Count - 3)
        {
            pathTrackInfo.pathPointId++;//下一个路径点更新
        }
        else
        {
            // Values below −1 match neither branch, so pathPointId is unchanged and the last
            // segment replays from its start node.
            if (pathTrackInfo.pathLoopLimit == 0)  // 循环次数等于0 路径节点走完
            {
                pathTrackInfo.beEndPath = true;
                // Count − 2 is the last real node, or the closing copy of the first node on a
                // closed path.
                pathTrackInfo.position = mNodes[mNodes.Count - 2].Point;
                return true;
            }
            else if (pathTrackInfo.pathLoopLimit == -1 || pathTrackInfo.pathLoopLimit > 0)  // 循环次数等于-1 === 无限循环
            {
                if (pathTrackInfo.pathLoopLimit > 0)
                {
                    pathTrackInfo.pathLoopLimit--;
                }
                // Goes back to the first real segment and zeroes curSamLen so stop-point params
                // match again; moveDis keeps accumulating.
                pathTrackInfo.pathPointId = 1;
                pathTrackInfo.curSamLen = 0;
            }
            
        }
        //设置目标点为起点
        pathTrackInfo.position = mNodes[pathTrackInfo.pathPointId].Point;
        return false;
    }
    /// <summary>
    /// 获取当前路径点
    /// </summary>
    /// <param name="index"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    private Vector3 GetInternalPos(int index, float param)
    {
        // Makes the same curve-or-line choice as GetHermiteAtTime, for a given segment index and
        // 0–1 param.
        if(pathEnum == PathEnum.曲线路径)
            return GetHermiteInternal(index, param);
        else
            return GetHermiteLine(index, param);
        
    }


    /// <summary>
    /// 插值算法 两个点之间的最近点    插值算法：已知数列中的两项，求这两项之间的某一项
    /// </summary>
    /// <param name="idxFirstPoint"></param>
    /// <param name="t"></param>
    /// <returns></returns>        
    public Vector3 GetHermiteInternal(int idxFirstPoint, float t)
    {
        // The 4 points we need to form a spline between p1 and p2
        var p0=mNodes[idxFirstPoint - 1].Point;
        // idxFirstPoint must lie between 1 and Count − 3 so all four reads stay in range.
        var p1=mNodes[idxFirstPoint].Point;
        var p2=mNodes[idxFirstPoint + 1].Point;
        var p3=mNodes[idxFirstPoint + 2].Point;

        // Tangent M[k] = (P[k+1] - P[k-1]) / 2
        var _tangent = 0.5f;
        var m0 = _tangent * (p2 - p0);
        var m1 = _tangent * (p3 - p1);

        float t2 = t * t;
        float t3 = t2 * t;

        // At t = 0 this returns p1 and at t = 1 it returns p2; at t = 0.5 the weights are 0.5,
        // 0.125, 0.5 and −0.125.
        return (2f * t3 - 3f * t2 + 1f) * p1
                + (t3 - 2f * t2 + t) * m0
                + (-2f * t3 + 3f * t2) * p2
                + (t3 - t2) * m1;

    }
    public Vector3 GetHermiteLine(int idxFirstPoint, float t)
    {
        var p0 = mNodes[idxFirstPoint].Point;
        var p1 = mNodes[idxFirstPoint + 1].Point;

        // Linear blend; t = 0.5 gives the midpoint.
        return p0 + (p1 - p0) * t;
    }

    /// <summary>
    /// 获取点信息
    /// </summary>
    /// <param name="timeParam"></param>
    /// <returns></returns>
    public Vector3 GetHermiteAtTime(float timeParam)
    {
        // Times at or beyond the last real node's time return that node, which on a closed path is
        // the start point again.
        if( timeParam >= mNodes[mNodes.Count - 2].Time)
            return mNodes[mNodes.Count - 2].Point;
        int p = 1;
        // Finds the first node after index 0 with a later time, and d is the node before it. With
        // closed times 0, 0, 2.5, 5, 7.5, 10, 10 and timeParam 1, p = 2, d = 1 and param = 1/2.5 =
        // 0.4.
        for(; p < mNodes.Count - 2; p++)
        {
            if(mNodes[p].Time > timeParam)
            {
                break;
            }
        }
        var d = p - 1;
        float param = (timeParam - mNodes[d].Time) / (mNodes[d + 1].Time - mNodes[d].Time);

        // Easing reshapes param before the segment is evaluated.
        param = MathUtils.Ease(param, mNodes[d].EaseIO.x, mNodes[d].EaseIO.y);

        if(pathEnum == PathEnum.曲线路径)
        {
            return GetHermiteInternal(d, param);
        }
        else
        {
            return GetHermiteLine(d, param);
        }
    }


    /// <summary>
    /// 获得移动速度
    /// </summary>
    /// <param name="pathTrackInfo"></param>
    /// <returns></returns>
    float GetSpeed(PathTrackInfo pathTrackInfo)
    {
        // Distance to cover this frame.
        return pathTrackInfo.curSpeed * Time.deltaTime;
    }
    
    
    /// <summary>
    /// 路径节点
    /// </summary>
    internal class SplineNode
    {
        internal Vector3 Point;
        internal float Time;
        internal Vector2 EaseIO; // X is Out, Y is In
        internal SplineNode(Vector3 p, float t, Vector2 io)
        {
            Point = p;
            Time = t;
            EaseIO = io;
        }

        /// <summary>
        /// Copy constructor; SetAutoCloseMode edits the copies, so the original nodes keep their
        /// positions and times.
        /// </summary>
        internal SplineNode(SplineNode o)
        {
            Point = o.Point;
            Time = o.Time;
            EaseIO = o.EaseIO;
        }
    }


}
