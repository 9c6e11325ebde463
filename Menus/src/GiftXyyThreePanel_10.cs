/*
 * Offer panel for pay item 510. Show opens it, and RefreshPanel restarts the animation, writes the
 * name-and-price tip and fills the cost display. CheckCanBuy is a static gate callers can use
 * before showing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftXyyThreePanel_10 : UPanelBase<GiftXyyThreePanel_10>, UiCommonInf
{
	private static string panelName = "GiftXyyThreePanel_10";
	
	public ShowCost buyCost;
	public Text giftTip;
	public UIAniControllerManager uiAniMgr;
	public GameObject btnBack;
	
	public static void Show()
	{
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		Instance.RefreshPanel();
	}
	
	void RefreshPanel()
	{
		uiAniMgr.SetInit(false);
		uiAniMgr.SetStart();
		var payItem = USDKUtils.UPay.GetPayConfigItem(510, 1, UDealPayReason.购买);
		giftTip.text = string.Format("{0},仅需{1}元", UDataSupport.Instance.GetItemName(510), payItem.priceInRMB);
		buyCost.RefreshCost(payItem, PayReason.购买);
	}
	
	public void OnClickToBuyGift()
	{
		USoundManager.Play("UI_按钮_购买");
		USDKUtils.UPay.Buy(null, 510, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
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
		if (!btnBack.activeInHierarchy) return;
		USoundManager.Play("UI_按钮_购买");
		HidePanelSelf(true);
	}

	public static bool CheckCanBuy()
	{
		// Returns false once item 510 is owned. If items 1003, 1005, 4021, 4041 and 4001 are all
		// owned, it grants one 510 as a side effect and returns false, so later calls stop at the
		// first check; otherwise it returns true.
		if (UDataSupport.Instance.GetItemCount(510) > 0) return false;
		if (UDataSupport.Instance.GetItemCount(1003) > 0 && UDataSupport.Instance.GetItemCount(1005) > 0 && UDataSupport.Instance.GetItemCount(4021) > 0
			 && UDataSupport.Instance.GetItemCount(4041) > 0 && UDataSupport.Instance.GetItemCount(4001) > 0)
		{
			UDataSupport.Instance.AddItemCount(510, 1);
			return false;
		}	
		return true;
	}	
}
