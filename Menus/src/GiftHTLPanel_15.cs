/*
 * Sells item 1006. Show opens the panel through UPanelManager and stores an optional callback.
 * Init then fills in the price, the tip text and a role model. Buying goes through UPay: on
 * success the panel hides, the callback receives true once and a success tip appears, while a
 * failure is only logged. Going back hides the panel and reports false.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GiftHTLPanel_15 : UPanelBase<GiftHTLPanel_15>, UiCommonInf
{
    static string panelName = "GiftHTLPanel_15";

    public UIAniControllerManager uiAniMgr;

    public UIModelHelp roleModel;
    public ShowCost buyCost;
    public Text giftTips;

    public GameObject btnBack;

    private Action<bool> callBack;

    public static void Show(Action<bool> callBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.callBack = callBack;
        Instance.Init();
    }


    void OnDestroy()
    {
        if(roleModel) roleModel.RemoveRole();
    }

    public void Init()
    {
        RefreshPanel();
        RefreshModel();
    }

    private void RefreshPanel()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart(null);

        UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(1006, 1, UDealPayReason.购买,false);
        buyCost.RefreshCost(payItem, PayReason.购买);
        // Produces the item name followed by the price, for example "name,仅需6元" when priceInRMB is
        // 6.
        giftTips.text = string.Format("{0},仅需{1}元",UDataSupport.Instance.GetItemName(1006), payItem.priceInRMB);
    }

    private void RefreshModel()
    {
        roleModel.RefreshModel(ItemID.Role1, 1006);
        roleModel.RefreshLook(0, 1006);
    }

    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UPay.Buy(null, 1006, 1, USDKUtils.UCommon.TopChargePageId, true, (result, count, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                HidePanelSelf(true);
                if (callBack != null)
                {
                    callBack(true);
                    // The callback is cleared after it runs, so each Show delivers at most one
                    // result.
                    callBack = null;
                }
                GameTipsPanel.Show(GameTipType.提示字, "购买成功");
            }
            else
            {
                HowinLog.Error(result.message);
            }
        });       
    }

    public void OnClickToGoBack()
    {
        // Clicks are ignored while the back button itself is inactive.
        if(!btnBack.activeSelf) return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
        if (callBack != null)
        {
            callBack(false);
            callBack = null;
        }
    }
}
