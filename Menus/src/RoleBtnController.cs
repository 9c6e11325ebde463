/*
 * Chooses which purchase buttons to show for a role and fills in their prices. Refresh first hides
 * everything. For an owned role below max level, it shows the grade-step or upgrade button plus
 * the one-key max button. For a role not owned, it shows buy, and also exchange and fragment info
 * when the price lists fragments. Unassigned buttons are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleBtnController : MonoBehaviour {
	public GameObject buyBtn;
	public ShowCost buyCost;

	public GameObject upgradeBtn;
	public ShowCost UpgradeCost;

	public GameObject oneKeyUpgradeBtn;
	public ShowCost oneKeyCost;

	public GameObject stepBtn;
	public ShowCost stepCost;

	public GameObject exchageBtn;
	public ShowCost exchangeCost;

	public FragmentInfoController fragmentInfo;

	public void Refresh(int roleId, bool beHide = false)
	{
		Hide ();
		if (beHide) {
			return;
		}
	
		// A count above 0 means the role is owned; any other count takes the buy path.
		if (UDataSupport.Instance.GetItemCount (roleId) > 0) 
		{
			UPayItem payItem;

			//满级无按钮
			if(UDataSupportExternal.IsItemMaxLevel (UDataSupport.Instance, roleId)){

			}
			else
			{
				//进阶按钮
				if (RoleDataManager.instance.IsRoleGradeing (roleId) && stepBtn) {
					stepBtn.SetActive (true);
					// The step price is looked up with a negative level: if GetRoleUpGrade returns
					// 2, the request uses -3.
					payItem = USDKUtils.UPay.GetPayConfigItem (roleId, -(RoleDataManager.instance.GetRoleUpGrade (roleId) + 1));
					// Fragment info appears only when RefreshCost reports a fragment price, and it
					// uses the first fragment entry.
					if (stepCost.RefreshCost (payItem, PayReason.进阶) == PayType.碎片) {
						fragmentInfo.Refresh (payItem.priceInFragments [0].itemId);
						fragmentInfo.gameObject.SetActive (true);
					}
				} else if (upgradeBtn) {
					upgradeBtn.SetActive (true);
					// The upgrade price is for the level after the current one.
					payItem = USDKUtils.UPay.GetPayConfigItem (roleId, UDataSupport.Instance.GetItemLevel (roleId ) + 1);
					if (UpgradeCost.RefreshCost (payItem, PayReason.升级) == PayType.碎片) {
						fragmentInfo.Refresh (payItem.priceInFragments [0].itemId);
						fragmentInfo.gameObject.SetActive (true);
					}
				}

				//一键满级
				if (oneKeyUpgradeBtn) {
					oneKeyUpgradeBtn.SetActive (true);

					oneKeyCost.RefreshCost (USDKUtils.UPay.GetPayConfigItem (roleId, UDataSupportExternal.GetItemMaxLevel (UDataSupport.Instance, roleId), UDealPayReason.一键满级), PayReason.一键满级);
				}
			}
		} 
	
		//购买按钮与兑换按钮
		else
		{
			// Buying uses the level-1 price config.
			UPayItem payItem = USDKUtils.UPay.GetPayConfigItem (roleId, 1, UDealPayReason.升级, false);
			if (buyBtn) {
				buyBtn.SetActive (true);
				buyCost.RefreshCost (payItem, PayReason.购买);
			}

			// Exchange needs at least one fragment price in the config.
			if (payItem.priceInFragments != null && payItem.priceInFragments.Count > 0) {

				if (exchageBtn) {
					exchageBtn.SetActive (true);
					exchangeCost.RefreshCost (payItem, PayReason.购买);
				}
				if (fragmentInfo) {
					fragmentInfo.Refresh (payItem.priceInFragments [0].itemId);
					fragmentInfo.gameObject.SetActive (true);
				}
			}	
		}
	}

	/// <summary>
	/// Clears every optional button and the fragment panel so each Refresh starts with nothing
	/// shown.
	/// </summary>
	private void Hide()
	{
		if (buyBtn) {
			buyBtn.SetActive (false);
		}
		if (exchageBtn) {
			exchageBtn.SetActive (false);
		}
		if (upgradeBtn) {
			upgradeBtn.SetActive (false);
		}
		if (oneKeyUpgradeBtn) {
			oneKeyUpgradeBtn.SetActive (false);
		}
		if (stepBtn) {
			stepBtn.SetActive (false);
		}
		if (fragmentInfo) {
			fragmentInfo.gameObject.SetActive (false);
		}
	}
}
