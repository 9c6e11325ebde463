/*
 * Decides whether to pop a gift offer at a given push point, using rules read from a server
 * string. Read parses the string into ShowGiftAttr entries. ShowPushGift filters them by path,
 * rolls each unowned gift against its percentage, and opens the panel of the most expensive
 * winner. Each shown gift loses one of its allowed showings, counted only in memory.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowGiftsBox : MonoBehaviour
{
	private static ShowGiftsBox _instance;

	public static ShowGiftsBox instance {
		get {
			return _instance;
		}
	}

	public bool beTest = false;
	public string testGift;
	public class ShowGiftAttr
	{
		public GiftPushType type;
		public GiftPushPath path;
		public int giftPercent = 0;
		public int showTimes = 0;
	}
	public List<ShowGiftAttr> showGiftAttrs = new List<ShowGiftAttr>();
	void Awake(){
		_instance = this;
	}

	/// <summary>
	/// Skipped entirely when the channel check passes, which leaves any previous rules in place; in
	/// the editor with beTest, testGift replaces the server string.
	/// </summary>
	public void Read(){
		if (!AldeniaController.instance.CheckChannelIDStick ()) {
			ReadShowGiftsBoxData(USDKUtils.UServerData.GetServerParamS ("ShowGiftsbox", "false"));
			if (beTest && Application.isEditor) {
				ReadShowGiftsBoxData(testGift);
			}
		}
	}

	/// <summary>
	/// The format is comma-separated rules, each written type_path_percent_times as integers; for
	/// example, 1_2_50_3 means type 1, path 2, 50 percent and 3 showings. The literal false clears
	/// all rules.
	/// </summary>
	void ReadShowGiftsBoxData(string data){
		showGiftAttrs.Clear ();
		if (data.Equals ("false"))
			return;
		if (data.Contains (",")) {
			string[] attrs = data.Split (',');
			for (int i = 0; i < attrs.Length; i++) {
				SetShowGiftAttr (attrs [i]);
			}
		} else {
			SetShowGiftAttr (data);
		}
	}

	void SetShowGiftAttr(string str){
		// Parts without an underscore are ignored; a rule with fewer than four fields or a
		// non-numeric field throws from the indexer or int.Parse.
		if (str.Contains ("_")) {
			string[] attrs = str.Split ('_');
			ShowGiftAttr sGA = new ShowGiftAttr ();
			sGA.type = (GiftPushType)int.Parse (attrs [0]);
			sGA.path = (GiftPushPath)int.Parse (attrs [1]);
			sGA.giftPercent = int.Parse (attrs [2]);
			sGA.showTimes = int.Parse (attrs [3]);
			showGiftAttrs.Add (sGA);
		}
	}

	public bool ShowPushGift(GiftPushPath path){		
		if (showGiftAttrs.Count <= 0 || AldeniaController.instance.CheckChannelIDStick ()  )
			return false;
		List<ShowGiftAttr> targetGiftAttrs = GetShowGiftAttrs (path);
		if (targetGiftAttrs.Count <= 0)
			return false;
		int curGiftId = 0;
		GiftPushType targetType = GiftPushType.None;
		float temppriceInRMB = 0;
		int index = 0;
		// Maps each rule type to its gift item id; the double VIP rule offers 500 when item 501 is
		// already owned, and 501 otherwise.
		for (int i = 0; i < targetGiftAttrs.Count; i++) {
			switch (targetGiftAttrs [i].type) {
			case GiftPushType.黄金VIP:
				curGiftId = 500;
				break;
			case GiftPushType.王者至尊VIP:
				curGiftId = 501;
				break;
			case GiftPushType.双VIP合体界面:
				if (UDataSupport.Instance.GetItemCount(501) > 0)
				{
					curGiftId = 500;
				}else{
					curGiftId = 501;
				}
				break;
			case GiftPushType.喜羊羊战神合体:
				curGiftId = 512;
				GiftXyyTeamHTPanel_30.CheckCanBuy ();
				break;
			case GiftPushType.狼族英勇战队:
				curGiftId = 511;
				GiftHtlThreePanel_25.CheckCanBuy ();
				break;
			case GiftPushType.草原三侠降临:
				curGiftId = 510;
				GiftXyyThreePanel_10.CheckCanBuy();
				break;
			case GiftPushType.灰太狼:
				curGiftId = 1006;
				break;
			case GiftPushType.灰太狼的奖励:
				curGiftId = 513;
				break;
			case GiftPushType.机甲喜羊羊:
				curGiftId = 1009;
				break;
			case GiftPushType.青青草原的福利:
				curGiftId = 514;
				break;
			case GiftPushType.小灰灰:
				curGiftId = 1008;
				break;
			}
			// Candidates must be unowned and have showings left. r runs from 0 to 99, so percent
			// 100 always passes and percent 0 passes only when r is 0.
			if (UDataSupport.Instance.GetItemCount (curGiftId) <= 0 && targetGiftAttrs [i].showTimes > 0) {
				int r = Random.Range (0, 100);
				UPayItem cur = USDKUtils.UPay.GetPayConfigItem (curGiftId, 1, (UDealPayReason)1, false);
				// Among passing rules, the one with the highest real-money price wins. Ties keep
				// the earlier rule, and a price of zero never wins because the running maximum
				// starts at 0.
				if (targetGiftAttrs [i].giftPercent >= r && temppriceInRMB < cur.priceInRMB) {
					targetType = targetGiftAttrs [i].type;
					temppriceInRMB = cur.priceInRMB;
					index = i;
				}
			}
		}
		// targetType stays None when nothing passed, so the default index 0 is never used by
		// itself.
		if (targetType == GiftPushType.None)
			return false;
		targetGiftAttrs [index].showTimes--; 
		ShowGiftPanel (targetGiftAttrs [index].type);
		return true;
	}

	void ShowGiftPanel(GiftPushType type){
		switch (type) {
		case GiftPushType.黄金VIP:
			GiftVipGoldPanel_8.Show (null);
			break;
		case GiftPushType.王者至尊VIP:
			GiftVipKingPanel_25.Show ();
			break;
		case GiftPushType.双VIP合体界面:
			GiftVipPanel.Show (VipType.双VIP);
			break;
		case GiftPushType.喜羊羊战神合体:
			GiftXyyTeamHTPanel_30.Show (null);
			break;
		case GiftPushType.狼族英勇战队:
			GiftHtlThreePanel_25.Show (false, null);
			break;
		case GiftPushType.草原三侠降临:
			GiftXyyThreePanel_10.Show ();
			break;
		case GiftPushType.灰太狼:
			GiftHTLPanel_15.Show (null);
			break;
		case GiftPushType.灰太狼的奖励:
			GiftNewPanel_01.Show ();
			break;
		case GiftPushType.机甲喜羊羊:
			GiftXyyJiJiaPanel_18.Show (null);
			break;
		case GiftPushType.青青草原的福利:
			GiftNewPanel_001.Show ();
			break;
		case GiftPushType.小灰灰:
			GiftXhhPanel_10.Show (null);
			break;
		}
	}

	List<ShowGiftAttr> GetShowGiftAttrs(GiftPushPath path){
		List<ShowGiftAttr> attrs = new List<ShowGiftAttr> ();
		int count = showGiftAttrs.Count;
		for (int i = 0; i < count; i++) {
			if (showGiftAttrs [i].path == path) {
				attrs.Add (showGiftAttrs [i]);
			}
		}
		return attrs;
	}
}
