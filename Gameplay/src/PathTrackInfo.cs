/*
 * Holds one unit's progress along a path, which PathInterpolator reads and rewrites on every move.
 * Init resets it for a new run, and Update recomputes curSpeed each frame from stop time and
 * acceleration. CheckStopMove tells the interpolator to hold at a node while the current
 * pathPointData asks for a stop.
 */
using UnityEngine;

/// <summary>
/// 路径记录信息
/// </summary>
public class PathTrackInfo {
    public int pathIndex;
    public int pathPointId;//路径点Id
    public PathOrientation pathOri;

    public Vector3 direction;//当前路径点方向
    public Vector3 position;//当前位置
    public Vector3 curDirect;//当前直线方向
    public float curSpeed;//当前运动速度
    //用于控制速度
    public float stopTime = 0;//停止时间
    public float mSpeed = 0;//基础速度
    /// <summary>
    /// −1 keeps accelerating forever.
    /// </summary>
    public float aSpeedTime = 0;//加速度时间
    public float aSpeed = 0;//加速值

    public float movePercent = 0;//当前运动百分比
    public float moveDis = 0;//已运动的距离
    /// <summary>
    /// 0 runs once, −1 loops forever, and n &gt; 0 adds n more passes.
    /// </summary>
    public int pathLoopLimit = 0;//路径循环次数
    public float curSamLen = 0;//当前运动长度
    public bool beEndPath;//是否走完路径
    public bool beStartPath = false;

    public bool beEndDestroy = false;//是否走完路径销毁对象

    public bool beMoveEndPath = false; //是否走另一条路径

    public PathPointData pathPointData;//当前路径数据
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="speed"></param>
    public void Init(float speed)
    {
        pathIndex = 0;
        // Starts after the padding node at index 0.
        pathPointId = 1;
        mSpeed = speed;
        stopTime = 0;
        aSpeedTime = 0;
        aSpeed = 0;
        movePercent = 0;
        // Init leaves position, direction, moveDis and curSpeed as they were.
        pathLoopLimit = 0;
        curSamLen = 0;
        beEndPath = false;
        beStartPath = true;
        pathPointData = null;
        beMoveEndPath = false;
        beEndDestroy = false;
        pathOri = PathOrientation.Null;
    }
    /// <summary>
    /// 轮询
    /// </summary>
    public void Update()
    {
        UpdateSpeed();
    }
    /// <summary>
    /// 更新当前速度
    /// </summary>
    private void UpdateSpeed()
    {
        if (stopTime == -1)//永久停下来
        {
            curSpeed = 0;
        }
        else
        {
            if (stopTime > 0)
            {
                // Speed stays zero on the frame the countdown crosses zero; stopTime is cleared on
                // the next call.
                stopTime -= Time.deltaTime;
                curSpeed = 0;
            }
            else
            {
                stopTime = 0;
                if (aSpeedTime > 0 || aSpeedTime == -1f)//永久加减速
                {
                    if(aSpeedTime > 0)
                    aSpeedTime -= Time.deltaTime;//减速时间片
                    // aSpeed is added once per call and is not scaled by deltaTime; for example,
                    // 0.1 over 60 calls adds 6.
                    mSpeed += aSpeed;//增加速度

                    // mSpeed is clamped to 0.05–50 only while accelerating; otherwise it passes
                    // through unchanged.
                    if (mSpeed > 50) //限制最大移动速度
                    {
                        mSpeed = 50;
                    }
                    if (mSpeed < 0.05)  //限制最小移动速度
                    {
                        mSpeed = 0.05f;
                    }
                }
                
                curSpeed = mSpeed;
            }

        }
    }
    /// <summary>
    /// 是否停止移动
    /// </summary>
    /// <returns></returns>
    public bool CheckStopMove()
    {
        // Any one of these conditions holds the unit.
        if (pathPointData != null)
        {

            if (pathPointData.beChangeSpeed && pathPointData.speed == 0)//停止移动
            {
                return true;
            }
            if (pathPointData.stopTime == -1 || pathPointData.stopTime > 0)//停止时间
            {
                return true;
            }
            if (pathPointData.beStopTimeOnAnimation)
            {
                return true;//动画时间结束后停止移动
            }
        }
        return false;
    }
}
