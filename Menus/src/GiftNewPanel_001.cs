/*
 * Popup offering pay item 514 for purchase. Show opens it through UPanelManager, then Init
 * restarts its entrance animation and fills the cost display from the pay config. The buy button
 * starts a purchase through USDKUtils.UPay and closes the panel with a tip on success, while the
 * back button closes it directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftNewPanel_001 : UPanelBase<GiftNewPanel_001>, UiCommonInf
{
    private static string panelName = "GiftNewPanel_001";

    public ShowCost buyCost;
    public UIAniControllerManager uiAniMgr;
    public GameObject btnBack;
	
    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.Init();
    }

    private void Init()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart();
        RefreshPanel();
		
    }

    private void RefreshPanel()
    {
        var payItem = USDKUtils.UPay.GetPayConfigItem(514, 1, UDealPayReason.购买);
        buyCost.RefreshCost(payItem, PayReason.购买);
    }

    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        // On failure only the result message is logged, and the panel stays open.
        USDKUtils.UPay.Buy(null, 514, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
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
        // Clicks are ignored while the back button is not active in the hierarchy.
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf();
    }
}
