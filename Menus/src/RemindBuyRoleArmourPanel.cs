/*
 * Purchase prompt for an item whose price is a fragment count. RefreshPanel builds payItem for one
 * of three cases: enough fragments, missing fragments paid one-for-one with item 1, or too little
 * item 1 as well, which sets up a real-money purchase of item 1. OnClickToBuy sends payItem
 * through USDKUtils.UPay. After a real-money purchase it refreshes and chains the fragment or
 * item-1 purchase if that has become affordable. Back runs the optional cancel callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RemindBuyRoleArmourPanel : UPanelBase<RemindBuyRoleArmourPanel>, UiCommonInf
{
    private const string panelName = "RemindBuyRoleArmourPanel";

    public Text buyTips;

    public GameObject needBedageObj;
    public Text needBedageNumText;
    public Image needBedageImage;

    public GameObject needBedageObjByDiamond;
    public Text left;
    public Image bedgeImage;
    public Text right;

    public Text desInlackBedge;
    public Text buyBtnText;

    /// <summary>
    /// True when payItem buys the item itself rather than topping up item 1; Init resets it, and
    /// RefreshPanel only ever sets it to true.
    /// </summary>
    private bool beDiamondEnough = false;
    private Action canelBack;
    private int itemId;

    private UPayItem payItem = new UPayItem();

    public static void Show(int itemId, System.Action canelBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.itemId = itemId;
        Instance.canelBack = canelBack;
        Instance.Init();
    }

    private void Init()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1500);
        beDiamondEnough = false;
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        buyTips.text = string.Format("未拥有{0}", UDataSupport.Instance.GetItemName(itemId));
        payItem = null;

        var pItem = USDKUtils.UPay.GetPayConfigItem(itemId, 1, UDealPayReason.购买);
        // Only the first entry of priceInFragments is read, and its Count is the full fragment
        // price.
        int allNeedMoney = pItem.priceInFragments[0].Count;

        buyBtnText.text = "购买";

        if (UDataSupport.Instance.GetItemCount(pItem.priceInFragments[0].itemId) >= pItem.priceInFragments[0].Count)
        {
            needBedageObj.SetActive(true);
            needBedageObjByDiamond.SetActive(false);
            needBedageNumText.text = pItem.priceInFragments[0].Count.ToString();
            ImageUtil.SetSprite(needBedageImage, UDataManager.GetValueById<UDataItem>(pItem.priceInFragments[0].itemId).icon);

            desInlackBedge.text = string.Format("是否花费{0}个{1}购买{2}", pItem.priceInFragments[0].Count,
                 UDataSupport.Instance.GetItemName(pItem.priceInFragments[0].itemId), UDataSupport.Instance.GetItemName(itemId));
            payItem = new UPayItem();
            payItem.isBuy = 1;
            payItem.id = itemId;
            payItem.count = 1;
            payItem.priceInFragments = pItem.priceInFragments;
            // giveReward joins isBuy, the item id and count 1 with $; for example, itemId 1003
            // gives 1$1003$1$$.
            payItem.giveReward = payItem.isBuy + "$" + itemId + "$" + 1 + "$$";
            beDiamondEnough = true;
        }
        else
        {
            needBedageObj.SetActive(false);
            needBedageObjByDiamond.SetActive(true);

            // Missing fragments cost the same number of item 1; for example, a price of 50 with 30
            // owned gives needMoney and diamondNum of 20.
            int needMoney = allNeedMoney -
                            UDataSupport.Instance.GetItemCount(pItem.priceInFragments[0].itemId);
            int diamondNum = needMoney;
            left.text = needMoney.ToString();
            ImageUtil.SetSprite(bedgeImage, UDataManager.GetValueById<UDataItem>(pItem.priceInFragments[0].itemId).icon);
            right.text = diamondNum.ToString();

            if (UDataSupport.Instance.GetItemCount(1) >= diamondNum)
            {
                payItem = new UPayItem();
                payItem.isBuy = 1;
                payItem.id = itemId;
                payItem.count = 1;
                payItem.priceInDiamond = diamondNum;
                payItem.giveReward = payItem.isBuy + "$" + itemId + "$" + 1 + "$$";
                desInlackBedge.text = string.Format("徽章不足，是否花费{0}钻石购买{1}徽章？", diamondNum,
                    needMoney);
                beDiamondEnough = true;
            }
            else
            {
                int diffNum = diamondNum - UDataSupport.Instance.GetItemCount(1);
                // The top-up covers the shortfall with a floor of 300: owning 5 of 20 gives
                // diffNum 15 and a 300 purchase, while a shortfall of 40 buys 40.
                payItem = USDKUtils.UPay.GetPayConfigItem(1, diffNum <= 20 ? 300 : diffNum, UDealPayReason.购买);
                // The id is set to 1 on the returned config item before OnClickToBuy uses it.
                payItem.id = 1;
                desInlackBedge.text = string.Format(ULanguageManager.GetString("徽章不足钻石不足"),
                    payItem.priceInRMB, payItem.count);
                buyBtnText.text = payItem.priceInRMB + "元购买";
            }
        }
    }

    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UPay.Buy(payItem, payItem.id, payItem.count, USDKUtils.UCommon.TopChargePageId, false, (result, num, type) => {
            if (result.code == UPayResultCode.Success)
            {
                if (!beDiamondEnough)
                {
                    // After a successful top-up, RefreshPanel reads the balances again. If item 1
                    // now covers the fragments, the new payItem is bought right away; otherwise
                    // the panel stays open with the updated offer.
                    RefreshPanel();
                    if (beDiamondEnough)
                    {
                        USDKUtils.UPay.Buy(payItem, payItem.id, payItem.count, USDKUtils.UCommon.TopChargePageId, false, (_result, _num, _type) => {
                            if (_result.code == UPayResultCode.Success)
                            {
                                HidePanelSelf(true);
                                GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                            }
                        }, false);

                    }
                }
                else
                {
                    HidePanelSelf(true);
                    GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                }
            }
            else
            {
                HowinLog.Error(result.message);
            }
        }, false);          
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        // The cancel callback runs at most once, and before the panel hides.
        if (canelBack != null)
        {
            canelBack();
            canelBack = null;
        }

        HidePanelSelf(true);
    }
}
