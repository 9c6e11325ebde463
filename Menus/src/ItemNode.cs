/*
 * Cell in a selectable grid that shows an icon in a normal or special style plus lock markers, and
 * passes clicks to SelectRolePanel with the index given at Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemNode : MonoBehaviour
{
    public Image ItemIcon;
    public Image ItemIcon_Special;
    public Image ItemIconBg;
    public Image ItemIconBg_Special;
    public GameObject ItemSelect;
    public GameObject itemLock;
    public GameObject itemLock1;
	int index;

    public void Init(bool useItemIcon = false, string spriteName = "", int index = 0, bool beSpecial = false, bool beLock = false)
    {
		this.index = index;
        // Icons change only when useItemIcon is set, spriteName is non-empty and the normal pair
        // is assigned. The icon and its background get the same sprite, and beSpecial switches
        // between the normal pair and, when assigned, the special pair.
        if (useItemIcon && spriteName != "" && ItemIcon != null && ItemIconBg != null)
        {
            ImageUtil.SetSprite(ItemIcon, spriteName);
            ItemIcon.SetNativeSize();
            ImageUtil.SetSprite(ItemIconBg, spriteName);
            ItemIconBg.SetNativeSize();
            ItemIcon.gameObject.SetActive(!beSpecial);
            ItemIconBg.gameObject.SetActive(!beSpecial);
            if (ItemIcon_Special != null && ItemIconBg_Special != null)
            {
                ImageUtil.SetSprite(ItemIcon_Special, spriteName);
                ItemIcon_Special.SetNativeSize();
                ImageUtil.SetSprite(ItemIconBg_Special, spriteName);
                ItemIconBg_Special.SetNativeSize();
                ItemIcon_Special.gameObject.SetActive(beSpecial);
                ItemIconBg_Special.gameObject.SetActive(beSpecial);
            }
        }

        // Lock markers are set even when the icon branch is skipped.
        if (itemLock)
        {
            itemLock.SetActive(beLock);
        }
        if (itemLock1)
        {
            itemLock1.SetActive(beLock);
        }
    }

    public void OnClickToSelectRole()
    {

        // Acts only while SelectRolePanel exists, is active and allows clicks.
        if (UPanelBase<SelectRolePanel>.Instance != null && UPanelBase<SelectRolePanel>.Instance.gameObject.activeSelf)
        {
            if (!UPanelBase<SelectRolePanel>.Instance.isCanClick)
            {
                return;
            }
            USoundManager.Play("UI_按钮_购买");
            UPanelBase<SelectRolePanel>.Instance.SetLeaderIdIndex(index, false);
        }
    }
}
