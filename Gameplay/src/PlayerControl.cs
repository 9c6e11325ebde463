/*
 * Moves a squad of player characters forward as one unit: a captain in slot 0 and side members in
 * slots 1 (left) and 2 (right). Each Update moves this transform straight ahead or along the
 * current ground's spline. Swipes from OnMove shift playerNode sideways inside
 * ±horizontalLimitValue. Most commands (run, attack, jump, sprint, buffs) are passed on to every
 * entry of playerList. When a member dies it is removed, and survivors can be promoted by swapping
 * their PlayerBase component for another type. Relive rebuilds the dead from GameControl's
 * creation list and deadList, and CheckPlayerRelive finishes the revival once every relive
 * animation has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/*
 * 	以下说明都是假设在前向正方
 * 
 * 
 * */

/// <summary>
/// 角色控制
/// 
/// 与角色自己的控制器配合
/// 
/// 可进行队伍行进，改变队伍进队方向等行为
/// 
/// </summary>
public class PlayerControl : MonoBehaviour {

    #region Instance
    /// <summary>
    /// Set in Awake, so Instance returns null until some PlayerControl has awoken, and it refers to
    /// the last one that did.
    /// </summary>
    private static PlayerControl mInstance;
    public static PlayerControl Instance
    {
        get
        {
            return mInstance;
        }
    }
    #endregion

    #region public data define
    public PlayerCreator playerCreator;

    
    /// <summary>
    /// Squad speed that StartRun and EndSprint assign when car mode is off.
    /// </summary>
    [CNName("队伍行进的速度", false)]
    public float forwarSpeed = 10;
    [HideInInspector]
    public float verticalLimitValue = 0; //mVerticalLimitValue*2 = 玩家能移动范围的长度
    /// <summary>
    /// True while the side members hold their origin formation. StartManualMove clears it and
    /// ResetPos sets it. ReplaceMoveData returns while it is true, so a ReplaceMoveData invoke that
    /// was scheduled before a ResetPos does nothing.
    /// </summary>
    [HideInInspector]
    public bool isOrigin = true;
    [HideInInspector]
    public bool isInited = false;
    /// <summary>
    /// Makes the entry-complete logic in CheckPlyersCome run once per Init. DerictStart also sets
    /// it.
    /// </summary>
    [HideInInspector]
    public bool isComeAniEnd = false;
    /// <summary>
    /// CheckPlyersCome waits until this is true. Init clears it and DerictStart sets it.
    /// </summary>
    [System.NonSerialized]
    public bool isPlayCameraAnimEnd = false;

    /// <summary>
    /// Uniform localScale given to the captain whenever a captain is created or swapped in.
    /// </summary>
    [CNName("队长模型比例", false)]
    public float captainScale = 1;

    [CNName("队长初始位置", false)]
    public Transform playerOriginPosMain;   //队长初始位
    [CNName("左队员初始位置", false)]
    public Transform playerOriginPosLeft;   //输入方向向左初始位
    [CNName("右队员初始位置", false)]
    public Transform playerOriginPosRight;  //输入方向向右初始位
    /// <summary>
    /// ResetPos and Relive use these adjusted positions in place of the normal origins when an
    /// origin lies outside ±horizontalLimitValue in world x.
    /// </summary>
    [CNName("左队员初始调整位置", false)]
    public Transform playerFixedOriginPosLeft;   //输入方向向左初始位
    [CNName("右队员初始调整位置", false)]
    public Transform playerFixedOriginPosRight;  //输入方向向右初始位
    /// <summary>
    /// Targets that StartManualMove passes to OnMoveToCenter for the left and right members.
    /// </summary>
    [CNName("左队员变换位置", false)]
    public Transform playerPosLeft;         //输入方向向左变换位
    [CNName("右队员变换位置", false)]
    public Transform playerPosRight;        //输入方向向右变换位
    /// <summary>
    /// Spawn points for revived side members. Relive clamps their world x to ±horizontalLimitValue.
    /// </summary>
    public Transform playerRelivePosRight;
    public Transform playerRelivePosLeft;
    [CNName("合体机甲位置", false)]
    public Transform playerHTPos;           //人物合体位置

    /// <summary>
    /// Used in place of forwarSpeed by StartRun and EndSprint when isCarMode is set.
    /// </summary>
    [CNName("板车的速度", false)]
    public float carSpeed;
    [CNName("冲刺速度", false)]
    public float sprintSpeed;
    /// <summary>
    /// Forward speed in world units per second. Update moves the squad only when this is nonzero,
    /// so StopRun halts it by setting 0.
    /// </summary>
    [HideInInspector]
    public float speed;                     //当前速度
    /// <summary>
    /// Parent of the captain. OnMove shifts its localPosition.x, and RecalculateMovePos keeps that
    /// value within ±horizontalLimitValue.
    /// </summary>
    public Transform playerNode;            //抽象层次的人物节点
    public Transform cameraTarget;          //摄像机跟随目标
    /// <summary>
    /// Recomputed on every swipe step and used as the depth for ScreenToWorldPoint, so a screen
    /// delta becomes a world delta at the captain's distance from the camera.
    /// </summary>
    private float cameraDistance = 0;       //角色与照相机距离

    private bool mIsSplineRun = false;
    /// <summary>
    /// Setting true calls Init on the current ground's Spline and rewinds curDistance to 0, so
    /// DoSplineRun starts at the beginning of the path. Setting false only clears the flag, and
    /// Update falls back to DoNormalRun.
    /// </summary>
    public bool isSplineRun
    {
        get
        {
            return mIsSplineRun;
        }
        set
        {
            mIsSplineRun = value;
            if (value)
            {
                GroundManager.instance.curGround.GetComponent<Spline>().Init();
                curDistance = 0;
            }
        }
    }
    /// <summary>
    /// Distance travelled along the spline, advanced by speed × deltaTime each frame in
    /// DoSplineRun.
    /// </summary>
    private float curDistance;
    

    /// <summary>
    /// Half-width used in three places: for the world rectangle in CalculateMoveRange, for clamping
    /// playerNode's local x, and for clamping relive spawn x.
    /// </summary>
    [CNName("水平方向移动限制半长", false)]
    public float horizontalLimitValue;     //相机可记录移动范围的长度
    [CNName("相机水平方向移动半长", false)]
    public float cameraLimitValue;     //相机可移动范围的长度

    [HideInInspector]
    public List<PlayerBase> playerList = new List<PlayerBase>();

    #region 队员回队位时间参数
    /// <summary>
    /// Direction of the last swipe step, always a unit x vector or zero. OnMove zeroes it once
    /// input has been idle long enough.
    /// </summary>
    [System.NonSerialized]
    public Vector3 moveDirection;
    /// <summary>
    /// OnMove resets moveDirection and isMove only after mUpdateDirectionTime exceeds this value,
    /// or on the final swipe event.
    /// </summary>
    [CNName("更新方向及动作时间间隔", false)]
    public float updateDirectionTime = 0.2f;
    [CNName("更新方向及动作距离", false)]
    public float updateDirectionDis = 0.01f;


    /// <summary>
    /// StartManualMove schedules ReplaceMoveData after max(left, right delay) + max(left, right
    /// time). For example, delays 0.1 and 0.2 with times 0.3 and 0.25 give 0.2 + 0.3 = 0.5 s.
    /// </summary>
    [CNName("左队员到中间 延迟", false)]
    public float leftToCenterDelay;  //从初始位置出发的延迟
    [CNName("左队员到中间 时间", false)]
    public float leftToCenterTime;    //到终点的时间
    [CNName("左队员到中间 速度曲线", false)]
    public AnimationCurve leftToCenterSpeedCurve;  //队员到终点的速度曲线

    [CNName("右队员到中间 延迟", false)]
    public float rightToCenterDelay;  //从初始位置出发的延迟
    [CNName("右队员到中间 时间", false)]
    public float rightToCenterTime;    //到终点的时间
    [CNName("左队员到中间 速度曲线", false)]
    public AnimationCurve rightToCenterSpeedCurve;  //队员到终点的速度曲线




    [CNName("左队员还原 延迟", false)]
    public float CenterToLeftDelay;   //调整方向恢复原来的延迟
    [CNName("左队员还原 时间", false)]
    public float CenterToLeftTime;     //从终点到调整方向原位的时间
    [CNName("左队员还原 速度曲线", false)]
    public AnimationCurve CenterToLeftSpeedCurve;  //调整位到终点的速度曲线

    [CNName("右队员还原 延迟", false)]
    public float CenterToRightTime;   //调整方向恢复原来的延迟
    [CNName("右队员还原 时间", false)]
    public float CenterToRightSpeed;   //从终点到调整方向原位的时间
    [CNName("右队员还原 速度曲线", false)]
    public AnimationCurve CenterToRightSpeedCurve;  //调整位到终点的速度曲线




    [CNName("左队员甩尾 延迟", false)]
    public float leftFlickDelay;
    [CNName("左队员甩尾 时间", false)]
    public float leftFlickTime;
    [CNName("左队员甩尾 速度曲线", false)]
    public AnimationCurve leftFlickSpeedCurve;

    [CNName("右队员甩尾 延迟", false)]
    public float rightFlickDelay;
    [CNName("右队员甩尾 时间", false)]
    public float rightFlickTime;
    [CNName("左队员甩尾 速度曲线", false)]
    public AnimationCurve rightFlickSpeedCurve;
    #endregion


    [CNName("左队员速度", false)]
    public float leftSpeed;
    [CNName("右队员速度", false)]
    public float rightSpeed;
    [CNName("队长速度", false)]
    public float mainSpeed;
    
