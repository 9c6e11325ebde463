/*
 * Fills a role info panel with the name sprite, level text, grade sprite and fight value. Role
 * 1009 shows its name in roleNameImage_Special instead of the normal image. With beMaxLevel, the
 * max level drives both the level text and the fight value.
 */
using UnityEngine;
using USDKUtils;
using UnityEngine.UI;

public class RoleInfoController : MonoBehaviour {
	public Image roleNameImage;
	public Image roleNameImage_Special;
	public Text roleNameText;
	public Image roleGradeImage;

    public Text roleLevelText;
    public FightValueController roleFightValueController;

	public void Refresh(int roleId, RoleAttr roleAttr, bool beMaxLevel = false)
	{

		// This level feeds both the level text and the fight value below.
		int level = beMaxLevel ? UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, roleId) : UDataSupport.Instance.GetItemLevel(roleId);

		if(roleNameImage){
            roleNameImage.gameObject.SetActive(true);
			ImageUtil.SetSprite(roleNameImage, roleAttr.itemNameSprite);
            roleNameImage.SetNativeSize();
			if(roleNameImage_Special){
                roleNameImage_Special.gameObject.SetActive(false);
			}
		}
		//S级特殊处理
		if (roleId == 1009) {
			if (roleNameImage_Special) {
				ImageUtil.SetSprite (roleNameImage_Special, roleAttr.itemNameSprite);
				roleNameImage_Special.SetNativeSize ();
				roleNameImage_Special.gameObject.SetActive (true);
				if (roleNameImage) {
                    roleNameImage.gameObject.SetActive(false);
				}
			}
		}
		if(roleLevelText){
            // The translated label is followed by current/max, so level 5 of 60 ends in "5/60".
            roleLevelText.text=ULanguageManager.GetString("等级:")+level+"/"+UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, roleId);
		}

		if(roleGradeImage)
		{
			// The grade sprite uses the current grade even when beMaxLevel is true.
			int roleGrade = RoleDataManager.instance.GetRoleGrade (roleId);
			ImageUtil.SetSprite(roleGradeImage, RoleDataManager.instance.GetGradeSprite (roleGrade));
		}

        if (roleFightValueController) {
            roleFightValueController.RefreshFightValue(RoleDataManager.instance.GetRoleFightValue(roleId, level, beMaxLevel),true);
        }
  }




}
