/*
 * Fills optional role info widgets for a role id; each widget is touched only if it is assigned.
 */
using UnityEngine;

public class ShowRoleAttrInfo : MonoBehaviour {
	public UnityEngine.UI.Image roleHeadIconSprite;
	public UnityEngine.UI.Image roleNameSprite;
	public UnityEngine.UI.Image roleNameSprite_Speical;
	public UnityEngine.UI.Image roleQuality;
	public UnityEngine.UI.Text roleNameTX;
	public UnityEngine.UI.Text roleLevel;
	public RoleGradeStarController roleGradeStars;
	public void Refresh(int roleId, bool beMaxLevel, bool beInit)
	{
		if (roleHeadIconSprite) {
			roleHeadIconSprite.SetSprite (RoleDataManager.instance.GetRoleIconSprite (roleId));
		}
		// Role 1009 uses the special name image when that widget is assigned and hides the normal
		// one.
		if(roleId == 1009 && (bool)roleNameSprite_Speical)
		{
			roleNameSprite_Speical.gameObject.SetActive(true);
			roleNameSprite_Speical.SetSprite (RoleDataManager.instance.GetRoleNameSprite (roleId));
			if(roleNameSprite)roleNameSprite.gameObject.SetActive(false);
		}else{
			if (roleNameSprite) {
				roleNameSprite.gameObject.SetActive(true);
				roleNameSprite.SetSprite (RoleDataManager.instance.GetRoleNameSprite (roleId));
				roleNameSprite.SetNativeSize ();
			}
			if(roleNameSprite_Speical)roleNameSprite_Speical.gameObject.SetActive(false);
		}
		int grade = RoleDataManager.instance.GetRoleGrade (roleId);
		// Max level forces grade 3 for the quality frame only; the stars still get the role's
		// current grade.
		if (beMaxLevel) {
			grade = 3;
		}
		if (roleQuality) {
			roleQuality.SetSprite (RoleDataManager.instance.GetGradeSprite (grade));
		}
		if (roleGradeStars != null) {
			roleGradeStars.Refresh (roleId, RoleDataManager.instance.GetRoleGrade (roleId), beInit);
		}
		if (roleNameTX) {
			roleNameTX.text = UDataSupport.Instance.GetItemName (roleId);
		}
		if (roleLevel) {
			int curLevel = UDataSupport.Instance.GetItemLevel(roleId);
			if(beMaxLevel){
				curLevel = UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance,roleId);
			}
			// Example: level 7 of max 30 reads as the localized prefix followed by 07/30; with
			// beMaxLevel it shows 30/30.
			roleLevel.text = ULanguageManager.GetString("等级:") + ((curLevel < 10) ? "0" : "") +  curLevel + "/" + UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance,roleId);
		}
	}
}
