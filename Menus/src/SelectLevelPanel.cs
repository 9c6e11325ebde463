/*
 * Runs the level-selection map screen. Show opens the panel and runs Init, which refreshes the
 * map, star rewards, red-packet controller, gift buttons, daily-task tip and currency, then locks
 * clicks for one second. Show also clears every role model in the model scene. While enabled, drag
 * events roll the UI up or down, map rotation updates the star reward info, and item events redraw
 * currency. Once clicks unlock, Update runs a one-time check that starts teaching, offers a member
 * prompt for a missing chapter armour, or shows a push gift. Most buttons do nothing until clicks
 * are unlocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择界面
/// </summary>
public class SelectLevelPanel : UPanelBase<SelectLevelPanel>, UiCommonInf
{
    const string panelName = "SelectLevelPanel";

    /// <summary>
    /// 显示金币的文本
    /// </summary>
    public Text coinNum;
    /// <summary>
    /// 显示钻石的文本
    /// </summary>
    public Text diamondNum;
    /// <summary>
    /// 显示体力的文本
    /// </summary>
    public Text strengthNum;
    /// <summary>
    /// 滑动区域的控制类
    /// </summary>
    public UIDragController dragArea;
    /// <summary>
    /// 当前总星级
    /// </summary>
    public LevelStarRewardInfo starRewardInfo;
    /// <summary>
    /// //红包关
    /// </summary>
    public RedPacketController redPacketControl;

    /// <summary>
    /// RefreshGiftBtn keeps at most one of the two gift buttons active.
    /// </summary>
    public GameObject giftXYYTeamBtn;

    public GameObject giftHTLTeanBtn;

    /// <summary>
    /// Shown while DayTaskManager reports a daily-task reward that can be collected.
    /// </summary>
    public GameObject dayTaskGetTip;
    /// <summary>
    /// 地图是否让人点击
    /// </summary>
    [NonSerialized]
    public bool beCanClick = false;

    /// <summary>
    /// Latch that makes ShowExtraGift act once per Show; Show resets it after Init.
    /// </summary>
    bool showExtraGift = false;                     //是否显示额外的礼包

    public float angle = 0f;                        //地图旋转角度

    public override void _OnEnable()
    {
        UIModelSceneManager.instance.ShowLevelModel();
        // Drag-up and drag-down events drive the ModUIController roll; _OnDisable removes these
        // listeners.
        dragArea.modUIUp.AddListener(ModUIController.instance.ModUIRollUp);
        dragArea.modUIDown.AddListener(ModUIController.instance.ModUIRollDown);

        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);

        // Map rotation reports its angle to RefreshStartLevel.
        ModUIController.instance.SetRotate(RefreshStartLevel);
    }

    public override void _OnDisable()
    {
        // The drag listeners are removed, and the role model restored, only while the scene
        // manager exists and is active. Event listeners are removed in every case.
        if (UIModelSceneManager.instance != null && UIModelSceneManager.instance.gameObject.activeSelf)
        {
            UIModelSceneManager.instance.ShowRoleModel();
            dragArea.modUIUp.RemoveListener(ModUIController.instance.ModUIRollUp);
            dragArea.modUIDown.RemoveListener(ModUIController.instance.ModUIRollDown);
        }

        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshCurrency();
        // Item changes can affect gift availability, so the gift buttons are re-evaluated along
        // with currency.
        RefreshGiftBtn();
    }

    public void ItemUpgrade(object sender, UGameEvent evt)
    {
        RefreshCurrency();
    }

    /// <summary>
    /// 刷新当前货币
    /// </summary>
    private void RefreshCurrency()
    {
        coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
        // Zero strength shows a countdown from DaoJiShi instead of the number.
        if (StrengthManager.instance.StrengthNum != 0)
        {
            strengthNum.text = StrengthManager.instance.StrengthNum.ToString();
        }
        else
        {
            StartCoroutine(DaoJiShi());
        }
    }

    IEnumerator DaoJiShi()
    {
        // Remaining time is read once and then counted down locally, e.g. 125 seconds displays as
        // 02:05.
        int totalTime = (int)StrengthManager.instance.remainTime.TotalSeconds;
        while (StrengthManager.instance.StrengthNum < 1)
        {
            int m = totalTime / 60;
            int s = totalTime % 60;
            strengthNum.text = string.Format("{0:00}:{1:00}", m, s);
            yield return new WaitForSeconds(1);
            // Clamped at zero so the display never goes negative while waiting for strength to
            // arrive.
            totalTime = Mathf.Max(0, totalTime - 1);
        }
        // Once strength is at least 1, the loop ends and RefreshCurrency shows the number again.
        RefreshCurrency();
    }

    /// <summary>
    /// 显示当前界面
    /// </summary>
    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<SelectLevelPanel>.Instance.Init();
        // Reset after Init so the extra-gift check runs again for this opening.
        UPanelBase<SelectLevelPanel>.Instance.showExtraGift = false;
        // Every role model is removed so none shows over the level map.
        UIModelSceneManager.instance.roleUIModelHelp.RemoveRole();
        UIModelSceneManager.instance.leftUIModelHelp.RemoveRole();
        UIModelSceneManager.instance.rightUIModelHelp.RemoveRole();
        UIModelSceneManager.instance.upgradeUIModelHelpLeft.RemoveRole();
        UIModelSceneManager.instance.upgradeUIModelHelpRight.RemoveRole();
    }

    /// <summary>
    /// Polls every frame, but ShowExtraGift returns at once except for its single pass after clicks
    /// unlock.
    /// </summary>
    private void Update()
    {
        //此处控制显示提示成员的界面
        ShowExtraGift();
    }

    /// <summary>
    /// 控制额外礼包显示
    /// </summary>
    private void ShowExtraGift()
    {
        // Nothing happens until clicks are unlocked, and only once per latch.
        if (showExtraGift || !beCanClick) return;
        showExtraGift = true;
        //首先查看是否有教学,如果没有教学就走额外的流程
        if (!redPacketControl.SetStartTeach())
        {
            int curLevelId = LevelDataManager.instance.GetCurFinishedMaxLevelId();
            int chapterArmourId = EquipManager.instance.GetArmourInChapter(curLevelId);

            //如果领主不拥有该战甲,弹出成员提示界面
            if (chapterArmourId > 0 && UDataSupport.Instance.GetItemCount(chapterArmourId) <= 0)
            { 
                int needRoleId = EquipManager.instance.GetRoleByArmourId(chapterArmourId);
                LevelAppointPanel.Show(curLevelId, needRoleId);
            }
            else
            {
                ShowPushGift();
            }
        }
    }

    private void Init()
    {
        RefreshPanel();
        RefreshCurrency();
        // Clicks stay blocked for the first second after opening.
        StartCoroutine(DelayCanClick());
    }

    IEnumerator DelayCanClick()
    {
        beCanClick = false;
        // Scaled-time wait, so the unlock follows Time.timeScale.
        yield return new WaitForSeconds(1);
        beCanClick = true;
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RefreshPanel()
    {
        UIModelSceneManager.instance.RefreshLevel();
        UIModelSceneManager.instance.RefreshCurFinishLevelAngle();
        // Starts the star info at grade 0; RefreshStartLevel then updates it from the map angle.
        starRewardInfo.Refresh(0, true);
        redPacketControl.Init();
        RefreshGiftBtn();
        dayTaskGetTip.SetActive(DayTaskManager.instance.CheckCanGetDayTaskReward());
    }

    private void RefreshGiftBtn() 
    {

        // The first gift takes priority; the second button shows only when the first cannot be
        // bought.
        if (GiftXyyTeamHTPanel_30.CheckCanBuy())
        {
            giftXYYTeamBtn.SetActive(true);
            giftHTLTeanBtn.SetActive(false);
        }
        else if (GiftHtlThreePanel_25.CheckCanBuy())
        {
            giftXYYTeamBtn.SetActive(false);
            giftHTLTeanBtn.SetActive(true);
        }
        else
        {
            giftXYYTeamBtn.SetActive(false);
            giftHTLTeanBtn.SetActive(false);
        }
    }

    private void RefreshStartLevel(float _angle)
    {
        angle = _angle;
        // Keeps the angle and shows the star grade LevelDataManager derives from it.
        starRewardInfo.Refresh(LevelDataManager.instance.GetCollectStarsGrade(angle), false);
    }


    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClickToGoBack()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_返回");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);

        // Returns to team selection once any level is finished or all levels are unlocked;
        // otherwise goes back to role selection.
        if (LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0 || LevelDataManager.instance.unlockAllLevel)
        {
            SelectTeamPanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.levelToTeam, false);
        }
        else
        {
            SelectRolePanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.none, false, false);
        }
    }

    public void OnClose()
    {
        // Hides the panel without the sound or click lock used by the buttons.
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
    }

    /// <summary>
    /// 跳转到商店界面
    /// </summary>
    public void OnClickToShopPanel(int itemId)
    {
        if (!beCanClick) return;
        ShopPanel.Show(itemId);
    }

    public void OnClickToStrengthPanel()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        if (StrengthManager.instance.IsMaxStrength())
        {
            GameTipsPanel.Show(GameTipType.提示字, "体力是满的哦!");
        }
        else
        {
            LackStrengthPanel.Show();
        }
    }

    public void OnClickToLeaderPanel()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf();
        SelectRolePanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.none, false, false);
    }

    public void OnClickToMemberPanel()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf();
        SelectTeamPanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.levelToTeam, true);
    }

    public void OnClickToStartGame()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        int curLevelId = LevelDataManager.instance.GetCurFinishedMaxLevelId();
        //如果是最后一关
        if (curLevelId == LevelDataManager.instance.GetMaxLevelId())
        {
            UIModelSceneManager.instance.levelItems[curLevelId-1].OnClickToChooseLevel();
        }
        else //非最后一关
        {
            UIModelSceneManager.instance.levelItems[curLevelId].OnClickToChooseLevel();
        }
    }

    public void OnClickToPackagePanel()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        BackPackPanel.Show();
    }

    public void OnClickToDayTask()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        DayTaskPanel.Show();
    }

    public void OnClickToBuyGift()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        
        // Opens whichever gift panel the buttons advertise, with the same priority; if neither can
        // be bought, nothing opens.
        if (GiftXyyTeamHTPanel_30.CheckCanBuy())
        {
            GiftXyyTeamHTPanel_30.Show();
        }
        else if (GiftHtlThreePanel_25.CheckCanBuy())
        {
            GiftHtlThreePanel_25.Show();
        }
    }


    /// <summary>
    /// 控制显示推送礼包界面
    /// </summary>
    void ShowPushGift()
    {
        // Shows the push gift tagged for the map screen.
        ShowGiftsBox.instance.ShowPushGift(GiftPushPath.地图界面);
    }

    IEnumerator DelayShowPushGift()
    {
        // Real-time wait, so it is not affected by Time.timeScale.
        yield return new WaitForSecondsRealtime(1);
        ShowGiftsBox.instance.ShowPushGift(GiftPushPath.地图界面);
    }
}