    /// <summary>
    /// 躲避前进持续的时间
    /// </summary>
    [CNName("躲避前进时间", false)]
    public float dodgeForwardTime;
    /// <summary>
    /// 躲避后退的速度
    /// </summary>
    [CNName("躲避后退速度", false)]
    public float dodgeBackSpeed;


    #region 自动攻击参数
    [CNName("自动攻击左右限制", false)]
    public float autoAttackhorizontalLimit;
    [CNName("自动攻击上下限制", false)]
    public float autoAttackVerticalLimit;
    #endregion

    #region 技能动作参数
    /// <summary>
    /// Set by StartRun and cleared by StopRun. OnMove also clears it when a swipe goes idle.
    /// </summary>
    [HideInInspector]
    public bool isMove = false;
    /// <summary>
    /// 进入重置逻辑的时间
    /// </summary>
    private float mUpdateDirectionTime;
    #endregion
    #region 冲刺移动参数
    [UnityEngine.HideInInspector]
    public List<PlayerExpression> playerExpressionList = new List<PlayerExpression>();
    #endregion

    #region 功能参数
    [CNName("复活后队员从后往前走的速度", false)]
    public float reliveComeSpeed = 5;
    [CNName("技能延迟", false)]
    public float skillDelay = 0;
    [CNName("特殊待机切换时间 正常", false)]
    public float specialIdleTimeNormal = 3;
    [CNName("特殊移动切换时间 正常", false)]
    public float specialMoveTimeNormal = 3;
    [CNName("特殊待机切换时间 受伤", false)]
    public float specialIdleTimeHurt = 3;
    [CNName("特殊移动切换时间 受伤", false)]
    public float specialMoveTimeHurt = 3;
    [CNName("受伤状态切换时间", false)]
    public float hurtTime = 3;
    #endregion

    #region 移动避障参数
    [CNName("翻滚距离下限", false)]
    public float dodgeRollDisMin;
    [CNName("翻滚距离上限", false)]
    public float dodgeRollDisMax;
    [CNName("翻滚距离角度", false)]
    public float dodgeRollAngle;
    [CNName("跳跃距离下限", false)]
    public float dodgeJumpDisMin;
    [CNName("跳跃距离上限", false)]
    public float dodgeJumpDisMax;
    [CNName("跳跃距离角度", false)]
    public float dodgeJumpAngle;
    /// <summary>
    /// Z distance between the captain's and the left member's origin points, computed in Awake.
    /// </summary>
    [System.NonSerialized]
    public float disInPlayer; //3个主角之间的距离（z轴有距离时）
    #endregion

    #region 360动画参数
    [CNName("镜头动画 怪物位置校准", false)]
    public Transform enemyAniTras;
    #endregion

    #region 影子参数
    [CNName("阴影", false)]
    public GameObject shadowObj;
    #endregion

    #region 合体参数
    [CNName("合体所需hit数", false)]
    public int mechCombineNeedValue;

    /// <summary>
    /// Buff counters that AddAttack, AddDefence and AddCoinUp increment on each call.
    /// </summary>
    [System.NonSerialized]
    public int addAttackNum;
    [System.NonSerialized]
    public int addDefenceNum;
    [System.NonSerialized]
    public int addCoinUpNum;
    [System.NonSerialized]
    public int invincibleNum;
    [System.NonSerialized]
    public float addAttackPercent;

    private int mHitNum = 0;
    /// <summary>
    /// Writing 0 resets the count and both timers. A nonzero write is ignored unless more than
    /// hitNumInterval has passed since the last accepted write. When accepted, the value is stored
    /// if no more than hitNumZeroTime has passed; otherwise the count restarts at 1. Both outcomes
    /// dispatch a HitNumEvent. Example with interval 0.1 and zero time 2: writing 5 at 0.5 s stores
    /// 5, and writing 6 three seconds later stores 1.
    /// </summary>
    public int hitNum
    {
        get
        {
            return mHitNum;
        }
        set
        {
            // The two timers advance by the same delta in Update and are reset together here and
            // on every accepted write, so they hold equal elapsed times.
            if (value == 0)
            {
                mHiTNumTime = 0;
                mHitZeroTime = 0;
                mHitNum = 0;
            }
            else 
            {
                if (mHiTNumTime > hitNumInterval)
                {
                    mHiTNumTime = 0;

                    if (mHitZeroTime <= hitNumZeroTime)
                    {
                        mHitZeroTime = 0;
                        mHitNum = value;
                        UGameEventDispatcher.dispatcherEvent(null, new HitNumEvent(mHitNum));

                    }
                    else
                    {
                        mHitZeroTime = 0; 
                        mHitNum = 1;
                        UGameEventDispatcher.dispatcherEvent(null, new HitNumEvent(mHitNum));
                    }

                }

            }

        }
    }
    [CNName("Hit清零时间", false)]
    public float hitNumZeroTime;
    [CNName("Hit取值间隔", false)]
    public float hitNumInterval;
    /// <summary>
    /// Seconds since the last accepted hitNum write.
    /// </summary>
    private float mHiTNumTime;
    private float mHitZeroTime;
    /// <summary>
    /// Seconds since the last periodic heal in UpdateSkill. It grows only while a captain exists.
    /// </summary>
    private float mAddHpTime;

    [HideInInspector]
    public bool isAutoAttack = false;
    /// <summary>
    /// PlayerDead re-issues StartAttack while this is set, so survivors keep attacking after the
    /// list changes.
    /// </summary>
    [HideInInspector]
    public bool isAttack = false;

    /// <summary>
    /// Pool name spawned under "Particle" in StartMechCombine. Its PlayerCombine supplies one
    /// position per member in trans[i].
    /// </summary>
    [CNName("机甲合体特效名", false)]
    public string combineFxName;

    /// <summary>
    /// Working state for DoSplineRun. preSplinePosition keeps the previous frame's sample.
    /// </summary>
    private Vector3 splinePosition;
    private Vector3 preSplinePosition;
    private Vector3 moveDirect;
    private SplineTrackInfo trackInfo;
    private Quaternion targetRot;
    private Vector3 shiftPoint;
    private Spline spline;
    #endregion

    #region 行进方向角度变化时的前后速度变化
    /// <summary>
    /// Indexed by list position in StartPlayerCome, so it needs at least as many entries as
    /// playerList.
    /// </summary>
    public float[] ComeDelay;
    public float[] specialIdleDelay;
    public float[] reliveDelay;
    public float[] winDelay;
    #endregion

    #region 冲刺参数
    /// <summary>
    /// Enabled only between StartSprint and EndSprint. Init also disables it.
    /// </summary>
    [CNName("冲刺碰撞体", false)]
    public BoxCollider sprintCollider;
    #endregion

    /// <summary>
    /// Set by Relive. While it is true, CheckPlayerRelive polls each frame until every member's
    /// relive animation has finished.
    /// </summary>
    [System.NonSerialized]
    public bool isRelive = false;

    /// <summary>
    /// Ids of dead members, compared against GameControl.Instance.CreatList in Relive. The position
    /// of an id from the end of the list decides which slot it is revived into. Cleared when the
    /// revival completes.
    /// </summary>
    [HideInInspector]
    public List<int> deadList = new List<int>();

    /// <summary>
    /// Init forces this off when carModeObj is not assigned.
    /// </summary>
    [CNName("板车模式", false)]
    public bool isCarMode = false;
    /// <summary>
    /// Local y that playerNode is raised to when it rides on the car.
    /// </summary>
    public float carModeHeight = 1.9f;
    public GameObject carModeObj;
    /// <summary>
    /// Found in carModeObj's children during Init. StartRun and StopRun play or stop it in car
    /// mode, so Init must run first.
    /// </summary>
    private Animation carAnim;

    #region 智能合体
    
    /// <summary>
    /// Corners of the squad's movement rectangle. CalculateMoveRange rebuilds them every frame and
    /// IsInMoveRange reads them.
    /// </summary>
    private Vector3 leftDownLimit;
    private Vector3 rightDownLimit;
    private Vector3 leftUpLimit;
    private Vector3 rightUpLimit;

    #endregion

    #region 技能
    /// <summary>
    /// 主角特殊技能 可以由任何队员发动 发动后 其他队员也有效果 如果队长不存活则无效 普通的队员技能已写死无需配置 若第六段想需要 可以取第一个主角技能已备用
    /// </summary>
    public CaptainSkillData[] captainSkillData;
    /// <summary>
    /// First captain skill of the periodic-heal type, picked when entry completes. UpdateSkill
    /// heals from it.
    /// </summary>
    public CaptainSkillData hpAddSkillData;
    #endregion

    #region 特效和声音
    [CNName("冲刺特效_速度线", false)]
    public GameObject sprintEfect1;
    [CNName("冲刺特效_罩子", false)]
    public GameObject sprintEfect2;

    /// <summary>
    /// AddHp turns this off and then on again, which restarts the effect on each periodic heal.
    /// </summary>
    [CNName("治疗特效", false)]
    public GameObject cureEffect;

    [CNName("道具治疗音效", false)]
    public string cureAudio1;
    [CNName("队长治疗音效", false)]
    public string cureAudio2;
    [CNName("冲刺音效", false)]
    public string sprintAudio;
    [CNName("复活音效", false)]
    public string reliveAudio;
    [CNName("跳跃音效", false)]
    public string jumpAudio;
    [CNName("试用音效", false)]
    public string tryAudio;
    [CNName("板车走动音效", false)]
    public string carAudio;
    [CNName("板车远去音效", false)]
    public string carAudio2;
    [CNName("解体音效", false)]
    public string splitAudio;
    #endregion

