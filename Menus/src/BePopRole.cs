/*
 * Decides which role or armour to push to the player for purchase, from a server flag and three
 * lists filled in the inspector. Read must run before the Get methods, because both return
 * defaults while bePopRole is false. GetPushLeaderId picks a role for a level from
 * pushLeaderAttrs, and GetLevelTargetPushRole picks from the sheep or wolf list by level parity.
 */
using UnityEngine;
using System.Collections.Generic;

public class BePopRole : MonoBehaviour
{
	private static BePopRole _instance;
	[System.NonSerialized]
	public bool bePopRole = false;
	public bool beTest = false;

	public static BePopRole instance {
		get {
			return _instance;
		}
	}
	public List<PushLeaderAttr> pushLeaderAttrs;
	public List<PushLeaderAttr> pushSheepAttrs;
	public List<PushLeaderAttr> pushWolfAttrs;

	/// <summary>
	/// The last instance to wake becomes the static instance.
	/// </summary>
	void Awake(){
		_instance = this;
	}

	/// <summary>
	/// Later steps override earlier ones: the channel check forces false, then the editor test flag
	/// forces true.
	/// </summary>
	public void Read(){
		bePopRole = USDKUtils.UServerData.GetServerParamB ("bePopRole", false);
		if (AldeniaController.instance.CheckChannelIDStick ()) {
			bePopRole = false;
		}
		if (beTest && Application.isEditor) {
			bePopRole = true;
		}
	}

	/// <summary>
	/// Returns the first entry for levelId whose item is not owned. Armour entries also need their
	/// armour unowned, and they set the role to wear it. Owned entries are skipped, and with no
	/// match curRoleId is returned.
	/// </summary>
	public int GetPushLeaderId(int curRoleId, int levelId){
		if (bePopRole) {
			for (int i = 0; i < pushLeaderAttrs.Count; i++) {
				if (pushLeaderAttrs [i].levelId == levelId) {
					if (UDataSupport.Instance.GetItemCount ((int)pushLeaderAttrs [i].itemId) <= 0) {
						if (pushLeaderAttrs [i].beArmour) {
							if (UDataSupport.Instance.GetItemCount (EquipManager.instance.GetRoleArmourId ((int)pushLeaderAttrs [i].itemId)) <= 0) {
								RoleDataManager.instance.SetRoleWear ((int)pushLeaderAttrs [i].itemId, true);
								return (int)pushLeaderAttrs [i].itemId;
							}
						} else {
							return (int)pushLeaderAttrs [i].itemId;
						}
					}
				}
			}
		} 
		return curRoleId;
	}

	public PushLeaderAttr GetLevelTargetPushRole(int level){
		if (!bePopRole) {
			return new PushLeaderAttr (){ itemId = (ItemID)RoleDataManager.instance.LeaderId, payReason = PayReason.升级 };
		} else {
			// Odd levels use the sheep list and even levels the wolf list; for example, level 3
			// gives 3 % 2 = 1, so the sheep list.
			List<PushLeaderAttr> targetLeaderAttrs = level % 2 != 0 ? pushSheepAttrs : pushWolfAttrs;
			// Three passes in priority order: an unowned role to buy, a role below max level, then
			// unowned armour. The returned entry is the list element itself, with its payReason
			// and beArmour overwritten.
			for (int i = 0; i < targetLeaderAttrs.Count; i++) {
				if (UDataSupport.Instance.GetItemCount ((int)targetLeaderAttrs [i].itemId) <= 0) {
					targetLeaderAttrs [i].payReason = PayReason.购买;
					targetLeaderAttrs [i].beArmour = false;
					return targetLeaderAttrs [i];
				}
			}
			for (int i = 0; i < targetLeaderAttrs.Count; i++) {
				if (UDataSupport.Instance.GetItemLevel ((int)targetLeaderAttrs [i].itemId) < (UDataSupportExternal.GetItemMaxLevel (UDataSupport.Instance, (int)targetLeaderAttrs [i].itemId))) {
					targetLeaderAttrs [i].payReason = PayReason.一键满级;
					targetLeaderAttrs [i].beArmour = false;
					return targetLeaderAttrs [i];
				}
			}
			for (int i = 0; i < targetLeaderAttrs.Count; i++) {
				if (UDataSupport.Instance.GetItemCount (EquipManager.instance.GetRoleArmourId ((int)targetLeaderAttrs [i].itemId)) <= 0) {
					targetLeaderAttrs [i].payReason = PayReason.购买;
					targetLeaderAttrs [i].beArmour = true;
					return targetLeaderAttrs [i];
				}
			}
			return new PushLeaderAttr (){ itemId = (ItemID)RoleDataManager.instance.LeaderId, payReason = PayReason.升级 };
		}
	}
}
[System.Serializable]
public class PushLeaderAttr{
	public int levelId;
	public ItemID itemId;
	public bool beArmour;
	public PayReason payReason;
}
