/*
 * Sells team gift 512 and shows several role models. Each giftRoleModel entry has its own delay,
 * and all their coroutines start together from Init. Buying through UPay hides the panel, shows a
 * success tip and passes true to the callback once, while failures are logged. Going back hides
 * the panel and passes false. CheckCanBuy decides whether to offer the gift from the player's item
 * counts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小杨杨组队
/// </summary>
public class GiftXyyTeamHTPanel_30 : UPanelBase<GiftXyyTeamHTPanel_30>, UiCommonInf
{
    static string panelName = "GiftXyyTeamHTPanel_30";
    
    public GiftModel[] giftRoleModel;

    public float[] delayShowModelTime;

    /// <summary>
    /// 角色模型
    /// </summary>
    public UIModelHelp[] roleModelList;

    public ItemID[] roleIds;
    public ShowCost buyCost;
    public Text giftTips;

    public UIAniControllerManager uiAniMgr;

    public GameObject btnBack;

    private Action<bool> callBack;

    public static void Show(Action<bool> callBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.callBack = callBack;
        Instance.Init();
    }

    public void Init()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart(null);
        RefreshPanel();
        RefreshModel();
    }


    void OnDestroy()
    {
        // Releases the role of every entry that has a model assigned.
        for (int i = 0; i < giftRoleModel.Length; i++)
        {
            if (giftRoleModel[i].roleModel) giftRoleModel[i].roleModel.RemoveRole();
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshPanel()
    {
        var payItem = USDKUtils.UPay.GetPayConfigItem(512, 1, UDealPayReason.购买, false);
        giftTips.text = string.Format("{0},仅需{1}元", UDataSupport.Instance.GetItemName(512), payItem.priceInRMB);
        buyCost.RefreshCost(payItem, PayReason.购买);
    }

    /// <summary>
    /// 刷新角色
    /// </summary>
    private void RefreshModel()
    {
        // All coroutines start in the same frame, so each delay counts from Init rather than
        // adding up. For example, delays of 0.5, 1 and 1.5 show the models at 0.5, 1 and 1.5
        // seconds.
        for (int i = 0; i < giftRoleModel.Length; i++)
        {
            StartCoroutine(ShowModel(i));
        }
    }

    IEnumerator ShowModel(int index)
    {
        // Hidden right away so the model stays invisible during its own delay.
        giftRoleModel[index].roleModel.gameObject.SetActive(false);
        // Real-time wait, so the delay still ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(giftRoleModel[index].delayTime);
        giftRoleModel[index].roleModel.gameObject.SetActive(true);
        // The entry's roleId is cast to int and used as the item id for the model.
        giftRoleModel[index].roleModel.RefreshModel(ItemID.Role1, (int)giftRoleModel[index].roleId);
        giftRoleModel[index].roleModel.RefreshUIAnim(RoleAnimType.UIGiftCome, true);
        giftRoleModel[index].roleModel.RefreshLook(3, (int)giftRoleModel[index].roleId, true);

    }

    public void OnClickToBuyGift()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UPay.Buy(null, 512, 1, USDKUtils.UCommon.TopChargePageId, true, (result, count, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                HidePanelSelf(true);
                GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                // Here the success tip is shown before the callback runs.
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
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_购买");
        // On back, HidePanelSelf receives true, as on a successful purchase, but the callback
        // receives false.
        HidePanelSelf(true);
        if (callBack != null)
        {
            callBack(false);
            callBack = null;
        }
    }



    /// <summary>
    /// 小杨杨组队超值礼包购买判断规则
    /// 这个礼包的出现条件：3个角色+对应3个角色的武器/皮肤中，
    /// 玩家有任意一个武器或者一个皮肤没有的时候，
    /// 礼包出现，4个全部都有的时候，
    /// 礼包不出现
    /// </summary>
    public static bool CheckCanBuy()
    {
        //购买过礼包
        if (UDataSupport.Instance.GetItemCount(512) > 0) return false;
        //3个角色+对应3个角色的武器/皮肤 + 1个贡献武器/皮肤
        if (UDataSupport.Instance.GetItemCount(1002) > 0
            && UDataSupport.Instance.GetItemCount(1003) > 0
            && UDataSupport.Instance.GetItemCount(1004) > 0
            && UDataSupport.Instance.GetItemCount(1005) > 0
            && UDataSupport.Instance.GetItemCount(1009) > 0
            && UDataSupport.Instance.GetItemCount(4011) > 0
            && UDataSupport.Instance.GetItemCount(4021) > 0
            && UDataSupport.Instance.GetItemCount(4031) > 0
            && UDataSupport.Instance.GetItemCount(4041) > 0
            && UDataSupport.Instance.GetItemCount(4081) > 0
            )
        {
            // All ten items are owned, so 512 is recorded as owned and later calls return false at
            // the first check. Missing any single item, for example 4081, makes the method return
            // true.
            UDataSupport.Instance.AddItemCount(512, 1);
            return false;
        }
        return true;
    }


    /// <summary>
    /// Serializable so each entry's role id, delay and model helper can be set in the inspector.
    /// </summary>
    [Serializable]
    public class GiftModel
    {
        public ItemID roleId;
        /// <summary>
        /// 开始延时播放模型
        /// </summary>
        public float delayTime;
        public UIModelHelp roleModel;
    }
}
