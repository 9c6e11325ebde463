/*
 * Item detail popup. Static Show sets BackPackPanel.beShowDetial, opens bg2 and fills the panel
 * from the given BackPackItemAttr: frame, icon, name, owned count, description and the price of
 * one unit. OnClickToBuy requests a purchase of one and refreshes the panel on success, so the
 * owned count updates. OnClickToGoBack closes the panel and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDetailPanel : MonoBehaviour
{
    private static ItemDetailPanel _instance;
    public static ItemDetailPanel instance { get { return _instance; } }

    void Awake() { _instance = this; }

    public GameObject bg2;
    public Image di;
    public Image icon;
    /// <summary>
    /// This field hides the inherited Object.name, so name in this class means the Text.
    /// </summary>
    public Text name;
    public Text num;
    public Text tips;
    public ShowCost cost;

    BackPackItemAttr attr;

    /// <summary>
    /// Works through the static instance, so the panel's Awake must have run first.
    /// </summary>
    public static void Show(BackPackItemAttr attr)
    {
        BackPackPanel.beShowDetial = true;
        instance.bg2.SetActive(true);
        instance.attr = attr;
        instance.RefreshPanel();
    }

    void RefreshPanel()
    {
        // Frame sprite name is "ui_bc_kuang_" plus the integer value of attr.kuang.
        ImageUtil.SetSprite(di, "ui_bc_kuang_" + (int)attr.kuang);
        var item = UDataManager.GetValueById<UDataItem>((int)attr.ItemId);
        ImageUtil.SetSprite(icon, item.icon);
        name.text = UDataSupport.Instance.GetItemName((int)attr.ItemId);
        num.text = ULanguageManager.GetString("拥有数量：") + UDataSupport.Instance.GetItemCount((int)attr.ItemId);
        tips.text = item.describe;


        // Price is looked up for a quantity of 1, matching the single-unit buy below.
        var v = USDKUtils.UPay.GetPayConfigItem((int)attr.ItemId, 1, UDealPayReason.购买, false);
        cost.RefreshCost(v, PayReason.购买);
    }

    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
        PayManager.instance.Buy(null, (int)attr.ItemId, 1, true, true, (result) =>
        {
            if (result)
            {
                GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                RefreshPanel();
            }
        });
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        bg2.SetActive(false);
        BackPackPanel.beShowDetial = false;
    }
}
