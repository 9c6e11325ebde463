/*
 * Shows the skill-name banner for a role. ShowSkillNameWord maps role 1009 to 1010 when
 * GetRoleWear reports true. It then activates every entry whose roleId matches and sets that
 * entry's image to its named sprite at native size. Init hides all entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class SkillNameController : MonoBehaviour {
    [Serializable]
    public class SkillNameShow {
        public ItemID roleId;
        public GameObject skillNameObj;
        public Image skillNameImage;
        public string skillNameSprite;
    }
    public List<SkillNameShow> skillNameList;

    public void Init() {
		for(int i = 0;i < skillNameList.Count;i++) {
            skillNameList[i].skillNameObj.SetActive(false);
        }
    }

    public void ShowSkillNameWord(int roleId) {
		// 喜羊羊合体技能
		if(roleId == 1009 && RoleDataManager.instance.GetRoleWear(roleId)) {
			roleId = 1010;
		}
		for (int i = 0;i < skillNameList.Count;i++) {
			if (roleId == (int)skillNameList [i].roleId) {
				skillNameList[i].skillNameObj.SetActive (true);
				ImageUtil.SetSprite (skillNameList [i].skillNameImage,skillNameList [i].skillNameSprite);
				skillNameList [i].skillNameImage.SetNativeSize ();
			}
		}
    }
}
