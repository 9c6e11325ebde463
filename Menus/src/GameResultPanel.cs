/*
 * Runs the end-of-level result screen. Show stores the outcome and calls Init, which runs three
 * steps in order: RefreshData records progress and parses the level's two star conditions,
 * RefreshPanel builds the condition rows, star count and buttons, and RefreshModel poses the three
 * team models. The game stays paused while the panel is enabled and resumes when it is disabled.
 * On a win, the treasure box drops in after 1.5 real seconds, and the back button stays hidden and
 * unclickable until the box is opened and its reward granted. On a loss, the back and upgrade
 * buttons show at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 结算界面
/// </summary>
public class GameResultPanel : UPanelBase<GameResultPanel>,UiCommonInf
{
    private const string panelName = "GameResultPanel";

    private bool isSuccess;

    //星星的控制器
    public ResultStarController starController;
    //宝箱控制器
    public ResultTreasureBoxController treasureBoxController;

    public GameObject backBtn;
    public Text backBtnText;

    public GameObject upgradeBtn;

    /// <summary>
    /// Slot 0 shows the level description, and slots 1 and 2 show the second-star and third-star
    /// conditions, so at least three entries are needed.
    /// </summary>
    public PassLevelCondition[] levelConditions;

    private UDataLevel uDataLevel;

    public GameObject failObj;//失败时显示的

    /// <summary>
    /// Parsed from the level's starConditions in RefreshData and read by RefreshPanel, so
    /// RefreshData must run first.
    /// </summary>
    private StarCondition secondStarCondition;
    private StarCondition thirdStarCondition;

    public UIModelHelp leaderUIModelHelp;
    public UIModelHelp leftUIModelHelp;
    public UIModelHelp rightUIModelHelp;
    /// <summary>
    /// Pausing here and resuming in _OnDisable ties the game's pause state to this panel's
    /// visibility.
    /// </summary>
    public override void _OnEnable()
    {
        Global.Instance.gameIns.PauseGame();
    }

    public override void _OnDisable()
    {
        Global.Instance.gameIns.ResumeGame();
    }

    /// <summary>
    /// Releases the three preview models created by RefreshModel.
    /// </summary>
    private void OnDestroy()
    {
        if (leaderUIModelHelp) leaderUIModelHelp.RemoveRole();
        if (leftUIModelHelp) leftUIModelHelp.RemoveRole();
        if (rightUIModelHelp) rightUIModelHelp.RemoveRole();
    }

    public static void Show(bool isSuccess)
    {
        Global.Instance.gameIns.ResetCurve();
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        // The outcome is stored before Init because every refresh step branches on it.
        Instance.isSuccess = isSuccess;
        Instance.Init();
    }

    private void Init()
    {
        RefreshData();
        RefreshPanel();
        RefreshModel();
        // Reset on each showing so the box can be claimed once per result screen.
        beGetTreasureBox = false;
    }

    private void RefreshData()
    {
        if (isSuccess)
        {
            USoundManager.Play("UI_成功_结算");
            // The highest finished level only moves when the challenged level is the one right
            // after it. For example, with 4 finished, beating level 5 sets it to 5, while
            // replaying level 3 leaves it at 4.
            if (LevelDataManager.instance.GetCurFinishedMaxLevelId() == LevelDataManager.instance.GetCurChallengedLevelId() - 1)
            {
                LevelDataManager.instance.SetCurFinishedMaxLevelId(LevelDataManager.instance.GetCurChallengedLevelId());
            }
            DayTaskManager.instance.SetTaskProgerss(TaskType.通过任意关卡, 1);
            DayTaskManager.instance.SetTaskProgerss(TaskType.击败小怪, Global.Instance.gameIns.GetSkillEnemyNum());
            DayTaskManager.instance.SetTaskProgerss(TaskType.击败BOSS, LevelDataManager.instance.GetLevelType(LevelDataManager.instance.GetCurChallengedLevelId()) == LevelType.BOSS ? 1 : 0);
            TeachManager.instance.SetSaveTeachByLevel();
            // On a win the back button stays locked until the box callback in
            // OnClickToGetTreasureBox sets canClick to true.
            canClick = false;
        }
        else {
            USoundManager.Play("UI_失败_结算");
            canClick = true;
        }
        // Must be set before RefreshPanel, because condition type 3 compares this kill count.
        GameResultInfo.instance.killedEnemyNum = Global.Instance.gameIns.GetSkillEnemyNum();

        uDataLevel = LevelDataManager.instance.GetLevelData(LevelDataManager.instance.GetCurChallengedLevelId());

        // Expects the format "type_value,type_value". For example, "1_60,2_3" means the second
        // star needs a time of at most 60 and the third needs at most 3 hits taken. Fewer than two
        // entries, or a part without '_', makes the indexing below throw.
        string[] strArray1 = uDataLevel.starConditions.Split(',');

        string[] secondStr = strArray1[0].Split('_');
        secondStarCondition = new StarCondition(int.Parse(secondStr[0]), float.Parse(secondStr[1]));

        string[] thirdStr = strArray1[1].Split('_');
        thirdStarCondition = new StarCondition(int.Parse(thirdStr[0]), float.Parse(thirdStr[1]));

        treasureBoxController.Init(uDataLevel, LevelDataManager.instance.GetCurChallengedLevelId());
    }

    public GameObject boxOpenParticle;

    private void RefreshPanel() {
        if (boxOpenParticle) {
            boxOpenParticle.SetActive(false);
        }
        // The flags that Init returns for the two star rows decide the star count below. They are
        // computed on a loss too, so the rows still show.
        bool first = levelConditions[1].Init(GetLevelConditionInfo(secondStarCondition.type, secondStarCondition.condition));
        bool secord = levelConditions[2].Init(GetLevelConditionInfo(thirdStarCondition.type, thirdStarCondition.condition));
        treasureBoxController.gameObject.SetActive(false);
        if (isSuccess){
            failObj.SetActive(false);
            levelConditions[0].Init(new LevelConditionInfo(uDataLevel.levelDes, true));
            // A win earns one base star plus one per condition met: both met gives 3, either gives
            // 2, neither gives 1. A loss shows 0 stars and saves nothing.
            if (first &&  secord)
            {
                starController.Init(3);
                LevelDataManager.instance.SetLevelStarNum(LevelDataManager.instance.GetCurChallengedLevelId(), 3);
            }
            else if (first ||  secord)
            {
                starController.Init(2);
                LevelDataManager.instance.SetLevelStarNum(LevelDataManager.instance.GetCurChallengedLevelId(), 2);
            }
            else {
                starController.Init(1);
                LevelDataManager.instance.SetLevelStarNum(LevelDataManager.instance.GetCurChallengedLevelId(), 1);
            }
            // Starts the staggered star reveal for the count just set by Init.
            starController.Refresh();
            backBtn.SetActive(false);
            if (upgradeBtn) upgradeBtn.SetActive(false);
        }
        else {
            levelConditions[0].Init(new LevelConditionInfo(uDataLevel.levelDes, false));
            starController.Init(0);
            failObj.SetActive(true);
            treasureBoxController.gameObject.SetActive(false);
            backBtn.SetActive(true);
            backBtnText.text = ULanguageManager.GetString("继续");

            if (upgradeBtn) upgradeBtn.SetActive(true);
        }

        ShowPushGift();
    }

    /// <summary>
    /// Maps a star condition type to its text and a met flag. Type 1 also requires a win and
    /// gameTime at or below the limit, types 2 to 4 only compare counters, and any other type
    /// returns null. For example, type 3 with condition 10 is met when 12 enemies were killed.
    /// </summary>
    private LevelConditionInfo GetLevelConditionInfo(int conditionType, float condition) {
        LevelConditionInfo info = null;
        switch (conditionType) {
            case 1:
                info = new LevelConditionInfo(string.Format(ULanguageManager.GetString("计时条件"), condition), 
                    (isSuccess&&GameResultInfo.instance.gameTime <= condition));
                break;
            case 2:
                info = new LevelConditionInfo(string.Format(ULanguageManager.GetString("被攻击次数"), condition),
                    (GameResultInfo.instance.beAttackedNum <= condition));

                break;
            case 3:
                info = new LevelConditionInfo(string.Format(ULanguageManager.GetString("攻击敌人数"), condition),
                    (GameResultInfo.instance.killedEnemyNum >= condition));
                break;
            case 4:
                info = new LevelConditionInfo(string.Format(ULanguageManager.GetString("剩余角色数"), condition),
                    (GameResultInfo.instance.saveRoleNum >= condition));
                break;
        }
        return info;
    }
    /// <summary>
    /// Each of the three models gets its team member's role and grade, with weapons hidden.
    /// </summary>
    private void RefreshModel() {
        leaderUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeaderId));
        leaderUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(RoleDataManager.instance.LeaderId), 
                                            RoleDataManager.instance.LeaderId);
        leaderUIModelHelp.SetShowRoleWeapon(false);

        leftUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeftMemberId));
        leftUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(RoleDataManager.instance.LeftMemberId),
                                            RoleDataManager.instance.LeftMemberId);
        leftUIModelHelp.SetShowRoleWeapon(false);

        rightUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.RightMemberId));
        rightUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(RoleDataManager.instance.RightMemberId),
                                            RoleDataManager.instance.RightMemberId);
        rightUIModelHelp.SetShowRoleWeapon(false);
        if (isSuccess)
        {
            RefreshUIAnim(RoleAnimType.UIWin);
            // Started by name, so it could also be stopped by that name.
            StartCoroutine("ShowBox");
        }
        else {
            RefreshUIAnim(RoleAnimType.UIFail);
        }
    }

    /// <summary>
    /// Uses a real-time wait so the box still appears while Time.timeScale is changed.
    /// </summary>
    private IEnumerator ShowBox() {
        yield return new WaitForSecondsRealtime(1.5f);
        treasureBoxController.gameObject.SetActive(true);
        treasureBoxController.Refresh();
        RefreshUIAnim(RoleAnimType.UIBoxAppear);
    }

    

    /// <summary>
    /// Plays the same UI animation on all three models.
    /// </summary>
    public void RefreshUIAnim(RoleAnimType type) {
        leaderUIModelHelp.RefreshUIAnim(type, false);
        leftUIModelHelp.RefreshUIAnim(type, false);
        rightUIModelHelp.RefreshUIAnim(type, false);
    }

    private bool beGetTreasureBox;//是否获得过宝箱

    /// <summary>
    /// Ignored once the box has been claimed or before its drop animation has finished (AniOver).
    /// Otherwise it plays the open animations and, when they end, grants the reward and unlocks the
    /// back button.
    /// </summary>
    public void OnClickToGetTreasureBox()
    {
        if (beGetTreasureBox || !treasureBoxController.AniOver) return;
        beGetTreasureBox = true;
        USoundManager.Play("UI_按钮_购买");

        RefreshUIAnim(RoleAnimType.UIBoxOpen);
        treasureBoxController.SetOpenBox(()=> {
           treasureBoxController.GetReward();
                // On the last level the back button leads home; otherwise it leads to the next
                // level.
                if (LevelDataManager.instance.GetCurChallengedLevelId() == LevelDataManager.instance.GetMaxLevelId())
                {
                    backBtnText.text = ULanguageManager.GetString("返回主页");
                }
                else
                {
                    backBtnText.text = ULanguageManager.GetString("下一关");
                }
                backBtn.SetActive(true);
                if (upgradeBtn) upgradeBtn.SetActive(true);
                canClick = true;
        });
    }

    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
    }

    public void OnClickToSimpleUpgradePanel()
    {
        USoundManager.Play("UI_按钮_购买");
        SimpleUpgradePanel.Show(RoleDataManager.instance.LeaderId, false);
    }

    private bool canClick;
    /// <summary>
    /// Hides this panel and starts loading. On a win this only works after the box reward has been
    /// claimed.
    /// </summary>
    public void OnClickToGoBack() {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_返回");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
        LoadingGamePanel.Show(false);
    }
    #region  右下角图标

    //展示结算界面推送的礼包
    private void ShowPushGift()
    {
        StartCoroutine(DelayShowPushGift());
    }

    /// <summary>
    /// The pushed gift offer appears one real second after the panel is built.
    /// </summary>
    private IEnumerator DelayShowPushGift()
    {
        yield return new WaitForSecondsRealtime(1f);
        ShowGiftsBox.instance.ShowPushGift(GiftPushPath.结算界面);
    }

    #endregion
}

/// <summary>
/// Holds one star condition: a type code (1 to 4) and the threshold it is checked against in
/// GetLevelConditionInfo.
/// </summary>
public class StarCondition
{
    public int type;//1时间,2被攻击次数,3杀死敌人,4剩余人数
    public float condition;
    public StarCondition(int type, float condition)
    {
        this.type = type;
        this.condition = condition;
    }
}
