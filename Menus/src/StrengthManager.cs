/*
 * Runs a regenerating strength meter stored as the count of item 270 in UDataSupport. Update adds
 * one point per full 10 minutes since the last recovery time, capped at maxStrength, and then
 * resets that time. The time is saved as a ticks string under a UPlayerUtils key.
 */
using UnityEngine;
using System;

public class StrengthManager : MonoBehaviour {

    static StrengthManager _instance;
    public static StrengthManager instance { get { return _instance; } }

    public int maxStrength = 20;
    [HowinInspectorLabel("恢复1体力所需时间（分）")] public int recoverStrentByMinite = 10;
    public int StrengthNum
    {
        get
        {
            return UDataSupport.Instance.GetItemCount(270);
        }
        // Turns an absolute assignment into an add or a use of the difference. Assigning the
        // current value calls UseItemCount with 0.
        set
        {
            if (value>StrengthNum)
            {
                UDataSupport.Instance.AddItemCount(270, value-StrengthNum);
            }
            else
            {
                UDataSupport.Instance.UseItemCount(270,StrengthNum-value);
            }
        }
    }
    //需要额外数据存储恢复时间
    public DateTime lastRecoverStrengthTime
    {
        get
        {
            string key = "lastRecoverStrengthTime";
            // With nothing saved, the default ticks give DateTime.MinValue. The first read then
            // saves the current time, which starts the clock.
            string timeTicks = UPlayerUtils.GetString(key, DateTime.MinValue.Ticks.ToString());
            DateTime time = new DateTime(long.Parse(timeTicks));
            if (time == DateTime.MinValue)
            {
                lastRecoverStrengthTime = DateTime.Now;
                return DateTime.Now;
            }
            return time;
        }
        set
        {
            UPlayerUtils.Save("lastRecoverStrengthTime", value.Ticks.ToString());
        }
    }
    public TimeSpan remainTime{
        get
        {
            // The value is lastRecoverStrengthTime + 10 minutes - now.
            return lastRecoverStrengthTime - DateTime.Now.AddMinutes(-10);
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public bool IsMaxStrength()
    {
        return StrengthNum >= maxStrength;
    }

    void Update()
    {
        // Recovery happens only below the cap, so time spent at the cap is not banked.
        if (StrengthNum<maxStrength)
        {
            // The interval here is the literal 10 minutes. For example, 25 minutes gives 2 points.
            // Resetting the time to now drops the leftover 5 minutes.
            int delta = Mathf.FloorToInt((float)(DateTime.Now-lastRecoverStrengthTime).TotalMinutes);
            if (delta>=10)
            {
                int increaseVaule = delta / 10;
                if (StrengthNum + increaseVaule > maxStrength)
                {
                    StrengthNum = maxStrength;
                }
                else
                {
                    StrengthNum+=increaseVaule;
                }
                lastRecoverStrengthTime = DateTime.Now;
            }
        }
    }

}
