/*
 * Drives one pooled enemy: it reads its stats from the monster table, mirrors its state into
 * PlayMaker variables each frame, and sends named events such as ToAttack, ToHurt or ToDead to its
 * state machine. Awake caches the FSM variables once, OnEnable resets visuals on each reuse, and
 * Init or SetData applies the spawn's EnemyData. Update then runs start-logic gating, path and
 * camera movement, the attack timer, lock counting and FSM syncing. Damage comes in through
 * SetReceiveAttack or trigger contact and leads to SetDead, which flags death and drops props.
 * OnDead later spawns child enemies and returns the object to the pool exactly once per spawn.
 */
using DG.Tweening;
using HutongGames.PlayMaker;
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
    /// <summary>
    /// Written with Time.deltaTime every frame by UpdateFSMVariables; like every cached FSM
    /// variable here, it stays null when the state machine has no variable of that name, so each
    /// use is null-checked.
    /// </summary>
    private FsmFloat deltaTimeFSM;
    [CNName("数据表索引ID")]
    public int EnemyId;
    public EnemyType enemyType;//怪物类型
    [KV.VisibilityWithEnum("enemyType", false, (int)EnemyType.Boss)]
    public EnemyEnum enemyEnum;//怪物种类
    [KV.VisibilityWithEnum("enemyType", true, (int)EnemyType.Boss)]
    public BossEnum bossEnum;//Boss种类

    public PlayMakerFSM myPMF;//状态机
    public Transform myCenterTF;//中心点transform，用于攻击Player
    public Transform shadowTF;//影子 transform
    public NewActionEventBreakAction[] actionEventBreaks;
    public bool beMoveWithCamera;
    [CNName("攻击间隔")]
    public float attackInterval;
    /// <summary>
    /// Only read for EnemyEnum.试卷狐狸, where it is the minimum time between two ToHurt events.
    /// </summary>
    [KV.VisibilityWithEnum("enemyEnum", true, 3)]
    public float canHurtIntervalTime;//受击间隔时间
    /// <summary>
    /// Child enemies that CreatMember spawns at each entry's creatPoint once this enemy dies and
    /// OnDead runs.
    /// </summary>
    public EnemyGroupMember[] enemyCreats;
    [KV.VisibilityWithEnum("enemyEnum", true, 30)]
    public Vector3 appearMoveV3;//出现时偏移
    public Transform[] foxCarLuns;

    [System.NonSerialized]
    public Transform myTF;
    [System.NonSerialized]
    public Rigidbody myRigidbody;
    [System.NonSerialized]
    public DoMoveWithPath moveWithPath;
    private UDataMonster uDataMonster;
    [System.NonSerialized]
    public int level;
    [System.NonSerialized]
    public float maxHp;
    [System.NonSerialized]
    public float curHp;
    private FsmFloat curHpPercentFsm;
    private float attackDamage;
    private FsmBool beOnAttackFSM;
    [System.NonSerialized]
    public bool beCanAttack;//是否可以攻击
    private bool beAttackInterval;
    private float curAttackIntervalTM;//当前攻击间隔
    /// <summary>
    /// Interval actually compared in CheckAttack; OnEnable copies attackInterval into it on each
    /// reuse.
    /// </summary>
    protected float setAttackIntervalTM;
    [System.NonSerialized]
    public bool beStopAttackInterval;
    //受击泛红脚本
    private TurnRed turnRed;
    [CNName("碰撞伤害")]
    public bool beColliderAttack = true;
    //Hurt变量
    private HurtType curHurtType;//当前受击特效
    private FsmVector3 flyHurtOffestPosV3;//击飞偏移坐标
    /// <summary>
    /// Mirror of the FSM's beInvincible flag, refreshed once per frame so IsInvincible and
    /// SetReceiveAttack need no FSM lookup.
    /// </summary>
    private bool beInvincibleInFSM;
    private FsmBool beInvincibleFSM;//是否无敌
    [System.NonSerialized]
    public bool bePathInvincible;
    /// <summary>
    /// Invincibility that lasts from Init until start logic begins, when InitLogic clears it.
    /// </summary>
    private bool beInvincibleBeforeLogic;
    [System.NonSerialized]
    public bool beSetInvincible;//设置无敌
    [System.NonSerialized]
    public bool beDead;//死亡
    protected bool canBeShoot;//是否可以被射击
    //开始逻辑相关变量
    protected bool beDoLogic;
    private StartLogicType startLogicType;
    private float curStartLogicTM;//当前开始逻辑计时
    /// <summary>
    /// Z distance to the player at or below which distance-based start logic begins; set from
    /// EnemyData in Init.
    /// </summary>
    private float curStartLogicDisPlayer = -1;//开启的距离
    //值监控
    private float moveSpeed;
    private FsmFloat moveSpeedFSM;//移动速度
    private FsmBool beMoveBackFSM;//是否移动往右
    private FsmEnum moveTypeFSM;//移动种类 普通
    private FsmFloat disPlayerFSM;

    [System.NonSerialized]
    public FsmBool beStopOnPath;//是否暂停地面带乘
    [System.NonSerialized]
    public bool beStopOnGround;//是否暂停地面带乘
    [System.NonSerialized]
    protected FsmBool beStopMoveFSM;//是否stop移动
    private FsmBool beGetDownFSM;
    private FsmBool beGetStunFSM;
    private FsmFloat stunTimeFSM;

    private FsmVector3 appearMoveV3FSM;//出现位移
    protected FsmBool beShowAppearFSM;//出现是否改变朝向
    private FsmGameObject targetObjFSM;
    protected FsmBool beMoveLeftFSM;//往左或往右移动
    private FsmFloat nomaizalTimeFSM;//法向普通时间
    /// <summary>
    /// The previous and current frame positions feed the speed, direction, facing and wheel values
    /// computed in UpdateFSMVariables.
    /// </summary>
    private Vector3 lastTFPosV3;//上一帧位置
    private Vector3 curTFPosV3;//这一帧的位置
    //其他脚本
    public EnemyContainer enemyContainer;
    //layer var
    protected bool beEnterAni;
    protected EnterAniType enterAniType;
    protected FsmEnum enterAniTypeFSM;
    protected FsmVector3 offectPosV3FSM;
    [System.NonSerialized]
    public EnemyGroup groupParent;
    private bool ca;
    public bool IsInGroup
    {
        get { return ca; }
        set { ca = value; }
    }
    //CheckHurt
    private float curCanHurtInterTime;//当前受击间隔时间

    //bool
    protected bool isLock = false;
    /// <summary>
    /// Moves 未锁屏 to 锁屏 in CheckLock, then to 已解锁 when the lock is released; 已解锁 keeps the
    /// EnemyManager counters from being decremented twice.
    /// </summary>
    protected LockStatus lockStatus = LockStatus.未锁屏;
    protected float lockDistance = 0; //锁定 距离 2米内 锁定住Player

    public bool isInited = false;
    /// <summary>
    /// Guards PoolManager.Despawn so OnDead returns the object to the pool only once per spawn;
    /// Init clears it.
    /// </summary>
    private bool beDeSpawn = false;
    [CNName("血条高度")]
    public float effect2dHeght = 6;
    [CNName("血条数量")]
    public int hpBarNum = 7;

    /// <summary>
    /// Ranges for the random offset of the floating damage number: vertical between Down and Up,
    /// horizontal between Left and Right, with a fixed Z.
    /// </summary>
    public float hurtNumLimitUp = 5;
    public float hurtNumLimitDown = 5;
    public float hurtNumLimitLeft = 1;
    public float hurtNumLimitRight = 1;
    public float hurtNumZ = 0;

    [HideInInspector]
    public bool endGame;
    [HideInInspector]
    public CameraAniType deadCamAnimType;
    [HideInInspector]
    public bool isPlayDeadCameraAnim;
    [HideInInspector]
    public bool isTryMech;

    public GameObject[] initHideObjLST;
    public bool isDrop;
    public float dropRate;
    public PropSpawnType dropType;

    public int dropCoinMin = 5;
    public int dropCoinMax = 5;
    public float dropCoinRate = 0;

    [CNName("死亡音效")]
    public string deadAudio;
    private bool beJumpUp;

    /// <summary>
    /// Resolves components and FSM variables by name once per object, not per spawn. The FSM is
    /// looked up in children when none is assigned. Starting HP comes from the table row for
    /// EnemyId; Init later overwrites it with the level-scaled value. If no row exists, an error is
    /// logged and HP stays at its default.
    /// </summary>
    public virtual void Awake()
    {
        this.myTF = this.transform;
        this.myRigidbody = this.GetComponent<Rigidbody>();
        this.moveWithPath = this.GetComponent<DoMoveWithPath>();
        if (this.myPMF == null)
        {
            this.myPMF = this.GetComponentInChildren<PlayMakerFSM>();
        }
        this.turnRed = this.GetComponentInChildren<TurnRed>();
        if (this.myPMF)
        {
            this.deltaTimeFSM = this.myPMF.FsmVariables.FindFsmFloat("deltaTime");
            this.curHpPercentFsm = this.myPMF.FsmVariables.FindFsmFloat("curHpPercent");
            this.moveSpeedFSM = this.myPMF.FsmVariables.FindFsmFloat("moveSpeed");
            this.beStopOnPath = this.myPMF.FsmVariables.FindFsmBool("beStopOnPath");
            this.disPlayerFSM = this.myPMF.FsmVariables.FindFsmFloat("disPlayer");
            this.stunTimeFSM = this.myPMF.FsmVariables.FindFsmFloat("stunTime");

            this.beStopMoveFSM = this.myPMF.FsmVariables.FindFsmBool("beStopMove");
            this.beOnAttackFSM = this.myPMF.FsmVariables.FindFsmBool("beOnAttack");
            this.beMoveBackFSM = this.myPMF.FsmVariables.FindFsmBool("beMoveBack");
            this.beGetDownFSM = this.myPMF.FsmVariables.FindFsmBool("beGetDown");
            this.beGetStunFSM = this.myPMF.FsmVariables.FindFsmBool("beGetStun");
            this.beInvincibleFSM = this.myPMF.FsmVariables.FindFsmBool("beInvincible");
            this.appearMoveV3FSM = this.myPMF.FsmVariables.FindFsmVector3("appearMoveV3");
            this.beShowAppearFSM = this.myPMF.FsmVariables.FindFsmBool("beShowAppear");
            this.targetObjFSM = this.myPMF.FsmVariables.FindFsmGameObject("targetObj");
            this.beMoveLeftFSM = this.myPMF.FsmVariables.FindFsmBool("beMoveLeft");
            this.enterAniTypeFSM = this.myPMF.FsmVariables.FindFsmEnum("enterAniType");
            this.offectPosV3FSM = this.myPMF.FsmVariables.FindFsmVector3("offectPosV3");
            this.moveTypeFSM = this.myPMF.FsmVariables.FindFsmEnum("moveType");
            this.flyHurtOffestPosV3 = this.myPMF.FsmVariables.FindFsmVector3("flyHurtOffestPosV3");
        }
        this.beDoLogic = true;
        this.uDataMonster = UDataManager.GetValueById<UDataMonster>(this.EnemyId);
        if (this.uDataMonster == null) HowinLog.Error("角色表不存在id 为" + this.EnemyId + "的角色配置");
        else
        {
            this.curHp = this.uDataMonster.hp;
            this.maxHp = this.curHp;
        }
        if (this.appearMoveV3FSM != null) this.appearMoveV3FSM.Value = this.appearMoveV3;
        // Break rules are collected from children only when the array is null; CheckCanBreak
        // consults them before any event is sent.
        if (this.actionEventBreaks == null) this.actionEventBreaks = this.GetComponentsInChildren<NewActionEventBreakAction>();
    }
    //在场景中的Enemy实际上就是被Despawn 进行OnEnable与OnDisable操作
    public virtual void OnEnable()
    {
        if (this.turnRed) this.turnRed.SetInit();
        this.setAttackIntervalTM = this.attackInterval;
        for (int i = 0; i < initHideObjLST.Length; i++)
        {
            this.initHideObjLST[i].gameObject.SetActive(false);
        }
        if (this.myPMF) this.myPMF.enabled = true;
    }
    /// <summary>
    /// Undoes what Init and CheckLock added to EnemyManager. A 锁屏 enemy holds both counters, so
    /// both are decremented. A locking enemy still at 未锁屏 only counted toward lockEnemyNumInScreen
    /// in Init, so only that counter drops. Gating on isInited keeps a never-initialised object
    /// from touching the counters.
    /// </summary>
    public virtual void OnDisable()
    {
        if (this.isInited)
        {
            if (this.lockStatus == LockStatus.锁屏)
            {
                EnemyManager.Instance.lockEnemyNumInScreen -= 1;
                EnemyManager.Instance.lockEnemyNum -= 1;
                this.lockStatus = LockStatus.已解锁;
            }
            else if (this.isLock && this.lockStatus == LockStatus.未锁屏)
            {
                EnemyManager.Instance.lockEnemyNumInScreen -= 1;
                this.lockStatus = LockStatus.已解锁;
            }
            EnemyManager.Instance.RemoveEnemy(this);
            // In levels of type 5, every removed enemy except a 笼子 increments the level's enemy
            // count and refreshes the top task UI.
            if (GameControl.Instance.curLevelData.levelType == 5 && this.enemyEnum != EnemyEnum.笼子)
            {
                GameControl.Instance.enemyNum++;
                if (TSingleton<Global>.Instance.uiIns != null) TSingleton<Global>.Instance.uiIns.RefreshGameTopTask(GameControl.Instance.enemyNum);
            }
            this.isInited = false;
        }
        // The move and enter-animation types are reset so the next spawn starts from 普通 and 无.
        if (this.moveTypeFSM != null) this.moveTypeFSM.Value = MoveType.普通;
        if (this.enterAniTypeFSM != null) this.enterAniTypeFSM.Value = EnterAniType.无;
    }
    /// <summary>
    /// Applies one spawn's configuration. HP and attack grow linearly with the level's difficulty:
    /// hp 100, hpInc 20 and levelHard 3 give 160 HP. With no table row, curHp keeps its previous
    /// value and attack is not set.
    /// </summary>
    public virtual void Init(EnemyData data)
    {
        if (myPMF) myPMF.enabled = true;
        this.level = GameControl.Instance.curLevelData.levelHard;

        if (this.uDataMonster != null)
        {
            this.curHp = this.uDataMonster.hp + this.uDataMonster.hpInc * GameControl.Instance.curLevelData.levelHard;
            this.attackDamage = this.uDataMonster.attack + this.uDataMonster.attackInc * GameControl.Instance.curLevelData.levelHard;
        }
        this.maxHp = this.curHp;
        // During a sprint the enemy never rides along with the camera, whatever the spawn data
        // says.
        if (PlayerControl.Instance.isSprint) this.beMoveWithCamera = false;
        else this.beMoveWithCamera = data.beMoveWithCamera;
        this.enterAniType = data.enterAniType;
        if (this.enterAniTypeFSM != null) this.enterAniTypeFSM.Value = this.enterAniType;
        if (this.offectPosV3FSM != null) this.offectPosV3FSM.Value = data.offectPosV3;
        this.beInvincibleInFSM = false;
        this.bePathInvincible = false;
        this.beSetInvincible = false;
        this.beInvincibleBeforeLogic = data.beInvincibleBeforeLogic;
        this.beStopOnGround = false;
        this.beEnterAni = false;
        this.startLogicType = data.startLogicType;
        // With StartLogicType.无, logic starts now and pre-logic invincibility is cleared.
        // Otherwise UpdateStartLogic counts down the time or watches the distance first.
        if (this.startLogicType == StartLogicType.无)
        {
            this.beDoLogic = true;
            this.InitLogic();
        }
        else
        {
            this.beDoLogic = false;
            this.curStartLogicTM = data.startLogicTM;
            this.curStartLogicDisPlayer = data.startLogicDisPlayer;
        }
        moveSpeed = data.moveSpeed;
        this.InitPathControl(data.pathConfigDatas, this.moveSpeed);
        // Both positions start equal, so the first frame reports zero movement instead of a jump
        // from the last pooled position.
        this.curTFPosV3 = this.myTF.position;
        this.lastTFPosV3 = this.curTFPosV3;
        this.isLock = data.isLock;
        this.lockDistance = data.lockDistance;
        this.lockStatus = LockStatus.未锁屏;
        this.isInited = true;
        this.beDeSpawn = false;
        this.curCanHurtInterTime = 0;
        // Entering animations are started by forcing the FSM into its ShowAppear state; while
        // beShowAppearFSM is true, non-forced events are refused.
        if (enterAniTypeFSM != null && enterAniType != EnterAniType.无 && myPMF)
        {
            this.myPMF.SetState("ShowAppear");
        }
        // Each locking enemy counts toward lockEnemyNumInScreen from spawn, which OnDisable or
        // CheckLock later reverses.
        if (this.isLock) EnemyManager.Instance.lockEnemyNumInScreen += 1;
        if (this.enemyType == EnemyType.Boss)
        {
            SoundManager.PlayBossBgm();
        }

        this.endGame = data.endGame;
        this.deadCamAnimType = data.deadCamAnimType;
        this.isPlayDeadCameraAnim = data.isPlayDeadCameraAnim;
        this.isTryMech = data.isTryMech;
        // Once any spawned enemy sets EnemyManager.isTryMech, later spawns cannot clear it.
        if (!EnemyManager.Instance.isTryMech) EnemyManager.Instance.isTryMech = this.isTryMech;
        if (enemyType == EnemyType.Boss)
        {
            // Splits max HP into hpBarNum bars of cutnum each. For example 700 HP over 7 bars
            // gives cutnum 100, remainder 0, so percent becomes 1 with 7 bars. With 750 HP, cutnum
            // is 107, 750/107 is 7 with remainder 1, so a partial eighth bar is shown.
            int cutnum = (int)maxHp / hpBarNum;
            int curUINum = (int)maxHp / cutnum;
            int yushu = (int)maxHp % cutnum;
            float percent = (float)yushu / (float)cutnum;
            if (percent > 0)
            {
                curUINum++;
            }
            else
            {
                percent = 1;
            }

            UGameEventDispatcher.dispatcherEvent(null, new BossHp(this.uDataMonster != null ? this.uDataMonster.name : "", percent, curUINum));
        }
        this.beStopAttackInterval = false;
        this.beCanAttack = true;
        this.canBeShoot = true;
        this.isDrop = data.isDrop;
        this.dropType = data.dropType;
        this.dropRate = data.dropRate;

        this.beDead = false;
    }
    /// <summary>
    /// Spawning entry point: Init followed by registration with EnemyManager, which OnDisable's
    /// RemoveEnemy reverses.
    /// </summary>
    public virtual void SetData(EnemyData data)
    {
        this.Init(data);
        EnemyManager.Instance.AddEnemy(this);
    }
    public void SetInGroup(EnemyGroup groupParent)
    {
        this.groupParent = groupParent;
        this.IsInGroup = true;
    }
    public void SetMoveSpeed(float _moveSpeed)
    {
        if (moveWithPath) moveWithPath.SetMoveSpeed(_moveSpeed);
    }
    /// <summary>
    /// Sends acEvent only when the enemy is alive, when it is not in its appear phase (unless
    /// beForce is set), and when every break rule accepts leaving the current state. It returns
    /// whether the event was sent, which callers such as the GetFly branch rely on.
    /// </summary>
    public virtual bool SetActionEvent(string acEvent, bool beForce)
    {
        if (!this.CheckActionEvent(beForce)) return false;
        if (!this.CheckCanBreak(this.myPMF.ActiveStateName, acEvent)) return false;
        this.myPMF.SendEvent(acEvent);
        return true;
    }
    //ActionEvent
    private bool CheckActionEvent(bool beForce)
    {
        if (this.beDead) return false;
        if (beForce) return true;
        if (this.beShowAppearFSM != null && this.beShowAppearFSM.Value) return false;
        return true;
    }
    private bool CheckCanBreak(string curName, string acEvent)
    {
        // All break rules must agree; one refusal blocks the event.
        if (this.actionEventBreaks == null) return true;
        for (int i = 0; i < this.actionEventBreaks.Length; i++)
        {
            if (!this.actionEventBreaks[i].CheckCanBreak(curName, acEvent)) return false;
        }
        return true;
    }

    public virtual bool CanBeShoot()
    {
        if (this.beDead || !this.canBeShoot)
        {
            return false;
        }
        return true;
    }
    public float GetAttack()
    {
        // With volatility v, damage is scaled by a random factor in [1-v, 1+v]: v 0.2 turns 50
        // into a value between 40 and 60.
        if (this.uDataMonster == null || this.uDataMonster.attackVolatility == 0) return this.attackDamage;
        return this.attackDamage * UnityEngine.Random.Range(1 - this.uDataMonster.attackVolatility, 1 + this.uDataMonster.attackVolatility);
    }
    public float GetCriticalDamage()
    {
        float bonusDamage = 0;
        return bonusDamage;
    }
    /// <summary>
    /// CheckPlayMakerAnimaState runs even while logic is paused, so a Destroy state still despawns
    /// the enemy. FSM variables are refreshed last, after movement, so they see this frame's
    /// position.
    /// </summary>
    public virtual void Update()
    {
        if (!this.isInited) return;

        this.CheckPlayMakerAnimaState();
        if (!GameControl.Instance.isHeTi && !GameControl.Instance.isGameWin)
        {
            this.UpdateStartLogic();
            this.UpdateEnterAni();
            if (this.beDoLogic && !this.beEnterAni)
            {
                // Path movement waits for start logic and the enter animation, and is skipped
                // while the FSM stops movement or the game is paused by timeScale 0.
                if (this.beStopMoveFSM == null || !this.beStopMoveFSM.Value)
                {
                    if (this.moveWithPath && Time.timeScale != 0) this.moveWithPath.UpdatePathControl();
                }
            }
            if (this.beDoLogic && (this.beStopMoveFSM == null || !this.beStopMoveFSM.Value))
            {
                this.UpdateMoveWithGround();
            }
            if (this.beDoLogic && !this.beEnterAni)
            {
                this.CheckAttack();
            }
            this.CheckLock();
            this.UpdateHurtTypeBuff();
        }
        this.UpdateFSMVariables();
    }

    /// <summary>
    /// Locks once the enemy is closer ahead of the player in Z than lockDistance, incrementing
    /// lockEnemyNum. It unlocks once the enemy falls behind the player, releasing both counters.
    /// </summary>
    protected virtual void CheckLock()
    {
        if (isLock && (transform.position.z - PlayerControl.Instance.transform.position.z) < this.lockDistance && lockStatus == LockStatus.未锁屏)
        {
            EnemyManager.Instance.lockEnemyNum += 1;
            this.lockStatus = LockStatus.锁屏;
        }

        if (lockStatus == LockStatus.锁屏 && transform.position.z < PlayerControl.Instance.transform.position.z)
        {
            EnemyManager.Instance.lockEnemyNum -= 1;
            EnemyManager.Instance.lockEnemyNumInScreen -= 1;
            this.lockStatus = LockStatus.已解锁;
        }
    }

    /// <summary>
    /// Gates the enemy's behaviour until its start condition holds. Time mode subtracts deltaTime
    /// until the countdown reaches zero; distance mode compares absolute Z distance to the player.
    /// The frame it flips, InitLogic clears pre-logic invincibility.
    /// </summary>
    protected void UpdateStartLogic()
    {
        if (this.beDoLogic) return;
        if (this.startLogicType == StartLogicType.时间)
        {
            this.curStartLogicTM -= Time.deltaTime;
            if (this.curStartLogicTM <= 0)
            {
                this.beDoLogic = true;
            }
        }
        else if (this.startLogicType == StartLogicType.距离)
        {
            float disPlayer = Mathf.Abs(myTF.position.z - PlayerControl.Instance.transform.position.z);
            if (disPlayer <= this.curStartLogicDisPlayer)
            {
                beDoLogic = true;
            }
        }
        if (this.beDoLogic)
        {
            this.InitLogic();
        }
    }
    private void InitLogic()
    {
        this.beInvincibleBeforeLogic = false;
    }
    //子类继承，先return 调用父类
    public virtual void UpdateEnterAni()
    {
        if (!beEnterAni)
        {
        }
    }
    /// <summary>
    /// Pushes per-frame values into the FSM. moveSpeed is the distance moved this frame, not a
    /// per-second speed. beMoveLeft is true unless X increased, so standing still counts as left.
    /// </summary>
    public virtual void UpdateFSMVariables()
    {
        if (this.deltaTimeFSM != null) this.deltaTimeFSM.Value = Time.deltaTime;
        if (this.targetObjFSM != null) this.targetObjFSM.Value = PlayerMain.Instance == null ? null : PlayerMain.Instance.gameObject;
        if (this.curHpPercentFsm != null)
        {
            // curHp is clamped at 0 in SetReceiveAttack, so this ratio runs from 1 down to 0.
            this.curHpPercentFsm.Value = this.curHp / this.maxHp;
        }
        this.beInvincibleInFSM = this.beInvincibleFSM != null && this.beInvincibleFSM.Value;

        if (this.disPlayerFSM != null) disPlayerFSM.Value = Mathf.Abs(myTF.position.z - PlayerControl.Instance.transform.position.z);
        //获取每帧位置，用于计算一些表现需求
        this.curTFPosV3 = this.myTF.position;
        if (this.moveSpeedFSM != null) this.moveSpeedFSM.Value = Vector3.Distance(this.curTFPosV3, this.lastTFPosV3);
        if (this.beMoveLeftFSM != null)
        {
            this.beMoveLeftFSM.Value = curTFPosV3.x - lastTFPosV3.x > 0 ? false : true;
        }
        this.UpdateFoxLunRotation();
        //计算朝向
        if (this.beMoveBackFSM != null && this.moveSpeedFSM.Value != 0)
        {
            Vector3 dir = curTFPosV3 - lastTFPosV3;
            float LookAt = Vector3.Angle(Vector3.forward, dir.normalized);
            Vector3 eulerAngle = Quaternion.ToEulerAngles(Quaternion.LookRotation(dir, Vector3.up));
            float disAngle = Mathf.Abs(LookAt - myTF.eulerAngles.y);
            disAngle = disAngle % 360;
            if (disAngle < 200 && disAngle > 160)
            {
                this.beMoveBackFSM.Value = true;
            }
            else
            {
                this.beMoveBackFSM.Value = false;
            }
        }
        this.lastTFPosV3 = this.curTFPosV3;
        if (this.stunTimeFSM != null && this.stunTimeFSM.Value > 0)
        {
            this.stunTimeFSM.Value -= Time.deltaTime;
        }

        // An enemy left more than 10 units behind the player in Z is removed through OnDead;
        // beDeSpawn keeps this from repeating every frame.
        if (this.myTF.position.z < PlayerControl.Instance.transform.position.z - 10 && this.beDeSpawn == false)
        {
            this.OnDead();
        }

        this.curCanHurtInterTime += Time.deltaTime;
    }
    //提供外边API 设置移动
    public void InitPathControl(PathConfigData[] pathConfigDatas, float speed)
    {
        if (moveWithPath)
        {
            moveWithPath.InitPathControl(pathConfigDatas, speed);
        }
    }
    /// <summary>
    /// Camera-riding enemies are pushed forward at the player's speed so they keep their place on
    /// screen. Dead non-boss enemies stop riding, while a dead boss keeps moving.
    /// </summary>
    protected void UpdateMoveWithGround()
    {
        if (this.beDead && this.enemyType != EnemyType.Boss) return;
        if (beStopOnGround) return;
        if (this.beMoveWithCamera)
            this.transform.Translate(Vector3.forward * PlayerControl.Instance.speed * Time.deltaTime, Space.World);
    }
    public void SetMoveType(MoveType moveType)
    {
        if (this.moveTypeFSM != null) this.moveTypeFSM.Value = moveType;
    }
    /// <summary>
    /// Runs the idle-to-attack timer. Attacking, path movement still in progress, a stopped
    /// interval or beCanAttack being false all reset it. Otherwise it accumulates deltaTime and
    /// sends a non-forced ToAttack once setAttackIntervalTM is reached, e.g. after 2 s of
    /// uninterrupted idling for an interval of 2. It then restarts from zero on the next eligible
    /// frame.
    /// </summary>
    private void CheckAttack()
    {
        if (this.beOnAttackFSM.Value || ((this.moveWithPath != null && !this.moveWithPath.CheckStopPathMove())) || this.beStopAttackInterval || !this.beCanAttack)
        {
            this.beAttackInterval = false;
        }
        else
        {
            if (!this.beAttackInterval)
            {
                this.beAttackInterval = true;
                this.curAttackIntervalTM = 0;
            }
            if (this.beAttackInterval)
            {
                this.curAttackIntervalTM += Time.deltaTime;
                if (this.curAttackIntervalTM >= this.setAttackIntervalTM)
                {
                    this.beAttackInterval = false;
                    this.SetActionEvent("ToAttack", false);
                }
            }
        }
    }
    //检验对应 动画 玩法结束
    protected virtual void CheckPlayMakerAnimaState()
    {
        // Called every frame; while the FSM sits in Destroy, OnDead's beDeSpawn guard keeps the
        // despawn from repeating.
        if (this.myPMF.ActiveStateName.Equals("Destroy"))
        {
            this.OnDead();
        }
    }
    public bool IsInvincible()
    {
        return this.beInvincibleInFSM || this.bePathInvincible || this.beInvincibleBeforeLogic || this.beSetInvincible;
    }
    //被弹药命中 传入参数：伤害、受击方式、持续时间、偏移

    public virtual void SetReceiveAttack(ReceiveAttackData receiveAttackData, bool isCritical)
    {
        if (this.beInvincibleInFSM || this.bePathInvincible || this.beDead || receiveAttackData.attack == 0 || this.beInvincibleBeforeLogic || this.beSetInvincible) return;


        if (curHp < 0)
            return;

        this.curHp -= receiveAttackData.attack;
        if (curHp < 0) curHp = 0;
        this.SetHurtBuff(receiveAttackData);

        float upFlyHeight = UnityEngine.Random.Range(hurtNumLimitDown, hurtNumLimitUp);
        float leftOrRight = UnityEngine.Random.Range(hurtNumLimitLeft, hurtNumLimitRight);
        Vector3 offset = new Vector3(leftOrRight, upFlyHeight, hurtNumZ);

        if (enemyType == EnemyType.Boss)
        {
            //血条
            int cutnum = (int)maxHp / hpBarNum;
            int curUINum = (int)curHp / cutnum;
            int yushu = (int)curHp % cutnum;
            float percent = (float)yushu / (float)cutnum;
            if (percent > 0)
            {
                curUINum++;
            }
            else
            {
                percent = 1;
            }
            if (percent < 0) percent = 0;
            UGameEventDispatcher.dispatcherEvent(null, new BossHp(this.uDataMonster != null ? this.uDataMonster.name : "", percent, curUINum));
            UGameEventDispatcher.dispatcherEvent(null, new EnemyHurt(base.transform, receiveAttackData.attack, this.curHp / this.maxHp, this.effect2dHeght, offset, isCritical, true));
        }
        else
        {
            UGameEventDispatcher.dispatcherEvent(null, new EnemyHurt(base.transform, receiveAttackData.attack, this.curHp / this.maxHp, this.effect2dHeght, offset, isCritical));
        }

        if (this.curHp <= 0)
        {
            this.SetDead();
        }
        else
        {
            this.UpdateHp();
        }
    }

    public virtual void UpdateHp()
    {

    }

    /// <summary>
    /// Every hit except a stun flashes red, even a killing one. Reactions then depend on the enemy:
    /// 试卷狐狸 is limited by canHurtIntervalTime, and bosses react only to certain bullet and
    /// hurt-type combinations. Other enemies map the hurt type to an FSM event.
    /// </summary>
    public virtual void SetHurtBuff(ReceiveAttackData receiveAttackData)
    {
        // check hurt 下红Turn
        if (!(receiveAttackData.hurtType == HurtType.晕眩))
        {
            this.SetHurtRed();
        }
        if (curHp <= 0) return;

        if (this.enemyEnum == EnemyEnum.试卷狐狸)
        {
            if (curCanHurtInterTime > this.canHurtIntervalTime)
            {
                curCanHurtInterTime = 0;
                this.SetActionEvent("ToHurt", false);
            }
            return;
        }

        if (this.enemyType == EnemyType.Boss)
        {
            if (this.bossEnum == BossEnum.爆爆博士形态二)
            {
                // For 爆爆博士形态二, only bullet hits of type 击倒 or 击飞 get past this check. Since the
                // boss branch ends with a return, such a hit also triggers no reaction.
                if (!(receiveAttackData.bulletType > 0 && (receiveAttackData.hurtType == HurtType.击倒 || receiveAttackData.hurtType == HurtType.击飞))) return;
            }
            else if (this.bossEnum == BossEnum.舞台狼Boss)
            {
                if ((receiveAttackData.bulletType > 0 && receiveAttackData.hurtType == HurtType.击倒) || receiveAttackData.hurtType == HurtType.击飞)
                {
                    this.SetActionEvent("ToHurt", false);
                    return;
                }
                else return;
            }
            else if (this.bossEnum == BossEnum.螃蟹Boss || this.bossEnum == BossEnum.泰迪熊Boss)
            {
                if ((receiveAttackData.bulletType > 0 && receiveAttackData.hurtType == HurtType.击倒) || receiveAttackData.hurtType == HurtType.击飞)
                {
                    this.SetActionEvent("ToHurt", false);
                    return;
                }
                else return;
            }
            else return;
        }


        switch (receiveAttackData.hurtType)
        {
            case HurtType.击倒:
                if (this.beGetStunFSM == null || !this.beGetStunFSM.Value)
                {
                    this.SetActionEvent("ToGetDown", false);//打断式切换
                }
                break;
            case HurtType.晕眩:
                // A stun is skipped while knocked down or when the FSM has no GetStun state. The
                // stun time must be written before the event so that the state reads the new
                // duration.
                if ((this.beGetDownFSM == null || !this.beGetDownFSM.Value) && this.CheckPSMConState("GetStun"))
                {
                    this.stunTimeFSM.Value = receiveAttackData.stunTime;//时间放在动作前面设置
                    this.SetActionEvent("ToGetStun", false);//打断式切换
                }
                break;
            case HurtType.击飞:
                if ((this.beGetStunFSM == null || !this.beGetStunFSM.Value) && this.CheckPSMConState("GetFly"))
                {
                    // curHurtType is recorded only when the GetFly event is actually accepted;
                    // UpdateHurtTypeBuff later clears it.
                    if (this.SetActionEvent("ToGetFly", false))
                    {
                        this.curHurtType = receiveAttackData.hurtType;
                    }
                    if (this.flyHurtOffestPosV3 != null) this.flyHurtOffestPosV3.Value = receiveAttackData.addForce;
                }
                break;
            case HurtType.受伤:
                //这里Happy和Gun都一样，这里作为策划端向方便，转换
                this.SetActionEvent("ToHurt", false);//打断式切换
                break;
        }
    }
    /// <summary>
    /// A 击飞 hurt type stays recorded while the FSM is in GetDown and reverts to 普通 on the first
    /// frame in any other state.
    /// </summary>
    private void UpdateHurtTypeBuff()
    {
        if (this.curHurtType == HurtType.击飞)
        {
            if (this.myPMF.ActiveStateName.Equals("GetDown"))
            {

            }
            else
            {
                this.curHurtType = HurtType.普通;
            }
        }
    }
    private void SetHurtRed()
    {
        if (this.turnRed) this.turnRed.SetTurnRed();
    }

    /// <summary>
    /// Linear search of the FSM's state names; used so hurt events are only sent to state machines
    /// that define the target state.
    /// </summary>
    public bool CheckPSMConState(string state)
    {
        for (int i = 0; i < this.myPMF.FsmStates.Length; i++)
        {
            if (this.myPMF.FsmStates[i].Name.Equals(state)) return true;
        }
        return false;
    }
    /// <summary>
    /// Contact with the Player layer. While sprinting, the enemy is knocked off along a side path
    /// when the collider's parent has a PlayerControl. A plain PlayerBase takes the enemy's attack
    /// and the enemy dies. In car mode, the enemy falls off along a path chosen by the side of X it
    /// is on.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (this.beDead || this.beColliderAttack == false) return;
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            float damage = this.GetAttack();
            float bonusDamage = this.GetCriticalDamage();
            bool isCritical = (bonusDamage == 0) ? false : true;
            PlayerBase playerBase = other.GetComponent<PlayerBase>();
            if (PlayerControl.Instance.isSprint)
            {
                var player = other.transform.parent.GetComponent<PlayerControl>();
                if (player != null) DeadWithPath(this.myTF.position.x > 0 ? "PathDeadRight" : "PathDeadLeft", 50);
            }
            else if (playerBase)
            {
                playerBase.OnHurt((int)(damage + bonusDamage), isCritical);
                this.SetDead();
            }
            else
            {
                if (PlayerControl.Instance.isCarMode)
                {
                    DeadWithPath(this.myTF.position.x > 0 ? "PathDeadRight" : "PathDeadLeft", 50);
                }
            }
        }
    }
    /// <summary>
    /// ToDead is forced before beDead is set, because CheckActionEvent refuses every event once
    /// beDead is true. A level-ending enemy plays either its death camera, with the player reset in
    /// level type 1, or the win camera. A 笼子 dies without dropping anything.
    /// </summary>
    public virtual void SetDead()
    {
        this.SetActionEvent("ToDead", true);
        if (this.isPlayDeadCameraAnim) GameControl.Instance.StartCameraAnimation(this.deadCamAnimType, this.transform.position);
        if (this.endGame && EnemyManager.Instance.isCanEndLevel(this))
        {
            if (this.isPlayDeadCameraAnim && GameControl.Instance != null && GameControl.Instance.curLevelData.levelType == 1)
            {
                GameControl.Instance.StartCameraAnimation(this.deadCamAnimType, this.transform.position);
                PlayerControl.Instance.ResetPosRightNow();
            }
            else
                GameControl.Instance.PlayGameWinCamera();
        }
        this.beDead = true;
        if (this.enemyEnum == EnemyEnum.笼子) return;
        Drop();
    }
    /// <summary>
    /// Final removal. Only an enemy that actually died reports EnemyDaed and spawns its children;
    /// an enemy despawned for falling behind does neither. Clearing beDead lets the pooled object
    /// start fresh, and beDeSpawn prevents a second despawn.
    /// </summary>
    public virtual void OnDead()
    {
        if (this.beDead)
        {
            UGameEventDispatcher.dispatcherEvent(null, new EnemyDaed(enemyType == EnemyType.Boss));//boss hp
            this.CreatMember(this.level);
        }
        this.beDead = false;
        if (this.beDeSpawn == false)
        {
            PoolManager.Instance.Despawn(this.gameObject);
            this.beDeSpawn = true;
        }
    }
    /// <summary>
    /// Each entry is spawned from the Enemy pool, given the parent's level, placed at its
    /// creatPoint and initialised through SetData. A warning entry disables input, stops the player
    /// and stores camera data for later use; otherwise the camera animation starts immediately when
    /// configured.
    /// </summary>
    private void CreatMember(int lv)
    {
        for (int i = 0; i < this.enemyCreats.Length; i++)
        {
            var childEnemy = PoolManager.Instance.Spawn("Enemy", this.enemyCreats[i].enemyName);
            this.enemyCreats[i].enemyData.level = lv;
            var trans = this.enemyCreats[i].creatPoint;
            childEnemy.transform.position = trans.position;
            childEnemy.transform.rotation = trans.rotation;
            childEnemy.SetActive(true);
            EnemyBase ebase = childEnemy.GetComponent<EnemyBase>();
            ebase.SetData(this.enemyCreats[i].enemyData);
            if (this.enemyEnum == EnemyEnum.推车狐狸 || this.enemyEnum == EnemyEnum.试卷狐狸)//处理推车狐狸强制锚死状态bug
            {
                // Children of the fox enemies are snapped to the player's height and switched to
                // 逃跑 movement.
                ebase.myTF.position = new Vector3(ebase.myTF.position.x, PlayerControl.Instance.transform.position.y, ebase.myTF.position.z);
                ebase.SetMoveType(MoveType.逃跑);
            }
            if (this.enemyCreats[i].isShowWarningUI && TSingleton<Global>.Instance.uiIns != null)
            {
                TSingleton<Global>.Instance.uiIns.ShowBossWarningUI();
                TSingleton<FingerControl>.Instance.SetCanControl(false);
                PlayerControl.Instance.StopRun();
                if (this.enemyCreats[i].isPlayCameraAnim)
                {
                    CameraTest cParam = new CameraTest();
                    cParam.type = this.enemyCreats[i].cameraAnimType;
                    cParam.target = childEnemy.transform;
                    GameControl.Instance.curCamaraAnimData = cParam;
                }
                else
                {
                    GameControl.Instance.curCamaraAnimData = null;
                }
            }
            else if (this.enemyCreats[i].isPlayCameraAnim)
            {
                GameControl.Instance.StartCameraAnimation(this.enemyCreats[i].cameraAnimType, childEnemy.transform.position);
            }
        }
    }
    public virtual Vector3 GetShootCenterPos()
    {
        return myCenterTF.position;
    }

    //fox 旋转角度
    private void UpdateFoxLunRotation()
    {
        if (this.enemyEnum != EnemyEnum.推车狐狸) return;
        if (this.foxCarLuns != null)
        {
            Vector3 dir = curTFPosV3 - lastTFPosV3;
            dir.y = 0;
            for (int i = 0; i < this.foxCarLuns.Length; i++)
            {
                if (dir != Vector3.zero) this.foxCarLuns[i].rotation = Quaternion.Lerp(this.foxCarLuns[i].rotation, Quaternion.LookRotation(dir), Time.deltaTime * 10);
            }
        }
    }

    /// <summary>
    /// 偏离地面，掉落dead动画
    /// </summary>
    /// <param name="pathName"></param>
    /// <param name="speed"></param>
    public void DeadWithPath(string pathName, float speed)
    {
        this.beDead = true;//非死亡不偏离轨道
        PathConfigData[] pathConfigDatas = new PathConfigData[1];
        pathConfigDatas[0] = new PathConfigData();
        pathConfigDatas[0].pathLoopLimit = 0;
        pathConfigDatas[0].loopToPathIndex = 0;
        pathConfigDatas[0].pathControllerName = pathName;
        moveWithPath.InitPathControl(pathConfigDatas, speed);

        if (!USoundManager.IsPlaying(deadAudio)) USoundManager.Play(deadAudio);
    }

    /// <summary>
    /// Nothing drops, coins included, when X is outside -7..7. A prop drops with chance dropRate:
    /// 0.3 means rand values 0..29 out of 0..99 succeed. The Random type picks one of PropSpawnType
    /// values 0..3 by its cast name. Coins are rolled separately with dropCoinRate, and each spawns
    /// one unit above the enemy.
    /// </summary>
    public void Drop()
    {
        if (this.transform.position.x < -7 || this.transform.position.x > 7) return; //超出掉落范围
        if (this.isDrop)
        {
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand < (this.dropRate * 100))
            {
                string propName;
                if (this.dropType == PropSpawnType.Random)
                {
                    int rand2 = UnityEngine.Random.Range(0, 4);
                    propName = ((PropSpawnType)rand2).ToString();
                }
                else propName = this.dropType.ToString();
                GameObject prop = PoolManager.Instance.Spawn("Props", propName);
                prop.transform.position = this.transform.position;
                prop.transform.localScale = Vector3.one;

                PropBase _prop = prop.GetComponent<PropBase>();
                _prop.Init();
            }

        }
        // Unity's integer Random.Range excludes the upper bound, so the count lies in
        // [dropCoinMin, dropCoinMax) and equals dropCoinMin when both are equal.
        var num = UnityEngine.Random.Range(this.dropCoinMin, this.dropCoinMax);
        if (UnityEngine.Random.Range(0, 100) < this.dropCoinRate * 100)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject prop = PoolManager.Instance.Spawn("Props", PropSpawnType.PropCoin.ToString());
                prop.transform.position = this.transform.position + Vector3.up;
                Coin _prop = prop.GetComponent<Coin>();
                _prop.Init();
            }
        }
    }
}
