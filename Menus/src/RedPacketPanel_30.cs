/*
 * Panel with two modes. Free mode shows the current online-time reward, a countdown and a claim
 * button; buy mode offers pay item 515 with its reward list. Show sets the mode before Init, and
 * Refresh rebuilds the view for the current mode. While enabled, the panel listens for online-time
 * events to update the countdown in free mode. Claiming, or trying to close from free mode, can
 * switch the panel to buy mode instead of closing it, as ShowRedBacket decides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketPanel_30 : UPanelBase<RedPacketPanel_30>, UiCommonInf
{
    private static string panelName = "RedPacketPanel_30";

    public GameObject title1;
    public GameObject title2;

    public GameObject btnBack;

    public GameObject btnRewardFree;
    public Text freeText;
    public GameObject buyBtn;
    public ShowCost buyCost;

    public Text tipDetialText;

    public Vector3 teachBtnPos;

    public List<ObjRewardItem> rewardItemList;

    private bool beNeedBuy;

    /// <summary>
    /// The listener is added on enable and removed on disable, so updates arrive only while the
    /// panel is active.
    /// </summary>
    void OnEnable()
    {
        UGameEventDispatcher.addListener("OnLineTimeChangeEvent", OnLineTimeChange);
    }

    void OnDisable()
    {
        UGameEventDispatcher.removeListener("OnLineTimeChangeEvent", OnLineTimeChange);
    }

    public static void Show(bool beNeedBuy = false)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.beNeedBuy = beNeedBuy;
        Instance.Init();
    }

    private void Init()
    {
        Refresh();
    }

    private void Refresh()
    {
        btnRewardFree.SetActive(!beNeedBuy);
        buyBtn.SetActive(beNeedBuy);

        if (beNeedBuy)
        {
            title1.SetActive(false);
            title2.SetActive(true);

            var payItem = USDKUtils.UPay.GetPayConfigItem(515, 1, UDealPayReason.购买);
            buyCost.RefreshCost(payItem, PayReason.购买);

            tipDetialText.text = "仅需" + payItem.priceInRMB + "元，全部拥有";

            ShowReward(RedPacketManager.instance.GetBuyRedPacketGiftReward());
        }
        else
        {
            title1.SetActive(true);
            title2.SetActive(false);

            ShowReward(RedPacketManager.instance.GetLimitTimeRedPacketReward(RedPacketManager.instance.GetCurOnLineIndex()));
            RefreshTime(RedPacketManager.instance.GetLastLimitTime());
            freeText.text = RedPacketManager.instance.CanGetReward() ? "领 取" : "确 定";
        }
    }

    private void ShowReward(List<S_DataItem> items)
    {
        // Slots beyond items.Count are hidden, and items beyond the slot count are not shown; for
        // example, 3 items with 5 slots fill slots 0 to 2.
        for (int i = 0; i < rewardItemList.Count; i++)
        {
            if (i < items.Count)
            {
                rewardItemList[i].gameObject.SetActive(true);
                rewardItemList[i].Init(UDataSupportExternal.GetIcon((int)items[i].itemEnum), items[i].itemNum, "");

            }
            else
            {
                rewardItemList[i].gameObject.SetActive(false);
            }
        }
    }

    private void RefreshTime(int seconds)
    {
        if (seconds > 0)
        {
            if (!tipDetialText.gameObject.activeSelf) tipDetialText.gameObject.SetActive(true);

            // Formats as two-digit mm:ss; for example, 125 seconds gives min 2 and sec 5, shown as
            // 02:05.
            int min = seconds / 60;
            int sec = seconds % 60;
            string timeString = string.Format("{0}{1}:{2}{3}", min < 10 ? "0" : "", min, sec < 10 ? "0" : "", sec.ToString());
            tipDetialText.text = "距离下次奖励 " + timeString;

            // The free button reads as confirm while counting down and as claim once the time
            // reaches zero; the equality check skips reassigning the same text.
            if (!freeText.text.Equals("确 定")) freeText.text = "确 定";
        }
        else
        {
            // At zero, the tip explains why nothing can be claimed when the daily limit is
            // reached, or when checkLinkInter and BeFirstOnLine are both false; otherwise the tip
            // is hidden.
            if (RedPacketManager.instance.beHasGetRewardMaxTime)
            {
                tipDetialText.gameObject.SetActive(true);
                tipDetialText.text = "在线奖励已领完，明天可重新领取";
            }
            else if ((!RedPacketManager.instance.checkLinkInter) && (!RedPacketManager.instance.BeFirstOnLine))
            {
                tipDetialText.gameObject.SetActive(true);
                tipDetialText.text = "重新启动游戏，可正常领取奖励";
            }
            else
            {
                tipDetialText.gameObject.SetActive(false);
            }
            if (!freeText.text.Equals("领 取")) freeText.text = "领 取";
        }
    }

    public void OnLineTimeChange(object sender, UGameEvent evt)
    {
        // Countdown updates are ignored in buy mode.
        if (beNeedBuy) return;
        OnLineTimeChangeEvent onLineTimeChangeEvent = evt as OnLineTimeChangeEvent;
        RefreshTime(onLineTimeChangeEvent.seconds);
    }

    public void OnClickToFreeReward()
    {
        USoundManager.Play("UI_按钮_点击");
        if (RedPacketManager.instance.CanGetReward())
        {
            // BeFirstOnLine is read before GetFreeReward, so the buy-mode check gets the value
            // from before the claim.
            bool isFirstOnline = RedPacketManager.instance.BeFirstOnLine;
            RedPacketManager.instance.GetFreeReward();

            if (ShowRedBacket.instance.CheckShowRedBacket(isFirstOnline))
            {
                beNeedBuy = true;
            }

            Refresh();
        }
        else
        {
            // With nothing to claim, a panel in free mode may switch to buy mode instead of
            // closing.
            if (!beNeedBuy)
            {
                if (ShowRedBacket.instance.CheckShowRedBacket(false))
                {
                    beNeedBuy = true;
                    Refresh();
                    return;
                }
            }

            HidePanelSelf(true);
        }
    }

    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
        // On failure the panel stays open.
        PayManager.instance.Buy(null, 515, 1, false, false, (bool result) =>
        {
            if (result)
            {
                HidePanelSelf(true);
            }
        });
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        if (!beNeedBuy)
        {
            if (ShowRedBacket.instance.CheckShowRedBacket(false))
            {
                beNeedBuy = true;
                Refresh();
                return;
            }
        }

        HidePanelSelf(true);
    }
}
