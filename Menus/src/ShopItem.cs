/*
 * One item entry in the shop. Start fetches its shop row once, hides the entry when none exists,
 * and shows the count and price; unlike the gift entry it does not refresh on item events.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public int tag;
    public int itemId;

    public ShowDrawNum itemNumImage;
    public ShowCost cost;

    UDataShop udataShop = null;

    void Start()
    {
        udataShop = ShopManager.instance.GetUDataShop(tag, itemId);
        if (udataShop == null)
        {
            gameObject.SetActive(false);
            return;
        }

        UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(udataShop.goodsId, (int)udataShop.goodsNum, UDealPayReason.购买);
        itemNumImage.Show((int)udataShop.goodsNum);
        cost.RefreshCost(payItem, PayReason.购买);
    }

    public void OnClickToBuyItem()
    {
        USoundManager.Play("UI_按钮_购买");
        UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(udataShop.goodsId, (int)udataShop.goodsNum, UDealPayReason.购买);
        // Priced and free items use the same Buy call and differ only in the fourth argument,
        // which is true for a price of 0 or less.
        if (payItem.priceInRMB > 0)
        {
            PayManager.instance.Buy(null, udataShop.goodsId, (int)udataShop.goodsNum, false, true,
                (bool result) => { if (result) { GameTipsPanel.Show(GameTipType.提示字, ULanguageManager.GetString("购买成功")); } });
        }
        else
        {
            PayManager.instance.Buy(null, udataShop.goodsId, (int)udataShop.goodsNum, true, true,
                (bool result) => {if (result) {GameTipsPanel.Show(GameTipType.提示字, ULanguageManager.GetString("购买成功"));}});
        }
    }
}
