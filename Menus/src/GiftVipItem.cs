/*
 * Shows one VIP offer inside the VIP panel. RefreshPanel reads the pay config for vipId. When that
 * VIP is already held, it hides the price text and buy button and shows the bought marker;
 * otherwise it shows the button, cost and a price line built from the item name and RMB price.
 * RefreshModel shows the vipRoleId role through the model helper, and that role is removed again
 * when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftVipItem : MonoBehaviour
{
    public ItemID vipId;
    public ItemID vipRoleId;

    public UIModelHelp vipRoleModel;

    public Text vipText;

    public ShowCost vipCost;

    public GameObject buyBtn;

    public GameObject hasBuy;

    private void OnDestroy()
    {
        if (vipRoleModel) vipRoleModel.RemoveRole();
    }

    //判断，如果已经拥有vip则显示已购买
    public void RefreshPanel()
    {
        UPayItem item = USDKUtils.UPay.GetPayConfigItem((int)vipId);
        if (VipManager.instance.IsGetVip((int)vipId))
        {
            if (vipText) vipText.gameObject.SetActive(false);
            if (buyBtn) buyBtn.SetActive(false);
            if (hasBuy) hasBuy.SetActive(true);
        }
        else
        {
            if (buyBtn) buyBtn.SetActive(true);
            if (hasBuy) hasBuy.SetActive(false);
            if (vipCost) vipCost.RefreshCost(item, PayReason.购买);
            if (vipText) vipText.text = string.Format("{0},仅需{1}元",UDataSupport.Instance.GetItemName((int)vipId),item.priceInRMB);
        }
    }

    public void RefreshModel()
    {
        if (vipRoleModel) vipRoleModel.RefreshModel(ItemID.Role1, (int)vipRoleId);
    }
}
