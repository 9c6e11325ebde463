/*
 * Tracks the daily login record, stored as one string of a date and a consecutive-day count joined
 * by an underscore. It exposes the per-day reward config from the Inspector, and Awake sets a
 * static seven-day flag that other managers read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LoginRewardManager : MonoBehaviour
{
    private static LoginRewardManager _instance;
    public static LoginRewardManager instance
    {
        get
        {
            return _instance;
        }
    }

    public static bool beHasLoginSevenDay;
    public List<LoginRewardDayAttr> rewardDaysAttr = new List<LoginRewardDayAttr>();

    void Awake()
    {
        _instance = this;

        string[] info = GetLoginInfo();

        // Index 1 is the day count. Integer division makes the flag true from 7 days up: 6 / 7 = 0
        // but 7 / 7 = 1.
        int days = int.Parse(info[1]);

        if (days / 7 > 0)
        {
            beHasLoginSevenDay = true;
        }
        else
        {
            beHasLoginSevenDay = false;
        }
    }

    //上次登录时间和连续登录天数
    public string LoginInfo
    {
        get
        {
            // The default is yesterday with 0 days, so a player with no record reads as not having
            // claimed today. The date is written and parsed in the current culture's format.
            return UPlayerUtils.GetString("loginInfo", (DateTime.Now.AddDays(-1)) + "_0");
        }
        set
        {
            UPlayerUtils.Save("loginInfo", value);
        }
    }


    public string[] GetLoginInfo()
    {
        return LoginInfo.Split('_');
    }

    /// <summary>
    /// 检测今天是否领取了登录奖励
    /// </summary>
    /// <returns></returns>
    public bool IsTodayGetLoginReward()
    {
        string[] info = GetLoginInfo();
        // Compares year and day of year only, so time of day is ignored.
        return DateTime.Now.Year == DateTime.Parse(info[0]).Year && DateTime.Now.DayOfYear == DateTime.Parse(info[0]).DayOfYear;
    }
    
    public LoginRewardDayAttr GetRewardDaysAttr(int day)
    {
        // Returns null for any day past the end of the list.
        return day >= rewardDaysAttr.Count ? null : rewardDaysAttr[day];
    }

}

[Serializable]
public class LoginRewardDayAttr
{
    [Serializable]
    public class LoginRewardItemAttr
    {
        public ItemID itemId;
        public int itemNum;

        public ItemID firstItemId;
        public int firstItemNum;
    }


    public List<LoginRewardItemAttr> rewardItemAttrs;
}
