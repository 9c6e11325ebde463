/*
 * Shows one backpack slot. Init loads the item's icon, its owned count and a frame sprite chosen
 * by attr.kuang. Hide blanks the slot and sets count to -1, which OnClickToShowDetail checks, so
 * hidden slots open no detail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using USDKUtils;

public class BackPackItem : MonoBehaviour
{
    public Image di;
    public Image icon;

    public Text num;

    BackPackItemAttr attr;
    int count = 0;

    public void Hide()
    {
        if (icon) icon.gameObject.SetActive(false);
        if (num) num.text = "";
        // Hidden slots always use frame suffix 5, giving "ui_bc_kuang_5".
        if (di) ImageUtil.SetSprite(di, BackPackPanel.kuangSpriteName + 5);

        count = -1;
    }

    public void Init(BackPackItemAttr attr)
    {
        this.attr = attr;
        if (icon)
        {
            icon.gameObject.SetActive(true);
            ImageUtil.SetSprite(icon, UDataSupportExternal.GetIcon((int)attr.ItemId));
        }

        count = UDataSupport.Instance.GetItemCount((int)attr.ItemId);
        // A count of zero shows blank text, but the slot stays clickable because 0 passes the
        // count >= 0 check.
        if (num) num.text = count == 0 ? "" : count.ToString();

        if (di) ImageUtil.SetSprite(di, BackPackPanel.kuangSpriteName + ((int)attr.kuang));
    }

    public void OnClickToShowDetail()
    {
        if (count >= 0)
        {
            USoundManager.Play("UI_按钮_购买");
            ItemDetailPanel.Show(attr);
        }
    }
}
