/*
 * Fills a price button for a pay item and reports which currency it chose. RefreshCost tries
 * fragments first, then coin, then diamond, then real money, and shows either the otherCost group
 * or the RMBCost group. Purchase labels switch between buy and claim wording based on ShowBtUI's
 * global flag, the local beShowBtUI switch and the special-user gift case.
 */
using UnityEngine;

public class ShowCost : MonoBehaviour
{
	public bool beGiftCost;
	public bool beShowBtUI = true;
	public GameObject RMBCost;
	public UnityEngine.UI.Text RMBText;
	public UnityEngine.UI.Text RMBText_Special;
	public GameObject otherCost;
	public UnityEngine.UI.Text otherCostNum;
	public UnityEngine.UI.Image otherIcon;
	public bool showFragmentCost = true;
	public bool showFragmentWhenEnough = true;
	public UnityEngine.UI.Text[] otherCostText;
	/// <summary>
	/// Both groups are hidden first, so only the chosen one ends up visible.
	/// </summary>
	public PayType RefreshCost(UPayItem upayItem,PayReason reason){	
		if (RMBCost != null) {
			RMBCost.SetActive (false);
		}
		if (otherCost != null) {
			otherCost.SetActive (false);
		}
		if (showFragmentCost) {
			// Only the first fragment price entry is used. With showFragmentWhenEnough the
			// fragment cost shows only if the player owns at least that count; otherwise it shows
			// whenever a fragment price exists.
			if (showFragmentWhenEnough) {
				if (upayItem.priceInFragments != null && upayItem.priceInFragments.Count != 0 && UDataSupport.Instance.GetItemCount (upayItem.priceInFragments [0].itemId) >= upayItem.priceInFragments [0].Count) {
					otherCost.SetActive (true);
					otherCostNum.text = upayItem.priceInFragments [0].Count.ToString ();
					otherIcon.SetSprite (UDataManager.GetValueById<UDataItem> (upayItem.priceInFragments [0].itemId).icon);
					return PayType.碎片;
				}
			} else {
				if (upayItem.priceInFragments != null && upayItem.priceInFragments.Count != 0) {
					otherCost.SetActive (true);
					otherCostNum.text = upayItem.priceInFragments [0].Count.ToString ();
					otherIcon.SetSprite (UDataManager.GetValueById<UDataItem> (upayItem.priceInFragments [0].itemId).icon);
					return PayType.碎片;
				}
			}

		}
		if (upayItem.priceInCoin > 0) {
			otherCost.SetActive (true);
			otherCostNum.text = upayItem.priceInCoin.ToString ();
			// Coin uses item 2's icon and diamond uses item 1's; both also relabel otherCostText
			// through the private overload.
			otherIcon.SetSprite (UDataManager.GetValueById<UDataItem> (2).icon);
			RefreshCost (reason);
			return PayType.金币;
		} else if (upayItem.priceInDiamond > 0) {
			otherCost.SetActive (true);
			otherCostNum.text = upayItem.priceInDiamond.ToString ();
			otherIcon.SetSprite (UDataManager.GetValueById<UDataItem> (1).icon);
			RefreshCost (reason);
			return PayType.钻石;
		} else {
			if (upayItem.priceInRMB > 0) {
				RMBCost.SetActive (true);
				// Example: priceInRMB 6 with reason 升级 gives 6, then localized 元, then localized
				// 升级. For 购买, the claim wording or bare buy wording replaces the whole string and
				// drops the price.
				string str = upayItem.priceInRMB.ToString() + ULanguageManager.GetString("元");
				switch (reason) {
				case PayReason.购买:
					str += ULanguageManager.GetString("购买");
					if (beShowBtUI && ShowBtUI.instance.beShowBtUI) {
						str = ULanguageManager.GetString("领取");
					}
					if (beGiftCost && USDKUtils.UCommon.IsSpecialUser) {
						if (ShowBtUI.instance.beShowBtUI)
						{
							str = ULanguageManager.GetString("购买");
						}
					}
					break;
				case PayReason.升级:
					str += ULanguageManager.GetString("升级");
					break;
				case PayReason.进阶:
					str += ULanguageManager.GetString("进阶");
					break;
				case PayReason.一键满级:
					str += ULanguageManager.GetString("一键满级");
					break;
				case PayReason.兑换:
					str += ULanguageManager.GetString("兑换");
					break;
				case PayReason.兑换装扮:
					str += ULanguageManager.GetString("兑换装扮");
					break;
				}
				RMBText.text = str;
				// When the special text exists it gets the same string, and the plain text shows
				// instead if the channel check passes or there is no internet.
				if (RMBText_Special)
				{
					RMBText_Special.text = str;
					if(AldeniaController.instance.CheckChannelIDStick () || !USDKUtils.UCommon.IsHaveInternet)
					{
						RMBText.gameObject.SetActive(true);
						RMBText_Special.gameObject.SetActive(false);
					}else{
						RMBText.gameObject.SetActive(false);
						RMBText_Special.gameObject.SetActive(true);
					}
				}
			
			}
			return PayType.人民币;
		}
	}

	/// <summary>
	/// Acts only for 购买. Later checks overwrite earlier ones, so the special-user gift case ends on
	/// buy wording.
	/// </summary>
	void RefreshCost(PayReason reason){
		if (reason == PayReason.购买) {
			for (int i = 0; i < otherCostText.Length; i++) {
				otherCostText [i].text = ULanguageManager.GetString ("购买");
				if (beShowBtUI && ShowBtUI.instance.beShowBtUI) {
					otherCostText [i].text = ULanguageManager.GetString ("领取");
				}
				if (beGiftCost && USDKUtils.UCommon.IsSpecialUser) {
					otherCostText [i].text = ULanguageManager.GetString ("购买");
				}
			}
		}
	}

	/// <summary>
	/// Shows the real-money group with arbitrary text and hides the other-cost group.
	/// </summary>
	public void SetBtnText(string text) {
		if (RMBCost != null)
		{
			RMBCost.SetActive(true);
		}
		if (otherCost != null)
		{
			otherCost.SetActive(false);
		}
		if(RMBText) RMBText.text = text;
	}
}
