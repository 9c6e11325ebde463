/*
 * Sells new-player gift 513 without any callback. Show opens the panel, resets its animations and
 * shows the price. A successful purchase hides the panel and shows a success tip, a failure is
 * logged, and going back just hides the panel when the back button is active.
 */
using UnityEngine;

/// <summary>
/// 新手礼包弹出入场出面板
/// </summary>
public class GiftNewPanel_01 : UPanelBase<GiftNewPanel_01>, UiCommonInf
{
    static string panelName = "GiftNewPanel_01";

    public ShowCost buyCost;

    public UIAniControllerManager uiAniMgr;

    public GameObject btnBack;

    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.Init();
    }

    void Init()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart(null);
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        // The price comes from UPay's config for item 513 with a count of 1.
        UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(513, 1, UDealPayReason.购买, false);
        buyCost.RefreshCost(payItem, PayReason.购买);
    }
    
    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UPay.Buy(null, 513, 1, USDKUtils.UCommon.TopChargePageId, true, (result, count, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                HidePanelSelf(true);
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
        // Ignored while the back button or any of its parents is inactive.
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
    }
}
