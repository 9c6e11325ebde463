/*
 * Fills an armour's unlock panel for one role: either a hint that a chapter grants the armour for
 * free, or a list of unlock conditions with a fragment price or an owned notice. Awake keeps the
 * designer-set text of unLockConByBedgeTX as a format template, and Refesh reuses it each time, so
 * Awake must run before the first Refesh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArmourUnLockCondition : MonoBehaviour
{
    public GameObject unLockByChapter;
    public Text unLockText;
    public GameObject unLockCondition;
    public GameObject[] unLockConds;
    public Text unLockConByRole;
    public Image unLockConByBedge;
    public Text unLockConByBedgeTX;
    public Text hasGetArmourTX;
    private string unLockConBuyDedgeStr;

    void Awake()
    {
        // Kept before any Refesh overwrites the label; its {0} receives the fragment count.
        unLockConBuyDedgeStr = unLockConByBedgeTX.text;
    }

    public void Refesh(bool beHasRole, int roleId, int armourId)
    {
        // Both panels start hidden, so returning early on the next check leaves nothing shown.
        Hide();
        if (!RoleDataManager.instance.GetRoleWear(roleId))
            return;
        if (beHasRole)
        {
            int chapter = EquipManager.instance.GetArmourByChapter(armourId);
            // GetArmourByChapter returns -1 when the armour has no chapter, so the hint needs a
            // listed chapter and an armour not yet held.
            if (chapter > 0 && UDataSupport.Instance.GetItemCount(armourId) <= 0)
            {
                unLockByChapter.SetActive(true);
                unLockText.text = string.Format("或通过第{0}关免费获得", chapter);
            }
            else
            {
                unLockByChapter.SetActive(false);
            }
        }
        else
        {
            unLockCondition.SetActive(true);
            unLockConByRole.text = string.Format("1.需拥有{0}", UDataSupport.Instance.GetItemName(roleId));
            if (UDataSupport.Instance.GetItemCount(armourId) <= 0)
            {
                unLockConds[1].SetActive(true);
                unLockConds[2].SetActive(false);
                UPayItem upayConfig = USDKUtils.UPay.GetPayConfigItem(armourId);
                if (upayConfig.priceInFragments != null && upayConfig.priceInFragments.Count > 0)
                {
                    ImageUtil.SetSprite(unLockConByBedge, UDataManager.GetValueById<UDataItem>(upayConfig.priceInFragments[0].itemId).icon);
                    unLockConByBedgeTX.text = string.Format(unLockConBuyDedgeStr, upayConfig.priceInFragments[0].Count);
                }
            }
            else
            {
                unLockConds[1].SetActive(false);
                unLockConds[2].SetActive(true);
                hasGetArmourTX.text = roleId == 1009 ? "已拥有战神装" : "已拥有铠甲装";
            }
        }
    }

    private void Hide()
    {
        unLockByChapter.SetActive(false);
        unLockCondition.SetActive(false);
    }
}
