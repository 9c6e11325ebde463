/*
 * Offer panel for pay item 1008 that shows a role model, a tip with the item's name and price, and
 * its cost. Show runs Init and only then stores the optional callback, so Init must not rely on
 * it. The callback gets true on a successful purchase or false on back, then is cleared so it
 * fires once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftXhhPanel_10 : UPanelBase<GiftXhhPanel_10>, UiCommonInf
{
	private static string panelName = "GiftXhhPanel_10";
	
	public UIModelHelp roleModel;
	public ShowCost buyCost;
	public Text giftTips;
	public UIAniControllerManager uiAniManager;
	public GameObject btnBack;

	private Action<bool> callBack;
	
	public static void Show(System.Action<bool> callBack = null)
	{
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		Instance.Init();
		Instance.callBack = callBack;
	}	
	
	void OnDestroy()
	{
		// The role model is removed when the panel is destroyed.
		if (roleModel) roleModel.RemoveRole();
	}
		
	public void Init()
	{
		uiAniManager.SetInit(false);
		uiAniManager.SetStart();
		RefreshPanel();
		RefreshModel();
	}
	void RefreshPanel()
	{
		var payItem = USDKUtils.UPay.GetPayConfigItem(1008, 1, UDealPayReason.购买);
		giftTips.text = string.Format("{0},仅需{1}元", UDataSupport.Instance.GetItemName(1008), payItem.priceInRMB);
		buyCost.RefreshCost(payItem, PayReason.购买);
		
	}
	void RefreshModel()
	{
		// Both the model and the look use 1008, and the look's first argument is 0.
		roleModel.RefreshModel(ItemID.Role1, 1008);
		roleModel.RefreshLook(0, 1008);
	}
	public void OnClickToBuyGift()
	{
		USoundManager.Play("UI_按钮_购买");
		USDKUtils.UPay.Buy(null, 1008, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
			if (result.code == UPayResultCode.Success)
			{
				HidePanelSelf(true);
			    if (callBack != null) {
				    callBack(true);
				    callBack = null;
			    }
				GameTipsPanel.Show(GameTipType.提示字, "购买成功");
			}
			else
			{
				// Failure only logs the message; the panel stays open.
				HowinLog.Error(result.message);
			}
		});
	}
	public void OnClickToGoBack()
	{
		if (!btnBack.activeInHierarchy) return;
		USoundManager.Play("UI_按钮_返回");
		HidePanelSelf();
		if (callBack != null) {
			callBack(false);
			callBack = null;
		}
	}
}
