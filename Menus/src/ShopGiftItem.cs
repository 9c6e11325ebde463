/*
 * One gift entry in the shop. On enable and on every ItemCountChangeEvent it looks up its shop row
 * by tag and itemId through ShopManager and hides itself when no row exists. It then switches
 * between the bought marker and the buy button and refreshes the shown price. The buy click uses
 * the row fetched by the latest refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGiftItem : MonoBehaviour
{
    public int tag;
    public int itemId;

    public ShowCost cost;

    public GameObject hasBuy;
    public GameObject buyBtn;

    UDataShop udataShop;

    private void OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
        Refresh();
    }

    private void OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        Refresh();
    }

    void Refresh()
    {
        udataShop = ShopManager.instance.GetUDataShop(tag, itemId);
        if (udataShop == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Goods 514 is kept only on a matching channel when the channel check passes, or otherwise
        // only on a matching phone card. Hiding does not return, so the rest of the refresh still
        // runs.
        if (udataShop.goodsId == 514)
        {
            if (AldeniaController.instance.CheckChannelIDStick())
            {
                if (!USDKUtils.UChannelID.IsCM && !USDKUtils.UChannelID.IsCMMM)
                {
                    gameObject.SetActive(false);
                }
            }
            else {
                if (!USDKUtils.UPhoneCard.IsCMCard)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        
        // A false result from CheckGiftCanBuy is shown as already bought.
        if (UDataSupportExternal.CheckGiftCanBuy(udataShop.goodsId))
        {
            hasBuy.SetActive(false);
            buyBtn.SetActive(true);
        }
        else
        {
            hasBuy.SetActive(true);
            buyBtn.SetActive(false);
        }

        UPayItem payItem = USDKUtils.UPay.GetPayConfigItem(udataShop.goodsId, (int)udataShop.goodsNum, UDealPayReason.购买);
        cost.RefreshCost(payItem, PayReason.购买);
    }

    public void OnClickToBuyItem()
    {
        USoundManager.Play("UI_按钮_购买");
        PayManager.instance.Buy(null, udataShop.goodsId, (int)udataShop.goodsNum, false, true, (bool result) => {if (result) GameTipsPanel.Show(GameTipType.提示字, "购买成功");});
    }
}
