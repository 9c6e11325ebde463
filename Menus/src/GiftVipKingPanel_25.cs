/*
 * Offer panel for pay item 501, gated on VipManager's IsDiamondVip flag. Init restarts the
 * entrance animation and has the GiftVipItem refresh its panel and model. The buy button purchases
 * only when the flag is false and closes with a success tip; otherwise it reports that item 501 is
 * already bought.
 */
using UnityEngine;
using UnityEngine.UI;


public class GiftVipKingPanel_25 : UPanelBase<GiftVipKingPanel_25>, UiCommonInf
{
	private const string panelName = "GiftVipKingPanel_25";

	public GiftVipItem kingVipShow;
	public UIAniControllerManager uiAniMgr;
	public GameObject btnBack;

	public static void Show()
	{
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		Instance.Init();
	}
	public void Init()
	{
		uiAniMgr.SetInit(false);
		uiAniMgr.SetStart();
		RefreshPanel();
		RefreshModel();
	}

	void RefreshPanel()
	{
		kingVipShow.RefreshPanel();
	}
	
	void RefreshModel()
	{
		kingVipShow.RefreshModel();
	}

	public void OnClickToBuyKingVIP()
	{
		USoundManager.Play("UI_按钮_购买");
		if (!VipManager.instance.IsDiamondVip)
		{
			USDKUtils.UPay.Buy(null, 501, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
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
		else
		{
			GameTipsPanel.Show(GameTipType.提示字, "已购买" + UDataSupport.Instance.GetItemName(501) + "！");	
		} 		
	}

	public void OnClickToGoBack()
	{
		// Ignores clicks while the back button is not active in the hierarchy.
		if (!btnBack.activeInHierarchy) return;
	    USoundManager.Play("UI_按钮_返回");
		HidePanelSelf(true);
	}
}
