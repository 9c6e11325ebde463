/*
 * Runs a boss made of three wolf transforms, with a stage fog effect, on top of EnemyBase. Awake
 * records the wolves' parent and local positions. Each OnEnable uses them to reattach and
 * reposition the wolves, and SetDead moves the wolves under the boss's own transform before base
 * death handling. An FSM float sets the attack interval every frame. The two fog methods swap
 * RenderSettings fog with a saved copy. Damage can trigger a one-time try-role screen on level 3
 * and a one-time beg sound.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class BossStageStarWolf : EnemyBase
{
    public AppearFogConfig appearFogConf;
    /// <summary>
    /// Holds the scene's fog settings, saved by SetBossStageStarWolfShowFog so that
    /// SetBossStageStarWolfHideFog can restore them.
    /// </summary>
    AppearFogConfig bossStageStarWolfFog = new AppearFogConfig();
    public Transform wolfCenter;
    public Transform wolfLeft;
    public Transform wolfRight;
    [HowinInspectorLabel("求饶音效")]
    public string begAudio;
    [HowinInspectorLabel("求饶音效播放条件")]
    public float begPercent;
    bool hasPlayBegAudio;
    
    Transform wolfParent;
    Vector3 initWolfCenterPosV3;
    Vector3 initWolfLeftPosV3;
    Vector3 initWolfRightPosV3;
    bool isShowTeach = false;
    public float teachHp = 0.99f;

    FsmFloat attackIntervalTimeFSM;

    public override void Awake()
    {
        base.Awake();
        // The parent is taken from the center wolf only; OnEnable reattaches all three wolves to
        // it.
        wolfParent = wolfCenter.parent;
        initWolfCenterPosV3 = wolfCenter.localPosition;
        initWolfLeftPosV3 = wolfLeft.localPosition;
        initWolfRightPosV3 = wolfRight.localPosition;
        attackIntervalTimeFSM = myPMF.FsmVariables.FindFsmFloat("attackIntervalTime");
        if (attackIntervalTimeFSM != null)
        {
            // Seeds the FSM with the inspector interval, which the FSM can then change.
            attackIntervalTimeFSM.Value = attackInterval;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        wolfCenter.SetParent(wolfParent);
        wolfLeft.SetParent(wolfParent);
        wolfRight.SetParent(wolfParent);
        wolfCenter.localPosition = initWolfCenterPosV3;
        wolfLeft.localPosition = initWolfLeftPosV3;
        wolfRight.localPosition = initWolfRightPosV3;
        isShowTeach = false;
        hasPlayBegAudio = false;
    }

    public override void Update()
    {
        base.Update();
        // Copied after base.Update each frame, so a change to attackIntervalTime takes effect from
        // the next frame's base update.
        if (attackIntervalTimeFSM != null)
           setAttackIntervalTM = attackIntervalTimeFSM.Value;
    }

    public override void SetDead()
    {
        // Reparenting before base.SetDead keeps the wolves with the boss object; OnEnable moves
        // them back to wolfParent.
        wolfCenter.SetParent(myTF);
        wolfLeft.SetParent(myTF);
        wolfRight.SetParent(myTF);
        base.SetDead();
    }

    //增减雾效
    public void SetBossStageStarWolfShowFog()
    {
        // Show must come before Hide. A second Show without a Hide in between would save the boss
        // fog itself as the settings to restore.
        bossStageStarWolfFog.fog = RenderSettings.fog;
        bossStageStarWolfFog.fogStartDistance = RenderSettings.fogStartDistance;
        bossStageStarWolfFog.fogEndDistance = RenderSettings.fogEndDistance;
        bossStageStarWolfFog.fogColor = new Color(RenderSettings.fogColor.r, RenderSettings.fogColor.g, RenderSettings.fogColor.b, RenderSettings.fogColor.a);
        RenderSettings.fog = true;
        RenderSettings.fogStartDistance = appearFogConf.fogStartDistance;
        RenderSettings.fogEndDistance = appearFogConf.fogEndDistance;
        RenderSettings.fogColor = appearFogConf.fogColor;
    }
    public void SetBossStageStarWolfHideFog()
    {
        RenderSettings.fog = bossStageStarWolfFog.fog;
        RenderSettings.fogStartDistance = bossStageStarWolfFog.fogStartDistance;
        RenderSettings.fogEndDistance = bossStageStarWolfFog.fogEndDistance;
        RenderSettings.fogColor = bossStageStarWolfFog.fogColor;
    }
    public override void SetReceiveAttack(ReceiveAttackData receiveAttackData, bool isCritical)
    {
        base.SetReceiveAttack(receiveAttackData, isCritical);
        // The try-role screen applies only to 舞台狼Boss on level 3 while any of items 1007, 1008 or
        // 1009 has a count below 1.
        if (bossEnum == BossEnum.舞台狼Boss && GameControl.Instance.levelId == 3 && TSingleton<Global>.Instance.uiIns != null
            && (UDataSupport.Instance.GetItemCount(1007) < 1 || UDataSupport.Instance.GetItemCount(1008) < 1 || UDataSupport.Instance.GetItemCount(1009) < 1))
        {
            // With teachHp 0.99 the screen opens once health falls to 99% of max, e.g. 990 of
            // 1000. It happens once per enable.
            if (curHp / maxHp <= teachHp && !isShowTeach)
            {
                if (TSingleton<Global>.Instance.uiIns != null)
                {
                    TSingleton<Global>.Instance.uiIns.ShowTryRoleUI(true);
                    TSingleton<FingerControl>.Instance.SetCanControl(false);
                    GameControl.Instance.SetTimeScale(0);
                }
                isShowTeach = true;
            }
        }

        // The beg sound plays once per enable, on any level, as soon as the health ratio reaches
        // begPercent.
        if (!hasPlayBegAudio && curHp / maxHp <= begPercent)
        {
            hasPlayBegAudio = true;
            USoundManager.Play(begAudio);
        }
    }

    [System.Serializable]
    public class AppearFogConfig
    {
        /// <summary>
        /// Not serialized; it only holds the saved runtime fog flag.
        /// </summary>
        [System.NonSerialized]
        public bool fog;
        public Color fogColor;
        public float fogStartDistance = -200f;
        public float fogEndDistance = 150f;
    }
}
