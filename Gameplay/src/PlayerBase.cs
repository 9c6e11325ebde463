/*
 * Drives one member of the player group: it builds stats from role, level and equipment tables,
 * moves the character each physics step toward a target slot while clamping it to side and forward
 * limits, and feeds one or two Animators (the second only for mech roles) with the parameters that
 * match a PlayerAnimState. Update either runs the normal hurt, idle-variation and invincibility
 * checks or, while isInterruptLogic is set, steps whichever scripted sequence (come, relive,
 * combine, win, try, jump) was started by its public entry method. Damage flows OnHurt → hp setter
 * → OnDead, and attack, special attack and skill toggle child bullet objects. Subclasses fill in
 * AutoAttack, CheckAttackEnemy, UpdateMoveRange and ResetTarget. Init must run before
 * InitCaptainSkill or RemoveCaptainSkill.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using VacuumShaders.CurvedWorld;
using DG.Tweening;

/// <summary>
/// 玩家实体基类
/// </summary>
public abstract class PlayerBase : MonoBehaviour
{
    /// <summary>
    /// Role table id set by Init; also used to read the saved level and wear flag and to derive the
    /// armour row through GetRoleArmourId.
    /// </summary>
    [HideInInspector]
    public int roleId = 0;
    [HideInInspector]
    public UDataRole curData
    {
        get { return mCurData; }
        set { mCurData = value; }
    }
    public UDataRole mCurData;
    [HideInInspector]
    public UDataEquip equiData;
    public PlayerType selfType;
    [HideInInspector]
    public float maxHp = 0f;
    private float mHp;
    /// <summary>
    /// Any assignment of zero or less stores 0 and calls OnDead; Init, AddHp and the skill methods
    /// write mHp directly and so skip this death check.
    /// </summary>
    public float hp
    {
        get { return mHp; }
        set 
        {
            if (value <= 0)
            {
                mHp = 0;
                OnDead();
            }
            else
                mHp = value; 
        }
    }

    /// <summary>
    /// Damage-reduction fraction: OnHurt multiplies incoming damage by (1 - defence), and
    /// AddDefence only raises it while the result stays at or below 1.
    /// </summary>
    protected float defence;
    /// <summary>
    /// Built in Init from table, level and equipment terms; Dodge copies it into the caller's
    /// cooldown.
    /// </summary>
    public float dodgeCd;

    /// <summary>
    /// Half-angle in degrees of the detection wedge: IsEnemyInRange accepts targets whose flat
    /// angle from forward is below it, and OnDrawGizmos draws edges at plus and minus this value.
    /// Init and the isAutoAttack setter overwrite the inspector value with the table's free or
    /// manual range.
    /// </summary>
    [CNName("攻击检测范围_角度", false)]
    public float attackDetectRange=30f;
    /// <summary>
    /// Set from attackRangeCorrection_1 in Init; together with attackAdjustDistance it shapes the
    /// yellow gizmo wedge.
    /// </summary>
    [CNName("攻击调整范围", false)]
    public float attackAdjustRange=60f;
    [CNName("攻击调整距离", false)]
    public float attackAdjustDistance=5f;

    public CapsuleCollider myCollider;
    public PlayerAttack playerAttack;
    /// <summary>
    /// Cached transform set in Awake; it is the body that dodges, scales and rotates, while
    /// selfMoveTra is the transform FixedUpdate moves by moveVec.
    /// </summary>
    public Transform myTF;
    [HideInInspector]
    public Transform moveTarget;
    [HideInInspector]
    public Vector3 realMoveTargetPos;
    protected PlayerSelfMoveType moveType = PlayerSelfMoveType.Null;
    public Vector3 selfMoveDirection = Vector3.zero;

    /// <summary>
    /// Seconds since the last OnMoveToCenter or OnMoveToOrigin; movement starts only once it
    /// reaches curMoveDelay, and GetMoveSpeed samples curMoveCurve at the time past that delay.
    /// </summary>
    protected float mSelfMoveDelay = 0f;
    protected float curMoveDelay = 0f;
    protected AnimationCurve curMoveCurve = null;
    /// <summary>
    /// Duration over which the curve-based speed spreads the remaining distance; zero, or no curve,
    /// falls back to covering the distance at distance-per-second.
    /// </summary>
    protected float curMoveTime = 0f;
    public Transform selfMoveTra;
    private Vector3 previousPos = Vector3.zero;
    /// <summary>
    /// Accumulates time so UpdateDirection samples the position only every updateDirectionTime
    /// seconds unless forceUpdateDeriction is set.
    /// </summary>
    private float mUpdateDeriction = 0f;
    private bool forceUpdateDeriction = false;
    /// <summary>
    /// Position at the previous direction sample; horizontal drift since then beyond
    /// updateDirectionDis selects the left or right animation.
    /// </summary>
    private Vector3 lastPos = Vector3.zero;

    [HideInInspector]
    public bool isRun = false;
    private bool mIsDodge = false;
    private Vector3 dodgePos = Vector3.zero;
    /// <summary>
    /// Yaw chosen by Dodge; DodgeMove both advances along it and turns myTF to face it.
    /// </summary>
    private Quaternion dodgeDeriction = Quaternion.identity;
    private float dodgeSpeed = 0f;
    public bool isCanMove = false;
    /// <summary>
    /// World x and z bounds that ResetMoveVec enforces; the base UpdateMoveRange does not touch
    /// them, so they stay 0 unless a subclass sets them.
    /// </summary>
    protected float limitLeft = 0f;
    protected float limitRight = 0f;
    protected float limitForward = 0f;

    protected float verticalSpeed = 3f;
    protected bool mIsAutoAttack = false;

    /// <summary>
    /// A nonzero x forces the right or left animation in UpdateDirection regardless of measured
    /// drift.
    /// </summary>
    protected Vector3 captainMoveVec = Vector3.zero;

    public bool isAttack = false;
    public bool isCanUseSkill = false;
    public bool isInSkill = false;
    public bool isHurt = false;
    /// <summary>
    /// True for PlayerControl.hurtTime seconds after a hit; while set, CheckState uses the hurt
    /// thresholds for idle variations.
    /// </summary>
    protected bool hurtTimeFlag = false;

    /// <summary>
    /// When true, Update runs only the scripted sequences, FixedUpdate does no movement, and OnHurt
    /// ignores damage.
    /// </summary>
    public bool isInterruptLogic = false;

    public bool isInvincible = false;
    /// <summary>
    /// Counts up in UpdateInvincible until it passes invincibleTime, which SetInvincible sets.
    /// </summary>
    private float mInvincibleTime = 0f;
    private float invincibleTime = 0f;
    /// <summary>
    /// Counts down each physics step; DodgeMove keeps moving while it is above zero.
    /// </summary>
    private float dodgeTime = 0f;

    /// <summary>
    /// Each start flag selects a sequence that UpdateSpecialLogic steps every frame while
    /// isInterruptLogic is set; the matching Logic flag tracks progress inside that sequence.
    /// </summary>
    private bool startReliveLogic = false;
    public bool reliveMoveEnd = false;
    public bool reliveAnimEnd = false;
    public bool reliveLogic = false;

    public bool startComeLogic = false;
    public bool comeLogic = false;

    public bool startCombineLogic = false;
    public bool combineLogic = false;

    public bool startWinLogic = false;
    public bool winLogic = false;

    public bool startTryLogic = false;
    private bool tryLogic = false;
    private bool startJumpLogic = false;
    private bool jumpLogic = false;

    /// <summary>
    /// Set by Try; OnHurt turns every hit on such a role into zero damage.
    /// </summary>
    public bool isTryRole = false;

    /// <summary>
    /// Gates SetAnimState(Attack) to once per 0.5 s; DelayCanAttack reopens it.
    /// </summary>
    private bool canAttack = true;

    public EnemyBase curAttackEnemy = null;
    public EnemyBase curDetectEnemy = null;

    public delegate void OnMoveFinished();

    private OnMoveFinished onMoveEndCallback = null;

    public GameObject normalAttack;
    public GameObject normalAttackUpgrade;
    /// <summary>
    /// Bullet object used for normal attacks; starts as normalAttack and is swapped to
    /// normalAttackUpgrade by UpgradeAttack.
    /// </summary>
    public GameObject curNormalAttack;
    public GameObject specialAttack;
    public GameObject skillAttack;

    /// <summary>
    /// Hit counter; AddAngryValue fires a special attack when it reaches curData.angryValue while
    /// attacking.
    /// </summary>
    public float mAngryValue = 0f;

    /// <summary>
    /// Both set from skillData.cd plus cdInc times the level tier, then scaled by captain skills;
    /// SkillFunc resets mSkillCd to zero.
    /// </summary>
    public float mMaxSkillCd;
    public float mSkillCd;
    public UDataSkill skillData;

    public Animator myAnimator;
    /// <summary>
    /// Second Animator used only when isMech; every parameter set on myAnimator is mirrored to it
    /// under an isMech check, so Init must assign it (from SmallPlayerAnim) before any such call.
    /// </summary>
    public Animator anotherAnim;

    private PlayerAnimState mCurAnimState = PlayerAnimState.Idle;
    /// <summary>
    /// Writes go through SetAnimState, so they also set animator parameters and respect the Dead
    /// lock; mCurAnimState is assigned directly where only the recorded state should change.
    /// </summary>
    public PlayerAnimState curAnimState
    {
        get { return mCurAnimState; }
        set
        {
            SetAnimState(value);
        }
    }
    [HideInInspector]
    public bool isMech = false;
    public bool isDead =false ;
    /// <summary>
    /// 0 or 1, picked at random by SetAnimState(Dodge) and read by Dodge to choose the roll or jump
    /// distance range.
    /// </summary>
    private int dodgeType=0;

    protected bool isSpecialAttack = false;
    /// <summary>
    /// Seconds spent in Idle after the entry animation; CheckState plays a random idle or move
    /// variation when they pass their thresholds.
    /// </summary>
    protected float specialIdleTime = 0f;
    protected float specialMoveTime = 0f;

    protected float hurtTime = 0f;


    protected animationCallBack animCallBack;
    public delegate void animationCallBack();

    public PlayerExpression playerExpression;


    public Vector3 reliveMoveTargetPos;

    private Tween jumpTween;
    public PlayerEffect playerEffect;
    public PlayerAudio playerAudio;

    [CNName("显示检测范围_红色线", false)]
    public bool ShowDetectRange = false;
    [CNName("显示调整范围_黄色线", false)]
    public bool ShowAdjustRange = false;

    /// <summary>
    /// Drives the 2-second scale lerp in SelfMove and resets to 0 once the scale matches its goal.
    /// </summary>
    protected float scaleTime = 0;
    private Vector3 mMoveVec = Vector3.zero;


    /// <summary>
    /// Per-step displacement: FixedUpdate zeroes it, SelfMove or DodgeMove fills it, ResetMoveVec
    /// clamps it by writing mMoveVec directly, then it is added to selfMoveTra. A nonzero y is
    /// logged.
    /// </summary>
    public Vector3 moveVec
    {
        get { return mMoveVec; } 
        set
        {
            if (value.y != 0)
            {
                HowinLog.Log("xxxxx");
            }
            mMoveVec = value;
        }
    }

    /// <summary>
    /// Previous step's displacement, saved before moveVec is cleared.
    /// </summary>
    public Vector3 lastMoveVec;

    /// <summary>
    /// Requires children named "body", "Attack" and "SpecialAttack" and a PlayerAttack below this
    /// object; Transform.Find returns null for a missing child, so the following .gameObject access
    /// throws. The upgrade bullet starts hidden and the animators are reset to Idle.
    /// </summary>
    public virtual void Awake()
    {
        myTF = transform;
        myAnimator = myTF.Find("body").GetComponentInChildren<Animator>();
        normalAttack = myTF.Find("Attack").gameObject;
        specialAttack = myTF.Find("SpecialAttack").gameObject;
        playerEffect = gameObject.GetComponentInChildren<PlayerEffect>(true);
        turnRed = GetComponentInChildren<TurnRed>();
        playerAudio = GetComponent<PlayerAudio>();
        playerExpression = GetComponent<PlayerExpression>();
        myCollider = GetComponent<CapsuleCollider>();
        playerAttack = myTF.GetComponentInChildren<PlayerAttack>();
        if (playerAttack.normalAttackUpgrade != null)
        {
            normalAttackUpgrade = playerAttack.normalAttackUpgrade.gameObject;
            normalAttackUpgrade.SetActive(false);
        }
        playerAttack.ResetAttack();
        curNormalAttack = normalAttack;
        mCurAnimState = PlayerAnimState.Idle;
        ResetAnimatorState(myAnimator);
        if (isMech) ResetAnimatorState(anotherAnim);
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Reads the role row, wear flag and level, then builds hp, defence and dodgeCd as base +
    /// per-level step × level + advance + advance step × tier, adding equipment terms when worn.
    /// Example: level 15 gives tier 1, so hp = hp + hpInc×15 + hpAdvance + hpAdvanceInc×1. It ends
    /// with isInterruptLogic true, so no movement or damage applies until a sequence such as
    /// ComeFunc clears it.
    /// </summary>
    public virtual void Init(int id, PlayerType type, bool isRelive)
    {
        selfType = type;
        roleId = id;
        curData = UDataManager.GetValueById<UDataRole>(id);

        if (curData == null)
            HowinLog.Error(string.Format("角色表不存在id 为{0}的角色配置", id));

        bool wear = DataUtil.GetRoleWear(roleId);
        if (wear)
            equiData = UDataManager.GetValueById<UDataEquip>(GetRoleArmourId(roleId));
        else
            equiData = null;
        attackDetectRange = isAutoAttack ? curData.freeAttackRange : curData.manualAttackRange;
        attackAdjustRange = curData.attackRangeCorrection_1;

        int level = DataUtil.GetRoleLevel(roleId);
        // Tier index: levels up to 10 → 0, 11–20 → 1, 21–30 → 2, 31 and above → 3;
        // RemoveCaptainSkill and InitCaptainSkill repeat this mapping.
        int index = 0;
        if (level < 11)
            index = 0;
        else if (level < 21)
            index = 1;
        else if (level < 31)
            index = 2;
        else
            index = 3;
        // Written to mHp rather than hp so a computed total of zero or less does not call OnDead;
        // maxHp is copied from the final sum.
        mHp = curData.hp + curData.hpInc * level + curData.hpAdvance + curData.hpAdvanceInc * index;
        defence = curData.defence + curData.defenceInc * level + curData.defenceAdvance + index * curData.defenceAdvanceInc;
        dodgeCd = curData.dodge + curData.dodgeInc * level + curData.dodgeAdvance + index * curData.dodgeAdvanceInc;

        if (wear && equiData != null)
        {
            mHp += equiData.hp + equiData.hpInc * index;
            defence += equiData.defence + equiData.defenceInc * index;
            dodgeCd += equiData.dodge + equiData.dodgeInc * index;
        }
        maxHp = mHp;

        previousPos = myTF.position;

        realMoveTargetPos = myTF.position;
        lastPos = myTF.position;
        mAngryValue = 0f;
        isMech = curData.IsMech;

        isSpecialAttack = false;

        comeLogic = false;

        // Mech roles, and roles with no serialized skillAttack, read these from a SmallPlayerAnim
        // on the same object; GetComponent returns null when it is absent.
        if (isMech)
            anotherAnim = myTF.GetComponent<SmallPlayerAnim>().myAnimator;

        if (skillAttack == null)
            skillAttack = myTF.GetComponent<SmallPlayerAnim>().skillAttack;
        isCanMove = true;

        ResetAnimatorState(myAnimator);
        if (isMech) ResetAnimatorState(anotherAnim);

        // Only 队长 gets PlayerType = 1; other slots keep the controller's default value.
        if (type == PlayerType.队长)
        {
            myAnimator.SetInteger("PlayerType", 1);
        }

        // skillBox holds a numeric id as text; int.Parse throws on non-numeric text, and an empty
        // string leaves skillData unchanged.
        if (curData.skillBox != "")
            skillData = UDataManager.GetValueById<UDataSkill>(int.Parse(curData.skillBox));

        if (skillData != null)
        {
            mSkillCd = skillData.cd + skillData.cdInc * index;
            mMaxSkillCd = skillData.cd + skillData.cdInc * index;
        }
        isInterruptLogic = true;
        playerAttack.Init();
    }

    public virtual void RemoveCaptainSkill()
    {
        int level = DataUtil.GetRoleLevel(roleId);
        int index = 0;
        if(level < 11)
            index = 0;
        else if (level < 21)
            index = 1;
        else if (level < 31)
            index = 2;
        else
            index = 3;
        // This recomputes maxHp, defence and dodgeCd from the table, dropping additive squad-leader
        // bonuses. The equipment values below are added on top of the table values; the current hp
        // is kept, capped at the new maxHp.
        maxHp = curData.hp + curData.hpInc * level + curData.hpAdvance + curData.hpAdvanceInc * index;
        defence = curData.defence + curData.defenceInc * level + curData.defenceAdvance + index * curData.defenceAdvanceInc;
        dodgeCd = curData.dodge + curData.dodgeInc * level + curData.dodgeAdvance + index * curData.dodgeAdvanceInc;
        if (DataUtil.GetRoleWear(roleId) && equiData != null)
        {
            maxHp += equiData.hp + equiData.hpInc * index;
            defence += equiData.defence + equiData.defenceInc * index;
            dodgeCd += equiData.dodge + equiData.dodgeInc * index;
        }
        if (mHp > maxHp) mHp = maxHp;
        if (skillData != null)
        {
            mSkillCd = skillData.cd + skillData.cdInc * index;
            mMaxSkillCd = skillData.cd + skillData.cdInc * index;
        }
        // Clears the squad-wide immune-hit count that InitCaptainSkill may have set.
        PlayerControl.Instance.invincibleNum = 0;
    }

    /// <summary>
    /// Applies each entry of PlayerControl.captainSkillData once, scaled by the tier of
    /// PlayerMain's level rather than this role's. Calling it twice stacks the bonuses;
    /// RemoveCaptainSkill rebuilds the stats from the tables.
    /// </summary>
    public virtual void InitCaptainSkill()
    {
        if (PlayerControl.Instance.captainSkillData != null)
        {
            int level = DataUtil.GetRoleLevel(PlayerMain.Instance.roleId);
            int index = 0;
            if(level < 11)
                index = 0;
            else if (level < 21)
                index = 1;
            else if (level < 31)
                index = 2;
            else
                index = 3;
            for (int i = 0; i < PlayerControl.Instance.captainSkillData.Length; i++)
            {
                // The cooldown type multiplies: base 0.1, inc 0.05, tier 2 → factor 1 − 0.2 = 0.8,
                // so 10 s becomes 8 s, and mMaxSkillCd follows. The defence, hp and dodge types
                // add base + inc×tier directly, and the hp type also sets maxHp equal to the new
                // mHp.
                if(skillData != null && PlayerControl.Instance.captainSkillData[i].type == CaptainSkillType.减少技能冷却_百分比)
                {
                    mSkillCd *= (1f - (PlayerControl.Instance.captainSkillData[i].baseValue + PlayerControl.Instance.captainSkillData[i].incValue * index));
                    mMaxSkillCd = mSkillCd;
                }
                else if(PlayerControl.Instance.captainSkillData[i].type == CaptainSkillType.减免伤害_百分比)
                {
                    defence += (PlayerControl.Instance.captainSkillData[i].baseValue + PlayerControl.Instance.captainSkillData[i].incValue * index);
                }
                else if(PlayerControl.Instance.captainSkillData[i].type == CaptainSkillType.提升生命_百分比)
                {
                    mHp += (PlayerControl.Instance.captainSkillData[i].baseValue + PlayerControl.Instance.captainSkillData[i].incValue * index);
                    maxHp = mHp;
                }
                else if(PlayerControl.Instance.captainSkillData[i].type == CaptainSkillType.提升闪避_百分比)
                {
                    dodgeCd += (PlayerControl.Instance.captainSkillData[i].baseValue + PlayerControl.Instance.captainSkillData[i].incValue * index);
                }
                else if(PlayerControl.Instance.captainSkillData[i].type ==  CaptainSkillType.免疫伤害_次数)
                {
                    // The immune-hit count is assigned, not added, so a later entry of this type
                    // replaces an earlier one; the int cast truncates any fraction.
                    PlayerControl.Instance.invincibleNum = (int)(PlayerControl.Instance.captainSkillData[i].baseValue + PlayerControl.Instance.captainSkillData[i].incValue * index);
                }
            }
        }
    }
    /// <summary>
    /// Maps role ids to armour ids in steps of ten: 1001 → 4001, 1003 → 4021.
    /// </summary>
    public int GetRoleArmourId(int roleId)
    {
        return 4001 + (roleId - 1001) * 10;
    }

    /// <summary>
    /// Snaps myTF to the origin transform for its slot; any type other than 队长 and 左 uses the right
    /// origin.
    /// </summary>
    public virtual void ResetPos()
    {
        if (selfType == PlayerType.队长)
            myTF.position = PlayerControl.Instance.playerOriginPosMain.position;
        else if (selfType == PlayerType.左)
            myTF.position = PlayerControl.Instance.playerOriginPosLeft.position;
        else
            myTF.position = PlayerControl.Instance.playerOriginPosRight.position;
    }

    /// <summary>
    /// CombineReady and Change freeze all per-frame logic; otherwise either a scripted sequence
    /// steps or the normal state checks and invincibility timing run.
    /// </summary>
    public virtual void Update()
    {
        if (mCurAnimState == PlayerAnimState.CombineReady || mCurAnimState == PlayerAnimState.Change)
            return;
        if (isInterruptLogic)
        {
            UpdateSpecialLogic();
        }
        else
        {
            CheckState();
            UpdateInvincible();
        }
    }

    /// <summary>
    /// Order matters: timers advance, the previous displacement is saved and moveVec cleared,
    /// direction animation and subclass range and enemy checks run, then one movement source fills
    /// moveVec, ResetMoveVec clamps it and selfMoveTra moves. Time.deltaTime inside FixedUpdate
    /// equals the fixed step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (mCurAnimState == PlayerAnimState.CombineReady || mCurAnimState == PlayerAnimState.Change)
            return;
        if (isInterruptLogic || isDead)
            return;
        if (GameControl.Instance.isHeTi || PlayerControl.Instance.isTry || GameControl.Instance.isGameWin)
            return;
        dodgeTime -= Time.deltaTime;
        mSelfMoveDelay += Time.deltaTime;
        mUpdateDeriction += Time.deltaTime;
        lastMoveVec = moveVec;
        moveVec = Vector3.zero;

        UpdateDirection();
        UpdateMoveRange();
        CheckAttackEnemy();

        if (mIsAutoAttack)
        {
            // A dodge moves myTF itself in DodgeMove and returns early, so that step skips limit
            // clamping and does not move selfMoveTra.
            if (isDodge)
            {
                DodgeMove();
                return;
            }

            // Lerping from identity toward the current rotation at 0.5 halves the remaining local
            // rotation each step, easing myTF back to facing forward.
            if (myTF.localRotation != Quaternion.Euler(Vector3.zero))
                myTF.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.zero), myTF.localRotation, 0.5f);
            AutoAttack();
        }
        else
        {
            SelfMove();
        }

        ResetMoveVec();
        selfMoveTra.position += moveVec;
    }

    /// <summary>
    /// Only when the controller drives AnimSpeed from a clip curve, copies its current value to the
    /// Animator playback speed, and to the mech's.
    /// </summary>
    public virtual void UpdateAnimSpeed()
    {
        if (!myAnimator.IsParameterControlledByCurve("AnimSpeed"))
            return;
        var animSpeed = myAnimator.GetFloat("AnimSpeed");
        myAnimator.speed = animSpeed;
        if (isMech)
            anotherAnim.speed = animSpeed;
    }

    /// <summary>
    /// First eases scale toward captainScale for 队长, or back to 1 for others, over 2 s;
    /// Vector3.Lerp clamps t, so after 1 s the scale is halfway. Then, once the move delay has
    /// elapsed, it steps toward realMoveTargetPos at GetMoveSpeed; with no target or on arrival
    /// moveVec stays zero.
    /// </summary>
    public virtual void SelfMove()//自动移动
    {
        // Auto-attack ignores isCanMove; the method returns only when both are off.
        if (!isCanMove && !isAutoAttack)
            return;
        if (selfType == PlayerType.队长 && myTF.localScale != PlayerControl.Instance.captainScale * Vector3.one)
        {
            scaleTime += Time.fixedDeltaTime;
            myTF.localScale = Vector3.Lerp(Vector3.one, PlayerControl.Instance.captainScale * Vector3.one, scaleTime / 2);
        }
        else if (selfType != PlayerType.队长 && myTF.localScale != Vector3.one)
        {
            scaleTime += Time.fixedDeltaTime;
            myTF.localScale = Vector3.Lerp(Vector3.one * PlayerControl.Instance.captainScale, Vector3.one, scaleTime / 2);
        }
        else
        {
            scaleTime = 0;
        }
        previousPos = selfMoveTra.position;
        if (moveTarget != null)
            realMoveTargetPos = moveTarget.position;
        if (moveTarget == null || selfMoveTra.position == realMoveTargetPos)
        {
        }
        else
        {
            if (mSelfMoveDelay >= curMoveDelay)
            {
                // Subclasses may adjust the target here before the step; the base does nothing.
                ResetTarget(ref realMoveTargetPos);
                // MoveTowards never overshoots, so the last step lands exactly on the target and
                // the equality check above then stops movement.
                Vector3 vpos = Vector3.MoveTowards(selfMoveTra.position, realMoveTargetPos, GetMoveSpeed() * Time.fixedDeltaTime);
                moveVec = vpos - selfMoveTra.position;
            }
        }
    }

    /// <summary>
    /// Samples every updateDirectionTime seconds, or at once when forced; x drift beyond
    /// updateDirectionDis since the last sample, or the sign of captainMoveVec.x, picks IsRight or
    /// IsLeft. Example: updateDirectionDis 0.1, lastPos.x 0, now 0.3 → IsRight. Without drift,
    /// IsMove follows isRun except in car mode.
    /// </summary>
    public virtual void UpdateDirection()
    {
        if (mUpdateDeriction >= PlayerControl.Instance.updateDirectionTime || forceUpdateDeriction)
        {
            Vector3 angle = Vector3.zero;
            if (selfMoveTra.position.x > lastPos.x + PlayerControl.Instance.updateDirectionDis || captainMoveVec.x > 0)
            {
                myAnimator.SetBool("IsRight", true);
                myAnimator.SetBool("IsLeft", false);
                myAnimator.SetBool("IsMove", true);
                if (isMech)
                {
                    anotherAnim.SetBool("IsRight", true);
                    anotherAnim.SetBool("IsLeft", false);
                    anotherAnim.SetBool("IsMove", true);
                }
            }
            else if (selfMoveTra.position.x < lastPos.x - PlayerControl.Instance.updateDirectionDis || captainMoveVec.x < 0)
            {
                myAnimator.SetBool("IsLeft", true);
                myAnimator.SetBool("IsRight", false);
                myAnimator.SetBool("IsMove", true);
                if (isMech)
                {
                    anotherAnim.SetBool("IsLeft", true);
                    anotherAnim.SetBool("IsRight", false);
                    anotherAnim.SetBool("IsMove", true);
                }
            }
            else
            {
                myAnimator.SetBool("IsLeft", false);
                myAnimator.SetBool("IsRight", false);
                if (!isRun || PlayerControl.Instance.isCarMode)
                    myAnimator.SetBool("IsMove", false);
                else
                    myAnimator.SetBool("IsMove", true);
                if (isMech)
                {
                    anotherAnim.SetBool("IsLeft", false);
                    anotherAnim.SetBool("IsRight", false);
                    if (!isRun || PlayerControl.Instance.isCarMode)
                        anotherAnim.SetBool("IsMove", false);
                    else
                        anotherAnim.SetBool("IsMove", true);
                }
            }

            selfMoveDirection = angle;
            mUpdateDeriction = 0;
            lastPos = selfMoveTra.position;
            forceUpdateDeriction = false;
        }
    }

    public virtual void OnMoveEndFunc()
    {
    }

    /// <summary>
    /// In car mode only the flags change and the animator's move parameter is left as is.
    /// </summary>
    public virtual void OnStartRun()
    {
        if (!PlayerControl.Instance.isCarMode)
        {
            if (myAnimator != null)
                myAnimator.SetBool("IsMove", true);
            if (isMech)
                anotherAnim.SetBool("IsMove", true);
        }
        isRun = true;
        isCanMove = true;
    }

    public virtual void OnStopRun()
    {
        if (myAnimator != null)
            myAnimator.SetBool("IsMove", false);
        if (isMech)
            anotherAnim.SetBool("IsMove", false);
        isRun = false;
    }

    /// <summary>
    /// Each frame when not interrupted it returns finished Hurt and SpecialIdleMove states to Idle,
    /// reports a finished death clip to PlayerControl.PlayerDead, retries Attack while isAttack is
    /// set and the state is Idle, and times idle variations.
    /// </summary>
    public virtual void CheckState()
    {
        // Hurt ends when the hurt clip reaches normalizedTime 1, or at once if isHurt was cleared
        // while another clip plays.
        if (mCurAnimState == PlayerAnimState.Hurt && (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("MoveHurt") || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hurt")))
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                SetAnimState(PlayerAnimState.Idle);
            }
        }
        else if (mCurAnimState == PlayerAnimState.Hurt && !isHurt)
        {
            SetAnimState(PlayerAnimState.Idle);
        }


        if (mCurAnimState == PlayerAnimState.Dead)
        {
            // Both Dead0 and Dead1 count, matching the two DeadType values SetAnimState chooses
            // between.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dead0") || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Dead1")))
            {
                PlayerControl.Instance.PlayerDead(this);
            }
        }

        // StartAttack sets isAttack even when the cooldown refused the Attack state; this check
        // enters Attack once the state is Idle again.
        if (isAttack && curAnimState == PlayerAnimState.Idle)
        {
            SetAnimState(PlayerAnimState.Attack);
        }

        // Variation timers only run while Idle after PlayerControl reports the entry animation
        // finished; any other state resets them to zero.
        if (curAnimState == PlayerAnimState.Idle && PlayerControl.Instance.isComeAniEnd)
        {
            specialIdleTime += Time.deltaTime;
            specialMoveTime += Time.deltaTime;


            // Thresholds come from PlayerControl; during the hurt window the hurt threshold
            // applies to both idle and move variations. Variations are skipped while an
            // auto-attacking character has an attack or detected enemy. Random.Range(0, 2) on ints
            // returns 0 or 1.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && specialIdleTime > (hurtTimeFlag ? PlayerControl.Instance.specialIdleTimeHurt : PlayerControl.Instance.specialIdleTimeNormal))
            {
                if (isAutoAttack && (curAttackEnemy != null || curDetectEnemy != null))
                    return;
                myAnimator.SetInteger("SpecialType", UnityEngine.Random.Range(0, 2));
                myAnimator.SetTrigger("SpecialIdle");
                specialIdleTime = 0;
                SetAnimState(PlayerAnimState.SpecialIdleMove);
                return;
            }
            else if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Move") && specialMoveTime > (hurtTimeFlag ? PlayerControl.Instance.specialIdleTimeHurt : PlayerControl.Instance.specialMoveTimeNormal))
            {
                if (isAutoAttack && (curAttackEnemy != null || curDetectEnemy != null))
                    return;
                myAnimator.SetInteger("SpecialType", UnityEngine.Random.Range(0, 2));
                myAnimator.SetTrigger("SpecialMove");
                specialMoveTime = 0;
                SetAnimState(PlayerAnimState.SpecialIdleMove);
                return;
            }
        }
        else
        {
            specialIdleTime = 0;
            specialMoveTime = 0;
        }

        if (curAnimState == PlayerAnimState.SpecialIdleMove)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                SetAnimState(PlayerAnimState.Idle);
            }
        }

        // The hurt window closes after PlayerControl.hurtTime seconds and restarts the variation
        // timers.
        if (hurtTimeFlag)
        {
            hurtTime += Time.deltaTime;
            if (hurtTime > PlayerControl.Instance.hurtTime)
            {
                hurtTimeFlag = false;
                specialIdleTime = 0;
                specialMoveTime = 0;
            }
        }

        // When a pass of the jump loop clip completes, IsSpecialJump is triggered, on each frame
        // that condition holds.
        if (curAnimState == PlayerAnimState.Jump)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("JumpLoop") && myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                myAnimator.SetTrigger("IsSpecialJump");
            }
        }

    }

    /// <summary>
    /// The first switch sets animator parameters and side effects such as bullets, audio and skill
    /// setup; the second shows the expression for showcase states and otherwise hides it unless a
    /// camera animation, combine, jump, come, win or try is running. The state is recorded last,
    /// and once Dead only Win can replace it.
    /// </summary>
    public virtual void SetAnimState(PlayerAnimState state)
    {
        if (myAnimator == null)
            return;
        switch (state)
        {
            case PlayerAnimState.Idle:
                myAnimator.SetBool("IsAttack", false);
                if (isMech)
                    anotherAnim.SetBool("IsAttack", false);
                myAnimator.SetBool("IsMove", false);
                if (isMech)
                    anotherAnim.SetBool("IsMove", false);
                break;
            case PlayerAnimState.Come:
                myAnimator.SetTrigger("IsCome");
                if (isMech)
                    anotherAnim.SetTrigger("IsCome");
                break;
            case PlayerAnimState.Attack:
                // Attack is refused while canAttack is false; returning here also skips the
                // expression update and leaves the recorded state unchanged.
                if (canAttack)
                {
                    if (curNormalAttack != null)
                        curNormalAttack.SetActive(true);
                    myAnimator.SetBool("IsAttack", true);
                    if (isMech)
                        anotherAnim.SetBool("IsAttack", true);
                    canAttack = false;

                    StartCoroutine(DelayCanAttack());
                }
                else
                    return;
                break;
            case PlayerAnimState.Run:
                myAnimator.SetBool("IsMove", true);
                if (isMech)
                    anotherAnim.SetBool("IsMove", true);
                break;
            case PlayerAnimState.Dead:
                myAnimator.SetBool("IsDead", true);
                if (isMech)
                    anotherAnim.SetBool("IsDead", true);
                // DeadType 1 picks a separate death clip when PlayerControl reports everyone dead.
                if (PlayerControl.Instance.IsAllDead())
                    myAnimator.SetInteger("DeadType", 1);
                else
                    myAnimator.SetInteger("DeadType", 0);
                PlayAuido(state);
                break;
            case PlayerAnimState.Dodge:
                myAnimator.SetTrigger("IsDodge");
                PlayAuido(state);
                if (isMech)
                    anotherAnim.SetTrigger("IsDodge");
                // The random dodge type also decides the distance range Dodge uses right after
                // this call.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    myAnimator.SetInteger("DodgeType", 0);
                    if (isMech)
                        anotherAnim.SetInteger("DodgeType", 0);
                    dodgeType = 0;
                }
                else
                {
                    myAnimator.SetInteger("DodgeType", 1);
                    if (isMech)
                        anotherAnim.SetInteger("DodgeType", 1);
                    dodgeType = 1;
                }
                break;
            case PlayerAnimState.SpecialAttack:
                PlayAuido(state);
                myAnimator.SetTrigger("IsSpecialAttack");
                if (isMech)
                    anotherAnim.SetTrigger("IsSpecialAttack");
                StartSpecialAttack();
                break;
            case PlayerAnimState.SkillAttack:
                PlayAuido(state);
                myAnimator.SetTrigger("IsSkillAttack");
                if (isMech)
                    anotherAnim.SetTrigger("IsSkillAttack");
                SkillFunc();
                break;
            case PlayerAnimState.Change:
                PlayAuido(state);
                myAnimator.SetBool("CombineReady", false);
                if (isMech)
                    anotherAnim.SetBool("CombineReady", false);
                myAnimator.SetTrigger("IsChange");
                if (isMech)
                    anotherAnim.SetTrigger("IsChange");
                break;
            case PlayerAnimState.Fit:
                myAnimator.SetTrigger("IsFit");
                if (isMech)
                    anotherAnim.SetTrigger("IsFit");
                break;
            case PlayerAnimState.Hurt:
                PlayAuido(state);
                myAnimator.SetTrigger("IsHurt");
                if (isMech)
                    anotherAnim.SetTrigger("IsHurt");
                break;
            case PlayerAnimState.CombineReady:
                myAnimator.SetBool("CombineReady", true);
                if (isMech)
                    anotherAnim.SetBool("CombineReady", true);
                break;
            case PlayerAnimState.Win:
                PlayAuido(state);
                myAnimator.SetTrigger("IsWin");
                if (isMech)
                    anotherAnim.SetTrigger("IsWin");
                break;
            case PlayerAnimState.Relive:
                PlayAuido(state);
                myAnimator.SetTrigger("IsRelive");
                if (isMech)
                    anotherAnim.SetTrigger("IsRelive");
                break;

            case PlayerAnimState.Jump:
                PlayAuido(state);
                myAnimator.SetTrigger("IsJump");
                if (isMech)
                    anotherAnim.SetTrigger("IsJump");
                break;
            case PlayerAnimState.JumpEnd:
                PlayAuido(state);
                myAnimator.SetBool("IsJumpEnd", true);
                if (isMech)
                    anotherAnim.SetBool("IsJumpEnd", true);
                break;
        }
        switch (state)
        {
            case PlayerAnimState.SpecialIdleMove:
            case PlayerAnimState.Come:
            case PlayerAnimState.Win:
            case PlayerAnimState.SkillAttack:
            case PlayerAnimState.Fit:
            case PlayerAnimState.Dead:
            case PlayerAnimState.Relive:
                playerExpression.Show();
                break;
            default:
                if (!GameControl.Instance.isHeTi &&
                    !CameraAnimation.Instance.gameObject.activeSelf &&
                    !jumpLogic &&
                    !startComeLogic &&
                    !GameControl.Instance.isGameWin &&
                    !PlayerControl.Instance.isTry)
                    playerExpression.Hide();
                else
                    playerExpression.Show();
                break;
        }

        // After death, calls for Idle, Hurt and the like still set parameters but leave
        // mCurAnimState as Dead.
        if (mCurAnimState == PlayerAnimState.Dead && state != PlayerAnimState.Win)
            return;
        mCurAnimState = state;
    }

    /// <summary>
    /// Clears movement, attack, death and combine flags and plays Idle unless dead; mCurAnimState
    /// is reset to Idle even for a dead character.
    /// </summary>
    protected void ResetAnimatorState(Animator at)
    {
        at.SetBool("IsLeft", false);
        at.SetBool("IsRight", false);
        at.SetBool("IsMove", false);
        at.SetBool("IsAttack", false);
        at.SetBool("IsDead", false);
        at.SetBool("CombineReady", false);
        if (!isDead)
            at.Play("Idle");
        mCurAnimState = PlayerAnimState.Idle;
    }

    public void ResetAnimatorState()
    {
        if (isMech)
            ResetAnimatorState(anotherAnim);
        ResetAnimatorState(myAnimator);
    }

    /// <summary>
    /// Reopens the attack gate after 0.5 s of scaled game time, as WaitForSeconds uses the time
    /// scale.
    /// </summary>
    IEnumerator DelayCanAttack()
    {
        yield return new WaitForSeconds(.5f);
        canAttack = true;
    }

    /// <summary>
    /// Maps states to clip names on PlayerAudio; empty names are skipped, though Come is played
    /// without that check, and Win audio plays only for 队长. For Dead, the whole-squad clip is used
    /// when everyone is dead and it is set, otherwise the single death clip.
    /// </summary>
    public void PlayAuido(PlayerAnimState type)
    {
        if (playerAudio == null)
            return;
        switch (type)
        {
            case PlayerAnimState.Come:
                PlayAuidoFunc(playerAudio.comeAudio);
                break;
            case PlayerAnimState.Dead:
                if (PlayerControl.Instance.IsAllDead() && playerAudio.deadAudio != "")
                    PlayAuidoFunc(playerAudio.deadAudio);
                else if (playerAudio.smallDeadAudio != "")
                    PlayAuidoFunc(playerAudio.smallDeadAudio);
                break;
            case PlayerAnimState.Dodge:
                if (playerAudio.dodgeAudio != "")
                    PlayAuidoFunc(playerAudio.dodgeAudio);
                break;
            case PlayerAnimState.Hurt:
                if (playerAudio.hurtAudio != "")
                    PlayAuidoFunc(playerAudio.hurtAudio);
                break;
            case PlayerAnimState.SkillAttack:
                if (playerAudio.skillAuido != "")
                    PlayAuidoFunc(playerAudio.skillAuido);
                break;
            case PlayerAnimState.SpecialAttack:
                if (playerAudio.specialAttackAudio != "")
                    PlayAuidoFunc(playerAudio.specialAttackAudio);
                break;
            case PlayerAnimState.Win:
                if (playerAudio.winAudio != "" && selfType == PlayerType.队长)
                    PlayAuidoFunc(playerAudio.winAudio);
                break;
            case PlayerAnimState.Change:
                if (playerAudio.combineAudio != "")
                    PlayAuidoFunc(playerAudio.combineAudio);
                break;
            case PlayerAnimState.SpecialIdleMove:
                break;
            case PlayerAnimState.Relive:
                if (playerAudio.reliveAudio != "")
                    PlayAuidoFunc(playerAudio.reliveAudio);
                break;

        }
    }

    /// <summary>
    /// A clip already playing is not restarted, so repeated calls do not stack the same sound.
    /// </summary>
    void PlayAuidoFunc(string name)
    {
        if (USoundManager.IsPlaying(name))
            return;
        USoundManager.Play(name);
    }

    /// <summary>
    /// Sets a new target, restarts the move delay and forces a direction sample on the next step;
    /// OnMoveToOrigin does the same.
    /// </summary>
    public virtual void OnMoveToCenter(Transform tar, OnMoveFinished callBack = null)
    {
        moveTarget = tar;
        moveType = PlayerSelfMoveType.直线;
        onMoveEndCallback = callBack;
        mSelfMoveDelay = 0f;
        forceUpdateDeriction = true;
    }

    public virtual void OnReplaceMoveData()
    {

    }

    public virtual void OnMoveToOrigin(Transform tar, OnMoveFinished callBack = null)
    {
        moveTarget = tar;
        moveType = PlayerSelfMoveType.散开;
        onMoveEndCallback = callBack;
        mSelfMoveDelay = 0f;
        forceUpdateDeriction = true;
    }

    /// <summary>
    /// Ignored while dodging, sprinting, or when already attacking with the bullet object active.
    /// </summary>
    public virtual void StartAttack()
    {
        if ((isAttack && curNormalAttack.activeSelf) || isDodge)
            return;
        if (PlayerControl.Instance.isSprint)
            return;

        SetAnimState(PlayerAnimState.Attack);
        isAttack = true;
    }

    /// <summary>
    /// Returns only when neither the flag nor the bullet object is set, so it can be called freely;
    /// it disables the BulletBundle, clears the attack parameters and returns to Idle.
    /// </summary>
    public virtual void EndAttack()
    {
        if(!isAttack && !curNormalAttack.activeSelf)
            return;
        curNormalAttack.SetActive(false);
        curNormalAttack.GetComponent<BulletBundle>().enabled = false;
        myAnimator.SetBool("IsAttack", false);
        if (isMech)
            anotherAnim.SetBool("IsAttack", false);
        isAttack = false;
        SetAnimState(PlayerAnimState.Idle);
    }

    /// <summary>
    /// Guards run in order: zero damage, invincibility, try role (damage zeroed), interrupted,
    /// spending one squad-wide immune hit, in skill, input locked, win, active camera animations.
    /// An immune hit is therefore spent before the later guards are checked.
    /// </summary>
    public virtual void OnHurt(int damage, bool isCritical)
    {
        if (damage == 0) return;
        if (isInvincible)
            return;
        if (isTryRole)
            damage = 0;
        if (isInterruptLogic)
            return;
        if(PlayerControl.Instance.invincibleNum > 0)
        {
            PlayerControl.Instance.invincibleNum--;
            if(TSingleton<Global>.Instance.uiIns != null)
                TSingleton<Global>.Instance.uiIns.ShowBuff(BuffType.虚弱, 0);
            return;
        }
        if (isInSkill)
            return;
        if (!TSingleton<FingerControl>.Instance.GetCanControl())
            return;
        if (GameControl.Instance.isGameWin)
            return;
        if (CameraAnimation.Instance != null && CameraAnimation.Instance.gameObject.activeSelf)
            return;
        if (BossCrabCamera.Instance != null && BossCrabCamera.Instance.isActiveAndEnabled)
            return;

        // In level 1 before any level is finished, once hp is at or below 80 % of max, further
        // hits deal zero damage.
        if (hp / maxHp <= 0.8f && TSingleton<Global>.Instance.uiIns != null && TSingleton<Global>.Instance.uiIns.GetCurFinishedMaxLevelId() < 1 && GameControl.Instance.levelId == 1)
            damage = 0;

        if (mCurAnimState == PlayerAnimState.CombineReady || mCurAnimState == PlayerAnimState.Change || mCurAnimState == PlayerAnimState.Dead)
            return;


        // Example: defence 0.25, damage 100 → 75; a defence above 1 would give a negative value,
        // which the next line clamps to zero.
        damage = ( int ) ( ( 1.0f - defence ) * damage );


        if (damage < 0) damage = 0;
        // Goes through the hp setter: reaching zero stores 0 and calls OnDead.
        hp -= damage;
        if (hp < 0)
            hp = 0;

        // Any hit that gets this far clears PlayerControl's hit counter, which AddAngryValue
        // increments.
        PlayerControl.Instance.hitNum = 0;
        if (hp >= 0)
        {
            OnHurtFunc(damage);
            // The UI event carries the hp fraction and is sent only for nonzero damage;
            // zero-damage hits still flash red and can play the hurt animation.
            if (damage > 0)
                UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(selfType, PlayerStateType.Hurt, damage, mHp / maxHp, myTF.position,isCritical: isCritical, hpHeight: curData.hpHeight));
        }
    }

    /// <summary>
    /// Flashes red even when dead, then restarts the hurt window and plays Hurt unless already
    /// hurting, in a special attack, in an idle variation or dead. A stale isHurt is cleared when
    /// the state has moved on from Hurt.
    /// </summary>
    public virtual void OnHurtFunc(int damage)
    {
        if (turnRed)
            turnRed.SetTurnRed();

        if (isDead)
            return;

        hurtTimeFlag = true;
        specialIdleTime = 0;
        specialMoveTime = 0;
        hurtTime = 0;
        if (isHurt && mCurAnimState != PlayerAnimState.Hurt)
            isHurt = false;
        if (!isHurt && !isSpecialAttack && curAnimState != PlayerAnimState.SpecialIdleMove && curAnimState != PlayerAnimState.Dead)
        {
            SetAnimState(PlayerAnimState.Hurt);
            isHurt = true;
        }
    }

    /// <summary>
    /// Records the death with PlayerControl and detaches members other than 队长 from their parent.
    /// It plays either the fail camera when everyone is dead, or a shake and a pooled effect
    /// otherwise. It then sets Dead, closes effects, stops attacking and turns auto-attack off.
    /// </summary>
    public virtual void OnDead()
    {
        isDead = true;
        if (selfType != PlayerType.队长)
            myTF.SetParent(null);
        // Role 1010 records 1009 as last dead when 1010 is absent from GameControl.CreatList,
        // otherwise 1010.
        if (roleId == 1010)
        {
            var value = true;
            for (int i = 0; i < GameControl.Instance.CreatList.Length; i++)
            {
                if (GameControl.Instance.CreatList[i] == roleId)
                    value = false;
            }
            if (value)
                PlayerControl.Instance.lastDeadPlayerId = 1009;
            else
                PlayerControl.Instance.lastDeadPlayerId = 1010;

        }
        else
            PlayerControl.Instance.lastDeadPlayerId = roleId;
        PlayerControl.Instance.deadList.Add(roleId);

        if (PlayerControl.Instance.IsAllDead())
            GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerFail, myTF.position);
        else
        {
            CameraFollow.Instance.ShakeCamera();
            var effect1 = PoolManager.Instance.Spawn("Particle", "Player_Dead");
            effect1.transform.position = myTF.position;
        }
        SetAnimState(PlayerAnimState.Dead);
        playerEffect.CloseAll();
        EndAttack();
        isAutoAttack = false;
    }

    /// <summary>
    /// Switches attackDetectRange between the table's free and manual ranges and, when enabled,
    /// closes the CaptainFlag effect; with no curData only the flag changes.
    /// </summary>
    public bool isAutoAttack
    {
        get
        {
            return mIsAutoAttack;
        }
        set
        {
            if (curData != null)
            {
                if (value)
                {
                    attackDetectRange = curData.freeAttackRange;
                    playerEffect.CloseEffect(PlayerEffectType.CaptainFlag);
                }
                else
                {
                    attackDetectRange = curData.manualAttackRange;
                }
            }
            mIsAutoAttack = value;
        }
    }

    public virtual void ChangeMoveStateFunc(bool isChanged)
    {
        if (isChanged)
        {
        }
    }

    /// <summary>
    /// Hides every attack object, closes effects, shows the expression and resets rotation and
    /// animator flags.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (normalAttack)
            normalAttack.SetActive(false);
        if (normalAttackUpgrade)
            normalAttackUpgrade.SetActive(false);
        if (specialAttack)
            specialAttack.SetActive(false);
        if (skillAttack)
            skillAttack.SetActive(false);
        if (playerEffect)
            playerEffect.CloseAll();
        playerExpression.Show();
        myTF.rotation = Quaternion.Euler(Vector3.zero);
        ResetAnimatorState(myAnimator);
        if (isMech)
            ResetAnimatorState(anotherAnim);
    }

    public virtual UDataRole GetPlayerData()
    {
        if (curData == null)
        {
            HowinLog.Log("data is null");
            return null;
        }
        else
            return curData;
    }

    public virtual void AutoAttack()
    {
    }


    /// <summary>
    /// Stores in angle the flat angle between selfMoveTra.forward and the direction to the current
    /// target, negative when the target is to the left and rounded to whole degrees, and stores in
    /// dis the z gap. Example: target 2 left and 2 ahead with forward +z → angle −45, dis 2. dirA
    /// takes x from selfMoveTra but z from myTF.
    /// </summary>
    public virtual void UpdateAutoCondition()
    {
        if (curAttackEnemy == null || curAttackEnemy.beDead)
            return;

        dirA = new Vector3(selfMoveTra.position.x, 0, myTF.position.z);
        dirB = new Vector3(curAttackEnemy.myTF.position.x, 0, curAttackEnemy.myTF.position.z);

        angle = Vector3.Angle(dirB - dirA, selfMoveTra.forward);
        if (dirB.x < dirA.x)
            angle = -angle;

        dis = dirB.z - dirA.z;
        angle = Mathf.Round(angle);
    }

    public float angle;
    public float dis;
    public Vector3 dirA;
    public Vector3 dirB;

    [HowinInspectorButton("死", "OnDead")]
    public bool test1;

    public virtual void AttackMove()
    {
    }

    public virtual void CheckAttackEnemy(bool isForce = false)
    {
    }

    /// <summary>
    /// Role 1010 never dodges. The Dodge state picks dodgeType, then a random distance and yaw
    /// within PlayerControl's roll or jump limits. Both types use dodgeForwardTime, so speed =
    /// distance / time, for example 3 / 0.3 = 10 units per second. The caller's cooldown receives
    /// dodgeCd and any attack ends.
    /// </summary>
    public virtual void Dodge(ref float cd)
    {
        if(roleId == 1010)
            return;
        SetAnimState(PlayerAnimState.Dodge);
        cd = dodgeCd;
        float length;
        if (dodgeType == 0)
        {
            length = UnityEngine.Random.Range(PlayerControl.Instance.dodgeRollDisMin, PlayerControl.Instance.dodgeRollDisMax);
            dodgeDeriction = Quaternion.Euler(0, UnityEngine.Random.Range(-PlayerControl.Instance.dodgeRollAngle, PlayerControl.Instance.dodgeRollAngle), 0);
            dodgePos = dodgeDeriction * new Vector3(0, 0, length);
            dodgeTime = PlayerControl.Instance.dodgeForwardTime;
            dodgeSpeed = length / dodgeTime;
        }
        else
        {
            length = UnityEngine.Random.Range(PlayerControl.Instance.dodgeJumpDisMin, PlayerControl.Instance.dodgeJumpDisMax);
            dodgeDeriction = Quaternion.Euler(0, UnityEngine.Random.Range(-PlayerControl.Instance.dodgeJumpAngle, PlayerControl.Instance.dodgeJumpAngle), 0);
            dodgePos = dodgeDeriction * new Vector3(0, 0, length);
            dodgeTime = PlayerControl.Instance.dodgeForwardTime;
            dodgeSpeed = length / dodgeTime;
        }
        isDodge = true;

        EndAttack();

    }

    /// <summary>
    /// Setting false always runs DodgeEndCallback, even when no dodge was active.
    /// </summary>
    public bool isDodge
    {
        get { return mIsDodge; }
        set
        {
            if (!value)
            {
                DodgeEndCallback();
            }
            mIsDodge = value;
        }
    }


    /// <summary>
    /// moveVec was cleared at the start of the step, so this adds one step along the dodge yaw,
    /// applies it to myTF and faces that way; once dodgeTime reaches zero the dodge ends.
    /// </summary>
    public virtual void DodgeMove()
    {
        if (dodgeTime > 0)
        {
            moveVec += dodgeDeriction * new Vector3(0, 0, Time.fixedDeltaTime * dodgeSpeed);
            myTF.position += moveVec;
            myTF.localRotation = dodgeDeriction;
        }
        else
            isDodge = false;
    }

    /// <summary>
    /// Faces forward again and forces a fresh enemy search.
    /// </summary>
    public virtual void DodgeEndCallback()
    {
        myTF.localRotation = Quaternion.Euler(0, 0, 0);
        CheckAttackEnemy(true);
    }

    public virtual void ResetTarget(ref Vector3 pos)
    {

    }

    /// <summary>
    /// A step that would cross a limit is shortened to end on it: limitRight 2, x 1.5, step 1 →
    /// step 0.5. Forward is not clamped while dodging. When already outside, a push of
    /// dodgeBackSpeed per second is added: straight back for PlayerMain and toward moveTarget
    /// otherwise, doubled on x when the character is also moving.
    /// </summary>
    public virtual void ResetMoveVec()
    {
        if (!isCanMove && !isAutoAttack)
            return;
        Vector3 newPos = moveVec + selfMoveTra.position;
        Vector3 selfPos = selfMoveTra.position;
        if (newPos.x > limitRight && selfPos.x <= limitRight)
        {
            mMoveVec.x = limitRight - selfPos.x;
        }
        else if (newPos.x < limitLeft && selfPos.x >= limitLeft)
        {
            mMoveVec.x = limitLeft - selfPos.x;
        }
        if (newPos.z > limitForward && selfPos.z < limitForward && !isDodge)
        {
            mMoveVec.z = limitForward - selfPos.z;
        }
        if (!isDodge)
        {
            Vector3 backVec;
            // PlayerMain's push has no x component, so for it only z is corrected.
            if (this is PlayerMain)
                backVec = Vector3.back * PlayerControl.Instance.dodgeBackSpeed * Time.fixedDeltaTime;
            else
                backVec = (moveTarget.position - selfMoveTra.position).normalized * PlayerControl.Instance.dodgeBackSpeed * Time.fixedDeltaTime;
            if (selfPos.x > limitRight)
            {
                mMoveVec.x += moveVec != Vector3.zero ? backVec.x * 2 : backVec.x;
            }
            else if (selfPos.x < limitLeft)
            {
                mMoveVec.x += moveVec != Vector3.zero ? backVec.x * 2 : backVec.x;
            }
            if (selfPos.z > limitForward)
            {
                mMoveVec.z += backVec.z;
            }
        }
    }

    public virtual void UpdateMoveRange()
    {

    }

    /// <summary>
    /// A target counts only when it is ahead (z gap above 0) and within both attackDistance and
    /// attackDetectionDistance. It must also be inside ±horizontalLimitValue on x, within
    /// attackDetectRange degrees of forward on the flat plane, and below attackHeight. Example: z
    /// gap 5, detection 8, angle 20 &lt; 30 → in range.
    /// </summary>
    protected bool IsEnemyInRange(Vector3 pos)
    {
        var vpos = new Vector3(pos.x, 0, pos.z);
        var vB = new Vector3(myTF.position.x, 0, myTF.position.z);
        var zOff = pos.z - myTF.position.z;
        if (zOff > curData.attackDistance)
            return false;
        else if (pos.x > PlayerControl.Instance.horizontalLimitValue || pos.x < -PlayerControl.Instance.horizontalLimitValue)
            return false;
        else
            return zOff > 0 && zOff <= curData.attackDetectionDistance && Mathf.Abs(Vector3.Angle(vpos - vB, myTF.forward)) < attackDetectRange && pos.y < curData.attackHeight;
    }

    /// <summary>
    /// Returns the table speed while auto-attacking a target. Otherwise it returns the remaining
    /// distance per second, so each step covers a fixed fraction of the gap and the approach slows
    /// down: gap 2 with a 0.02 s step moves 0.04. With a curve, the speed is distance / curMoveTime
    /// scaled by the curve at the time past the delay. Distance is measured from myTF while
    /// SelfMove steps selfMoveTra.
    /// </summary>
    public float GetMoveSpeed()
    {
        if (isAutoAttack && (curAttackEnemy != null || curDetectEnemy != null))
            return curData.speed;

        if (curMoveCurve == null || curMoveTime == 0)
            return Vector3.Distance(realMoveTargetPos, myTF.position) / 1;
        else
        {
            float res = Vector3.Distance(realMoveTargetPos, myTF.position) / curMoveTime;
            return res * curMoveCurve.Evaluate(mSelfMoveDelay - curMoveDelay);
        }
    }

    /// <summary>
    /// Ignored while sprinting; each call adds one, and reaching curData.angryValue while attacking
    /// fires the special attack and resets the count. Outside an attack it keeps climbing and fires
    /// on the next hit during one.
    /// </summary>
    public void AddAngryValue(bool beAddHit)
    {
        if (PlayerControl.Instance.isSprint)
            return;
        mAngryValue += 1;
        if(beAddHit)
            PlayerControl.Instance.hitNum += 1;

        if (mAngryValue >= curData.angryValue && isAttack)
        {
            SetAnimState(PlayerAnimState.SpecialAttack);
            mAngryValue = 0;
        }
    }

    /// <summary>
    /// Swaps the normal bullet for the special one and starts PlayerControl's special-attack
    /// camera; EndSpecialAttack reverses this, re-enabling the normal bullet only if still
    /// attacking.
    /// </summary>
    public void StartSpecialAttack()
    {
        if (playerEffect != null)
            playerEffect.ShowEffect(PlayerEffectType.SpecialAttack);
        specialAttack.SetActive(true);
        curNormalAttack.GetComponent<BulletBundle>().enabled = false;
        curNormalAttack.SetActive(false);
        isSpecialAttack = true;
        PlayerControl.Instance.StartSpeicalAttackCamera(myTF.position);
    }

    public void EndSpecialAttack()
    {
        specialAttack.GetComponent<BulletBundle>().enabled = false;
        specialAttack.SetActive(false);
        if (isAttack)
            curNormalAttack.SetActive(true);
        isSpecialAttack = false;
    }

    /// <summary>
    /// Needs skillData. It swaps positions with PlayerMain, starts the skill camera (passing the
    /// role id for mech roles and 1008), interrupts every member and locks input. The SkillAttack
    /// state is handed to BackgroundWorker with skillDelay. UI effects follow PlayerAttack's flags.
    /// </summary>
    public void StartSkill()
    {
        if (skillData == null)
            return;
        isInSkill = true;
        Vector3 tmpVec = myTF.position;
        myTF.position = PlayerMain.Instance.myTF.position;
        PlayerMain.Instance.myTF.position = tmpVec;
        if (isMech || roleId == 1008)
            GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerSkill, myTF.position, roleId);
        else
            GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerSkill, myTF.position);
        for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
        {
            PlayerControl.Instance.playerList[i].playerExpression.Show();
            PlayerControl.Instance.playerList[i].isInterruptLogic = true;
        }
        playerEffect.ShowEffect(PlayerEffectType.SkillAttack);
        TSingleton<BackgroundWorker>.Instance.Play(PlayerControl.Instance.skillDelay, () => { SetAnimState(PlayerAnimState.SkillAttack); });

        playerExpression.Show();
        isInterruptLogic = true;
        TSingleton<FingerControl>.Instance.SetCanControl(false);
        if (playerAttack.useLittleCam)
            LittleCamera.Instance.Show(PlayerControl.Instance.skillDelay, roleId, "Idle");

        if (playerAttack.useSkillTest)
        {
            TSingleton<Global>.Instance.uiIns.ShowSkillWord(roleId);
        }
        if (playerAttack.useScreenEffectFire)
        {
            TSingleton<Global>.Instance.uiIns.ShowSkillScreenEffect(0);
        }
        if (playerAttack.useScreenEffectFlash)
        {
            TSingleton<Global>.Instance.uiIns.ShowSkillScreenEffect(1);
        }
        if (playerAttack.gunEffect != null)
            playerAttack.gunEffect.SetActive(false);
    }

    /// <summary>
    /// Runs when the SkillAttack state is set; a skill not tied to the role is moved to x 0, and
    /// mSkillCd resets to zero.
    /// </summary>
    private void SkillFunc()
    {
        if (!skillData.followRole)
            skillAttack.transform.position = new Vector3(0, skillAttack.transform.position.y, skillAttack.transform.position.z);
        mSkillCd = 0f;
    }

    /// <summary>
    /// Releases every member's interrupt but restores input only when no one else is still in a
    /// skill, and restarts running unless the screen is locked or already running.
    /// </summary>
    public void EndSkill()
    {           
        playerEffect.CloseEffect(PlayerEffectType.SkillAttack);
        isInSkill = false;
        bool isF = true;
        for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
        {
            PlayerControl.Instance.playerList[i].isInterruptLogic = false;
            if (PlayerControl.Instance.playerList[i].isInSkill)
                isF = false;
        }
        
        SetAnimState(PlayerAnimState.Idle);
        if(isF)
        {
            TSingleton<FingerControl>.Instance.SetCanControl(true);
        }
        if (!EnemyManager.Instance.lockScreen && !isRun)
        {
            PlayerControl.Instance.StartRun(true);
        }
        specialIdleTime = 0;
        specialMoveTime = 0;
        if (playerAttack.gunEffect != null)
            playerAttack.gunEffect.SetActive(true);
    }

    public float GetSkillCD()
    {
        return mSkillCd;
    }

    public float GetSkillMaxCD()
    {
        return mMaxSkillCd;
    }

    /// <summary>
    /// True once the move delay has elapsed, the same test SelfMove uses.
    /// </summary>
    public bool CanDoSelfMove()
    {
        return mSelfMoveDelay >= curMoveDelay;

    }

    /// <summary>
    /// The duration counts with Time.deltaTime in Update, so a zero or reduced time scale stretches
    /// it.
    /// </summary>
    public void SetInvincible(float time)
    {
        isInvincible = true;
        invincibleTime = time;
        mInvincibleTime = 0f;
        playerEffect.ShowEffect(PlayerEffectType.Invincible);
    }

    protected virtual void UpdateInvincible()
    {
        if (isInvincible)
        {
            mInvincibleTime += Time.deltaTime;
            if (mInvincibleTime > invincibleTime)
            {
                isInvincible = false;
                playerEffect.CloseEffect(PlayerEffectType.Invincible);
            }
        }
    }

    public UDataRole GetCurData()
    {
        return curData;
    }

    /// <summary>
    /// Draws a wedge from myTF: a forward line, two edges rotated by plus and minus the angle, and
    /// lines joining the forward tip to each edge end. Red uses the detection values and needs
    /// curData; yellow uses the adjust values.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if (ShowDetectRange)
        {
            Quaternion rotation = myTF.rotation;
            Vector3 targetPos = myTF.position + rotation * Vector3.forward * curData.attackDetectionDistance;
            Debug.DrawLine(myTF.position, targetPos, Color.red);


            Quaternion rotation2 = Quaternion.Euler(myTF.rotation.eulerAngles.x, myTF.rotation.eulerAngles.y - attackDetectRange, myTF.rotation.eulerAngles.z);
            Quaternion rotation3 = Quaternion.Euler(myTF.rotation.eulerAngles.x, myTF.rotation.eulerAngles.y + attackDetectRange, myTF.rotation.eulerAngles.z);


            Vector3 vect2 = myTF.position + rotation2 * Vector3.forward * curData.attackDetectionDistance;
            Vector3 vect3 = myTF.position + rotation3 * Vector3.forward * curData.attackDetectionDistance;

            Debug.DrawLine(myTF.position, vect2, Color.red);
            Debug.DrawLine(myTF.position, vect3, Color.red);
            Debug.DrawLine(targetPos, vect3, Color.red);
            Debug.DrawLine(targetPos, vect2, Color.red);
        }
        if (ShowAdjustRange)
        {
            Quaternion rotation = myTF.rotation;
            Vector3 targetPos = myTF.position + rotation * Vector3.forward * attackAdjustDistance;
            Debug.DrawLine(myTF.position, targetPos, Color.yellow);


            Quaternion rotation2 = Quaternion.Euler(myTF.rotation.eulerAngles.x, myTF.rotation.eulerAngles.y - attackAdjustRange, myTF.rotation.eulerAngles.z);
            Quaternion rotation3 = Quaternion.Euler(myTF.rotation.eulerAngles.x, myTF.rotation.eulerAngles.y + attackAdjustRange, myTF.rotation.eulerAngles.z);


            Vector3 vect2 = myTF.position + rotation2 * Vector3.forward * attackAdjustDistance;
            Vector3 vect3 = myTF.position + rotation3 * Vector3.forward * attackAdjustDistance;

            Debug.DrawLine(myTF.position, vect2, Color.yellow);
            Debug.DrawLine(myTF.position, vect3, Color.yellow);
            Debug.DrawLine(targetPos, vect3, Color.yellow);
            Debug.DrawLine(targetPos, vect2, Color.yellow);
        }
    }

    /// <summary>
    /// Caches the collider on first use; its center is added as a plain offset without rotation or
    /// scale, and with no collider the position is returned.
    /// </summary>
    public Vector3 GetCenterPoint()
    {
        if (myCapsuleCollider == null)
            myCapsuleCollider = GetComponent<CapsuleCollider>();
        if (myCapsuleCollider == null)
            return myTF.position;
        return myCapsuleCollider.transform.position + myCapsuleCollider.center;
    }

    private CapsuleCollider myCapsuleCollider;

    /// <summary>
    /// Starts the three-phase sequence that ReliveFunc steps and keeps the character invincible;
    /// moveTarget must be set because its position becomes the walk target.
    /// </summary>
    public virtual void Relive()
    {
        startReliveLogic = true;
        isInterruptLogic = true;
        isInvincible = true;
        reliveLogic = true;
        reliveAnimEnd = false;
        reliveMoveEnd = false;
        reliveMoveTargetPos = moveTarget.position;
    }

    /// <summary>
    /// Phase one walks selfMoveTra to the target, x clamped to the horizontal limit, at
    /// reliveComeSpeed, and finishes when myTF is within 0.01. Phase two waits for PlayerControl to
    /// report every member arrived, then for the Relive clip if that state is set. Phase three
    /// returns to Idle when the clip ends and clears reliveLogic through BackgroundWorker with 0.1.
    /// </summary>
    protected virtual void ReliveFunc()
    {
        if (!reliveMoveEnd)
        {
            if (Vector3.Distance(myTF.position, reliveMoveTargetPos) < 0.01f)
            {
                myTF.position = reliveMoveTargetPos;
                reliveMoveEnd = true;
                myAnimator.SetBool("IsMove", false);
                if (isMech)
                {
                    anotherAnim.SetBool("IsMove", false);
                }
                // After arriving, 队长 targets and moves along with the shared playerNode; other
                // slots return to their origin transforms.
                if (selfType == PlayerType.队长)
                {
                    moveTarget = PlayerControl.Instance.playerNode;
                    selfMoveTra = PlayerControl.Instance.playerNode;
                }
                else if (selfType == PlayerType.左)
                {
                    moveTarget = PlayerControl.Instance.playerOriginPosLeft;
                }
                else
                    moveTarget = PlayerControl.Instance.playerOriginPosRight;
                // Only the last dead member keeps reliveLogic, so it alone waits for the relive
                // clip; the others finish here.
                if (!(PlayerControl.Instance.lastDeadPlayerId == roleId))
                {
                    reliveLogic = false;
                }
            }
            else
            {
                myAnimator.SetBool("IsMove", true);
                if (isMech)
                {
                    anotherAnim.SetBool("IsMove", true);
                }

                if (reliveMoveTargetPos.x > PlayerControl.Instance.horizontalLimitValue)
                    reliveMoveTargetPos.x = PlayerControl.Instance.horizontalLimitValue;
                else if (reliveMoveTargetPos.x < -PlayerControl.Instance.horizontalLimitValue)
                    reliveMoveTargetPos.x = -PlayerControl.Instance.horizontalLimitValue;

                selfMoveTra.position = Vector3.MoveTowards(selfMoveTra.position, reliveMoveTargetPos, PlayerControl.Instance.reliveComeSpeed * Time.deltaTime);
            }
        }
        else if (PlayerControl.Instance.CheckAllReliveMoveEnd() && !reliveAnimEnd)
        {
            if (mCurAnimState == PlayerAnimState.Relive)
            {
                if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Relive"))
                    reliveAnimEnd = true;
            }
            else
                reliveAnimEnd = true;
        }
        else if (mCurAnimState == PlayerAnimState.Relive && reliveLogic)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                SetAnimState(PlayerAnimState.Idle);
                TSingleton<BackgroundWorker>.Instance.Play(0.1f, () => { reliveLogic = false; });
            }
        }
    }

    public void ReliveEnd()
    {
        SetAnimState(PlayerAnimState.Idle);
        startReliveLogic = false;
        isInterruptLogic = false;
        isCanMove = true;
        forceUpdateDeriction = true;
    }

    /// <summary>
    /// 队长 always plays the entry sound here; other members play it here only on the first entry in
    /// level 1, and otherwise after their idle variation in ComeFunc.
    /// </summary>
    public virtual void Come()
    {
        SetAnimState(PlayerAnimState.Come);
		if (selfType == PlayerType.队长 && (!GameControl.Instance.IsFirstCome() || GameControl.Instance.levelId != 1))
            PlayAuido(PlayerAnimState.Come);
		else if (GameControl.Instance.IsFirstCome() && GameControl.Instance.levelId == 1)
            PlayAuido(PlayerAnimState.Come);
        isInterruptLogic = true;
        startComeLogic = true;
        comeLogic = false;
    }

    /// <summary>
    /// After the Come clip ends it returns to Idle and hands one idle variation to BackgroundWorker
    /// with this slot's specialIdleDelay; when that variation finishes comeLogic is set. Role 1010
    /// skips the variation. Interruption is lifted when PlayerControl reports the entry finished,
    /// whatever the local progress.
    /// </summary>
    protected virtual void ComeFunc()
    {
        if (!comeLogic)
        {
            if (mCurAnimState == PlayerAnimState.Come)
            {
                if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    SetAnimState(PlayerAnimState.Idle);
                    if (roleId != 1010)
                    {
                        TSingleton<BackgroundWorker>.Instance.Play(PlayerControl.Instance.specialIdleDelay[(int)selfType], () =>
                        {
                            myAnimator.SetInteger("SpecialType", UnityEngine.Random.Range(0, 2));
                            myAnimator.SetTrigger("SpecialIdle");
                            SetAnimState(PlayerAnimState.SpecialIdleMove);
                            if (selfType != PlayerType.队长 && (!GameControl.Instance.IsFirstCome() || GameControl.Instance.levelId != 1))
                                PlayAuido(PlayerAnimState.Come);
                        });
                    }
                    else if (selfType != PlayerType.队长 && (!GameControl.Instance.IsFirstCome() || GameControl.Instance.levelId != 1))
                        PlayAuido(PlayerAnimState.Come);
                    if (roleId == 1010)
                        comeLogic = true;
                    // Shows the "shadow" child again that IsJumpCome hides for these roles.
                    if ((roleId == 1007 || roleId == 1002) && selfType == PlayerType.队长)
                    {
                        myTF.Find("shadow").gameObject.SetActive(true);
                    }
                }
            }
            else if (mCurAnimState == PlayerAnimState.SpecialIdleMove)
            {
                if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    SetAnimState(PlayerAnimState.Idle);
                    comeLogic = true;
                }
            }
        }
        if (PlayerControl.Instance.isComeAniEnd)
        {
            startComeLogic = false;
            isInterruptLogic = false;
        }
    }

    /// <summary>
    /// Moves playerNode to the combine position, re-enables the follow camera, resumes music and
    /// time scale; CombineFunc then replays Come.
    /// </summary>
    public virtual void Combine()
    {
        startCombineLogic = true;
        isInterruptLogic = true;
        combineLogic = true;
        PlayerControl.Instance.playerNode.position = PlayerControl.Instance.playerHTPos.position;
        CameraFollow.Instance.cam.enabled = true;
        SoundManager.ResumeLastBgm();
        GameControl.Instance.RecoveryTimeScale();
    }

    /// <summary>
    /// On the first frame it plays Come directly, bypassing SetAnimState. When the clip finishes it
    /// releases logic, restarts running unless the screen is locked, clears PlayerControl's
    /// interrupt and resets isHeTi.
    /// </summary>
    protected virtual void CombineFunc()
    {
        if (combineLogic)
        {
            myAnimator.Play("Come");
            mCurAnimState = PlayerAnimState.Come;
            PlayAuido(PlayerAnimState.Come);
            combineLogic = false;
        }
        else if (mCurAnimState == PlayerAnimState.Come)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                startCombineLogic = false;
                isInterruptLogic = false;
                if (!EnemyManager.Instance.lockScreen)
                    PlayerControl.Instance.StartRun(false);
                PlayerControl.Instance.InterruptLogic(false);
                forceUpdateDeriction = true;
                SetAnimState(PlayerAnimState.Idle);
                GameControl.Instance.isHeTi = false;
            }
        }
    }

    /// <summary>
    /// The Win state is handed to BackgroundWorker with this slot's winDelay; WinFunc waits for a
    /// non-Idle clip to complete and then forces Idle.
    /// </summary>
    public virtual void Win()
    {
        startWinLogic = true;
        isInterruptLogic = true;
        TSingleton<BackgroundWorker>.Instance.Play(PlayerControl.Instance.winDelay[(int)selfType], () =>
        {
            SetAnimState(PlayerAnimState.Win);
            winLogic = true;
        });
    }

    protected virtual void WinFunc()
    {
        if (winLogic)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                winLogic = false;
                isInterruptLogic = false;
                startWinLogic = false;
                myAnimator.Play("Idle");
                if (isMech)
                    anotherAnim.Play("Idle");
            }
        }
    }

    private TurnRed turnRed;

    /// <summary>
    /// Marks the role as a try role, which makes all damage zero; TryFunc stops running, replays
    /// Come, and when it ends restores input and clears EnemyManager.isTryMech.
    /// </summary>
    public virtual void Try()
    {
        isInterruptLogic = true;
        startTryLogic = true;
        tryLogic = true;
        isTryRole = true;
    }

    protected virtual void TryFunc()
    {
        if (tryLogic)
        {
            OnStopRun();
            SetAnimState(PlayerAnimState.Come);
            if (selfType == PlayerType.队长)
                PlayAuido(PlayerAnimState.Come);
            tryLogic = false;
        }
        else if (mCurAnimState == PlayerAnimState.Come)
        {
            if (myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                SetAnimState(PlayerAnimState.Idle);
                TSingleton<FingerControl>.Instance.SetCanControl(true);
                EnemyManager.Instance.isTryMech = false;
                isInterruptLogic = false;
                startTryLogic = false;
            }
        }
    }

    /// <summary>
    /// Every active sequence is stepped, so several can run in the same frame, in this order.
    /// </summary>
    protected virtual void UpdateSpecialLogic()
    {
        if (startComeLogic)
            ComeFunc();
        if (startReliveLogic)
            ReliveFunc();
        if (startCombineLogic)
            CombineFunc();
        if (startWinLogic)
            WinFunc();
        if (startTryLogic)
            TryFunc();
        if (startJumpLogic)
            JumpFunc();
    }

    /// <summary>
    /// Ignored while a jump is running. It detaches selfMoveTra, moves the spring path to the
    /// player keeping the path's height, kills running tweens on selfMoveTra and follows the path
    /// for time seconds. On completion it reparents under PlayerControl, zeroes local y and plays
    /// JumpEnd; the last member in playerList ends the group jump.
    /// </summary>
    public virtual void Jump(SpringPath sp, float time)
    {
        if (jumpLogic)
            return;
        selfMoveTra.SetParent(null);
        if (selfType == PlayerType.队长)
            PlayAuido(PlayerAnimState.Jump);
        isInterruptLogic = true;
        startJumpLogic = true;
        jumpLogic = true;
        SetAnimState(PlayerAnimState.Jump);
        float _posY = sp.transform.position.y;
        sp.transform.position = myTF.position;
        sp.transform.SetPositionY(_posY);
        sp.GetPoints();
        selfMoveTra.DOKill();
        sp.SetPathMove(selfMoveTra, time).OnComplete(() =>
        {
            selfMoveTra.SetParent(PlayerControl.Instance.transform);
            if (this == PlayerControl.Instance.playerList[PlayerControl.Instance.playerList.Count - 1])
            {
                PlayerControl.Instance.EndJump();
            }
            isInterruptLogic = false;
            startJumpLogic = false;
            jumpLogic = false;
            SetAnimState(PlayerAnimState.JumpEnd);
            selfMoveTra.SetLocalPositionY(0);
        });
    }



    /// <summary>
    /// During a jump 队长 drags PlayerControl's z and y along, and direction and state checks still
    /// run.
    /// </summary>
    protected virtual void JumpFunc()
    {
        if (selfType == PlayerType.队长)
        {
            PlayerControl.Instance.transform.SetPositionZ(selfMoveTra.position.z);
            PlayerControl.Instance.transform.SetPositionY(selfMoveTra.position.y);
        }
        UpdateDirection();
        CheckState();
    }
    #region 吃道具加Buff

    /// <summary>
    /// Heals a fraction of maxHp, capped at max: maxHp 200, hp 150, percent 0.5 → 200, shown as
    /// "+50".
    /// </summary>
    public virtual void AddHp(float percent, bool showNum)
    {
        float percentNum = maxHp * percent + mHp;
        if (percentNum > maxHp)
            percentNum = maxHp;
        float tempAddHp = percentNum - mHp;
        mHp = percentNum;
        if (showNum && percentNum > 0)
            Effect2DManager.Instance.ShowBuff("+" + tempAddHp, BuffType.加血, myTF, curData.hpHeight);
        else
            playerEffect.ShowEffect(PlayerEffectType.Buff_Hp);
        UGameEventDispatcher.dispatcherEvent(null, new PlayerStateChangedEvent(selfType, PlayerStateType.AddHp, 0, mHp / maxHp, myTF.position, hpHeight: curData.hpHeight));
    }

    /// <summary>
    /// Scales defence by 1 + percent only when the result stays at or below 1, otherwise leaves it
    /// unchanged: 0.5 and 0.2 → 0.6; 0.9 and 0.2 stays 0.9.
    /// </summary>
    public virtual void AddDefence(float percent)
    {
        if (defence * (1f + percent) <= 1f)
        {
            defence *= (1f + percent);
        }
    }

    public virtual void AddCoinUp(float percent)
    {

    }

    /// <summary>
    /// Swaps to the upgraded bullet object when it exists, restarting the attack if one was running
    /// so the new object is activated.
    /// </summary>
    public virtual void UpgradeAttack()
    {
        if (normalAttackUpgrade != null)
        {
            bool isA = isAttack;
            EndAttack();
            curNormalAttack = normalAttackUpgrade;
            playerAttack.UpgradeAttack();
            if (isA)
                StartAttack();
        }
    }

    /// <summary>
    /// For roles 1007 and 1002 as 队长, hides the animator object and the shadow child; ComeFunc
    /// shows the shadow again.
    /// </summary>
    public void IsJumpCome()
    {
        if ((roleId == 1007 || roleId == 1002) && selfType == PlayerType.队长)
        {
            myAnimator.gameObject.SetActive(false);
            myTF.Find("shadow").gameObject.SetActive(false);
        }
    }
    #endregion

}
