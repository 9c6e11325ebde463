/*
 * Prompts the player to buy a role identified by item id, showing its name sprite, 3D model and
 * price. For special users, Show(itemId) skips the panel and buys directly through PayManager when
 * the pay item is diamonds or the player holds fewer than its required count. In the panel, buying
 * reports true to the callback only on a successful purchase, and going back reports false. The
 * Team overload opens the panel, but InitPanel returns before filling it, and its buy button just
 * closes and reports false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RemindBuyRolePanel : UPanelBase<RemindBuyRolePanel>, UiCommonInf
{
    private const string panelName = "RemindBuyRolePanel";
    public Image roleNameImage;
    public UIModelHelp roleModel;
    public ShowCost buyCost;
    public Text des;

    public Transform btnBuyTF;

    private int curItemId;
    private Team curTeam;
    private Action<bool> _callBack;

    void OnDestroy()
    {
        if(roleModel)
            roleModel.RemoveRole();
    }

    public override void _Awake()
    {
        if (btnBuyTF)
        {
            // 0.5625 is the 9:16 width-to-height ratio. Example: 720×1440 gives 0.5, so rate ≈
            // 0.889 and the button moves about 33 units right.
            float bestRate = 0.5625f;
            float curRate = 1.0f * Screen.width / Screen.height;
            if (curRate < bestRate)
            {
                float rate = curRate / bestRate;
                btnBuyTF.localPosition += new Vector3(300 * (1f - rate), 0, 0);
            }
        }
    }

    #region API
    public static void Show(int itemId, Action<bool> callBack = null)
    {
        if (USDKUtils.UCommon.IsSpecialUser)
        {
            UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(itemId, 1, UDealPayReason.购买, false);
            S_DataItem curPayItem = PayManager.instance.GetPayItem(payItem);
            // Either of these conditions sends the purchase straight to PayManager without opening
            // the panel.
            if (curPayItem.itemEnum == ItemID.钻石 || UDataSupport.Instance.GetItemCount((int)curPayItem.itemEnum) < curPayItem.itemNum)
            {
                PayManager.instance.Buy(null, itemId, 1, true, true, (result) =>
                {
                    if (callBack != null)
                    {
                        callBack(result);
                        // Nulling after the first call keeps any later result from invoking the
                        // caller again.
                        callBack = null;
                    }
                });
                return;
            }
        }
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.curItemId = itemId;
        // A null callBack clears the previous one, so a callback from an earlier Show never fires.
        Instance._callBack = callBack;
        // isTeam must be set before InitPanel, because it decides whether the panel gets filled.
        UPanelBase<RemindBuyRolePanel>.Instance.isTeam = false;
        UPanelBase<RemindBuyRolePanel>.Instance.InitPanel();
    }
    #endregion

    public static void Show(Team team, Action<bool> callBack = null)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.curTeam = team;
        Instance._callBack = callBack;
        UPanelBase<RemindBuyRolePanel>.Instance.isTeam = true;
        UPanelBase<RemindBuyRolePanel>.Instance.InitPanel();
    }
    private bool isTeam = false;
    private void InitPanel()
    {
        UPayItem payItem = null;
        if (!isTeam)
        {
            ImageUtil.SetSprite(roleNameImage, RoleDataManager.instance.GetRoleNameSprite(curItemId));
            roleNameImage.SetNativeSize();
            payItem = USDKUtils.UPay.GetPayConfigItem(curItemId, 1, UDealPayReason.购买, false);
            roleModel.RefreshModel(ItemID.Role1, curItemId);
            roleModel.RefreshLook(0, curItemId, false);
            if (curItemId == 1008)
            {
                roleModel.SetShowRoleWeapon(false);
            }
        }
        else
        {
            return;
        }

        // RefreshCost picks the pay type, and the price string is built from that type's field.
        // Fragment prices use the first fragment entry's count and item name, and any other type
        // leaves price empty.
        PayType buyType = buyCost.RefreshCost(payItem, PayReason.购买);
        string price = "";
        switch (buyType)
        {
            case PayType.金币:
                price = payItem.priceInCoin + ULanguageManager.GetString("金币");
                break;
            case PayType.钻石:
                price = payItem.priceInDiamond + ULanguageManager.GetString("钻石");
                break;
            case PayType.人民币:
                price = payItem.priceInRMB + ULanguageManager.GetString("元");
                break;
            case PayType.碎片:
                price = payItem.priceInFragments[0].Count + UDataSupport.Instance.GetItemName(payItem.priceInFragments[0].itemId);
                break;
        }
        if (buyType == PayType.碎片)
        {
            // Fragment prices always use the purchase wording. The other types switch to the 领取
            // wording when ShowBtUI.instance.beShowBtUI is set.
            des.text = string.Format("是否花费{0}{1}？", price, "购买");
        }
        else
        {
            des.text = string.Format("是否花费{0}{1}？", price, ShowBtUI.instance.beShowBtUI? "领取" : "购买");
        }
    }

    public void OnClickToBuyRole()
    {
        USoundManager.Play("UI_按钮_购买");
        if (!isTeam)
        {
            // A failed purchase leaves the panel open and skips the callback, so the player can
            // retry or go back.
            PayManager.instance.Buy(null, curItemId, 1, true, true, (result) =>
            {
                if (result)
                {
                    HidePanelSelf();
                    if (_callBack != null)
                    {
                        _callBack(true);
                    }
                    GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                }
            });
        }
        else
        {
            // The team path performs no purchase and reports false.
            HidePanelSelf();
            if (_callBack != null)
            {
                _callBack(false);
            }
        }
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf();
        // Going back always reports false to any stored callback.
        if (_callBack != null)
        {
            _callBack(false);
        }
    }
}
