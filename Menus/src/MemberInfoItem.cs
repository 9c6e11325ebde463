/*
 * A list entry for one team member. Init shows whether the player owns the role, along with its
 * head icon and grade badge, and clears the selection tick. A click forwards this entry's index to
 * the member detail panel, but only when that panel is active and accepts clicks.
 */
using UnityEngine;
using UnityEngine.UI;

//战队信息列表项
public class MemberInfoItem : MonoBehaviour
{
    public int index;
    public GameObject selectGou;
    public GameObject noHave;
    public Image haveHeadIcon;
    public Image haveStep;
    public GameObject hasSelect;
    private int roleId;

    public void Init(int roleId)
	{
        this.roleId = roleId;
        // An item count above zero means the role is owned, so the not-owned overlay is hidden;
        // zero or less shows it.
        if (UDataSupport.Instance.GetItemCount(roleId) > 0)
		{
            noHave.SetActive(false);
        }
		else
		{
            noHave.SetActive(true);
        }
        ImageUtil.SetSprite(haveHeadIcon, RoleDataManager.instance.GetRoleAttrByItemId(roleId).itemIconSpriteName);
        ImageUtil.SetSprite(haveStep, RoleDataManager.instance.GetGradeLittleSprite(RoleDataManager.instance.GetRoleGrade(roleId)));
        selectGou.SetActive(false);
    }

    public void OnClickToSelectRole()
	{
        // An entry whose tick is already shown is the current selection, so clicking it again does
        // nothing.
        if (selectGou.activeSelf)
		{
            return;
        }
		if (null != UPanelBase<MemberDetailInfoPanel>.Instance && UPanelBase<MemberDetailInfoPanel>.Instance.gameObject.activeSelf)
		{
			if (!UPanelBase<MemberDetailInfoPanel>.Instance.isCanClick)
			{
				return;
			}
            // index is set on the entry itself and is not changed by Init, so it must match the
            // entry's position in the panel's list.
            UPanelBase<MemberDetailInfoPanel>.Instance.OnClickToSelectRole(index);
        }
    }
}