    /// <summary>
    /// While true, StartRun, StopRun, StartManualMove and ResetPos all return at once.
    /// </summary>
    [HideInInspector]
    public System.Boolean isJump = false;
    [System.NonSerialized]
    public bool isSprint = false;

    /// <summary>
    /// Path of the jump in progress. DoJump sets it and EndJump clears it.
    /// </summary>
    private SpringPath curPath;
    /// <summary>
    /// World z where Update ends the current sprint.
    /// </summary>
    private float sprintEndZ;

    private PlayerCombine pc;
    /// <summary>
    /// Member hp snapshot taken by StartMechCombine. PlayerMechSplitCor restores the captain's hp
    /// from index 0, so the combine must run before the split.
    /// </summary>
    private float[] playerHpRecord;

    /// <summary>
    /// Set by PlayerDead. The next OnMove re-enables movement for every member and clears it.
    /// </summary>
    private GameObject lastDeadPlayerObj;
    [System.NonSerialized]
    public int lastDeadPlayerId;
    /// <summary>
    /// Running sum of the values passed to AddCoinUp.
    /// </summary>
    [System.NonSerialized]
    public float addCoinUp = 0;
    [System.NonSerialized]
    public bool isTry;

    [HowinInspectorButton("开启自动攻击", "StartAutoAttack")]
    public bool btn1;
    [HowinInspectorButton("试用机甲", "TryRole")]
    public bool btn2;
    [HowinInspectorButton("试用狼队", "TryRoleAll")]
    public bool btn3;
    [HowinInspectorButton("分体", "PlayerMechSplit")]
    public bool btn4;

    #endregion //end public data

    #region native
    /// <summary>
    /// Needs playerOriginPosMain and playerOriginPosLeft to be assigned, because disInPlayer is
    /// taken from their z values here.
    /// </summary>
    public void Awake() {
        mInstance = this;
        disInPlayer = playerOriginPosMain.position.z - playerOriginPosLeft.position.z;
    }

	/// <summary>
	/// Resets per-level flags and speed, and empties playerList, so any members registered before
	/// this call are dropped.
	/// </summary>
	public void Init () {
        isOrigin = true;
        isInited = true;
        isComeAniEnd = false;
        isTry = false;

        playerList.Clear();
        speed = 0;
        isPlayCameraAnimEnd = false;

        if (sprintCollider != null) sprintCollider.enabled = false;
        // In car mode playerNode rides on the car at carModeHeight; otherwise it sits under this
        // transform and car mode is turned off. The else branch hides carModeObj when one is
        // assigned.
        if(isCarMode&&carModeObj!=null)
        {
            playerNode.SetParent(carModeObj.transform);
            playerNode.SetLocalPositionY(carModeHeight);
            carModeObj.SetActive(true);
        }
        else
        {
            playerNode.SetParent(transform);
            if (carModeObj != null) carModeObj.SetActive(false);
            isCarMode = false;
        }

        // The Animation is looked up whenever carModeObj exists, even with car mode off, and
        // stopped so the car starts idle.
        if(carModeObj!=null)
        {
            carAnim = carModeObj.GetComponentInChildren<Animation>();
            carAnim.Stop();
        }
        if (sprintEfect1) sprintEfect1.SetActive(false);
        if (sprintEfect2) sprintEfect2.SetActive(false);
        if (cureEffect) cureEffect.SetActive(false);
	}

