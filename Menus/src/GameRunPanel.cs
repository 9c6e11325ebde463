/*
 * The in-game HUD panel. Show opens it through the panel manager, and Init resets the HP, skill,
 * HeTi and combo controllers. Init then either starts the level-intro sequence or lays the HUD out
 * at once. The intro runs InitPanel and a delayed DelayShowSkip; DelayShowTarget then schedules
 * ShowTarget, which in turn schedules RefreshPanel to slide the top bar in and show the widgets.
 * While enabled, the panel listens for boss HP, hit count, enemy death and player state events,
 * and _OnDisable removes those handlers and tears the controllers down. beGameWin, beShowTarget,
 * warningObj and the boss name display decide when the pause, back, HeTi and skill inputs are
 * accepted.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class GameRunPanel : UPanelBase<GameRunPanel>, UiCommonInf
{

    /// <summary>
    /// Panel name that Show passes to UPanelManager.OpenPanel.
    /// </summary>
    private const string panelName = "GameRunPanel";
    public GameObject quickSettle;

    public RectTransform topInfo;
    public GameObject roleInfo;
    public GameObject rightComb;
    public ShowDrawNum levelNum;
    public GameTaskController topTaskController;

    public GameObject btnPauseGame;
    //小目标
    public GameObject levelTargetInTips;
    public GameTaskController taskTipsController;

    public RoleHpController roleHPController;
    public SkillController skillController;
    public RoleHeTiController heTiController;
    public CombController combController;
    public EnemyWaveShowController enemyWaveShow;
    public BossNameController bossNameController;
    public BossBloodController bossBloodController;

    public GameObject skillShowMask;
    public GameObject warningObj;
    public GameObject winObj;
    public GameObject attack5Effect;
    public GameObject[] skillEffetList;
    public GameObject skipBtn;
    /// <summary>
    /// Seconds after InitPanel before DelayShowSkip decides whether the skip button appears.
    /// </summary>
    [HowinInspectorLabel("跳过延迟出现时间")]
    public float delaySkipTime;

    /// <summary>
    /// Seconds attack5Effect stays active before Update hides it and zeroes attack5EffectTimer.
    /// </summary>
    public float waitTimeHideAttack5Effect = 2;
    /// <summary>
    /// Delay in seconds from DelayShowTarget to ShowTarget.
    /// </summary>
    public float waitShowTargetTips = 5;
    /// <summary>
    /// Delay in seconds from ShowTarget to RefreshPanel, so the target tips are up before the HUD
    /// slides in.
    /// </summary>
    public float waitShowTopInfo = 3;
    /// <summary>
    /// Duration of the top bar slide that RefreshPanel starts.
    /// </summary>
    public float topInfoDuration = 0.5f;
    public float hetiBtnDuration = 0.5f;

    /// <summary>
    /// Persisted as 1 or 0 under the key "BeFirstInGameRun". It reads as true when nothing is
    /// saved, and ShowTarget sets it to false.
    /// </summary>
    public bool BeFirstInGameRun
    {
        set { UPlayerUtils.Save("BeFirstInGameRun", value ? 1 : 0); }
        get { return UPlayerUtils.GetInt("BeFirstInGameRun", 1) == 1 ? true : false; }
    }

    /// <summary>
    /// When the leader check in beShowHeTi fails, this flag alone decides whether the HeTi button
    /// shows. Show resets it to false on every open.
    /// </summary>
    public bool beTryXYYJiJIa;
    [NonSerialized]
    public bool beGameWin;
    /// <summary>
    /// True from an Init with a level target until ShowTarget runs; while true, OnClickToGoBack
    /// ignores clicks.
    /// </summary>
    public bool beShowTarget;
    /// <summary>
    /// Makes ShowTarget act only once per Init, even if it is invoked again.
    /// </summary>
    bool beHasRefreshPanel;
    /// <summary>
    /// InitPanel clears this flag, so the next Update tries the level-start story dialog exactly
    /// once.
    /// </summary>
    bool beCheckDialog;
    //关卡完成度

    [NonSerialized]
    public int hasTargetNum = 0;
    [NonSerialized]
    public bool beSpecialHideCommonBtn = false;
    float dianjiEffectTimer = 0;
    float attack5EffectTimer = 0;

    /// <summary>
    /// Clears the loading manager's first-level flag once the panel wakes.
    /// </summary>
    public override void _Awake()
    {

        LoadingWordManager.instance.BeFirstLoadingLevel = false;
    }

    /// <summary>
    /// Each listener added here is removed in _OnDisable, so a disabled panel receives none of the
    /// five events. Enabling also hides all skill screen effects.
    /// </summary>
    public override void _OnEnable()
    {

        UGameEventDispatcher.addListener("FINGER_EFFECT", RefreshFingerEffect);
        UGameEventDispatcher.addListener("BOSS_HP", RefreshBossHp);
        UGameEventDispatcher.addListener("HIT_NUM_EVENT", RefreshHitNum);
        UGameEventDispatcher.addListener("ENEMY_DEAD", EnemyKilled);
        UGameEventDispatcher.addListener("PLAYER_STATE_CHANGED", PlayerHpDes);

        CloseSkillScreenEffect();
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("FINGER_EFFECT", RefreshFingerEffect);
        UGameEventDispatcher.removeListener("BOSS_HP", RefreshBossHp);
        UGameEventDispatcher.removeListener("HIT_NUM_EVENT", RefreshHitNum);
        UGameEventDispatcher.removeListener("ENEMY_DEAD", EnemyKilled);
        UGameEventDispatcher.removeListener("PLAYER_STATE_CHANGED", PlayerHpDes);

        // Restores the common UI, which clears beSpecialHideCommonBtn, and resets the global UI
        // when it is a UIImplementation. Each child controller is then torn down only if it is
        // assigned.
        ShowCommonUI();
        UIImplementation ui = TSingleton<Global>.Instance.uiIns as UIImplementation;
        if (ui != null)
        {
            ui.SetInit();
        }
        if (skillController)
        {
            skillController.gameObject.SetActive(false);
            skillController.SetOnDisable();
        }
        if (heTiController)
        {
            heTiController.gameObject.SetActive(false);
            heTiController.SetOnDisable();
        }
        if(bossBloodController)
        {
            bossBloodController.SetOnDisable();
            bossBloodController.gameObject.SetActive(false);
        }
        if (combController)
            combController.SetOnDisable();
        if(enemyWaveShow)
        {
            enemyWaveShow.Init();
            enemyWaveShow.gameObject.SetActive(false);
        }
        if (attack5Effect) attack5Effect.SetActive(false);
        beSpecialHideCommonBtn = false;
    }



    /// <summary>
    /// Opens the panel, clears beTryXYYJiJIa and runs Init on the singleton instance. Passing true
    /// starts the level-intro sequence; passing false lays the HUD out immediately.
    /// </summary>
    public static void Show(bool showLevelTarget)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<GameRunPanel>.Instance.beTryXYYJiJIa = false;
        UPanelBase<GameRunPanel>.Instance.Init(showLevelTarget);
    }

    /// <summary>
    /// Resets the controllers and hides the warning, win, boss name, boss blood and target tip
    /// objects. Clearing beHasRefreshPanel lets ShowTarget run again for this run.
    /// </summary>
    void Init(bool showLevelTarget)
    {
        if(quickSettle)
            quickSettle.SetActive(UIScene.instance.beQuickSettle);
        roleHPController.Init();
        skillController.Init(true);
        heTiController.Init();
        combController.Init();
        bossNameController.gameObject.SetActive(false);
        if (warningObj.activeSelf) warningObj.SetActive(false);
        if (winObj.activeSelf) winObj.SetActive(false);
        if (bossBloodController.gameObject.activeSelf)
        {
            bossBloodController.gameObject.SetActive(false);
        }
        levelTargetInTips.gameObject.SetActive(false);
        beHasRefreshPanel = false;
        beShowTarget = false;

        if (showLevelTarget)
        {
            beShowTarget = true;
            // Resets the shared static target counter along with the panel's own copy.
            GameTaskController.curLevelTargetNum = 0;
            hasTargetNum = 0;
            InitPanel();
        }
        else
        {
            RefreshPanel();
        }
    }

    /// <summary>
    /// Puts the HUD into its intro state: the skill, HP and HeTi widgets are hidden and the top
    /// task shown. It also schedules the skip button, resets the result info and starts the run
    /// timer.
    /// </summary>
    public void InitPanel()
    {
  
        beGameWin = false;
        UIImplementation.hasTeachMove = false;
        beCheckDialog = false;
        if (skillController) skillController.gameObject.SetActive(false);
        if (topTaskController) topTaskController.gameObject.SetActive(true);
        if (roleHPController) roleHPController.gameObject.SetActive(false);
        // Parks the top bar at y = 80, keeping x, so that RefreshPanel can later slide it to y =
        // -24.5.
        topInfo.anchoredPosition = new Vector2(topInfo.anchoredPosition.x, 80);
        if (heTiController) heTiController.gameObject.SetActive(false);
        skipBtn.SetActive(false);
        // Invoke looks the method up by name, so renaming DelayShowSkip would silently stop the
        // skip button from ever appearing.
        Invoke("DelayShowSkip", delaySkipTime);

        if(enemyWaveShow)
        {
            enemyWaveShow.Init();
            enemyWaveShow.gameObject.SetActive(false);
        }

        GameResultInfo.instance.InitResultInfo();
        //总时间
        UIScene.instance.StartRecordGameRunTime(true);
        if(bossBloodController)
        {
            bossBloodController.SetOnDisable();
            bossBloodController.gameObject.SetActive(false);
        }

    }


    public void DelayShowTarget()
    {
        Invoke("ShowTarget", waitShowTargetTips);
    }

    void DelayShowSkip()
    {
        // The skip button appears only once some level has been finished (max finished id > 0).
        // When it does appear, the UI camera depth is set to 1.
        skipBtn.SetActive(LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0);
        if (skipBtn.activeSelf)
        {
            UIScene.instance.SetCameraDepth(1);
        }
    }

    void ShowTarget()
    {
        // beHasRefreshPanel makes this body run once per Init. It hides skip, marks the first run
        // as done and shows the target tips if they are not already visible. It then schedules
        // RefreshPanel. With the defaults (5 and 3 seconds), the HUD starts sliding in 8 seconds
        // after DelayShowTarget.
        if (beHasRefreshPanel)
            return;
        beHasRefreshPanel = true;
        beShowTarget = false;
        skipBtn.SetActive(false);
        BeFirstInGameRun = false;
        if (!levelTargetInTips.gameObject.activeSelf)
        {
            levelTargetInTips.gameObject.SetActive(true);
            taskTipsController.Init(LevelDataManager.instance.GetCurChallengedLevelId());
            taskTipsController.gameObject.SetActive(true);
            USoundManager.Play("UI_关卡准备_目标");
        }

        Invoke("RefreshPanel", waitShowTopInfo);
       
    }

    //显示hp
    void ShowRoleHp()
    {
        // Activates the HP widget before asking it to display, so the widget is live when
        // ShowRoleHp runs.
        if (roleHPController)
        {
            roleHPController.gameObject.SetActive(true);
            roleHPController.ShowRoleHp();
        }
    }



    //显示技能条
    public void ShowSkillBtn(bool showAni = true)
    {
        // The skill bar shows if the 合体机甲技能 tutorial is over, or the current level is not level 1,
        // or any level has been finished. So on a first play of level 1 before that tutorial ends,
        // this call leaves the bar hidden.
        if (skillController && (TeachManager.instance.CheckTeachOver(TeachType.合体机甲技能) ||
                LevelDataManager.instance.GetCurChallengedLevelId() != 1 ||
                LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0))
        {
            skillController.gameObject.SetActive(true);
            skillController.ShowSkillBtn(showAni);
        }
    }

    void ShowHeTiController()
    {
        // Drops the button 100 units from its current y and tweens it back over hetiBtnDuration.
        // For example, a button at y = 0 jumps to -100 and slides back to 0.
        if(beShowHeTi())
        {
            RectTransform rect = heTiController.GetComponent<RectTransform>();
            heTiController.gameObject.SetActive(true);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - 100);
            rect.DOAnchorPos(new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + 100),hetiBtnDuration);
        }
    }

    bool beShowHeTi()
    {
        // When the leader id is 1009 and GetRoleWear(1009) is false, the button follows the same
        // tutorial and level rule as the skill bar, using the 机甲集气 tutorial. Otherwise only
        // beTryXYYJiJIa can enable it.
        if (RoleDataManager.instance.LeaderId == 1009 && !RoleDataManager.instance.GetRoleWear(1009))
        {
            if (TeachManager.instance.CheckTeachOver(TeachType.机甲集气) ||
           LevelDataManager.instance.GetCurChallengedLevelId() != 1 ||
           LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0)
                return true;
            
        }
        else
        {
            if (beTryXYYJiJIa)
                return true;
        }
        return false;
    }

    bool CheckJiJia()
    {
        return false;
    }

    //初始化界面
    public void RefreshPanel()
    {

        // Slides the top bar to y = -24.5, fills the task and level number for the current
        // challenged level and hides skip. It then shows the HP, skill and HeTi widgets. It is
        // reached either directly from Init or from ShowTarget through Invoke.
        topInfo.DOAnchorPos(new Vector2(topInfo.anchoredPosition.x,-24.5f), topInfoDuration);
        topTaskController.Init(LevelDataManager.instance.GetCurChallengedLevelId());
        levelNum.Show(LevelDataManager.instance.GetCurChallengedLevelId());
        skipBtn.SetActive(false);
        ShowRoleHp();
        ShowSkillBtn();
        ShowHeTiController();
    }

    //手指特效
    public void RefreshFingerEffect(object sender, UGameEvent evt)
    {

        FingerEffect fingerEffect = evt as FingerEffect;

    }

    //boss血条
    public void RefreshBossHp(object sender, UGameEvent evt)
    {
        BossHp bossHp = evt as BossHp;
        // Any boss HP event replaces the top task display with the boss bar, unless the common UI
        // is hidden.
        if (topTaskController.gameObject.activeSelf)
        {
            topTaskController.gameObject.SetActive(false);
        }
        if (!bossBloodController.gameObject.activeSelf
            && !beSpecialHideCommonBtn)
        {
            bossBloodController.gameObject.SetActive(true);
        }
        bossBloodController.RefreshBossBlood(bossHp.bossName, bossHp.hpBarNum, bossHp.hpPercent);

        // The bar hides only when both the percentage and the bar count are at or below zero. With
        // hpPercent 0 and hpBarNum 2, it stays up for the next bar.
        if (bossHp.hpPercent <= 0 && bossHp.hpBarNum <= 0)
        {
            bossBloodController.SetOnDisable();
            bossBloodController.gameObject.SetActive(false);
        }
        bossNameController.Refresh(bossHp.bossName);
    }

    public void RefreshHitNum(object sender, UGameEvent evt)
    {
        HitNumEvent hitNumEvt = evt as HitNumEvent;
        // Each hit count update refreshes the combo and then the HeTi RefreshJiQi display.
        RefreshComb(hitNumEvt.hitNum);
        RefreshJiQi();
    }

    public void EnemyKilled(object sender, UGameEvent evt)
    {
        EnemyDaed enemyDaed = evt as EnemyDaed;
        // Only boss deaths change the HUD: the boss bar is reset and the top task returns.
        if ( enemyDaed.isBoss)
        {
            bossBloodController.ResetBossBlood(false);
            topTaskController.gameObject.SetActive(true);
        }
    }

    public void PlayerHpDes(object sender, UGameEvent evt)
    {
        PlayerStateChangedEvent stateChangedEvt = evt as PlayerStateChangedEvent;
        // Any player state change breaks the combo before health and widgets are updated.
        combController.ResetCombo();
        RefreshBlood(stateChangedEvt.playerType, stateChangedEvt.eventType, stateChangedEvt.hpPercent);
    }

    void Update()
    {
        // On the first frame after InitPanel, asks for the level-start story dialog. If one is
        // shown, the game pauses and the camera depth goes to 1. The dialog's close callback
        // resumes the game.
        if(!beCheckDialog)
        {
            beCheckDialog = true;
            if(StoryDialogPanel.Show(LevelDataManager.instance.GetCurChallengedLevelId(), ItemID.Role1, DialogPath.关卡开始, Vector3.zero, true, () =>
            {
                TSingleton<Global>.Instance.gameIns.ResumeGame();
            }
            ))
            {
                TSingleton<Global>.Instance.gameIns.PauseGame();
                UIScene.instance.SetCameraDepth(1);
            }

        }
        // Counts time only while the effect is active and hides it once waitTimeHideAttack5Effect
        // is reached, which is 2 seconds by default.
        if(attack5Effect.activeSelf)
        {
            attack5EffectTimer += Time.deltaTime;
            if(attack5EffectTimer >= waitTimeHideAttack5Effect)
            {
                attack5Effect.SetActive(false);
                attack5EffectTimer = 0;
            }
        }
        if(heTiController)
        {
            // The HeTi controller is refreshed every frame whenever it is assigned.
            heTiController.Refresh();
        }

    }

    //隐藏公共UI
    public void HideCommonUI()
    {

        // Hides the top, role and combo areas and sets the flag that keeps the boss bar from
        // reappearing. ShowCommonUI undoes all of this.
        topInfo.gameObject.SetActive(false);
        roleInfo.SetActive(false);
        beSpecialHideCommonBtn = true;
        rightComb.gameObject.SetActive(false);
    }


    //公共UI
    public void ShowCommonUI()
    {

        topInfo.gameObject.SetActive(true);
        roleInfo.SetActive(true);
        beSpecialHideCommonBtn = false;
        rightComb.gameObject.SetActive(true);

    }


    //界面的血量显示
    public void RefreshBlood(PlayerType playerType, PlayerStateType stateType, float hpPercent)
    {
        

        // Forwards the state to the HP and skill widgets. For the 队长 player, when the leader id is
        // 1009, death tears the HeTi controller down and relive re-enables and re-initialises it.
        if (roleHPController)
        {
            roleHPController.Refresh(playerType, stateType, hpPercent);
        }
        if (skillController)
        {
            skillController.RefreshSkill(playerType, stateType);
        }
        if(playerType == PlayerType.队长 && RoleDataManager.instance.LeaderId == 1009)
        {
            if(stateType == PlayerStateType.Dead)
            {
                heTiController.SetOnDisable();
                heTiController.gameObject.SetActive(false);
            }
            else if(stateType == PlayerStateType.Relive)
            {
                heTiController.gameObject.SetActive(true);
                heTiController.Init();
            }
        }
    }

    public void RefreshJiQi()
    {
        // HeTi 集气 is updated only while its controller is active.
        if (heTiController && heTiController.gameObject.activeSelf)
        {
            heTiController.RefreshJiQi();
        }
    }

    public void RefreshComb(int hitNum)
    {
        combController.RefreshComb(hitNum);
    }



    //暂停按钮
    public void OnClickToPauseGame()
    {

        // Ignored after a win. Otherwise it pauses the game, opens the pause panel and notifies
        // the SDK.
        if (beGameWin) return;
        USoundManager.Play("UI_按钮_购买");
        TSingleton<Global>.Instance.gameIns.PauseGame();
        PauseGamePanel.Show();
        USDKManager.Instance.sdkInstance.OnGamePause();
    }


    //返回按钮
    public void OnClickToGoBack()
    {

        // Back is ignored after a win, when the pause button is not active in the hierarchy,
        // during the target intro, or while time is stopped (timeScale 0).
        if (beGameWin || !btnPauseGame.activeInHierarchy || beShowTarget || Time.timeScale == 0)
            return;
        // Also blocked while the warning or the boss name display is up.
        if (warningObj.activeSelf || bossNameController.gameObject.activeSelf)
        {
            return;
        }
        // Saves the camera depth and raises it to 10 while the pause panel is open. The pause
        // panel's close callback restores the saved depth.
        float cameraDepth = UIScene.instance.GetCameraDepth(); ;
        UIScene.instance.SetCameraDepth(10);
        TSingleton<Global>.Instance.gameIns.PauseGame();
        USDKManager.Instance.sdkInstance.OnGamePause();
        PauseGamePanel.Show(() =>
        {
            UIScene.instance.SetCameraDepth(cameraDepth);
            
        });
    }


    //测试用过关
    public void OnClickToTestSuccess()
    {
        // Reports the level as complete through the global UI.
        TSingleton<Global>.Instance.uiIns.GameComplete();
    }

    //合体按钮
    public void OnClickToHetiBtn()
    {
        // Uses the same gate as BeCanClickSkill: no HeTi after a win or while the warning or boss
        // name is shown.
        if (beGameWin)
            return;
        if (warningObj.activeSelf || bossNameController.gameObject.activeSelf)
        {
            return;
        }
        else
            heTiController.SetStartHeTi();
    }

    //跳过按钮
    public void OnClickToSkip()
    {
        // Plays the click sound, skips the camera intro and hides the button.
        USoundManager.Play("Game", "UI_按钮_点击");
        TSingleton<Global>.Instance.gameIns.SkipComeCamera();
        skipBtn.SetActive(false);
    }

    public Transform ShowTryHetiBtn()
    {
        return heTiController.ShowTryHetiBtn();
    }

    public Transform ShowTryHTSkillBtn()
    {
        return skillController.ShowTryHTSkillBtn();
    }

    public void ShowSkillScreenEffect(int i)
    {
        // Indexes at or past the array length are ignored.
        if (i < skillEffetList.Length) skillEffetList[i].gameObject.SetActive(true);
    }

    public void CloseSkillScreenEffect()
    {
        for (int i = 0; i < skillEffetList.Length; i++)
        {
            skillEffetList[i].gameObject.SetActive(false);
        }
    }

    public void ShowSkillNameWord(int roleId)
    {
    }

    public bool BeCanClickSkill()
    {
        // Skills are refused while the warning or boss name is up, or after a win.
        if (warningObj.activeSelf || bossNameController.gameObject.activeSelf || beGameWin)
        {
            return false;
        }
        return true;
    }

    public void RefreshGameTopTask(int num)
    {
        // Stores the count so that Init can reset it, then forwards it if the task display is
        // assigned.
        hasTargetNum = num;
        if (topTaskController)
            topTaskController.Refresh(num);
    }

    public void RefreshEnemyWave(int num, bool beLastWave)
    {
        if (enemyWaveShow)
            enemyWaveShow.RefreshEnemyWave(num, beLastWave);
    }


    public void SetShowBossName()
    {
        // Deactivating first re-runs the name display's enable cycle even if it is already active.
        // Its callback notifies the game and hides the top task.
        bossNameController.gameObject.SetActive(false);
        bossNameController.gameObject.SetActive(true);
        bossNameController.SetShowBossName(() =>
        {
            TSingleton<Global>.Instance.gameIns.BossNameUICloseCallBack();
            Invoke("ShowBossBlood", 1);
            topTaskController.gameObject.SetActive(false);
        });
    }

    public void RefreshHeTiJiJia()
    {
        // Switches the skill bar to its HeTi skill when the controller is assigned.
        if(skillController)
            skillController.SetShowHeTiSkill(true);
    }
}
