/*
 * Tracks daily online time and hands out tiered rewards, one entry of redPacketAtts per tier. The
 * Init coroutine loads the saved tier index and flags and resets them on a new day. Update then
 * counts down from lastDateTime toward the current tier's limitMinutes and broadcasts
 * OnLineTimeChangeEvent. Reaching zero sets beCanGetReward, which stops Update until GetFreeReward
 * grants the items, advances the tier and saves. The static instance is assigned in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class RedPacketAttr
{
	public int limitMinutes;
	public List<S_DataItem> rewardDataItems;
}

public class RedPacketManager : MonoBehaviour
{
	public bool beUseInterTime;
	[NonSerialized]
	public bool checkLinkInter = false;
	public List<S_DataItem> firstGetRedPackReward;
	bool beCanGetReward;
	/// <summary>
	/// Prefix shared by every saved key in this class.
	/// </summary>
	static string SAVE_TYPE = "ON_LINE_";
	public List<RedPacketAttr> redPacketAtts;
	private static RedPacketManager _instance;
	DateTime lastDateTime;
	/// <summary>
	/// Index into redPacketAtts for the current tier; it is reset to 0 on a new day.
	/// </summary>
	int curOnLineTimeIndex;
	public bool BeFirstOnLine {  get { return UPlayerUtils.GetInt(SAVE_TYPE + "BeFirstOnLine", 1) == 1; } set { UPlayerUtils.Save(SAVE_TYPE + "BeFirstOnLine", value ? 1 : 0); } }
	[NonSerialized]
    public bool beHasGetRewardMaxTime = false;

	/// <summary>
	/// Last remaining-seconds value, read by GetLastLimitTime.
	/// </summary>
	int needLastTime;

	bool beLoadTime = false;
	/// <summary>
	/// Last dispatched value, so an event fires only when the whole-second count changes.
	/// </summary>
	int lastTime;

	public static RedPacketManager instance
	{
		get { return _instance; }
	}

	private void Awake()
	{
		_instance = this;
		beLoadTime = false;
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		// Checks for internet once, after 2 seconds. Without a connection beLoadTime stays false,
		// so Update does nothing for the rest of this object's life.
		yield return new WaitForSeconds(2);
		if (!USDKUtils.UCommon.IsHaveInternet)
		{
			checkLinkInter = false;
			yield break;
		}
		else
		{
			checkLinkInter = true;
		}
		curOnLineTimeIndex = UPlayerUtils.GetInt(SAVE_TYPE + "CurOnLineTimeIndex", 0);
		beHasGetRewardMaxTime = UPlayerUtils.GetInt(SAVE_TYPE + "beHasGetRewardMaxTime", 0) != 0;

		// Uses the server parameter when beUseInterTime is set, otherwise the local clock; both
		// values are strings later read by DateTime.Parse.
		string timeStr = beUseInterTime ? USDKUtils.UServerData.GetServerParamS("datetimes", DateTime.Now.ToString()) : DateTime.Now.ToString();
		string lastTimeStr = UPlayerUtils.GetString(SAVE_TYPE + "lastDateTime", "");
		if (lastTimeStr.Equals(""))
		{
			lastTimeStr = timeStr;
		}

		lastDateTime = DateTime.Parse(lastTimeStr);
		var nowDate = DateTime.Parse(timeStr);
		// Compares only DayOfYear, so the same day number in another year counts as the same day.
		// Within a day the saved lastDateTime is kept, so the countdown continues across sessions.
		if (lastDateTime.DayOfYear != nowDate.DayOfYear)
		{
			lastDateTime = nowDate;
			curOnLineTimeIndex = 0;
			beHasGetRewardMaxTime = false;
			Save();
		}

		beLoadTime = true;
	}

	void Save()
	{
		UPlayerUtils.Save(SAVE_TYPE + "lastDateTime", lastDateTime.ToString());
		UPlayerUtils.Save(SAVE_TYPE + "CurOnLineTimeIndex", curOnLineTimeIndex);
		UPlayerUtils.Save(SAVE_TYPE + "beHasGetRewardMaxTime", beHasGetRewardMaxTime ? 1 : 0);
	}

	void Update()
	{
		if (beCanGetReward || !beLoadTime || !USDKUtils.UCommon.IsHaveInternet || beHasGetRewardMaxTime) return;
		// Whole seconds since lastDateTime. With limitMinutes 5 and 90 s elapsed, addTime is 300 -
		// 90 = 210; at 300 s or more it is clamped to 0 and the reward becomes claimable.
		int m = Mathf.FloorToInt((float)(DateTime.Now - lastDateTime).TotalSeconds);
		if (m >= 1)
		{
			// Indexed without a bounds check; the index reaches 4 only together with
			// beHasGetRewardMaxTime, which stops Update, so entries 0 to 3 are needed.
			var ra = GetRedPacketAttr(curOnLineTimeIndex);
			int addTime = ra.limitMinutes * 60 - m;
			if (addTime != lastTime)
			{
				if (addTime <= 0)
				{
					beCanGetReward = true;
					addTime = 0;
				}
				needLastTime = addTime;
				var evt = new OnLineTimeChangeEvent(addTime < 0 ? 0 : addTime);
				UGameEventDispatcher.dispatcherEvent("OnLineTimeChangeEvent", evt);
				lastTime = addTime;
			}
		}
	}

	/// <summary>
	/// 设置刚开始的奖励状态
	/// </summary>
	public void SetInitReward()
	{
		// Makes the reward claimable at once with zero remaining; this is the path the teaching
		// start uses.
		beCanGetReward = true;
		needLastTime = 0;
		var evt = new OnLineTimeChangeEvent(0);
		UGameEventDispatcher.dispatcherEvent("OnLineTimeChangeEvent", evt);
	}

	public int GetLastLimitTime()
	{
		return needLastTime;
	}

	public RedPacketAttr GetRedPacketAttr(int index)
	{
		return redPacketAtts[index];
	}

	public bool CanGetReward()
	{
		return beCanGetReward;
	}

	public int GetCurOnLineIndex()
	{
		return curOnLineTimeIndex;
	}

	public void GetFreeReward()
	{
		// Restarts the countdown from the moment of the claim.
		lastDateTime = DateTime.Now;
		var rewards = GetLimitTimeRedPacketReward(curOnLineTimeIndex);
		var s = "恭喜获得";
		for (int i = 0; i < rewards.Count; i++)
		{
			UDataSupport.Instance.AddItemCount((int)rewards[i].itemEnum, rewards[i].itemNum);
			s += UDataSupport.Instance.GetItemName((int)rewards[i].itemEnum) + rewards[i].itemNum.ToString() + (i < rewards.Count - 1 ? "，" : "");
		}
		GetItemRemindPanel.Show(rewards, false, null, null);
		// The first-online claim does not advance the tier. Later claims do, and the fourth
		// advance marks the daily maximum.
		if (BeFirstOnLine)
		{
			BeFirstOnLine = false;
		}
		else
		{
			curOnLineTimeIndex++;
			if (curOnLineTimeIndex >= 4)
			{
				beHasGetRewardMaxTime = true;
			}
		}

		beCanGetReward = false;
		Save();
	}

	public List<S_DataItem> GetLimitTimeRedPacketReward(int index)
	{
		if (BeFirstOnLine)
		{
			return firstGetRedPackReward;
		}
		// Indexes past Count - 2 clamp to the second-last entry; e.g. with Count 5, index 4
		// returns entry 3.
		if (index > redPacketAtts.Count - 2)
		{
			return redPacketAtts[redPacketAtts.Count - 2].rewardDataItems;
		}
		return redPacketAtts[index].rewardDataItems;
	}

	/// <summary>
	/// Returns the first entry whose limitMinutes is -1, or null if there is none.
	/// </summary>
	public List<S_DataItem> GetBuyRedPacketGiftReward()
	{
		for (int i = 0; i < redPacketAtts.Count; i++)
		{
			if (redPacketAtts[i].limitMinutes == -1)
			{
				return redPacketAtts[i].rewardDataItems;
			}
		}
		return null;
	}
}
