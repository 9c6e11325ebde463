/*
 * Drives several boss variants, chosen by bossEnum, on top of EnemyBase and a PlayMaker FSM. Awake
 * caches FSM variables, OnEnable resets per-variant state, and Update runs scripted motion before
 * handing over to base.Update. The FSM and this script share flags: the FSM raises beStartJump,
 * UpdateJumpMove consumes it and moves the transform frame by frame, then sends events such as
 * ToJumpToTop or ToJumpEnd back. 形态二 sinks to the player's height after a timed FSM state and
 * retunes its attack interval. 螃蟹Boss uses a timed drop and a one-shot low-health event. On level
 * 1, damage thresholds pause the game for tutorial screens.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;

public class Boss : EnemyBase
{
    [CNName("弹跳入场配置", false)]
    public JumpAppearConfige jumpAppearConfige;
    /// <summary>
    /// Read only by UpdateDownGround, which runs for 形态二.
    /// </summary>
    [KV.VisibilityWithEnum("bossEnum", true, new int[] { (int)BossEnum.爆爆博士形态二 })]
    public AppearDownConfig appearDownConfig;
    //是否已展示合体界面
    bool isShowHeTiUI = false;
    /// <summary>
    /// Guards the 30% skill-teach screen so it is attempted once per enable; cleared in OnEnable
    /// along with isShowHeTiUI.
    /// </summary>
    bool isShowSkillTeach = false;

    [CNName("攻击模式改变 血量百分比", false)]
    public float hpLimit = 0.6f;
    public float teachHp = 0.99f;

    /// <summary>
    /// Attack interval for 形态二 while the FSM's attackI is 2 and health is at or below 66%; any
    /// other attackI uses attackInterval.
    /// </summary>
    [HowinInspectorLabel("攻击4—5时间间隔")]
    public float attackIntervalTMIn4_5;

    /// <summary>
    /// Handles to the FSM's variables, resolved once by name in Awake. Writing their Value changes
    /// what the FSM itself reads.
    /// </summary>
    private FsmInt jumpLoopNumFSM;
    private FsmBool beStartJumpFSM;
    private FsmBool beLastJumpFSM;
    private FsmInt attackIFSM;
    private FsmBool beBoss;

    /// <summary>
    /// Last attackI value applied in Update; a change from it triggers one interval update.
    /// </summary>
    private int curAttackI = 0;

    #region 跳跃入场

    /// <summary>
    /// Entrance-jump state. jumpSpeedV3 is the launch velocity and jumpAspeed the constant
    /// acceleration. Gravity is the velocity built up from that acceleration (acceleration ×
    /// jumpMoveTime). jumpMoveIndex is the phase: 1 rise, 2 fall setup, 3 fall, 4 landed, 5 stopped
    /// after the last jump.
    /// </summary>
    Vector3 jumpAspeed = Vector3.zero;
    int jumpMoveIndex = 0;
    float _jumpTime;
    float _jumpDis;
    float _jumpHeight;
    float _jumpSpeed;
    Vector3 jumpSpeedV3;
    Vector3 Gravity;
    float jumpMoveTime;

    #endregion

    #region 螃蟹boss跳跃缩短距离到玩家高度
    /// <summary>
    /// Crab drop: SetJumpDown fills these, and UpdateJumpDown moves at jumpDownSpeed until
    /// jumpDownTime reaches 0.5 s.
    /// </summary>
    bool beJumpDown;
    float jumpDownSpeed;
    float jumpDownTime;
    #endregion

    #region 螃蟹boss状态变化参数
    bool isLowHp = false;
    #endregion

    #region 爆爆博士形态二下沉
    /// <summary>
    /// 形态二 sinking: beOnGround stops it, beAppearDown starts the motion, and startAppearTM counts
    /// time spent in the configured FSM state.
    /// </summary>
    bool beOnGround;
    bool beAppearDown;
    float startAppearTM;
    #endregion

    public override void Awake()
    {
        base.Awake();
        jumpLoopNumFSM = myPMF.FsmVariables.FindFsmInt("jumpLoopNum");
        beStartJumpFSM = myPMF.FsmVariables.FindFsmBool("beStartJump");
        beLastJumpFSM = myPMF.FsmVariables.FindFsmBool("beLastJump");

        attackIFSM = myPMF.FsmVariables.FindFsmInt("attackI");
        beBoss = myPMF.FsmVariables.FindFsmBool("beBoss");
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Outside active gameplay this returns before any per-variant or shared reset.
        if (!GameControl.Instance.isInGame) return;
        switch (bossEnum)
        {
            case BossEnum.爆爆博士形态一:
                if (jumpLoopNumFSM != null) jumpLoopNumFSM.Value = jumpAppearConfige.appearJumpLoopNum;
                jumpMoveIndex = 0;
                // Each hop is split into a rising and a falling half, and both halves use
                // _jumpTime and _jumpDis. For example, a 1.0 s loop covering 4 units gives 0.5 s
                // and 2 units per half.
                _jumpTime = jumpAppearConfige.appearJumpLoopTM / 2;
                _jumpDis = jumpAppearConfige.appearJumpLoop_I_Dis / 2;
                _jumpHeight = jumpAppearConfige.appearJumpLoop_I_Height;
                _jumpSpeed = jumpAppearConfige.appearJumpLoop_I_Speed;
                break;
            case BossEnum.爆爆博士形态二:
                // Only a boss enabled above the player starts sinking; otherwise beOnGround keeps
                // its earlier value.
                if (myTF.position.y > PlayerControl.Instance.transform.position.y)
                {
                    beOnGround = false;
                }
                break;
            case BossEnum.泰迪熊Boss:
                isLowHp = false;
                break;
        }
        beAppearDown = false;
        startAppearTM = 0;
        beJumpDown = false;
        isShowHeTiUI = false;
        isShowSkillTeach = false;
        curAttackI = 0;
        if (attackIFSM != null) attackIFSM.Value = 0;
    }

    public override void Update()
    {
        // While isHeTi is set, all boss-specific logic is skipped and only base.Update runs.
        if (!GameControl.Instance.isHeTi)
        {
            UpdateStartLogic();
            // Until UpdateStartLogic sets beDoLogic, nothing else runs this frame, base.Update
            // included.
            if (!beDoLogic) return;
            UpdateJumpDown();
            // During the entrance the scripted jump replaces base.Update; returning early keeps
            // EnemyBase logic from also running this frame.
            if (beShowAppearFSM != null && beShowAppearFSM.Value && bossEnum == BossEnum.爆爆博士形态一)
            {
                UpdateJumpMove();
                UpdateFSMVariables();
                UpdateMoveWithGround();
                return;
            }
            if (bossEnum == BossEnum.爆爆博士形态二)
            {
                UpdateDownGround();
                // Above 66% health curAttackI is not updated, so a pending attackI change is
                // rechecked every frame and applied once the threshold is crossed.
                if (attackIFSM.Value != curAttackI && curHp / maxHp <= 0.66f)
                {
                    if (attackIFSM.Value == 2)
                    {
                        setAttackIntervalTM = attackIntervalTMIn4_5;
                    }
                    else
                    {
                        setAttackIntervalTM = attackInterval;
                    }
                    curAttackI = attackIFSM.Value;
                }
            }
            // 螃蟹Boss reuses the same entrance path as 形态一 while its appear flag is set.
            if(bossEnum == BossEnum.螃蟹Boss && beShowAppearFSM != null && beShowAppearFSM.Value)
            {
                UpdateJumpMove();
                UpdateFSMVariables();
                UpdateMoveWithGround();
                return;
            }
              
        }
        base.Update();
    }

    //爆爆博士的跳跃入场
    void UpdateJumpMove()
    {
        if (beStartJumpFSM == null) return;

        // A jump starts only when the FSM raises beStartJump. Clearing it here makes each request
        // start exactly one jump.
        if (beStartJumpFSM.Value)
        {
            jumpMoveIndex = 0;
            beStartJumpFSM.Value = false;
            jumpMoveTime = 0;
            // The last jump swaps in the end-jump time, height and speed, while _jumpDis keeps the
            // loop value.
            if (beLastJumpFSM != null && beLastJumpFSM.Value)
            {
                _jumpTime = jumpAppearConfige.appearJumpLoopEndTM;
                _jumpHeight = jumpAppearConfige.appearJumpLoopEndHeight;
                _jumpSpeed = jumpAppearConfige.appearJumpLoopEndSpeed;
            }

            // Rise: a vertical speed of 2h/T, slowed at vy/T per second, reaches height h exactly
            // at time T, because vy·T − (vy/T)·T²/2 = h. Example: h=2 and T=0.5 give vy=8 and
            // acceleration −16, so Gravity.y reaches −8 at 0.5 s. Forward speed is −dis/T along z.
            Vector3 endPos = myTF.position + new Vector3(0, _jumpHeight, -_jumpDis);
             jumpSpeedV3 = new Vector3(0, 2 * (endPos.y - myTF.position.y) / _jumpTime, (endPos.z - myTF.position.z) / _jumpTime);
            jumpAspeed = Vector3.zero;
            jumpAspeed.y = -jumpSpeedV3.y / _jumpTime;

            Gravity = Vector3.zero;

            jumpMoveIndex = 1;
        }

        jumpMoveTime += Time.deltaTime;
        switch (jumpMoveIndex)
        {
            case 1:
                Gravity.y = jumpAspeed.y * jumpMoveTime;
                // Apex: once the built-up Gravity outweighs the launch speed, it is clamped to
                // cancel it exactly, making vertical velocity zero.
                if (Math.Abs(Gravity.y) > Math.Abs(jumpSpeedV3.y))
                {
                    Gravity.y = -jumpSpeedV3.y;
                    if (beLastJumpFSM != null && beLastJumpFSM.Value)
                    {
                        jumpSpeedV3 = Vector3.zero;
                        Gravity = Vector3.zero;
                        // After the last jump the boss stays at the apex with no velocity, and
                        // ToJumpToTop hands control to the FSM. Phase 5 has no case, so nothing
                        // here moves it further.
                        SetActionEvent("ToJumpToTop", true);
                        jumpMoveIndex = 5;
                    }
                    else
                    {
                        jumpMoveIndex = 2;
                    }
                }
                break;
            case 2:
                jumpMoveTime = 0;
                // Fall setup: the target is world y 0. An acceleration of −2y/T² drops the boss
                // from rest to y 0 in time T. Example: y=2 and T=0.5 give −16. The forward speed
                // −dis/T keeps going.
                Vector3 endPos = myTF.position + new Vector3(0, -myTF.position.y, -_jumpDis);
                float jumpDownTime = _jumpTime * _jumpTime;
                jumpAspeed = new Vector3(0, 2 * (endPos.y - myTF.position.y) / jumpDownTime, 0);
                jumpSpeedV3.y = 0;
                Gravity = Vector3.zero;
                jumpMoveIndex = 3;
                Gravity = jumpAspeed * jumpMoveTime;
                break;
            case 3:
                Gravity = jumpAspeed * jumpMoveTime;
                break;
            case 4:
                // While in phase 4, ToJumpEnd is sent every frame.
                SetActionEvent("ToJumpEnd", true);
                break;
        }
        // Both velocities are applied with Translate, which by default moves along the boss's
        // local axes.
        myTF.Translate(jumpSpeedV3 * Time.deltaTime);
        myTF.Translate(Gravity * Time.deltaTime);

        // For 形态一, dropping below the player's height ends the fall. Gravity.y takes
        // jumpSpeedV3.y, which phase 2 set to 0, so vertical motion stops.
        if (beShowAppearFSM != null && beShowAppearFSM.Value && bossEnum == BossEnum.爆爆博士形态一 && jumpMoveIndex == 3)
        {
            
            if (myTF.position.y < PlayerControl.Instance.transform.position.y)
            {
                jumpMoveIndex = 4;
                Gravity.y = jumpSpeedV3.y;
            }
        }

        if (jumpMoveIndex == 4)
        {
            // In phase 4 the height is pinned to the player's every frame, which removes any
            // overshoot from the last step.
            myTF.position = new Vector3(myTF.position.x, PlayerControl.Instance.transform.position.y, myTF.position.z);
        }
    }

    //螃蟹boss的跳跃入场
    public void SetJumpDown()
    {
        // The speed is chosen to close the gap to endHeight in 0.5 s. For example, going from y 6
        // to endHeight 1 gives −10 per second.
        beJumpDown = true;
        jumpDownTime = 0;
        jumpDownSpeed = (jumpAppearConfige.endHeight - myTF.position.y) / 0.5f;
    }
    //螃蟹Boss下降  0.5 秒后动画结束，此时贴地
    void UpdateJumpDown()
    {
        if (!beJumpDown) return;
        jumpDownTime += Time.deltaTime;
        myTF.Translate(jumpDownSpeed * Vector3.up * Time.deltaTime);
        // The stop is time-based, so the final height can miss endHeight by the last frame's
        // overshoot.
        if (jumpDownTime >= 0.5f)
        {
            beJumpDown = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (beShowAppearFSM != null && beShowAppearFSM.Value && bossEnum == BossEnum.爆爆博士形态一)
        {
            // Touching a collider on the Ground layer ends 形态一's fall the same way as dropping
            // below the player.
            if (jumpMoveIndex == 3 && other.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                jumpMoveIndex = 4;
                Gravity.y = jumpSpeedV3.y;
            }
        }
    }

    public override void UpdateHp()
    {
        base.UpdateHp();
        //螃蟹Boss血量状态改变
        if (bossEnum == BossEnum.螃蟹Boss && (curHp / maxHp <= hpLimit && !isLowHp))
        {
            SetActionEvent("ToChangeState", true);
            isLowHp = true;
        }
    }
    
    public override void SetReceiveAttack(ReceiveAttackData receiveAttackData, bool isCritical)
    {
        base.SetReceiveAttack(receiveAttackData,isCritical);
        // Tutorial screens apply only to 形态二 on level 1 while GetCurFinishedMaxLevelId is below 1.
        if(bossEnum == BossEnum.爆爆博士形态二 && GameControl.Instance.levelId == 1 && TSingleton<Global>.Instance.uiIns != null &&
            TSingleton<Global>.Instance.uiIns.GetCurFinishedMaxLevelId() < 1)
        {
            // At 75% the combine screen is tried once. Input and time are frozen only if
            // ShowHeTiUI reports it was shown, but the flag is set either way, so the screen is
            // not retried.
            if(curHp / maxHp <= 0.75f && !isShowHeTiUI)
            {
                if (TSingleton<Global>.Instance.uiIns != null)
                {
                    if (TSingleton<Global>.Instance.uiIns.ShowHeTiUI())
                    {
                        TSingleton<FingerControl>.Instance.SetCanControl(false);
                        GameControl.Instance.SetTimeScale(0);
                    }
                }
                isShowHeTiUI = true;
            }

            // This check is independent of the 75% one, so a single hit that crosses both
            // thresholds tries both screens in the same call.
            if (curHp / maxHp <= 0.3f && !isShowSkillTeach)
            {
                if (TSingleton<Global>.Instance.uiIns != null)
                {
                    if(TSingleton<Global>.Instance.uiIns.ShowSkillUITeach())
                    GameControl.Instance.SetTimeScale(0);
                }
                isShowSkillTeach = true;
            }
        }
    }

    //爆爆博士下降
    void UpdateDownGround()
    {
        if (bossEnum == BossEnum.爆爆博士形态二 && !beOnGround)
        {
            // The delay counts only frames spent in the FSM state named by
            // appearDownConfig.stateName. Once it reaches appearDownTime, the sink proceeds
            // whatever the current state.
            if (!beAppearDown && myPMF.ActiveStateName.Equals(appearDownConfig.stateName))
            {
                startAppearTM += Time.deltaTime;
                if (startAppearTM >= appearDownConfig.appearDownTime) beAppearDown = true;
            }
            if (beAppearDown)
            {
                myTF.Translate(Vector3.down * appearDownConfig.downSpeed * Time.deltaTime, Space.Self);
                // The sink ends at the player's height: the position is snapped there, and
                // beOnGround stops later frames from moving it.
                if (myTF.position.y < PlayerControl.Instance.transform.position.y)
                {
                    myTF.position = new Vector3(myTF.position.x, PlayerControl.Instance.transform.position.y, myTF.position.z);
                    beOnGround = true;
                }
            }
        }
    }

    public void PlayerJump(float height)
    {
        PlayerControl.Instance.CrabBossCameraJump(height);
    }
    
    public void ShowCrabName()
    {
        // Shows the boss name and pauses time with SetTimeScale(0). When uiIns is null, nothing
        // happens.
        if(TSingleton<Global>.Instance.uiIns != null)
        {
            TSingleton<Global>.Instance.uiIns.ShowBossNameUI();
            GameControl.Instance.SetTimeScale(0);
        }
    }

    /// <summary>
    /// Entrance jump settings: the Loop values drive each regular hop, the End values drive the
    /// final hop, and endHeight is SetJumpDown's target height.
    /// </summary>
    [System.Serializable]
    public class JumpAppearConfige
    {
        [HowinInspectorLabel("弹跳出现次数")]
        public int appearJumpLoopNum;
        [HowinInspectorLabel("一次弹跳时间")]
        public float appearJumpLoopTM;
        [HowinInspectorLabel("一次弹跳距离")]
        public float appearJumpLoop_I_Dis;
        [HowinInspectorLabel("一次弹跳高度")]
        public float appearJumpLoop_I_Height;
        [HowinInspectorLabel("一次弹跳速度")]
        public float appearJumpLoop_I_Speed;
        [HowinInspectorLabel("最后一次弹跳时间")]
        public float appearJumpLoopEndTM;
        [HowinInspectorLabel("最后一次弹跳高度")]
        public float appearJumpLoopEndHeight;
        [HowinInspectorLabel("最后一次弹跳速度")]
        public float appearJumpLoopEndSpeed;
        [HowinInspectorLabel("最终高度")]
        public float endHeight;
    }

    /// <summary>
    /// Settings for 形态二's delayed sink, read each frame by UpdateDownGround.
    /// </summary>
    [System.Serializable]
    public class AppearDownConfig
    {
        [CNName("下降状态名称", false)]
        public string stateName;
        [CNName("下降开始时间（秒）", false)]
        public float appearDownTime;
        [CNName("下降速度", false)]
        public float downSpeed;
    }
}
