/*
 * Offers to buy a shortfall of a badge item with diamonds. Show puts the item id, count and result
 * callback on the single panel instance, and only then calls Init. Init prices the shortfall and
 * picks one of two modes: spend diamonds the player already owns, or first charge for diamonds
 * through the pay SDK and then spend them. OnClickToBuy follows whichever mode RefreshPanel chose.
 * buyBack receives true after the badges are granted, or false when the player backs out.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 徽章不足时使用
/// </summary>
public class LackBedgePanel : UPanelBase<LackBedgePanel>, UiCommonInf
{
    private const string panelName = "LackBedgePanel";
    private const int diamondItemId = 1;

    public Text left;
    public Image bedgeImage;
    public Text right;
    public Text desInlackBedge;
    public Text buyBtnText;

    private int itemId;
    private int itemNum;
    private Action<bool> buyBack;
    /// <summary>
    /// The fields must be assigned before Init, because RefreshPanel reads them straight away.
    /// </summary>
    public static void Show(int itemId,int itemNum,Action<bool> buyBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<LackBedgePanel>.Instance.itemId = itemId;
        UPanelBase<LackBedgePanel>.Instance.itemNum = itemNum;
        UPanelBase<LackBedgePanel>.Instance.buyBack = buyBack;
        UPanelBase<LackBedgePanel>.Instance.Init();
    }

    void Init()
    {
        // Reset so that a reopened panel does not keep the mode from an earlier showing.
        beBuyDiamond = false;
        // Only the local z is changed to -1500; x and y are kept as they are.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1500f);
        RefreshPanel();
    }

    private UPayItem payItem = new UPayItem();
    bool beBuyDiamond = false;
    int neededDiamondNum = 0;// 若用钻石购买所需要的钻石数量
    void RefreshPanel()
    {
        UPayItem configItem = USDKUtils.UPay.GetPayConfigItem(itemId, 1);
        // The cost scales linearly with the unit diamond price: 3 badges at 20 diamonds each need
        // 60.
        neededDiamondNum = itemNum * configItem.priceInDiamond;

        left.text = itemNum.ToString();
        ImageUtil.SetSprite(bedgeImage, UDataManager.GetValueById<UDataItem>(itemId).icon);

        right.text = neededDiamondNum.ToString();

        // With enough diamonds the button spends them; otherwise it becomes a paid diamond charge
        // priced in yuan.
        if(UDataSupport.Instance.GetItemCount(diamondItemId) >= neededDiamondNum)
        {
            payItem.isBuy = 1;
            payItem.id = itemId;
            payItem.count = itemNum;
            payItem.priceInDiamond = neededDiamondNum;
            // The reward string joins the fields with '$', so item 5 with count 3 gives "1$5$3$$".
            payItem.giveReward = payItem.isBuy + "$" + itemId + "$" + itemNum + "$$";

			desInlackBedge.text = string.Format (ULanguageManager.GetString ("徽章不足钻石足"), neededDiamondNum , itemNum);
            beBuyDiamond = false;
            buyBtnText.text = "购买";
        }
        else
        {
			// Looks up the charge config for the full needed amount; its RMB price and count fill
			// the description and the button.
			payItem = USDKUtils.UPay.GetPayConfigItem (diamondItemId, neededDiamondNum);//只用来充值钻石
            payItem.id = diamondItemId;
			desInlackBedge.text = string.Format (ULanguageManager.GetString ("徽章不足钻石不足") , payItem.priceInRMB , payItem.count);
            beBuyDiamond = true;
            buyBtnText.text = payItem.priceInRMB + "元购买";
        }
        
    }

    public void OnClickToBuy()
    {
		USoundManager.Play ("UI_按钮_购买");
        if (!beBuyDiamond)
        {
            // If spending fails, nothing is granted, the panel stays open and the callback is not
            // invoked.
            if (UDataSupport.Instance.UseItemCount(diamondItemId, neededDiamondNum))
            {
                UDataSupport.Instance.AddItemCount(itemId, itemNum);

                UPanelBase<LackBedgePanel>.Instance.HidePanelSelf();
                if (buyBack != null)
                {
                    buyBack(true);
                }
            }
        }
        else
        {
            int lackNum = neededDiamondNum - UDataSupport.Instance.GetItemCount(diamondItemId);
			// On this channel the player is sent to the shop's diamond page instead of paying
			// here, and buyBack is not called.
			if (USDKUtils.UChannelID.IsCU)
			{
				UPanelBase<LackBedgePanel>.Instance.HidePanelSelf();
				ShopPanel.Show (diamondItemId);
				return;
			}

			payItem = USDKUtils.UPay.GetPayConfigItem(diamondItemId, lackNum);
            USDKUtils.UPay.Buy(null, diamondItemId, neededDiamondNum, USDKUtils.UCommon.TopChargePageId, false, (UPayResult result,int num, int type) =>
            {
                // Only a successful payment closes the panel. After charging, the full needed
                // amount is spent and the badges granted, and true is reported only if that
                // spending succeeds.
                if (result.code == UPayResultCode.Success)
                {
                    UPanelBase<LackBedgePanel>.Instance.HidePanelSelf();
                    if (UDataSupport.Instance.UseItemCount(diamondItemId, neededDiamondNum))
                    {
                        UDataSupport.Instance.AddItemCount(itemId, itemNum);
                        if (buyBack != null)
                        {
                            buyBack(true);
                        }
                    }
                }
            }, true);
        }
    }


    public void OnClickToGoBack()
    {
		USoundManager.Play ("UI_按钮_返回");
        UPanelBase<LackBedgePanel>.Instance.HidePanelSelf();
        if (buyBack != null)
        {
            buyBack(false);
            // Cleared so the same callback cannot be reported twice; the buy paths leave it set.
            buyBack = null;
        }
    }

}
