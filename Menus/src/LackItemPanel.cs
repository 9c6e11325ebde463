/*
 * Asks whether to buy more of an item for a given amount of money. Show stores the item, count,
 * charge id, price, message and callback on the panel instance before Init fills the title,
 * description and button text. Confirming either redirects to the shop on one channel, or hides
 * the panel and calls the callback with true; the panel itself starts no payment. Backing out only
 * hides the panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 是否购买性面板
/// </summary>
public class LackItemPanel : UPanelBase<LackItemPanel>, UiCommonInf
{
    private const string panelName = "LackItemPanel";

    public Text titleText;
	
    public Text desInlackCurrency;

    public Text buyBtnText;

    private int itemId;
    private int itemNum;
	private int chargeId;
	private float moeny;
	private string message;
    private Action<bool> calllback;
	private bool beCallBack;
    public static void Show(int itemId, int itemNum,int chargeId,float moeny, string message,Action<bool> callback, bool beCallBack = false)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<LackItemPanel>.Instance.itemId = itemId;
        UPanelBase<LackItemPanel>.Instance.itemNum = itemNum;
		UPanelBase<LackItemPanel>.Instance.chargeId = chargeId;
		UPanelBase<LackItemPanel>.Instance.moeny = moeny;
		UPanelBase<LackItemPanel>.Instance.message = message;
        UPanelBase<LackItemPanel>.Instance.calllback = callback;
		UPanelBase<LackItemPanel>.Instance.beCallBack = beCallBack;
        UPanelBase<LackItemPanel>.Instance.Init();
    }

    void Init()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1500f);
        RefreshPanel();
    }

    private UPayItem payItem;

    void RefreshPanel()
    {
		titleText.text = string.Format("您的{0}不足" , UDataSupport.Instance.GetItemName(itemId));

		// The count shown comes from the pay config for this item and amount, not from itemNum
		// directly; the price shown is the stored moeny value.
		payItem = USDKUtils.UPay.GetPayConfigItem(itemId, itemNum);

        desInlackCurrency.text = string.Format("是否花费{0}元购买{1}个{2}", moeny , payItem.count , UDataManager.GetValueById<UDataItem>(itemId).name);

		buyBtnText.text = string.Format ("{0}元购买" , moeny);
        
    }

    public void OnClickToBuy()
    {
        USoundManager.Play ("UI_按钮_购买");

		if (USDKUtils.UChannelID.IsCU)
		{
			UPanelBase<LackItemPanel>.Instance.HidePanelSelf();
			// Item id 2 opens the shop with argument 0 and any other item opens it with 1; the
			// callback is not called on this path.
			ShopPanel.Show (itemId == 2 ? 0 : 1);
			return;
		}

		UPanelBase<LackItemPanel>.Instance.HidePanelSelf();
		if (calllback != null) {
			calllback (true);
		}
    }

	public void OnClickToGoBack()
	{
		USoundManager.Play ("UI_按钮_返回");
		// The callback is not invoked when backing out.
		UPanelBase<LackItemPanel>.Instance.HidePanelSelf ();
	}
}
