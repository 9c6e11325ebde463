/*
 * Button handler that plays a click sound and sends the chosen slot's UI model to its waiting
 * position, then opens QuickSelectMemberPanel for that slot. While SelectTeamPanel is in teaching
 * mode, only the press that matches the current TeachPanel step gets through: left for the left
 * step, right for the right step. That press first moves the slot's flag under
 * flagSelectRoleParent and ends the step.
 */
using UnityEngine;

public class TeamPanelChangeMember : MonoBehaviour
{
    public PlayerType type;



    public void ChangeMember()
    {
        USoundManager.Play("UI_按钮_点击");

		// In teaching mode any other slot or step returns early, after the click sound has already
		// played.
		if(UPanelBase<SelectTeamPanel>.Instance != null && UPanelBase<SelectTeamPanel>.Instance.beInTeach) {
			if(UPanelBase<TeachPanel>.Instance != null && UPanelBase<TeachPanel>.Instance.teachType == TeachType.切换左队员蓝色指引 && type == PlayerType.左) {
                UPanelBase<SelectTeamPanel>.Instance.flagLeft.transform.SetParent(UPanelBase<SelectTeamPanel>.Instance.flagSelectRoleParent);
                // SetParent keeps the world position by default, so local x and y are kept and
                // only local z is reset to 0.
                UPanelBase<SelectTeamPanel>.Instance.flagLeft.transform.localPosition = new Vector3(UPanelBase<SelectTeamPanel>.Instance.flagLeft.transform.localPosition.x, UPanelBase<SelectTeamPanel>.Instance.flagLeft.transform.localPosition.y, 0f);
				UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
			}
			else if(UPanelBase<TeachPanel>.Instance != null && UPanelBase<TeachPanel>.Instance.teachType == TeachType.切换右队员蓝色指引 && type == PlayerType.右) {
                UPanelBase<SelectTeamPanel>.Instance.flagRight.transform.SetParent(UPanelBase<SelectTeamPanel>.Instance.flagSelectRoleParent);
                UPanelBase<SelectTeamPanel>.Instance.flagRight.transform.localPosition = new Vector3(UPanelBase<SelectTeamPanel>.Instance.flagRight.transform.localPosition.x, UPanelBase<SelectTeamPanel>.Instance.flagRight.transform.localPosition.y, 0f);
				UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
			}
            else {
                return;
            }
		}

        switch (type)
        {
            case PlayerType.队长:
                UIModelSceneManager.instance.roleUIModelHelp.MemberGoTo(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.leaderWaitLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleWithoutWeapon, false); break;
            case PlayerType.左:
                UIModelSceneManager.instance.leftUIModelHelp.MemberGoTo(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.leftWaitLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleWithoutWeapon, false); break;
            case PlayerType.右:
                UIModelSceneManager.instance.rightUIModelHelp.MemberGoTo(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.rightWaitLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleWithoutWeapon, false); break;
        }
        QuickSelectMemberPanel.Show(type);
    }

}
