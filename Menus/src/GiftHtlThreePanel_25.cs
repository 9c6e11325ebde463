/*
 * Panel for gift 511 with two modes, chosen by the beTry value passed to Show. Trial mode shows
 * only the try button with a teaching finger and hides buy, tip and back. Purchase mode shows the
 * price and buy button. In trial mode the buy click ends the finger guide, runs the game's
 * try-role callback, disables heTiController when a GameRunPanel exists, and hides the panel
 * without calling the callback. CheckCanBuy decides whether the gift should be offered.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 橡皮弓特惠面板
/// </summary>
public class GiftHtlThreePanel_25 : UPanelBase<GiftHtlThreePanel_25>,UiCommonInf
{
    static string panelName = "GiftHtlThreePanel_25";

    public UIAniControllerManager uiAniMgr;

    public ShowCost buyCost;
    public Text giftTips;

    public GameObject btnBuy;
    public Transform btnTry;
    public GameObject btnBack;

    public GameObject giftTipObj;

    public TeachFingerRect tryTeachRect;

    /// <summary>
    /// Set by Show before RefreshPanel reads it.
    /// </summary>
    bool beTry;


    private Action<bool> callBack;

    public static void Show(bool beTry = false,Action<bool> callBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.beTry = beTry;
        Instance.callBack = callBack;
        Instance.RefreshPanel();
    }

    private void RefreshPanel()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart(null);
        btnBuy.SetActive(!beTry);
        btnTry.gameObject.SetActive(beTry);
        if (beTry)
        {
            // The finger points at btnTry within the area given by tryTeachRect.
            TeachFingerController.instance.SetTeachFinger(btnTry, tryTeachRect);
        }
        giftTipObj.SetActive(!beTry);
        if (!beTry)
        {
            var payItem = USDKUtils.UPay.GetPayConfigItem(511, 1, UDealPayReason.购买, false);
            giftTips.text = string.Format("{0},仅需{1}元", UDataSupport.Instance.GetItemName(511), payItem.priceInRMB);
            buyCost.RefreshCost(payItem, PayReason.购买);
        }

        btnBack.SetActive(!beTry);
    }

    
    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        if (beTry)
        {
            TeachFingerController.instance.SetEndTeachFinger();
            Global.Instance.gameIns.TryRoleCallBack();
            if (UPanelBase<GameRunPanel>.Instance)
            {
                UPanelBase<GameRunPanel>.Instance.heTiController.SetOnDisable();
            }
            // In trial mode the stored callback is never invoked.
            HidePanelSelf(false);
            return;
        }
        USDKUtils.UPay.Buy(null, 511, 1, USDKUtils.UCommon.TopChargePageId, true, (result, count, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                HidePanelSelf(true);
                if (callBack != null)
                {
                    callBack(true);
                    callBack = null;
                }
            }
            else
            {
                HowinLog.Error(result.message);
            }
        });
    }

    public void OnClickToGoBack()
    {
        // Uses activeInHierarchy, and since back is hidden in trial mode, going back only works in
        // purchase mode.
        if(!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
        if (callBack != null)
        {
            callBack(false);
            callBack = null;
        }
    }

     public static bool CheckCanBuy()
     {
         //购买过礼包
         if (UDataSupport.Instance.GetItemCount(511) > 0) return false;
         //橡皮弓角色、皮肤、武器
         if (UDataSupport.Instance.GetItemCount(1008) > 0
             && UDataSupport.Instance.GetItemCount(1006) > 0
             && UDataSupport.Instance.GetItemCount(1007) > 0
             && UDataSupport.Instance.GetItemCount( 4051) > 0
             && UDataSupport.Instance.GetItemCount(4061) > 0
             && UDataSupport.Instance.GetItemCount(4071) > 0
             )
         {
             // The player owns all six items, so 511 is recorded as owned, and later calls return
             // false at the first check. If any one of the six is missing, for example 4071, the
             // method returns true.
             UDataSupport.Instance.AddItemCount(511, 1);
             return false;
         }
         return true;
     }
}
