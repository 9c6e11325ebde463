/*
 * Keeps two daily treasure counters and the last treasure time in PlayerPrefs; RefreshDateTime
 * sets both counters to 0 once the local date has moved past the stored one.
 */
using UnityEngine;
using System;

public class FindTreasureManager : MonoBehaviour
{
    static FindTreasureManager _instance;
    public static FindTreasureManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void RefreshDateTime()
    {
        DateTime dateTime = DateTime.Now;
        DateTime lastDateTime = LastFindTreasureTime;
        // Day of year alone misses a year change, so the year test covers it: day 365 of one year
        // against day 1 of the next resets through the second test.
        if(lastDateTime.DayOfYear < dateTime.DayOfYear || lastDateTime.Year < dateTime.Year)
        {
            //兑换次数刷新
            NumToNormalTreasure = 0;
            NumToHighTreasure = 0;
        }
    }

    public int NumToNormalTreasure
    {
        set
        {
            PlayerPrefs.SetInt("UINumToNormalTreasure", value);
        }
        get
        {
            return PlayerPrefs.GetInt("UINumToNormalTreasure", 0);
        }
    }

    public int NumToHighTreasure
    {
        set
        {
            PlayerPrefs.SetInt("UINumToHighTreasure", value);
        }
        get
        {
            return PlayerPrefs.GetInt("UINumToHighTreasure", 0);
        }
    }

    public DateTime LastFindTreasureTime
    {
        set
        {
            PlayerPrefs.SetString("UILastFindTreasureTime", value.Ticks.ToString());
        }
        get
        {
            string stateKey = "UILastFindTreasureTime";
            string str;
            // Stored as a tick count string; when absent it reads as DateTime.MinValue, so the
            // first refresh resets the counters.
            str = PlayerPrefs.GetString(stateKey, (DateTime.MinValue).Ticks.ToString());
            return new DateTime(long.Parse(str));
        }
    }
}
