/*
 * Sells gift 1009. Show stores an optional callback, resets the entry animations and fills in the
 * price. The role model is hidden and shown one real-time second later. Buying through UPay hides
 * the panel, passes true to the callback once and shows a success tip, while failures are logged.
 * Going back hides the panel and passes false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小杨杨极甲超值礼包
/// </summary>
public class GiftXyyJiJiaPanel_18 : UPanelBase<GiftXyyJiJiaPanel_18>, UiCommonInf
{
    static string panelName = "GiftXyyJiJiaPanel_18";

    public UIAniControllerManager uiAniMgr;

    public GameObject btnBack;
    public UIModelHelp roleModel;

    public ShowCost buyCost;

    public Text giftTips;

    private System.Action<bool> callBack;

    public static void Show(System.Action<bool> callBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.callBack = callBack;
        Instance.Init();
    }


    /// <summary>
    /// Releases the role held by the model helper when the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (roleModel) roleModel.RemoveRole();
    }

    public void Init()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart(null);
        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshPanel()
    {
        var payItem = USDKUtils.UPay.GetPayConfigItem(1009, 1, UDealPayReason.购买, false);
        buyCost.RefreshCost(payItem, PayReason.购买);
        giftTips.text = string.Format("{0},仅需{1}元", UDataSupport.Instance.GetItemName(1009), payItem.priceInRMB);
    }

    /// <summary>
    /// 刷新角色
    /// </summary>
    private void RefreshModel()
    {
        // Hidden first so the model does not appear before the delayed coroutine refreshes it.
        roleModel.gameObject.SetActive(false);
        StartCoroutine(DelayShowModel());
    }

    IEnumerator DelayShowModel()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still ends when the game is
        // paused.
        yield return new WaitForSecondsRealtime(1);
        roleModel.gameObject.SetActive(true);
        roleModel.RefreshModel(ItemID.Role1, 1009);
        roleModel.RefreshLook(0, 1009);
        // The model, look and UIGiftCome animation are all set for item 1009 after the model is
        // reactivated.
        roleModel.RefreshUIAnim(RoleAnimType.UIGiftCome, true);
    }

    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UPay.Buy(null, 1009, 1, USDKUtils.UCommon.TopChargePageId, true, (result, count, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                HidePanelSelf(true);
                if (callBack != null)
                {
                    callBack(true);
                    // Cleared after use so the result is reported only once.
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
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf(false);
        if (callBack != null)
        {
            callBack(false);
            callBack = null;
        }
    }
}
