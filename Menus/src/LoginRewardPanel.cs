/*
 * Shows and grants the daily login reward of a seven-day cycle. RefreshPanel reads the stored
 * claim date and count from LoginRewardManager. From them it works out the current cycle day and
 * whether today is claimed, and fills the slots through ShowRewardDay. A claim goes to GetReward,
 * which adds the items to the inventory and shows them in GetItemRemindPanel. It then writes the
 * new date and count back and calls RefreshPanel again. During the first cycle, a day with a
 * first-time item shows and grants that item instead of the ordinary one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginRewardPanel : UPanelBase<LoginRewardPanel>, UiCommonInf
{
    // 是否测试模式
    public bool beTest;
    // 领取按钮
    public GameObject getBtn;
    //已领取按钮按钮
    public GameObject getedBtn;

    public RectTransform getBtnTF;
    public RectTransform hasGetBtnTF;
    // vip领取按钮
    public GameObject vipGetRewardBtn;
    //下次领取出现的时间
    public GameObject nextGetRewardShow;
    //下次领取出现的时间第二天
    public GameObject nextGetRewardShow_Day2;

    // 奖励角色显示
    public UIModelHelp rewardRole;

    // 奖励物品
    public ObjRewardItem[] rewardItems;
    // 7天大礼物品
    public ObjRewardItem specialRewardItem;

    // 显示领取的第几天
    public Image totalLoginTimesImage;
    public string totalLoginTimesSpriteName;

    //显示第几天
    public Image totalDayImage;
    public string totalDayImageSpriteName;

    public UIAniControllerManager uiAniMgr;



    // 记录登陆信息
    private string[] loginInfos;
    // 现在时间
    private DateTime now;
    //  今天已领取
    private bool isGetTodayReward;
    // 上次领取时间
    private DateTime lastGetRewardTime;
    //  领取总天数
    private int totalGetRewardTimes;
    //  今日的商品
    private LoginRewardDayAttr loginRewardToday;

    // 当前第几天
    private int curDay;
    /// <summary>
    /// Set at the end of RefreshPanel; until then the back button ignores clicks.
    /// </summary>
    private bool canClick;

    void OnDestroy()
    {
        // Removes the role model that RefreshPanel may have loaded for day one.
        if (rewardRole) rewardRole.RemoveRole();
    }

    void Start()
    {
        RefreshPanel();

    }
    public override void _OnDisable()
    {
        ShowGiftsBox.instance.ShowPushGift(GiftPushPath.每日登陆界面关闭);
    }
    private void RefreshPanel()
    {
        loginInfos = LoginRewardManager.instance.GetLoginInfo(); now = DateTime.Now;
        // loginInfos[0] must parse as a date and loginInfos[1] as an integer, or Parse throws.
        lastGetRewardTime = DateTime.Parse(loginInfos[0]);
        totalGetRewardTimes = int.Parse(loginInfos[1]);
        isGetTodayReward = LoginRewardManager.instance.IsTodayGetLoginReward();
        // Maps the claim count to a day from 1 to 7, with a remainder of 0 becoming day 7. It
        // counts today's day if today is claimed and the next day otherwise. A count of 7 gives
        // day 7 when claimed today and day 1 when not; a count of 6 unclaimed gives day 7.
        curDay = isGetTodayReward ? totalGetRewardTimes % 7 == 0 ? 7 : totalGetRewardTimes % 7 : (totalGetRewardTimes + 1) % 7 == 0 ? 7 : (totalGetRewardTimes + 1) % 7;

        // A count below 7 means the first cycle. On its day one, the day-two hint replaces the
        // normal next-claim hint and the reward role model is shown.
        nextGetRewardShow.SetActive(!(curDay == 1 && totalGetRewardTimes / 7 <= 0));
        nextGetRewardShow_Day2.SetActive(curDay == 1 && totalGetRewardTimes / 7 <= 0);

        if (curDay == 1 && totalGetRewardTimes / 7 <= 0)
        {
            rewardRole.RefreshModel(ItemID.Role1, 1003);
            rewardRole.RefreshLook(0, 1003, false);
        }


        ShowRewardDay();

        if (isGetTodayReward)
        {
            getedBtn.SetActive(true);
            getBtn.SetActive(false);
        }
        else
        {
            getBtn.SetActive(true);
            getedBtn.SetActive(false);
        }
        ImageUtil.SetSprite(totalLoginTimesImage, totalLoginTimesSpriteName + curDay);
        ImageUtil.SetSprite(totalDayImage, totalDayImageSpriteName + curDay);
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart();
        USoundManager.Play("UI_升级_界面落下");
        canClick = true;
        vipGetRewardBtn.SetActive(ShowLoginVIP.instance.beShowLoginVIP);
        if (!ShowLoginVIP.instance.beShowLoginVIP)
        {
            // Without the VIP button, both claim buttons are centred horizontally and keep their y
            // and z.
            getBtnTF.localPosition = new Vector3(0, getBtnTF.localPosition.y, getBtnTF.localPosition.z);
            hasGetBtnTF.localPosition = new Vector3(0, hasGetBtnTF.localPosition.y, hasGetBtnTF.localPosition.z);

        }
    }

    private void ShowRewardDay()
    {
        // Day attributes are indexed from 0, so day 1 reads entry 0.
        loginRewardToday = LoginRewardManager.instance.GetRewardDaysAttr(curDay - 1);
        specialRewardItem.gameObject.SetActive(false);
        for (int i = 0; i < rewardItems.Length; i++)
        {
            // Every slot starts hidden, and slots beyond the day's item count stay hidden.
            rewardItems[i].gameObject.SetActive(false);

            if (i < loginRewardToday.rewardItemAttrs.Count)
            {
                int iconId = (int)loginRewardToday.rewardItemAttrs[i].itemId;
                // In the first cycle, an item with a first-time item fills the single special slot
                // instead of its own slot. If several do, the last one shown wins.
                if (totalGetRewardTimes / 7 <= 0 && loginRewardToday.rewardItemAttrs[i].firstItemId != ItemID.无)
                {
                    specialRewardItem.gameObject.SetActive(true);
                    specialRewardItem.Init(UDataSupportExternal.GetIcon((int)loginRewardToday.rewardItemAttrs[i].firstItemId), 0, UDataSupport.Instance.GetItemName((int)loginRewardToday.rewardItemAttrs[i].firstItemId));
                }
                else
                {
                    rewardItems[i].gameObject.SetActive(true);
                    rewardItems[i].Init(UDataSupportExternal.GetIcon(iconId), loginRewardToday.rewardItemAttrs[i].itemNum, "");
                }
            }
        }
    }

    // 点击普通领取
    public void OnClickToGetLoginRewardItem()
    {
        USoundManager.Play("UI_按钮_购买");
        if (!isGetTodayReward)
        {
            GetReward(false);
        }
        else
        {
            GameTipsPanel.Show(GameTipType.提示字, "已领取");
        }
    }
    // 点击领取VIP
    public void OnClickToGetVipLoginRewardItem()
    {
        USoundManager.Play("UI_按钮_购买");
        if (VipManager.instance.IsVip)
        {
            // A VIP who hasn't claimed today gets double rewards; a non-VIP is sent to the VIP
            // gift panel instead.
            if (!isGetTodayReward)
            {
                GetReward(true);
            }
            else
            {
                GameTipsPanel.Show(GameTipType.提示字, "已领取");
            }
        }
        else
        {
            GiftVipPanel.Show(VipType.双VIP);
        }
    }

    private void GetReward(bool beDouble)
    {
        List<S_DataItem> dataItems = new List<S_DataItem>();
        // Collects the VIP note and any conversion notes; the same text goes into both reward
        // popups.
        string message = beDouble ? "由于您是VIP，获得奖励翻倍！" : "";
        S_DataItem getSpecialDataItem = null;
        S_DataItem dataItem;
        int count;
        for (int i = 0; i < loginRewardToday.rewardItemAttrs.Count; i++)
        {
            ItemID id = loginRewardToday.rewardItemAttrs[i].itemId;
            int itemId = (int)id;
            if ((int)loginRewardToday.rewardItemAttrs[i].firstItemId != 0 && (totalGetRewardTimes / 7 <= 0))
            {
                // 首次
                int firstItemId = (int)loginRewardToday.rewardItemAttrs[i].firstItemId;
                // A first-time item the player already owns is replaced by 50 of item 202, or 100
                // when doubled, and this is noted in the message.
                if (UDataSupport.Instance.GetItemCount(firstItemId) > 0)
                {
                    message += string.Format("您已拥有{0}，自动转换为{1}懒羊羊徽章！", UDataSupport.Instance.GetItemName(firstItemId), (beDouble ? 50 * 2 : 50));
                    UDataSupport.Instance.AddItemCount(202, (beDouble ? 50 * 2 : 50));
                    dataItem = new S_DataItem(ItemID.懒洋洋徽章, (beDouble ? 50 * 2 : 50));
                    dataItems.Add(dataItem);
                }
                else
                {
                    UDataSupport.Instance.AddItemCount(firstItemId, 1);
                    // Only the last first-time item granted is kept for the special popup.
                    getSpecialDataItem = new S_DataItem(loginRewardToday.rewardItemAttrs[i].firstItemId, 1);
                }
            }
            else
            {
                // Ordinary items are doubled for a VIP claim: an itemNum of 30 grants 60.
                count = loginRewardToday.rewardItemAttrs[i].itemNum * (beDouble ? 2 : 1);
                UDataSupport.Instance.AddItemCount(itemId, count);
                dataItem = new S_DataItem(id, count);
                dataItems.Add(dataItem);
            }
        }

        if (getSpecialDataItem != null)
        {
            // 超炫皮肤
            List<S_DataItem> dataItems1 = new List<S_DataItem>();
            dataItems1.Add(getSpecialDataItem);
            // The special item gets its own popup first. Closing it opens the popup for the rest,
            // and closing that hides this panel.
            GetItemRemindPanel.Show(dataItems1, true, message, () =>
            {
                GetItemRemindPanel.Show(dataItems, false, message, () =>
                {
                    HidePanelSelf(true);
                });
            });
        }
        else
        {
            GetItemRemindPanel.Show(dataItems, false, message, () =>
            {
                HidePanelSelf(true);
            });
        }

        // The info is written as date, then '_', then count. RefreshPanel reads it back through
        // LoginRewardManager and recomputes isGetTodayReward and curDay.
        totalGetRewardTimes++;
        if (!beTest) lastGetRewardTime = now;
        LoginRewardManager.instance.LoginInfo = lastGetRewardTime + "_" + totalGetRewardTimes;
        isGetTodayReward = true;
        RefreshPanel();
    }

    public void OnClickToGoBack()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(true);
    }

    public void OnClickToShowDetials()
    {
        USoundManager.Play("UI_按钮_返回");
        // The tips panel gets the claim count to decide whether to show first-cycle items.
        LoginTipsPanel.Show(totalGetRewardTimes);
    }
}
