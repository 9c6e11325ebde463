/*
 * Moves a bullet each frame through an ordered list of BulletMoveStage entries. The switch in
 * DoMoveStage handles five movers: straight with acceleration, parabola, tracking, spiral and
 * path. Init copies speeds and pause timers from BulletData, resolves a target and sets up stage
 * 0. Update then adds camera-scroll drift, runs the pause window, advances stages on their timers
 * and calls the mover for the current BulletMoveType. The movers share moveSpeed, moveSpeedV3,
 * aSpeedV3, targetEndPosV3 and initAngle, which each stage's InitMoveData may rewrite, and the
 * tracking mover hands removal to the Bullet through SetMoveEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 子弹的移动管理
/// 用于处理子弹的移动（根据各种数据类型的参数）
/// </summary>
public class BulletMoveControl : MonoBehaviour {
    /// <summary>
    /// When set, DoMove halts the bullet once a z acceleration opposing moveSpeed has cancelled it,
    /// instead of letting the bullet reverse.
    /// </summary>
    [HideInInspector]
    public bool beSpeedZeroByStay = false;

    //与背景移动同步
    [CNName("跟随屏幕移动", false)]
    public bool beMoveWithCamera = true;
    /// <summary>
    /// Stages run in index order. After the last stage's time runs out, its motion keeps running,
    /// because curBulletMoveStage is not replaced.
    /// </summary>
    [HideInInspector]
    public List<BulletMoveStage> moveStageList;
    /// <summary>
    /// 子弹坐标
    /// </summary>
    [System.NonSerialized]
    public Transform myTF;
    [CNName("与地面平行", false)]
    public bool beOnGround = false;
    /// <summary>
    /// 发射源
    /// </summary>
    private Bullet bullet;
    //目标
    private Transform targetTF;
    //目标
    private Transform targetCenterTF;
    //最终的目标的位置
    [System.NonSerialized]
    public Vector3 targetEndPosV3;
    //--------移动控制--------
    //当前移动阶段的移动数据
    private BulletMoveStage curBulletMoveStage;
    //整体的状态配置
    private BulletMoveType bulletMoveType;
    //当前的阶段index
    private int curMoveStageIndex = 0;
    //阶段时间
    private float curMoveStageTime = 0;
    //是否是最后阶段
    private bool beLastMoveStage = false;
    //移动速度 机枪
    private float moveSpeed;
    //移动速度向量
    private Vector3 moveSpeedV3;
    //加速度移动 机枪
    private Vector3 aSpeedV3;
    //当前加速度
    private Vector3 curASpeedV3;
    //抛物线移动的方式
    private ParabolaDataConfig parabolaDataConfig;
    //当前偏差的控制删除时间
    private bool beStay = false;
    /// <summary>
    /// Seconds until the pause starts, copied from BulletData in Init and counted down by
    /// UpdateStayTime.
    /// </summary>
    private float StartStayTime;
    /// <summary>
    /// Length of the pause, counted down only after StartStayTime reaches zero.
    /// </summary>
    private float StayTime;
    //是否有追踪 一阶段追踪 如果没有追踪目标 则删除
    private bool beMoveTrack = false;
    /// <summary>
    /// Launch rotation. DoMove and DoMoveParabola restore it before local-space translation, so the
    /// facing that UpdateRotation sets each frame does not bend the path.
    /// </summary>
    private Vector3 initAngle;//初始的角度
    /// <summary>
    /// Random per-axis offset rolled once per parabola stage and added to every end point that
    /// GetEndPos builds.
    /// </summary>
    private Vector3 trackTargetPosOffestV3;//追踪目标偏移
    private Vector3 curPos;
    private Vector3 lastPos;
    /// <summary>
    /// Velocity accumulated from aSpeedV3 during a parabola and applied in world space on top of
    /// moveSpeedV3. It is zeroed at stage start and at the top-of-arc switch.
    /// </summary>
    private Vector3 Gravity;
    /// <summary>
    /// Elapsed time in the point-controlled parabola mode. It jumps to moveToTopTime when the rise
    /// is cut short.
    /// </summary>
    private float parabolaMoveTime;

    //是否抛物线顶点
    private bool beMoveToParabolaTop;
    /// <summary>
    /// 终点
    /// </summary>
    private Vector3 angleEndPosV3;
    /// <summary>
    /// 移动方向
    /// </summary>
    private Vector3 moveDirtecion;
    //--------移动控制 结束--------
    private float originX = 0;
    private float originY = 0;
    //路径移动模式的相关数据
    List<PathConfigData> pathConfigDataList;
    /// <summary>
    /// 路径移动的参数
    /// </summary>
    private PathTrackInfo pathTrackInfo = new PathTrackInfo();
    /// <summary>
    /// Caches the transform so myTF is set before Init or Update use it.
    /// </summary>
    void Awake()
    {
        myTF = transform;
    }

    /// <summary>
    /// 子弹相关数据初始化
    /// </summary>
    /// <param name="_bullet"></param>
    /// <param name="bulletData"></param>
    public void Init(Bullet _bullet, BulletData bulletData, GameObject target)
    {
        bullet = _bullet;
        targetTF = target == null ? null : target.transform;
        // Enemies are aimed at through their myCenterTF and players through their own transform.
        // Any other object leaves targetCenterTF unchanged.
        if (targetTF)
        {
            if (targetTF.GetComponent<EnemyBase>())
                targetCenterTF = targetTF.GetComponent<EnemyBase>().myCenterTF;
            else if (targetTF.GetComponent<PlayerBase>())
            {
                targetCenterTF = targetTF.GetComponent<PlayerBase>().transform;
            }
        }

        moveSpeed = bulletData.moveSpeed;
        // Fresh vectors, so the parabola setup can overwrite aSpeedV3 and moveSpeedV3 for this
        // bullet alone.
        aSpeedV3 = new Vector3(bulletData.aSpeedV3.x, bulletData.aSpeedV3.y, bulletData.aSpeedV3.z);
        moveSpeedV3 = new Vector3(bulletData.moveSpeedV3.x, bulletData.moveSpeedV3.y, bulletData.moveSpeedV3.z);
        StartStayTime = bulletData.startStayTime;
        StayTime = bulletData.stayTime;

        // Seeds both positions at spawn, so the first UpdateRotation measures displacement from
        // the launch point.
        lastPos = transform.position;
        curPos = transform.position;
        curASpeedV3 = Vector3.zero;
        initAngle = transform.eulerAngles;

        // All stage state is reset here, so calling Init again restarts the bullet at stage 0.
        curMoveStageIndex = 0;
        curMoveStageTime = 0;
        beLastMoveStage = false;
        beMoveTrack = false;
        targetEndPosV3 = Vector3.zero;
        
        // Stays null for an empty stage list, which makes Update return early.
        curBulletMoveStage = curMoveStageIndex >= moveStageList.Count ? null : moveStageList[curMoveStageIndex];
        // The first call runs the one-time target check. If it leaves no target, the bullet is
        // flagged as on its last stage and keeps stage 0's motion for good.
        if (!BeCheckLastMoveStage())
        {
            
        }
        else
        {
            beLastMoveStage = true;
        }

        //基础移动的第一次初始化
        InitMoveData();

        //出事就无偏移
        beStay = false;
    }


    private void Update()
    {
        // Camera drift is applied before the early returns, so bullets keep pace with scrolling
        // while paused or when they have no stages.
        if (beMoveWithCamera)
            myTF.Translate(Vector3.forward * PlayerControl.Instance.speed * Time.deltaTime, Space.World);

        if (moveStageList.Count <= 0 || curBulletMoveStage == null)
            return;

        // The parabola end point scrolls with the camera. A zero vector counts as "not set" and is
        // left alone.
        if (targetTF != null && targetEndPosV3 != Vector3.zero)
        {
            targetEndPosV3 += new Vector3(0, 0, (PlayerControl.Instance.speed) * Time.deltaTime);
        }

        //等待时间更新
        UpdateStayTime();

        // During the pause, neither the stage timer nor movement advances; only the camera drift
        // above applies.
        if (beStay)
            return;

        //移动阶段更新
        UpdateMoveStage();

        //移动阶段移动处理
        DoMoveStage();

		if (beOnGround)
		{
			myTF.position = new Vector3(myTF.position.x, 0, myTF.position.z);
		}
	}
	/// <summary>
	/// 更新偏移计时控制
	/// </summary>
	private void UpdateStayTime()
    {
        // Example: startStayTime 0.5 and stayTime 0.3 make the bullet move for 0.5 s, freeze for
        // 0.3 s, then move on. With stayTime at or below 0, beStay is set and cleared in the same
        // call, so there is no freeze.
        StartStayTime -= Time.deltaTime;
        if (StartStayTime <= 0)
        {
            StayTime -= Time.deltaTime;
            beStay = true;
            if (StayTime <= 0)
            {
                beStay = false;
            }
        }


    }


    /// <summary>
    /// 更新移动阶段
    /// </summary>
    private void UpdateMoveStage()
    {
        // Once on the last stage, its timer no longer runs, so the current mover continues
        // indefinitely.
        if (beLastMoveStage)
            return;
        // A stage time of -1 never ends on its own. A path stage is the exception: it falls
        // through once pathTrackInfo reports the path's end. Because any elapsed time is at least
        // -1, it then advances on that same frame.
        if (curBulletMoveStage.stayStageTime == -1)
        {//无限移动 一直到消失 出屏幕销毁或者到主角身边销毁 或者追踪目标需要重新选择，如果追踪不到重新选择
            if (bulletMoveType == BulletMoveType.路径)
            {
                //如果移动到结尾，那不会移动到下个移动阶段，
                if (pathTrackInfo != null && pathTrackInfo.beMoveEndPath)
                {
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        curMoveStageTime += Time.deltaTime;

        // Example: a stage time of 2 switches after 2 s of unpaused time. The timer restarts at 0
        // and the next stage's data is loaded unless the index has run past the list.
        if (curMoveStageTime >= curBulletMoveStage.stayStageTime)
        {
            curMoveStageIndex++;
            curMoveStageTime = 0;
            if (!BeCheckLastMoveStage())
            {
                InitMoveData();
            }
            else
            {
                beLastMoveStage = true;

            }
        }
    }

    private bool BeCheckLastMoveStage()
    {
        if (curMoveStageIndex < moveStageList.Count)
        {
            // beMoveTrack only records that this one-time check has run. If CheckTrackObj rejects
            // the target, player bullets pick a random on-screen enemy. If no target remains, the
            // method reports "last stage", which pins the bullet to its current stage.
            if (!beMoveTrack)
            {
                beMoveTrack = true;
                //第一次检测 是否具有追踪  有追踪就分配目标
                if (!CheckTrackObj())
                {
                    if (bullet.beBelongToPlayer && targetTF == null)
                    {
                        var enemyList = EnemyManager.Instance.GetEnemyListInScreen();
                        if (enemyList.Count >= 1)
                        {
                            targetTF = enemyList[Random.Range(0, enemyList.Count)].transform;
                            targetCenterTF = targetTF.GetComponent<EnemyBase>().myCenterTF;
                        }
                    }
                }
                //第一次检测 如果没有目标 只能删除
                if (targetTF == null)
                    return true;
            }
            // After the first check, only the index decides: inside the list means "not last".
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 初始化移动的必要的数据
    /// </summary>
    private void InitMoveData()
    {
        // Runs only while the index is inside the list, so an over-run leaves the previous stage's
        // data in place.
        if (curMoveStageIndex < moveStageList.Count)
        {
            curBulletMoveStage = moveStageList[curMoveStageIndex];
            bulletMoveType = curBulletMoveStage.moveType;
			// Without beChangeMoveSpeed, the speed carries over from the previous stage or from
			// BulletData.
			if (curBulletMoveStage.beChangeMoveSpeed)
			{
                moveSpeed = curBulletMoveStage.changeMoveSpeed;
            }

            // Only the parabola, spiral and path types need setup. DoMove and DoTraceMove work
            // from moveSpeed and the current rotation.
            if (BulletMoveType.抛物线 == bulletMoveType)
            {
                InitParabola();
            }
            else if (bulletMoveType == BulletMoveType.螺旋)
            {
                Init();
            }
            else if (BulletMoveType.路径 == bulletMoveType)
            {
                InitMovePath(curBulletMoveStage.pathConfigData);
            }
        }
    }
    /// <summary>
    /// 阶段移动处理
    /// </summary>
    private void DoMoveStage()
    {
        switch (bulletMoveType)
        {
            case BulletMoveType.普通:
                DoMove();
                break;
            case BulletMoveType.抛物线:
                DoMoveParabola();
                break;
            case BulletMoveType.追踪:
                DoTraceMove();
                break;
            case BulletMoveType.螺旋:
                DoMoveAngle();
                break;
            case BulletMoveType.路径:
                DoMovePath();
                break;
            default:
                break;

        }

        // beSpiralMove layers DoMoveAngle on top of whichever mover ran, so a 螺旋 stage with the
        // flag set calls it twice in one frame.
        if (curBulletMoveStage.beSpiralMove)
        {
            DoMoveAngle();
        }
    }

    /// <summary>
    /// 基础移动
    /// </summary>
    private void DoMove()
    {
        // Restoring the launch rotation keeps forward travel along the original heading, even
        // after UpdateRotation turned the bullet last frame.
        myTF.eulerAngles = initAngle;

        // This check applies only when all acceleration is on z and opposes moveSpeed. Example:
        // moveSpeed 10 with an accumulated z of -10.5 sums to -0.5 and returns. The bullet stops,
        // and since curASpeedV3 no longer grows, it stays stopped.
        if (beSpeedZeroByStay)
        {
            if (curASpeedV3.x == 0 && curASpeedV3.y == 0)
            {
                if ((moveSpeed * curASpeedV3.z < 0))
                {
                    if (moveSpeed < 0)
                    {
                        if (curASpeedV3.z + moveSpeed > 0)
                            return;
                    }
                    else
                    {
                        if (curASpeedV3.z + moveSpeed < 0)
                            return;
                    }
                }
            }

        }
        myTF.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        // curASpeedV3 is the velocity built up from aSpeedV3. It is applied in local space after
        // the base speed.
        if (aSpeedV3 != Vector3.zero)
        {
            curASpeedV3 += aSpeedV3 * Time.deltaTime;

            myTF.Translate(curASpeedV3 * Time.deltaTime);

        }

        // Facing follows the actual frame displacement only when the bullet is both moving and
        // accelerating.
        if (moveSpeed != 0 && curASpeedV3 != Vector3.zero)
            UpdateRotation();
    }

    //  追踪代码
    private void DoTraceMove()
    {
        // A valid target is re-aimed every frame. Once CheckTrackObj drops the target, the bullet
        // flies straight along its last facing.
        if (CheckTrackObj())
        {
            myTF.LookAt(targetCenterTF.position);
        }
        myTF.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        // The distance is measured to the target's root position, not its centre, with a 0.5-unit
        // catch radius.
        if (targetTF && Vector3.Distance(myTF.position, targetTF.position) < 0.5f)
        {
            SetMoveEnd();
        }
    }

    /// <summary>
    /// 检测是否是这个物体
    /// </summary>
    /// <returns></returns>
    public bool CheckTrackObj()
    {
        // A target is rejected if it is missing, or if it is an EnemyBase that is dead or no
        // longer registered with EnemyManager. Any rejection clears targetTF, and only the
        // one-time check in BeCheckLastMoveStage ever picks a new target.
        if (targetTF == null || (targetTF.GetComponent<EnemyBase>() && (targetTF.GetComponent<EnemyBase>().beDead
            || !EnemyManager.Instance.CheckEnemyInManager(targetTF.GetComponent<EnemyBase>()))))
        {
            targetTF = null;
            return false;
        }
        else if (Camera.main)
        {
            // A target outside the screen rectangle is dropped. Without a main camera, every
            // target is dropped.
            Vector2 v2 = Camera.main.WorldToScreenPoint(targetTF.position);
            if (v2.x > Screen.width || v2.x < 0 || v2.y < 0 || v2.y > Screen.height)
            {
                targetTF = null;
                return false;
            }
        }
        else
        {
            targetTF = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 抛物线移动
    /// </summary>
    private void InitParabola()
    {
        parabolaDataConfig = curBulletMoveStage.parabolaDataConfig;

        // Each axis is rolled uniformly within plus or minus the configured offset. For example,
        // an x offset of 2 yields a value in [-2, 2].
        trackTargetPosOffestV3 = new Vector3(Random.Range(-parabolaDataConfig.controlEndPosOffestV3.x, parabolaDataConfig.controlEndPosOffestV3.x),
            Random.Range(-parabolaDataConfig.controlEndPosOffestV3.y, parabolaDataConfig.controlEndPosOffestV3.y),
                Random.Range(-parabolaDataConfig.controlEndPosOffestV3.z, parabolaDataConfig.controlEndPosOffestV3.z));

        // The end point is only computed when a target exists. Otherwise targetEndPosV3 keeps its
        // earlier value.
        if (targetTF != null)
            targetEndPosV3 = GetEndPos();
        Gravity = Vector3.zero;
        // 控制顶点速度都会优先
        if (parabolaDataConfig.beControlOnPoints)
        {
            aSpeedV3 = Vector3.zero;
            // The solve makes the bullet reach controlTopPosV3 in moveToTopTime. Example: offset
            // (0,4,6), time 2 and moveSpeed 10 give a y acceleration of -5, x speed 0, z speed 3,
            // and y speed 4/2 + 5 = 7.
            aSpeedV3.y = (0 - moveSpeed) / parabolaDataConfig.moveToTopTime;

            //让自身N米高度（local）
            Vector3 v3 = myTF.position + parabolaDataConfig.controlTopPosV3;

            moveSpeedV3.x = (v3.x - myTF.position.x) / (parabolaDataConfig.moveToTopTime);
            moveSpeedV3.y = (v3.y - myTF.position.y) / parabolaDataConfig.moveToTopTime - aSpeedV3.y * parabolaDataConfig.moveToTopTime / 2;
            moveSpeedV3.z = (v3.z - myTF.position.z) / (parabolaDataConfig.moveToTopTime);
            parabolaMoveTime = 0;
        }
        else if (parabolaDataConfig.beControlOnSpeed)
        {
            // In speed-controlled mode, only non-普通 end types build an arc. They decelerate x and
            // y so that vertical motion peaks after the stayTime computed below.
            if (parabolaDataConfig.endType != ParabolaEndType.普通)
            {
                angleEndPosV3 = new Vector3(targetEndPosV3.x, myTF.position.y, targetEndPosV3.z);
                float stayTime = 0;
                if (parabolaDataConfig.beSetAngleToEnd)
                {
                    moveDirtecion = angleEndPosV3 - myTF.position;
                    // stayTime is the time to cover the distance at moveSpeedV3.z, scaled by
                    // moveToTopRange. Example: distance 20, speed 10 and range 0.5 give 1 s, so a
                    // y speed of 6 gets a y acceleration of -6.
                    stayTime = Mathf.Abs(moveDirtecion.magnitude / moveSpeedV3.z * parabolaDataConfig.moveToTopRange);
                    myTF.LookAt(angleEndPosV3);
                    // The facing toward the end point becomes the new initAngle, so
                    // DoMoveParabola's local-space moveSpeedV3 heads at the target.
                    initAngle = new Vector3(myTF.eulerAngles.x, myTF.eulerAngles.y, myTF.eulerAngles.z);
                }
                else
                {
                    moveDirtecion = targetEndPosV3 - myTF.position;
                    stayTime = Mathf.Abs(moveDirtecion.z / moveSpeedV3.z * parabolaDataConfig.moveToTopRange);
                }
                aSpeedV3.x = -moveSpeedV3.x / stayTime;
                aSpeedV3.y = -moveSpeedV3.y / stayTime;
                aSpeedV3.z = 0;
            }
        }
        beMoveToParabolaTop = true;
    }

    private void DoMoveParabola()
    {
        // Acceleration is integrated into Gravity before the phase check, so a phase switch this
        // frame resets it before it is applied.
        Gravity += aSpeedV3 * Time.deltaTime;
        UpdateMoveSpeedAndGravity();
        // With beSetAngleToEnd, moveSpeedV3 is read in the restored launch frame. Otherwise it is
        // a world-space velocity.
        if (parabolaDataConfig.beSetAngleToEnd)
        {
            myTF.eulerAngles = new Vector3(initAngle.x, initAngle.y, initAngle.z);
            myTF.Translate(moveSpeedV3 * Time.deltaTime);
        }
        else
        {
            myTF.Translate(moveSpeedV3 * Time.deltaTime, Space.World);
        }
        myTF.Translate(Gravity * Time.deltaTime, Space.World);
        // Points the bullet along this frame's combined displacement.
        UpdateRotation();
    }

    private void UpdateMoveSpeedAndGravity()
    {
        if (parabolaDataConfig.beControlOnPoints)
        {
            parabolaMoveTime += Time.deltaTime;
            if (parabolaMoveTime < parabolaDataConfig.moveToTopTime)
            {
                // The rise is cut short once the accumulated downward velocity exceeds the launch
                // y speed. Gravity.y is clamped so vertical motion cancels, and the clock jumps to
                // the top.
                if (Mathf.Abs(Gravity.y) > Mathf.Abs(moveSpeedV3.y))
                {
                    Gravity.y = -moveSpeedV3.y;
                    parabolaMoveTime = parabolaDataConfig.moveToTopTime;
                }
            }
            else if (parabolaMoveTime < parabolaDataConfig.moveToEndTime + parabolaDataConfig.moveToTopTime)
            {
                // This runs once at the top. It solves d = v·t + a·t²/2 for constant accelerations
                // that land on targetEndPosV3 after moveToEndTime. Example: z gap 12, z speed 3
                // and time 2 give a.z = 2(12 − 6)/4 = 3. The y axis starts from zero speed.
                if (beMoveToParabolaTop)
                {
                    beMoveToParabolaTop = false;
                    Vector3 v3 = targetEndPosV3 - myTF.position;
                    float t2 = parabolaDataConfig.moveToEndTime * parabolaDataConfig.moveToEndTime;
                    aSpeedV3.x = 2 * (v3.x - moveSpeedV3.x * parabolaDataConfig.moveToEndTime) / (t2);
                    aSpeedV3.y = 2 * v3.y / (t2);
                    aSpeedV3.z = 2 * (v3.z - moveSpeedV3.z * parabolaDataConfig.moveToEndTime) / (t2);
                    moveSpeedV3.y = 0;
                    Gravity = Vector3.zero;
                }
            }
        }
        else if (parabolaDataConfig.beControlOnSpeed)
        {
            if (parabolaDataConfig.endType != ParabolaEndType.普通)
            {
                // The top is detected when the accumulated vertical velocity has cancelled the
                // launch y speed. The arc to the end point is then set up once.
                if (Mathf.Abs(Gravity.y) >= Mathf.Abs(moveSpeedV3.y) && beMoveToParabolaTop)
                {
                    beMoveToParabolaTop = false;
                    Vector3 v3 = Vector3.zero;
                    float t2 = 0;
                    // Here t2 is a flight time, not a square. With beSetAngleToEnd, it is the
                    // straight-line distance over moveSpeedV3.z, and the world x gap is zeroed so
                    // only y gets a catch-up acceleration.
                    if (parabolaDataConfig.beSetAngleToEnd)
                    {
                        angleEndPosV3 = new Vector3(targetEndPosV3.x, myTF.position.y, targetEndPosV3.z);
                        v3 = angleEndPosV3 - myTF.position;
                        t2 = Mathf.Abs(v3.magnitude / moveSpeedV3.z);
                        myTF.LookAt(angleEndPosV3);
                        initAngle = new Vector3(myTF.eulerAngles.x, myTF.eulerAngles.y, myTF.eulerAngles.z);
                        v3 = targetEndPosV3 - myTF.position;
                        v3.x = 0;

                    }
                    else
                    {
                        v3 = targetEndPosV3 - myTF.position;
                        t2 = v3.z / moveSpeedV3.z;
                    }

                    // With x and y speeds zeroed, a = 2d/t² lands each axis in t2. Example: a y
                    // gap of -5 over 1 s gives -10.
                    aSpeedV3.x = 2 * v3.x / (t2 * t2);
                    aSpeedV3.y = 2 * v3.y / (t2 * t2);
                    aSpeedV3.z = 0;
                    moveSpeedV3.x = 0;
                    moveSpeedV3.y = 0;
                    Gravity = Vector3.zero;
                }
            }
        }
    }

    private void UpdateRotation()
    {
        curPos = myTF.position;
        Vector3 dir = curPos - lastPos;
        // A zero displacement has no direction, so the previous rotation is kept.
        if (dir != Vector3.zero)
            myTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
        lastPos = curPos;
    }

    /// <summary>
    /// 的得到结束的坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 GetEndPos()
    {
        Vector3 end = trackTargetPosOffestV3;
        Vector3 target = Vector3.zero;
        //若有追踪目标
        if (targetTF != null)
        {
            // For players, the aim point is their centre point rather than their root.
            target = targetTF.position;
            if (targetTF.GetComponent<PlayerBase>())
                target = targetTF.GetComponent<PlayerBase>().GetCenterPoint();
        }
        else
        {
            // Without a target, the aim point uses the player's height. Player bullets aim 2 ×
            // attackAdjustDistance ahead of themselves; others aim at the player's z.
            if(bullet.beBelongToPlayer)
            {
                target = new Vector3(myTF.position.x, PlayerMain.Instance.myTF.position.y, myTF.position.z + PlayerMain.Instance.attackAdjustDistance * 2);
            }
            else
            {
                target = new Vector3(myTF.position.x, PlayerMain.Instance.myTF.position.y, PlayerMain.Instance.myTF.position.z);
            }
        }

        // Whatever the end type, the random offset from InitParabola is added to the chosen point.
        if (parabolaDataConfig.endType == ParabolaEndType.特殊对象为终点)
        {
            end += target;
        }
        else if (parabolaDataConfig.endType == ParabolaEndType.距离自身偏移为终点)
        {
            // The end point is the bullet's own x and z at the player's height, plus the
            // configured self offset.
            end += new Vector3(myTF.position.x, PlayerMain.Instance.myTF.position.y,
                myTF.position.z) + parabolaDataConfig.endPosOnSelfOffestV3;
        } 
        else
        {
            // Any other end type keeps the bullet's own x and takes the target's height and depth.
            end += new Vector3(myTF.position.x, 
                target.y, target.z);
        }

        return end;
    }




    /// <summary>
    /// 当停止移动立刻删除
    /// </summary>
    void SetMoveEnd()
    {
        // Removal is left entirely to the owning Bullet.
        bullet.SetDestroy();

    }



    public bool CheckTrackTarget()
    {
        // Reports whether any stage uses the tracking mover, DoTraceMove.
        for (int i = 0; i < moveStageList.Count; i++)
        {
            if (moveStageList[i].moveType == BulletMoveType.追踪)
                return true;
        }

        return false;
    }



    #region 螺旋线待用脚本


    /// <summary>
    /// Parameterless overload used by InitMoveData for 螺旋 stages. It is separate from the Init that
    /// takes the bullet data.
    /// </summary>
    void Init()
    {
        originY = transform.position.y;
        originX = transform.position.x;
    }

    private void DoMoveAngle()
    {

        // Moves spiralTF halfway from its current local position toward the circle point each
        // frame. The bullet's own transform is not moved here.
        Vector3 newPos = Vector3.Slerp(curBulletMoveStage.spiralDataConfig.spiralTF.localPosition, GetPos(), 0.5f);
        fixAngle(curBulletMoveStage.spiralDataConfig.spiralTF.parent.position + newPos);
        curBulletMoveStage.spiralDataConfig.spiralTF.localPosition = newPos;

        if (curBulletMoveStage.spiralDataConfig.showLine)
            Debug.DrawLine(transform.position, GetPos(), Color.green, 10);
    }
    void fixAngle(Vector3 pos)
    {
        // With isLookAt, spiralTF faces its new point. Otherwise the bullet's local rotation is
        // snapped to a yaw of 0 or 180 according to the sign of its forward z.
        if (curBulletMoveStage.spiralDataConfig.isLookAt)
            curBulletMoveStage.spiralDataConfig.spiralTF.LookAt(pos);
        else if (transform.localRotation.eulerAngles != Vector3.zero)
        {
            if (transform.forward.z < 0)
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            else
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }
    private Vector3 GetPos()
    {
        // The point lies on a circle of radius amplitude in local x/y, with phase period·z + c
        // taken from world z. Example: period π turns once per 2 units of z. When isPositive is
        // false, π/(2·period) is added to the phase.
        return new Vector3
        {
            z = 0,
            x = curBulletMoveStage.spiralDataConfig.amplitude *
             Mathf.Sin(curBulletMoveStage.spiralDataConfig.period * transform.position.z + +curBulletMoveStage.spiralDataConfig.c +
             (curBulletMoveStage.spiralDataConfig.isPositive ? 0 : (Mathf.PI / (curBulletMoveStage.spiralDataConfig.period * 2)))),
            y = curBulletMoveStage.spiralDataConfig.amplitude *
            Mathf.Cos(curBulletMoveStage.spiralDataConfig.period * transform.position.z + +curBulletMoveStage.spiralDataConfig.c +
            (curBulletMoveStage.spiralDataConfig.isPositive ? 0 : (Mathf.PI / (curBulletMoveStage.spiralDataConfig.period * 2))))
        };
    }
    #endregion


    #region 运动轨迹
    /// <summary>
    /// 路径轨迹初始化
    /// </summary>
    /// <param name="pathConfigDatas">参数集合</param>
    void InitMovePath(PathConfigData pathConfigDatas)
    {
        // The list holds at most this stage's single config and is cleared on every path stage.
        // pathTrackInfo is then restarted with the current moveSpeed.
        if (pathConfigDataList == null)
            pathConfigDataList = new List<PathConfigData>();
        pathConfigDataList.Clear();
        if (pathConfigDatas != null)
        {
            pathConfigDataList.Add(pathConfigDatas);
        }

        //初始化路径参数

        pathTrackInfo.Init(moveSpeed);
    }
    void DoMovePath()
    {
        // The per-frame outputs are cleared before pathTrackInfo.Update and PathManager fill them
        // in again.
        pathTrackInfo.direction = Vector3.zero;
        pathTrackInfo.moveDis = 0;
        pathTrackInfo.beEndDestroy = false;
        pathTrackInfo.beEndPath = false;
        pathTrackInfo.Update();
        pathTrackInfo = PathManager.mInstance.GetMoveDirection(pathTrackInfo, pathConfigDataList);
        // direction is applied as this frame's world displacement as is, with no Time.deltaTime
        // factor here.
        myTF.Translate(pathTrackInfo.direction, Space.World);
    }
    #endregion
}