    /// <summary>
    /// 进入跑动及动作逻辑
    /// </summary>
    public void StartRun(bool isSkill=false)
    {
        if (CameraAnimation.Instance != null && CameraAnimation.Instance.gameObject.activeSelf&&!isSkill)
            return;
        if (IsAllDead()) return;
        if (isJump) return;
        // The car's speed replaces the normal squad speed in car mode. Sprint speed is set
        // separately by StartSprint.
        speed = isCarMode ? carSpeed : forwarSpeed;
        if(isCarMode)
        {
            carAnim.Play("move");
            if(!GameControl.Instance.isGameWin)
                USoundManager.Play(carAudio);
        }
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].OnStartRun();
        }
        isMove = true;
    }

    /// <summary>
    /// 退出跑动及动作逻辑
    /// </summary>
    public void StopRun(bool isSkill=false)
    {
        if (isJump) return;

        speed = 0;
        if(isCarMode)
        {
            carAnim.Stop();
            USoundManager.Stop(carAudio2);
        }
        for (int i = 0; i < playerList.Count; i++)
        {

            playerList[i].OnStopRun();
        }
        isMove = false;
    }

    /// <summary>
    /// Nothing below runs while there is no current ground, and that includes the timers. Entry and
    /// relive checks run before movement. The movement rectangle is rebuilt after the move, so
    /// IsInMoveRange sees this frame's position.
    /// </summary>
    void Update()
    {
        if (GroundManager.instance.curGround == null)
            return;
        CheckPlyersCome();
        CheckPlayerRelive();

        GroundManager.instance.GetMoveDirection(transform.position, true,null);
        if (speed != 0)
        {
            if (mIsSplineRun)
                DoSplineRun();
            else
                DoNormalRun();
        }
        CalculateMoveRange();


        // Accumulated once per frame from Time.fixedDeltaTime. OnMove compares it with
        // updateDirectionTime.
        mUpdateDirectionTime += Time.fixedDeltaTime;
        mHiTNumTime += Time.deltaTime;
        mHitZeroTime += Time.deltaTime;

        // Compares world z, following the forward-along-positive-z convention noted at the top of
        // the file.
        if(isSprint && transform.position.z > sprintEndZ)
        {
            EndSprint();
        }


        UpdateSkill();
    }



    /// <summary>
    /// Periodic heal from the captain's skill. After more than 30 s it heals baseValue + tier ×
    /// incValue, where tier is 0 below level 11, 1 below 21, 2 below 31, and 3 otherwise. Example:
    /// level 15 gives tier 1, so the heal is baseValue + incValue. The timer resets to 0, so any
    /// overshoot past 30 s is dropped.
    /// </summary>
    private void UpdateSkill()
    {
        if (hpAddSkillData == null) return;
        if(hpAddSkillData.type==CaptainSkillType.每30s回复血量_百分比)
        {
            if (PlayerMain.Instance == null) return;
            mAddHpTime += Time.deltaTime;
            if(mAddHpTime>30)
            {
                //加回血
                int roleLv = DataUtil.GetRoleLevel(PlayerMain.Instance.roleId);
                int addLvValue = 0;
                if (roleLv < 11) addLvValue = 0;
                else if (roleLv < 21) addLvValue = 1;
                else if (roleLv < 31) addLvValue = 2;
                else addLvValue = 3;
                AddHp(hpAddSkillData.baseValue + (addLvValue * hpAddSkillData.incValue),true);
                mAddHpTime = 0;
            }
        }
    }
    #endregion end native

    #region 进场动作处理
    /// <summary>
    /// 检测队员是否全部进场
    /// </summary>
    public void CheckPlyersCome()
    {
        // Runs only after the camera intro ends and only until entry completes. An empty
        // playerList counts as every member having arrived.
        if (isComeAniEnd ||!isPlayCameraAnimEnd)
            return;

        bool isAllCome = true;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (!playerList[i].comeLogic)
                isAllCome = false;
        }
        if (isAllCome)
        {
            // Stops at the first periodic-heal skill, so at most one such skill drives
            // UpdateSkill.
            if (captainSkillData != null)
            {
                for (int i = 0; i < captainSkillData.Length; i++)
                {
                    if (captainSkillData[i].type == CaptainSkillType.每30s回复血量_百分比)
                    {
                        hpAddSkillData = captainSkillData[i];
                        break;
                    }
                }
            }



            // Entry is complete. The squad starts running and the first-come state is ended.
            StartRun();
            if (GameControl.Instance.IsFirstCome())
                GameControl.Instance.EndFirstCome();

            // Tutorial and level-specific follow-ups by level id. In the move tutorial, input
            // stays disabled until its delayed start. Only the last branch shows the level goal
            // and enables input directly.
            if(GameControl.Instance.isMoveTeach && GameControl.Instance.levelId == 1)
            {
                FingerControl.Instance.SetCanControl(false);
                BackgroundWorker.Instance.Play(0.5f, () => GameControl.Instance.StartMoveTeach());
            }
            else if (GameControl.Instance.isAttackTeach && GameControl.Instance.levelId == 3)
                BackgroundWorker.Instance.Play(1.0f, () =>GameControl.Instance.StartAttackTeach());
            else if(GameControl.Instance.levelId == 5 && UDataSupport.Instance.GetItemCount(1009) < 1)
            {
                EnemyManager.Instance.isTryMech = true;
                EnemyManager.Instance.showTryDelay = 2;
            }
            else
            {
                Global.Instance.uiIns?.ShowGameTarget();
                FingerControl.Instance.SetCanControl(true);
            }

            isComeAniEnd = true;
        }

    }

    /// <summary>
    /// 角色复活逻辑
    /// </summary>
    private void CheckPlayerRelive()
    {
        // The revival ends only when no member still has reliveLogic set. Then members finish
        // reviving and input returns. Running resumes only if the screen is not locked, and
        // deadList and the flag are cleared.
        if(isRelive)
        {
            if(CheckAllReliveAnimEnd())
            {
                for (int i = 0; i < playerList.Count; i++)
                {
                    playerList[i].ReliveEnd();
                }
                FingerControl.Instance.SetCanControl(true);
                if (!EnemyManager.Instance.lockScreen)
                    Instance.StartRun();
                deadList.Clear();
                isRelive = false;
            }
        }
    }

    /// <summary>
    /// 进场完毕，直接开始
    /// </summary>
    public void DerictStart()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].comeLogic = true;
            playerList[i].ResetAnimatorState();
            playerList[i].SetAnimState(PlayerAnimState.Run);
        }
        isPlayCameraAnimEnd = true;
        if (captainSkillData != null)
        {
            for (int i = 0; i < captainSkillData.Length; i++)
            {
                if (captainSkillData[i].type == CaptainSkillType.每30s回复血量_百分比)
                {
                    hpAddSkillData = captainSkillData[i];
                    break;
                }
            }
        }
        StartRun();
        if(GameControl.Instance.levelId == 5 && UDataSupport.Instance.GetItemCount(1009) < 1)
        {
            EnemyManager.Instance.isTryMech = true;
            EnemyManager.Instance.showTryDelay = 2;
        }
        else if (GameControl.Instance.isMoveTeach && GameControl.Instance.levelId == 1)
        {
            FingerControl.Instance.SetCanControl(false);
            BackgroundWorker.Instance.Play(0.5f, () => GameControl.Instance.StartMoveTeach());
        }
        else if (GameControl.Instance.isAttackTeach && GameControl.Instance.levelId == 3)
            BackgroundWorker.Instance.Play(1.0f, () => GameControl.Instance.StartAttackTeach());
        else
        {
            Global.Instance.uiIns?.ShowGameTarget();
            FingerControl.Instance.SetCanControl(true);
        }
        isComeAniEnd = true;
    }

    #endregion

    #region 移动逻辑

    /// <summary>
    /// 进行常规直线移动
    /// </summary>
    public void DoNormalRun()
    {
        // Moves along this transform's own forward in world space. For example, speed 10 at 0.02 s
        // per frame moves 0.2 units.
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }
    

    /// <summary>
    /// Advances curDistance, then samples the position and rotation of GroundManager's spline
    /// there. The transform is translated exactly onto the sampled point. The rotation eases toward
    /// the sampled one with a Lerp factor of 10 × deltaTime (about 0.16 at 60 fps). Once
    /// curDistance reaches lengthTotal the spline run stops, and from the next frame Update uses
    /// DoNormalRun.
    /// </summary>
    public void DoSplineRun()
    {
        curDistance += Time.deltaTime * speed;
        spline = GroundManager.instance.spline;
        trackInfo = spline.GetPointAtDistance(curDistance);
        splinePosition = trackInfo.position;
        moveDirect = splinePosition - preSplinePosition;
        Vector3 curForward = targetRot * Vector3.forward;
        shiftPoint = splinePosition;
        transform.Translate(shiftPoint - transform.position, Space.World);
        targetRot = spline.GetQuaternionAtDistance(curDistance);
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, 10 * Time.deltaTime);
        if (curDistance >= spline.lengthTotal)
        {
            isSplineRun = false;
        }
        preSplinePosition = splinePosition;
    }

    #endregion

    #region 初始位移动逻辑

    /// <summary>
    /// 计算玩家移动范围
    /// </summary>
    public void CalculateMoveRange()
    {
        // Builds a rectangle around this transform in its own orientation: ±horizontalLimitValue
        // sideways and ±verticalLimitValue forward. Example: at the origin with identity rotation,
        // h = 3 and v = 2, the corners are (−3,0,−2), (3,0,−2), (−3,0,2) and (3,0,2). The lines
        // show in the Scene view.
        Quaternion playerRotation = transform.rotation;
        leftDownLimit = transform.position + playerRotation * Vector3.left * horizontalLimitValue - playerRotation * Vector3.forward * verticalLimitValue;
        rightDownLimit = transform.position + playerRotation * Vector3.right * horizontalLimitValue - playerRotation * Vector3.forward * verticalLimitValue;
        leftUpLimit = leftDownLimit + playerRotation * Vector3.forward * 2 * verticalLimitValue;
        rightUpLimit = rightDownLimit + playerRotation * Vector3.forward * 2 * verticalLimitValue;

        Debug.DrawLine(rightDownLimit, rightUpLimit, Color.blue);
        Debug.DrawLine(leftDownLimit, leftUpLimit, Color.blue);
        Debug.DrawLine(leftUpLimit, rightUpLimit, Color.blue);
        Debug.DrawLine(leftDownLimit, rightDownLimit, Color.blue);
    }

    /// <summary>
    /// Shrinks a sideways step so that playerNode's local x stays within ±horizontalLimitValue.
    /// Example: with a limit of 3, local x 2.5 and a step of 1, the sum 3.5 is too far, so the step
    /// becomes 0.5.
    /// </summary>
    private void RecalculateMovePos(ref Vector3 pos)
    {
        if (pos.x + playerNode.localPosition.x > horizontalLimitValue)
        {
            pos.x = horizontalLimitValue - playerNode.localPosition.x;
        }
        else if (pos.x + playerNode.localPosition.x < - horizontalLimitValue)
        {
            pos.x = -horizontalLimitValue - playerNode.localPosition.x;

        }

    }

    /// <summary>
    /// 通常的移动控制
    /// </summary>
    public void StartManualMove()
    {
        if (isJump || isSprint) return;
        for (int i = 0; i < playerList.Count; i++)
        {

            // The `as` cast relies on Unity's object-to-bool conversion, so this branch is taken
            // only when the entry really is a live PlayerLeft.
            if(playerList[i] as PlayerLeft)
                PlayerLeft.Instance.OnMoveToCenter(playerPosLeft);
            else if(playerList[i] as PlayerRight)
                PlayerRight.Instance.OnMoveToCenter(playerPosRight);
            playerList[i].isAutoAttack = false;
            playerList[i].myTF.rotation = Quaternion.Euler(Vector3.zero);
        }
        if(PlayerMain.Instance!=null)
            PlayerMain.Instance.playerEffect.ShowEffect(PlayerEffectType.CaptainFlag);
        isOrigin = false;

        CancelInvoke();
        Invoke("ReplaceMoveData", Mathf.Max(leftToCenterDelay, rightToCenterDelay) + Mathf.Max(leftToCenterTime, rightToCenterTime));
    }

    /// <summary>
    /// 角色移动逻辑
    /// </summary>
    public void ReplaceMoveData()
    {
        if (isOrigin)
            return;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] as PlayerLeft)
                PlayerLeft.Instance.OnReplaceMoveData();
            else if (playerList[i] as PlayerRight)
                PlayerRight.Instance.OnReplaceMoveData();
            playerList[i].isAutoAttack = false;
        }
    }

    /// <summary>
    /// Sends side members back to their origins, using the adjusted origin when the normal one lies
    /// outside the horizontal limit, then hides the captain flag. It is ignored during a jump or
    /// sprint.
    /// </summary>
    public void ResetPos()
    {
        if (isJump || isSprint) return;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] as PlayerLeft)
            {
                if(playerOriginPosLeft.position.x < -horizontalLimitValue)
                    PlayerLeft.Instance.OnMoveToOrigin(playerFixedOriginPosLeft);
                else
                    PlayerLeft.Instance.OnMoveToOrigin(playerOriginPosLeft);
            }
            else if (playerList[i] as PlayerRight)
            {
                if(playerOriginPosRight.position.x > horizontalLimitValue)
                    PlayerRight.Instance.OnMoveToOrigin(playerFixedOriginPosRight);
                else
                    PlayerRight.Instance.OnMoveToOrigin(playerOriginPosRight);
            }
        }
        if (PlayerMain.Instance != null)
            PlayerMain.Instance.playerEffect.CloseEffect(PlayerEffectType.CaptainFlag);
        isOrigin = true;
    }

    /// <summary>
    /// 立即重置队形
    /// </summary>
    public void ResetPosRightNow()
    {
        ResetPos();
        EndAttack();
        playerNode.transform.SetLocalPositionX(0);
        playerNode.transform.SetLocalPositionZ(0);
        if (PlayerLeft.Instance != null)
        {
            PlayerLeft.Instance.myTF.position = playerOriginPosLeft.position;
        }
        if (PlayerRight.Instance != null)
        {
            PlayerRight.Instance.myTF.position = playerOriginPosRight.position;
        }
        if (PlayerMain.Instance != null)
        {
            PlayerMain.Instance.myTF.position = playerNode.position;
        }
    }
    

    /// <summary>
    /// 重置队伍播放动画状态
    /// </summary>
    public void ResetPlayerAnimState()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].ResetAnimatorState();
        }
    }
    #endregion

    #region 攻击
    /// <summary>
    /// Ignored during a sprint, since StartSprint ends attacks and disables member colliders.
    /// </summary>
    public void StartAttack()
    {
        if (isSprint) return;

        for (int i = 0; i < playerList.Count; i++)
        {

            playerList[i].StartAttack();
        }
        isAttack = true;
    }

    public void EndAttack()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] != null)
                playerList[i].EndAttack();
        }
        isAttack = false;
    }

    /// <summary>
    /// 检测三个玩家的攻击目标是否是同一个
    /// </summary>
    public bool IsSameEnemy()
    {
        EnemyBase enemyCache = playerList[0].curAttackEnemy;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (enemyCache != playerList[i].curAttackEnemy)
                return false;
        }
        return true;
    }

    public void StartAutoAttack()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].isAutoAttack = true;
        }
        isAutoAttack = true;
    }

    /// <summary>
    /// ResetPos runs first, so ending auto attack also pulls the formation back to origin.
    /// </summary>
    public void EndAutoAttack()
    {
        ResetPos();
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].isAutoAttack = false;
        }
        isAutoAttack = false;
    }
    #endregion

    #region 控制

    /// <summary>
    /// UI滑动回调 手动控制方向变化、影响后面2个主角位置
    /// </summary>
    /// <param name="thisPos"></param>
    /// <param name="lastPos"></param>
    /// <param name="direction"></param>
    /// <param name="isEnd"></param>
    public void OnMove(Vector2 thisPos, Vector2 lastPos, Vector3 direction, bool isEnd = false)
    {
        if (lastDeadPlayerObj != null)
        {
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].isCanMove = true;
            }
            lastDeadPlayerObj = null;
        }

        if (direction != Vector3.zero)
        {
            Vector3 newThisPos = new Vector3(thisPos.x, 0, 0);
            Vector3 newLastPos = new Vector3(lastPos.x, 0, 0);
            // Compared before projection, so this checks raw screen x.
            if (newThisPos.x == newLastPos.x)
            {
                return;
            }
            cameraDistance = Vector3.Distance(CameraFollow.Instance.cam.transform.position, playerNode.position);
            newThisPos.z = cameraDistance;
            newLastPos.z = cameraDistance;
            newThisPos = CameraFollow.Instance.cam.ScreenToWorldPoint(newThisPos);
            newLastPos = CameraFollow.Instance.cam.ScreenToWorldPoint(newLastPos);

            float deltaLastX = playerNode.localPosition.x;
            Vector3 delta = new Vector3(newThisPos.x - newLastPos.x, 0, 0);
            RecalculateMovePos(ref delta);
            playerNode.localPosition += new Vector3(delta.x, 0, 0);

            // Normalised from the change actually applied, so a step clamped to 0 leaves
            // moveDirection at zero.
            moveDirection = new Vector3(playerNode.localPosition.x - deltaLastX, 0, 0).normalized;

        }
        else if (mUpdateDirectionTime > updateDirectionTime || isEnd)
        {
            moveDirection = Vector3.zero;
            mUpdateDirectionTime = 0;
            isMove = false;
        }
    }
    #endregion

    #region 机甲合体
    /// <summary>
    /// 开始机甲合体流程
    /// </summary>
    public void StartMechCombine()
    {
        StopRun();
        EndAutoAttack();
        EndAttack();
        CameraFollow.Instance.cam.enabled = false;
        for (int i = playerList.Count - 1; i >= 0; i--)
        {
            if(playerList[i].isDead&& playerList[i].gameObject.activeSelf)
                PlayerDead(playerList[i]);
        }

        GameObject fx = PoolManager.Instance.Spawn("Particle", combineFxName);
        fx.transform.position = transform.position;
        pc = fx.GetComponent<PlayerCombine>();
        playerHpRecord = new float[playerList.Count];
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].isInterruptLogic = true;
            playerList[i].myTF.position = pc.trans[i].position;
            playerList[i].myTF.localRotation = Quaternion.Euler(new Vector3(0,90,0));
            playerList[i].playerEffect.CloseAll();
            playerHpRecord[i] = playerList[i].hp;
        }

        MechCombineFirstStage();
        GameControl.Instance.isHeTi = true;
        Global.Instance.uiIns?.CloseBtn();
    }

    /// <summary>
    /// Puts every member into the combine-ready animation. StartMechCombine calls this after
    /// positioning them.
    /// </summary>
    public void MechCombineFirstStage()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].SetAnimState(PlayerAnimState.CombineReady);
        }
    }

    public void PlayerMechSplit()
    {
        StartCoroutine(PlayerMechSplitCor());
    }

    /// <summary>
    /// Replaces the captain with a new PlayerMain built from role 1009's data. State is copied from
    /// playerList[0], which is deleted, and the new component is initialised. Its model stays
    /// hidden for 0.2 s while the split effect and sound play. Then hp comes from
    /// playerHpRecord[0], the UI is refreshed, and running resumes unless the screen is locked.
    /// Input stays off for the whole sequence.
    /// </summary>
    IEnumerator PlayerMechSplitCor()
    {
        FingerControl.Instance.SetCanControl(false);
        EndAttack();
        EndAutoAttack();
        StopRun();
        PlayerMain.Instance.gameObject.SetActive(false);
        var mechData = UDataManager.GetValueById<UDataRole>(1009);
        //创建机甲队长
        var mechProName = string.Format("Player_{0}_{1}", 1009, mechData.name);
        var mechObj = TSingleton<PlayerCreator>.Instance.AddPlayer(mechProName);
        mechObj.SetActive(true);
        mechObj.name = mechProName;
        PlayerMain mechPb = mechObj.gameObject.AddComponent<PlayerMain>();
        mechObj.transform.SetParent(playerNode);
        mechObj.transform.position = playerList[0].myTF.position;
        mechObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        CopyPlayerBaseData(mechPb, playerList[0], PlayerType.队长);
        mechPb.myTF.localPosition = Vector3.zero;
        TSingleton<PlayerCreator>.Instance.DeletePlayer(playerList[0]);
        playerList[0] = mechPb;
        mechPb.playerEffect.ShowEffect(PlayerEffectType.CaptainFlag);
        mechPb.Init(1009, PlayerType.队长, false);
        mechPb.myAnimator.gameObject.SetActive(false);
        GameObject splitFx = PoolManager.Instance.Spawn("Particle", "Jieti_E");
        splitFx.transform.position = mechPb.myTF.position;
        USoundManager.Play(splitAudio);
        yield return new WaitForSeconds(0.2f);

        mechPb.myAnimator.gameObject.SetActive(true);
        GameControl.Instance.RecoveryTimeScale();
        mechPb.myTF.localScale = PlayerControl.Instance.captainScale * Vector3.one;
        PlayerMain.Instance.hp = playerHpRecord[0];
        if (Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.队长, 1009, 1);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.队长, 1009);
        }
        if (!EnemyManager.Instance.lockScreen)
            PlayerControl.Instance.StartRun(true);
        FingerControl.Instance.SetCanControl(true);
        mechPb.isInterruptLogic = false;
    }
    #endregion


    #region 角色死亡处理
    /// <summary>
    /// 是否三个主角全部阵亡，全部阵亡返回true
    /// </summary>
    /// <returns></returns>
    public bool IsAllDead()
    {
        for(int i=0;i<playerList.Count;i++)
        {
            if (!playerList[i].isDead)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Ignores a member that is not in the list. When the captain dies with CreatList.Length − 1
    /// survivors, each survivor loses captain skills and is retyped by its new index, so the former
    /// left member becomes captain. With one survivor fewer, slot 0 becomes captain. When the left
    /// member dies with two remaining, the entry now in slot 1 becomes left. Example with three
    /// members and a dead captain: slot 0 becomes captain and slot 1 becomes left.
    /// </summary>
    public void PlayerDead(PlayerBase pb)
    {
        
        if (!playerList.Contains(pb))
        {
            HowinLog.Error("角色表里没有这个角色 但是却死了 id是——————" + pb.roleId);
            return;
        }

        playerList.Remove(pb);


        if (pb.selfType == PlayerType.队长)///主角死亡 如果当随只剩下两个角色时 则将队伍里的主角技能收回来 当只剩下一个角色时 而且还是主角时 则全死
        {
            if (playerList.Count == GameControl.Instance.CreatList.Length - 1 && playerList.Count > 0)
            {
                for (int i = 0; i < playerList.Count; i++)
                {
                    playerList[i].RemoveCaptainSkill();
                    ReplacePlayerScripts(playerList[i], (PlayerType)i);
                }

                captainSkillData = null;
            }
            else if (playerList.Count == GameControl.Instance.CreatList.Length - 2 && playerList.Count > 0)
            {
                ReplacePlayerScripts(playerList[0], PlayerType.队长);
            }
        }
        else//队员死亡 
        {
            if (playerList.Count == GameControl.Instance.CreatList.Length - 1 && playerList.Count > 0)
            {
                if (pb as PlayerLeft) ReplacePlayerScripts(playerList[1], PlayerType.左);  //假设原来是主角 左 右 ，当左死时 则右换为左 并重新开始捡随逻辑
            }
        }

        // The extra false argument is passed only when the last member has just died.
        if (playerList.Count>0)
        {
            TSingleton<PlayerCreator>.Instance.DeletePlayer(pb);
            lastDeadPlayerObj = pb.gameObject;
        }
        else
        {
            TSingleton<PlayerCreator>.Instance.DeletePlayer(pb,false);
            lastDeadPlayerObj = pb.gameObject;
        }

        // Re-issues attack and manual move so survivors pick up the formation and roles they may
        // just have been given.
        if (isAttack)
            StartAttack();
        if (FingerControl.Instance.isTouch)
            StartManualMove();

        // The UI event depends on how many remain: none, one survivor after the captain died, one
        // survivor otherwise, or two survivors.
        if (playerList.Count == 0)                                                                                                                //三人死
                        UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(PlayerType.队长, PlayerStateType.Dead, 0, 0, Vector3.zero));//三人都死时刷新ui显示



        else if (playerList.Count == 1 && pb.selfType == PlayerType.队长)       ///主角死亡 或者右 当剩下1个时
            UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(PlayerType.队长 , PlayerStateType.Dead, 0, 0, Vector3.zero));//死亡后则刷新UI使前面的角色显示为主角的模式
        else if (playerList.Count == 1)                                                                                                                      //左死 只剩游侠
            UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(PlayerType.左, PlayerStateType.Dead, 0, 0, Vector3.zero));

        else if (playerList.Count == 2)//有1个死亡
            UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(pb.selfType , PlayerStateType.Dead, 0, 0, Vector3.zero));
    }

    /// <summary>
    /// 脚本重置
    /// </summary>
    /// <param name="old"></param>
    /// <param name="newType"></param>
    public void ReplacePlayerScripts(PlayerBase old,PlayerType newType)
    {
        if (old.isDead)
        {
            old.selfType = newType;
        }
        else
        {
            old.enabled = false;
            if (newType == PlayerType.队长)
            {
                PlayerMain pm = old.gameObject.AddComponent<PlayerMain>();
                CopyPlayerBaseData(pm, old, PlayerType.队长);
                old.transform.SetParent(playerNode);//主角的话这里则会把主角挂到 playerNode 下
                Destroy(old);
                playerList[0] = pm;
                pm.playerEffect.ShowEffect(PlayerEffectType.CaptainFlag);
            }
            else if (newType == PlayerType.左)
            {
                PlayerLeft pl = old.gameObject.AddComponent<PlayerLeft>();
                CopyPlayerBaseData(pl, old, PlayerType.左);
                Destroy(old);
                playerList[1] = pl;
            }
            else if (newType == PlayerType.右)
            {
                PlayerRight pr = old.gameObject.AddComponent<PlayerRight>();
                CopyPlayerBaseData(pr, old, PlayerType.右);
                Destroy(old);
                playerList[2] = pr;
            }
        }
    }
    #endregion

    #region 角色复活处理

    /// <summary>
    /// For each CreatList index that has a matching dead id, the id's position from the end of
    /// deadList picks the slot. The last entry revives at playerNode as captain, the second-to-last
    /// at the left relive point, and the third-to-last at the right one. The type comes from the
    /// CreatList index. Every new member is frozen until its run in ends. Needs deadList's last id
    /// to match, because that branch sets temp, which is used after the loop.
    /// </summary>
    public void Relive()
    {
        PlayerBase temp = null;
        isAutoAttack = false;
        for (int i = 0; i < GameControl.Instance.CreatList.Length; i++)
        {
            for (int j = 0; j < deadList.Count; j++)
            {
                if (GameControl.Instance.CreatList[i] == deadList[j])
                {
                    if (j == deadList.Count - 3)
                    {
                        Vector3 relivePos = playerRelivePosRight.position;
                        // Keeps the spawn inside the corridor. For example, x 4 with a limit of 3
                        // becomes 3.
                        if(relivePos.x>horizontalLimitValue)
                            relivePos.x = horizontalLimitValue;
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        PlayerBase rightTemp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, relivePos, false);
                        if (playerOriginPosRight.position.x > horizontalLimitValue)
                        {
                            rightTemp.moveTarget = playerFixedOriginPosRight;
                        }
                        else
                            rightTemp.moveTarget = playerOriginPosRight;
                        rightTemp.transform.localScale = Vector3.one;
                        rightTemp.selfMoveTra = rightTemp.transform;
                        rightTemp.isCanMove = false;
                    }
                    else if (j == deadList.Count - 2)
                    {
                        Vector3 relivePos = playerRelivePosLeft.position;
                        if (relivePos.x < -horizontalLimitValue)
                            relivePos.x = -horizontalLimitValue;
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        PlayerBase leftTemp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, relivePos, false);
                        if (playerRelivePosLeft.position.x < -horizontalLimitValue)
                        {
                            leftTemp.moveTarget = playerFixedOriginPosLeft;
                        }
                        else
                            leftTemp.moveTarget = playerOriginPosLeft;
                        leftTemp.transform.localScale = Vector3.one;
                        leftTemp.selfMoveTra = leftTemp.transform;
                        leftTemp.isCanMove = false;
                    }
                    else if (j == deadList.Count - 1)
                    {
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        temp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, playerNode.transform.position, false);
                        temp.moveTarget = playerNode;
                        temp.selfMoveTra = temp.transform;
                        temp.transform.localScale = captainScale * Vector3.one;
                        temp.isCanMove = false;
                    }
                    break;
                }
                else if(GameControl.Instance.CreatList[i]==1009 && deadList[j] == 1010)
                {
                    if (lastDeadPlayerObj != null)
                        lastDeadPlayerObj.SetActive(false);


                    if (j == deadList.Count - 3)
                    {
                        Vector3 relivePos = playerRelivePosRight.position;
                        if (relivePos.x > horizontalLimitValue)
                            relivePos.x = horizontalLimitValue;
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        PlayerBase rightTemp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, relivePos, false);
                        if (playerOriginPosRight.position.x > horizontalLimitValue)
                        {
                            rightTemp.moveTarget = playerFixedOriginPosRight;
                        }
                        else
                            rightTemp.moveTarget = playerOriginPosRight;
                        rightTemp.transform.localScale = Vector3.one;
                        rightTemp.selfMoveTra = rightTemp.transform;
                        rightTemp.isCanMove = false;
                    }
                    else if (j == deadList.Count - 2)
                    {
                        Vector3 relivePos = playerRelivePosLeft.position;
                        if (relivePos.x < -horizontalLimitValue)
                            relivePos.x = -horizontalLimitValue;
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        PlayerBase leftTemp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, relivePos, false);
                        if (playerRelivePosLeft.position.x < -horizontalLimitValue)
                        {
                            leftTemp.moveTarget = playerFixedOriginPosLeft;
                        }
                        else
                            leftTemp.moveTarget = playerOriginPosLeft;
                        leftTemp.transform.localScale = Vector3.one;
                        leftTemp.selfMoveTra = leftTemp.transform;
                        leftTemp.isCanMove = false;
                    }
                    else if (j == deadList.Count - 1)
                    {
                        var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
                        temp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, playerNode.transform.position, false);
                        temp.moveTarget = playerNode;
                        temp.selfMoveTra = temp.transform;
                        temp.transform.localScale = captainScale * Vector3.one;
                        temp.isCanMove = false;
                    }
                    break;
                }
            }
        }

        // Every member in the list is revived and made invincible for 5 units of time. The captain
        // also plays the relive animation and effect, and isRelive starts the polling in
        // CheckPlayerRelive.
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].Relive();
            playerList[i].SetInvincible(5);
        }
        temp.SetAnimState(PlayerAnimState.Relive);
        temp.playerEffect.ShowEffect(PlayerEffectType.Relive);
        GameControl.Instance.RefreshCaptainSkill();
        USoundManager.Play(reliveAudio);
        isRelive = true;
    }
    #endregion

    #region 镜头360动画结束 开始角色进场动画

    /// <summary>
    /// 镜头展示结束 开始进场动画
    /// </summary>
    public void StartPlayerCome()
    {
        if (!GameControl.Instance.IsFirstCome() || GameControl.Instance.levelId!=1) //新手第一关不走进场逻辑
        {
            for (int i = 0; i < playerList.Count; i++)
            {
                float delayTime = ComeDelay[i];
                var pb = playerList[i];
                BackgroundWorker.Instance.Play(delayTime, () =>
                {
                    pb.Come();
                });
            }
        }
        CameraFollow.Instance.cam.enabled = false;
    }
    #endregion

    #region 胜利动画
    /// <summary>
    /// Starts every member's win animation, then calls GameWin after a fixed 2 s delay.
    /// </summary>
    public void PlayWinAnim()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].Win();
        }
        BackgroundWorker.Instance.Play(2.0f, () => GameControl.Instance.GameWin());
    }

    /// <summary>
    /// 复活主角跑动过程是否结束
    /// </summary>
    /// <returns></returns>
    public bool CheckAllReliveMoveEnd()
    {
        bool isAllMoveEnd = true;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (!playerList[i].reliveMoveEnd)
                isAllMoveEnd = false;
        }
        return isAllMoveEnd;
    }

    /// <summary>
    /// 复活动作+跑动过程是否结束
    /// </summary>
    /// <returns></returns>
    public bool CheckAllReliveAnimEnd()
    {
        bool isAllReliveAnimEnd = true;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i].reliveLogic)
                isAllReliveAnimEnd = false;
        }
        return isAllReliveAnimEnd;
    }

    /// <summary>
    /// 胜利动画是否结束
    /// 目前只检测动画时间 不检测移动距离 因为移动距离不同会影响结果 也没有检测必要 只是做一个大概的限制
    /// </summary>
    /// <returns></returns>
    public bool CheckAllWinAnimEnd()
    {
        bool isAllWinEnd = true;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i].winLogic)
                isAllWinEnd = false;
        }
        return isAllWinEnd;
    }
    #endregion

    #region private Func
    /// <summary>
    /// Copies state fields from the old component to the new one. realMoveTargetPos is set to this
    /// transform's position, not taken from the old component. The animator's PlayerType parameter
    /// is 1 for a captain and 0 otherwise, so the model switches animation sets.
    /// </summary>
    private void CopyPlayerBaseData(PlayerBase newPb,PlayerBase oldPb,PlayerType newType)
    {
        newPb.selfType = newType;

        newPb.roleId = oldPb.roleId;
        newPb.curData = oldPb.curData;
        newPb.attackDetectRange = oldPb.attackDetectRange;
        newPb.attackAdjustRange = oldPb.attackAdjustRange;
        newPb.hp = oldPb.hp;
        newPb.maxHp = oldPb.maxHp;
        newPb.isAutoAttack = oldPb.isAutoAttack;
        newPb.realMoveTargetPos = transform.position;
        newPb.mAngryValue = oldPb.mAngryValue;
        newPb.isMech = oldPb.isMech;
        newPb.anotherAnim = oldPb.anotherAnim;
        newPb.isRun = oldPb.isRun;
        newPb.isInterruptLogic = oldPb.isInterruptLogic;
        newPb.comeLogic = oldPb.comeLogic;
        newPb.isCanMove = oldPb.isCanMove;
        newPb.skillData = oldPb.skillData;
        newPb.mSkillCd = oldPb.mSkillCd;
        newPb.mMaxSkillCd = oldPb.mMaxSkillCd;
        newPb.isTryRole = oldPb.isTryRole;
        newPb.dodgeCd = oldPb.dodgeCd;
        newPb.isAttack = oldPb.isAttack;

        if (newType == PlayerType.队长)
            newPb.myAnimator.SetInteger("PlayerType", 1);
        else
            newPb.myAnimator.SetInteger("PlayerType", 0);
    }
    #endregion

    #region 镜头动画
    public void StartSpeicalAttackCamera(Vector3 pos)
    {
    }
    #endregion

    #region 获取点是否在移动范围内
    /// <summary>
    /// 判断点是否在移动范围内
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsInMoveRange(Vector3 pos,bool forTest)
    {
        float x0 = pos.x;       //传入的点
        float z0 = pos.z;
        float x1 = leftUpLimit.x;       //边界左上角
        float z1 = leftUpLimit.z;
        float x2 = rightUpLimit.x;      //边界右上角
        float z2 = rightUpLimit.z;
        float x3 = rightDownLimit.x;    //边界右下角
        float z3 = rightDownLimit.z;
        float x4 = leftDownLimit.x;     //边界左下角
        float z4 = leftDownLimit.z;

        if (Multiply(x0, z0, x1, z1, x2, z2) * Multiply(x0, z0, x4, z4, x3, z3) <= 0 && Multiply(x0, z0, x4, z4, x1, z1) * Multiply(x0, z0, x3, z3, x2, z2) <= 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Two-dimensional cross product of (p1 − p0) and (p2 − p0). Its sign says which side of the
    /// line p0–p2 the point p1 lies on.
    /// </summary>
    private float Multiply(float p1x, float p1y, float p2x, float p2y, float p0x, float p0y)
    {
        return ((p1x - p0x) * (p2y - p0y) - (p2x - p0x) * (p1y - p0y));
    }
    
    /// <summary>
    /// 编辑器里可见调试线
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(playerOriginPosLeft.position, 0.3f);
        Gizmos.DrawSphere(playerOriginPosMain.position, 0.3f);
        Gizmos.DrawSphere(playerOriginPosRight.position, 0.3f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(playerPosLeft.position, 0.3f);
        Gizmos.DrawSphere(playerPosRight.position, 0.3f);
    }
    #endregion

    #region 重置测试方法
    /// <summary>
    /// Three cases. If neither side member has role 1009, the captain is replaced by a new 1009
    /// PlayerMain, as in the split, with a 0.5 s delayed reveal and camera shot. If the left or
    /// right member has 1009, it swaps places with the captain. Input and running stop first, and
    /// expressions are shown.
    /// </summary>
    public void TryRole()
    {
        isTry = true;
        StopRun();
        ShowExpression(true);
        FingerControl.Instance.SetCanControl(false);
        if (PlayerLeft.Instance != null && PlayerLeft.Instance.roleId != 1009 && PlayerRight.Instance!=null && PlayerRight.Instance.roleId!=1009)
        {
            PlayerMain.Instance.gameObject.SetActive(false);
            var data = UDataManager.GetValueById<UDataRole>(1009);
            //创建角色
            var newCreateProName = string.Format("Player_{0}_{1}", 1009, data.name);
            var playerObj = TSingleton<PlayerCreator>.Instance.AddPlayer(newCreateProName);
            playerObj.SetActive(true);
            playerObj.name = newCreateProName;
            PlayerMain newPb = playerObj.gameObject.AddComponent<PlayerMain>();
            playerObj.transform.SetParent(playerNode);
            playerObj.transform.position = playerList[0].gameObject.transform.position;
            CopyPlayerBaseData(newPb, playerList[0], PlayerType.队长);
            newPb.gameObject.transform.localPosition = Vector3.zero;
            newPb.transform.localScale = Instance.captainScale * Vector3.one;
            TSingleton<PlayerCreator>.Instance.DeletePlayer(playerList[0]);
            playerList[0] = newPb;
            newPb.playerEffect.ShowEffect(PlayerEffectType.CaptainFlag);
            newPb.Init(1009, PlayerType.队长, false);
            GameControl.Instance.RecoveryTimeScale();
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.队长, 1009,1);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.队长, 1009);
            GameObject hetiFx2 = PoolManager.Instance.Spawn("Particle", "hetiApear");
            USoundManager.Play(tryAudio);
            newPb.myAnimator.gameObject.SetActive(false);
            BackgroundWorker.Instance.Play(0.5f, () =>
            {
                newPb.myAnimator.gameObject.SetActive(true);
                newPb.Try();
                GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerTry, newPb.transform.position);


            });
            ResetPosRightNow();
            hetiFx2.transform.position = newPb.transform.position;
        }
        else if (PlayerLeft.Instance != null && PlayerLeft.Instance.roleId == 1009)
        {
            // Slot 1 is read first because turning the captain into a left member overwrites
            // playerList[1]. The saved member then becomes captain in slot 0.
            PlayerBase leftPb = playerList[1];
            ReplacePlayerScripts(playerList[0], PlayerType.左);
            ReplacePlayerScripts(leftPb, PlayerType.队长);
            PlayerMain.Instance.myTF.SetParent(playerNode);
            PlayerMain.Instance.myTF.localScale = Instance.captainScale * Vector3.one;
            // The former captain leaves playerNode for this transform, and the new captain moves
            // under playerNode. This matches the parenting each role uses.
            PlayerLeft.Instance.myTF.SetParent(transform);
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.队长, PlayerMain.Instance.roleId,1);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.队长, PlayerMain.Instance.roleId);
            // The UI is given hp as a fraction of maxHp for the member moved to the side.
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.左, PlayerLeft.Instance.roleId, PlayerLeft.Instance.hp/PlayerLeft.Instance.maxHp);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.左, PlayerLeft.Instance.roleId);
            ResetPosRightNow();
            GameControl.Instance.RecoveryTimeScale();
            PlayerMain.Instance.Try();
            GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerTry, playerNode.transform.position);
        }
        else if (PlayerRight.Instance != null && PlayerRight.Instance.roleId == 1009)
        {
            PlayerBase rightPb = playerList[2];
            ReplacePlayerScripts(playerList[0], PlayerType.右);
            ReplacePlayerScripts(rightPb, PlayerType.队长);
            PlayerMain.Instance.myTF.SetParent(playerNode);
            PlayerMain.Instance.myTF.localScale = Instance.captainScale * Vector3.one;
            PlayerRight.Instance.myTF.SetParent(transform);
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.队长, PlayerMain.Instance.roleId,1);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.队长, PlayerMain.Instance.roleId);
            Global.Instance.uiIns.RefreshRoleHp(PlayerType.右, PlayerRight.Instance.roleId, PlayerRight.Instance.hp/PlayerRight.Instance.maxHp);
            Global.Instance.uiIns.RefreshRoleSkill(PlayerType.右, PlayerRight.Instance.roleId);
            ResetPosRightNow();
            GameControl.Instance.RecoveryTimeScale();
            PlayerMain.Instance.Try();
            GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerTry, playerNode.transform.position);
        }

        EndAttack();
    }

    public void TryRoleAll()
    {
        StartCoroutine(TryRoleAllCor());
    }

    /// <summary>
    /// Deletes every member, then resumes after the end of the frame. It then sets CreatList to
    /// three fixed ids, writes temporary level and wear values of 1 for each, and creates them at
    /// playerNode (captain), the left origin and the right origin. The captain appears with an
    /// effect and a hidden model for 0.2 s; the others start their try animation after the same
    /// delay.
    /// </summary>
    public IEnumerator TryRoleAllCor()
    {
        isTry = true;
        ResetPosRightNow();
        InterruptLogic(true);
        EndAttack();
        StopRun();
        FingerControl.Instance.SetCanControl(false);
        for (int i = playerList.Count-1; i >=0; i--)
        {
            TSingleton<PlayerCreator>.Instance.DeletePlayer(playerList[i]);
        }
        playerList.Clear();
        yield return new WaitForEndOfFrame();
        GameControl.Instance.CreatList = new int[] { 1006, 1007, 1008 };
        DataUtil.SetTmpData("Playerlv_" + 1006, 1);
        DataUtil.SetTmpData("Playerlv_" + 1007, 1);
        DataUtil.SetTmpData("Playerlv_" + 1008, 1);
        DataUtil.SetTmpData("PlayerWear_" + 1006, 1);
        DataUtil.SetTmpData("PlayerWear_" + 1007, 1);
        DataUtil.SetTmpData("PlayerWear_" + 1008, 1);
        for (int i = 0; i < GameControl.Instance.CreatList.Length; i++)
        {
            Vector3 pos;
            if (i == 0)
                pos = PlayerControl.Instance.playerNode.position;
            else if (i == 1)
                pos = PlayerControl.Instance.playerOriginPosLeft.position;
            else
                pos = PlayerControl.Instance.playerOriginPosRight.position;
            var role = DataUtil.GetRoleGrade(GameControl.Instance.CreatList[i]);
            PlayerBase temp = TSingleton<PlayerCreator>.Instance.CreatPlayer(GameControl.Instance.CreatList[i], role, (PlayerType)i, pos, false);
            temp.playerExpression.Show();


            if (i == 0)
            {
                temp.transform.localScale = PlayerControl.Instance.captainScale*Vector3.one;
                GameObject hetiFx2 = PoolManager.Instance.Spawn("Particle", "hetiApear");
                hetiFx2.transform.position = temp.transform.position;
                USoundManager.Play(tryAudio);
                temp.myAnimator.gameObject.SetActive(false);
                BackgroundWorker.Instance.Play(0.2f, () =>
                {
                    temp.myAnimator.gameObject.SetActive(true);
                    temp.Try();
                    GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerTry, playerNode.transform.position);
                });
            }
            else
            {
                BackgroundWorker.Instance.Play(0.2f, () =>
                {
                    temp.Try();
                });
            }

            Global.Instance.uiIns.RefreshRoleHp((PlayerType)i, GameControl.Instance.CreatList[i],1);
            Global.Instance.uiIns.RefreshRoleSkill((PlayerType)i, GameControl.Instance.CreatList[i]);
        }
        GameControl.Instance.RecoveryTimeScale();

        EndAttack();
    }

    /// <summary>
    /// Shows the level goal again only on level 5 and only when the UI exists.
    /// </summary>
    public void TryRoleEnd()
    {
        isTry = false;

        if(GameControl.Instance.levelId == 5 && Global.Instance.uiIns != null)
            Global.Instance.uiIns.ShowGameTarget();
    }
    #endregion

    #region 跳跃
    /// <summary>
    /// Ignored while a jump is running. StartManualMove is called before isJump is set because it
    /// returns early during a jump; the order lets side members take their change positions. Input
    /// stays off until EndJump.
    /// </summary>
    public void DoJump(SpringPath path)
    {
        if (isJump) return;
        StartCoroutine(DoJumpCor(path));
        StartManualMove();
        isJump = true;
        FingerControl.Instance.SetCanControl(false);
        curPath = path;
        USoundManager.Play(jumpAudio);
    }

    /// <summary>
    /// Member i starts at i × 0.1 s with a duration of path.time − i × 0.1, so all land together.
    /// Example with path.time 1: start times 0, 0.1 and 0.2 with durations 1, 0.9 and 0.8 all end
    /// at 1 s.
    /// </summary>
    IEnumerator DoJumpCor(SpringPath path)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            playerList[i].isInterruptLogic = true;
            playerList[i].Jump(path, path.time - i * 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// isJump is cleared first so ResetPos and StartRun are not blocked. This transform's z snaps
    /// to playerNode's landed z, and input returns. Attack resumes if a finger is still down.
    /// </summary>
    public void EndJump()
    {
        isJump = false;
        transform.SetPositionZ( playerNode.position.z);
        ResetPos();
        if(!EnemyManager.Instance.lockScreen)
            StartRun();
        CameraAnimation.Instance.StopAnimation();
        FingerControl.Instance.SetCanControl(true);
        GameControl.Instance.curBounce = null;
        curPath = null;
        if (FingerControl.Instance.isTouch)
            StartAttack();
    }
    #endregion

    #region 冲刺
    /// <summary>
    /// 冲刺
    /// </summary>
    /// <param name="mSpeed">速度</param>
    /// <param name="dis">距离</param>
    public void StartSprint(float mSpeed,float dis)
    {
        StartManualMove();
        EndAttack();
        isSprint = true;
        if (sprintCollider != null) sprintCollider.enabled = true;
        for (int i = 0; i < EnemyManager.Instance.TotalList.Count; i++)
            EnemyManager.Instance.TotalList[i].beMoveWithCamera = false;
        for (int i = 0; i < playerList.Count; i++)
            playerList[i].myCollider.enabled = false;
        speed = mSpeed;
        sprintEndZ = transform.position.z + dis;
        if (sprintEfect1) sprintEfect1.SetActive(true);
        if (sprintEfect2) sprintEfect2.SetActive(true);
        USoundManager.Play(sprintAudio);
    }

    /// <summary>
    /// isSprint is cleared first so ResetPos works. The formation resets only when no finger is
    /// down; otherwise attack resumes. Speed returns to the normal or car speed even if the squad
    /// was stopped before the sprint.
    /// </summary>
    public void EndSprint()
    {
        isSprint = false;
        if (sprintCollider != null) sprintCollider.enabled = false;
        if (!FingerControl.Instance.isTouch)
            ResetPos();
        for (int i = 0; i < playerList.Count; i++)
            playerList[i].myCollider.enabled = true;
        speed = isCarMode ? carSpeed : forwarSpeed;
        if (sprintEfect1) sprintEfect1.SetActive(false);
        if (sprintEfect2) sprintEfect2.SetActive(false);
        if (FingerControl.Instance.isTouch)
            StartAttack();
        USoundManager.Stop(sprintAudio);
        isAutoAttack = false;
    }

    #endregion

    #region 动作逻辑锁定
    /// <summary>
    /// 打断主角动作的逻辑
    /// </summary>
    public void InterruptLogic(bool m_interrupt)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if(playerList[i] != null)
                playerList[i].isInterruptLogic = m_interrupt;
        }
    }
    #endregion

    #region 表情
    /// <summary>
    /// Shows or hides each member's expression. Null entries are skipped.
    /// </summary>
    public void ShowExpression(bool show)
    {
        for(int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] == null) continue;
            if (show)
                playerList[i].playerExpression.Show();
            else
                playerList[i].playerExpression.Hide();
        }
    }

    #endregion

    #region BOSS技能相关
    /// <summary>
    /// 帝螃蟹飞跃技能特写镜头
    /// </summary>
    public void CrabBossCameraJump(float height)
    {
        StartCoroutine(CrabBossCameraJumpCor(height));
    }

    /// <summary>
    /// Members jump from last to first, 0.1 s apart.
    /// </summary>
    IEnumerator CrabBossCameraJumpCor(float height)
    {
        for(int i = playerList.Count-1; i >= 0 ; i--)
        {
            CrabBossCameraJumpSingle(playerList[i],height);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Triggers the special-move animation and locks member logic, which this method does not
    /// unlock. It then uses DOTween to lift the member to local y = height over 0.5 s and back to 0
    /// over another 0.5 s.
    /// </summary>
    private void CrabBossCameraJumpSingle(PlayerBase pb, float height)
    {
        pb.myAnimator.SetInteger("SpecialType", 0);
        pb.myAnimator.SetTrigger("SpecialMove");
        pb.SetAnimState(PlayerAnimState.SpecialIdleMove);
        pb.isInterruptLogic = true;
        pb.transform.DOLocalMoveY(height, 0.5f).OnComplete(() => {
            pb.transform.DOLocalMoveY(0, 0.5f);
        });
    }
    #endregion

    #region 技能系统
    /// <summary>
    /// Has each non-null member set up its captain skill.
    /// </summary>
    public void InitCaptainSkill()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] != null)
                playerList[i].InitCaptainSkill();
        }
    }

    /// <summary>
    /// 增加防御力
    /// </summary>
    public void AddDefence(float mDefence)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] != null&& !playerList[i].isDead)
            {
                playerList[i].AddDefence(mDefence);
            }
        }

        if(PlayerMain.Instance != null&&!PlayerMain.Instance.isDead)
        {
            PlayerMain.Instance.playerEffect.ShowEffect(PlayerEffectType.Buff_Defence);
        }
        addDefenceNum++;
    }

    /// <summary>
    /// 增加攻击力
    /// </summary>
    public void AddAttack(float mAttack)
    {
        if (addAttackNum == 0)
        {
            if (PlayerMain.Instance != null && !PlayerMain.Instance.isDead)
            {
                PlayerMain.Instance.UpgradeAttack();
                PlayerMain.Instance.playerEffect.ShowEffect(PlayerEffectType.Buff_Attack);
            }
        }
        else
        {
            addAttackPercent += mAttack;
            PlayerMain.Instance.playerEffect.ShowEffect(PlayerEffectType.Buff_Attack);
        }
        
        addAttackNum++;
    }

    /// <summary>
    /// 增加hp
    /// </summary>
    public void AddHp(float mHpPercent,bool showNum = false)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] != null && !playerList[i].isDead)
            {
                playerList[i].AddHp(mHpPercent,showNum);
            }
        }
        if (showNum)
        {
            cureEffect.SetActive(false);
            cureEffect.SetActive(true);
            USoundManager.Play(cureAudio2);
        }
        else
        {
            USoundManager.Play(cureAudio1);
        }
    }

    /// <summary>
    /// 增加金币加成
    /// </summary>
    public void AddCoinUp(float mHpPercent)
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] != null && !playerList[i].isDead)
            {
                playerList[i].AddCoinUp(mHpPercent);
            }
        }

        if (PlayerMain.Instance != null && !PlayerMain.Instance.isDead)
        {
            PlayerMain.Instance.playerEffect.ShowEffect(PlayerEffectType.Buff_Coin);
        }
        addCoinUpNum++;
        addCoinUp += mHpPercent;
    }
    #endregion

    /// <summary>
    /// Stops the car-move sound that StartRun may have started.
    /// </summary>
    public void OnDisable()
    {
        USoundManager.Stop(carAudio);
    }

    /// <summary>
    /// Ends attacks and auto attack, which also resets the formation, then asks the creator to
    /// delete each member.
    /// </summary>
    public void AllDead()
    {
        EndAttack();
        EndAutoAttack();
        for (int i = 0; i < playerList.Count; i++)
        {
            TSingleton<PlayerCreator>.Instance.DeletePlayer(playerList[i]);
        }
    }
}
