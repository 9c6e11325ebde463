/*
 * Offer panel for pay item 500, gated on VipManager's IsGoldVip flag. Show stores an optional
 * callback and runs Init, which restarts the entrance animation and has the GiftVipItem refresh
 * its view and model. A purchase is attempted only when IsGoldVip is false; otherwise a tip says
 * item 500 is already bought.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GiftVipGoldPanel_8 : UPanelBase<GiftVipGoldPanel_8>, UiCommonInf
{
	private const string panelName = "GiftVipGoldPanel_8";

	public GiftVipItem goldVipShow;
	public UIAniControllerManager uiAniMgr;
	public GameObject btnBack;

	private Action<bool> callBack; 
	
	public static void Show(System.Action<bool> callBack = null)
	{
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		Instance.callBack = callBack;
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
		goldVipShow.RefreshPanel();
	}
	
	void RefreshModel()
	{
		goldVipShow.RefreshModel();
	}

	public void OnClickToBuyGoldVIP()
	{
		USoundManager.Play("UI_按钮_购买");
		if (!VipManager.instance.IsGoldVip)
		{
			USDKUtils.UPay.Buy(null, 500, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
				if (result.code == UPayResultCode.Success)
				{
					HidePanelSelf(true);
				    // The callback gets true after a successful purchase, and the back button
				    // passes false. It is not cleared, so each path invokes it every time it runs.
				    if (callBack != null)
				    {
				        callBack(true);
				    }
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
			GameTipsPanel.Show(GameTipType.提示字, "已购买" + UDataSupport.Instance.GetItemName(500) + "！");		
		} 		
	}

	public void OnClickToGoBack()
	{
		if (!btnBack.activeInHierarchy) return;
	    USoundManager.Play("UI_按钮_返回");
		HidePanelSelf(true);
	    if (callBack != null)
	    {
	        callBack(false);
	    }
	}
}
