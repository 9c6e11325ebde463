/*
 * Read combines the server flag, the editor test switch, and the channel and GeneralControl
 * overrides. It also re-arms the saved CanShowRedBacket once the saved day is not today.
 * CheckShowRedBacket then returns true at most once until the next re-arm.
 */
using System;
using UnityEngine;

public class ShowRedBacket : MonoBehaviour
{
    private static ShowRedBacket _instance;
    public static ShowRedBacket instance { get { return _instance; } }

    [System.NonSerialized] public bool beShowRedBacket=false;

    public bool beTest;
    public bool CanShowRedBacket
    {
        get { return UPlayerUtils.GetInt("CanShowRedBacket", 1) == 1; }
        set { UPlayerUtils.Save("CanShowRedBacket", value ? 1 : 0); }
    }

    public string SaveShowRedBacketDay
    {
        get { return UPlayerUtils.GetString("SaveShowRedBacketDay", ""); }
        set { UPlayerUtils.Save("SaveShowRedBacketDay", value); }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        beShowRedBacket = USDKUtils.UServerData.GetServerParamB("ShowRedBacket", false);
        if (beTest && Application.isEditor)
        {
            beShowRedBacket = true;
        }

        // Runs after the beTest override, so on these channels or with GeneralControl off the flag
        // is false even in editor tests.
        if (AldeniaController.instance.CheckChannelIDStick() || !GeneralControl.instance.beGeneralControl)
        {
            beShowRedBacket = false;
        }

        if (SaveShowRedBacketDay.Equals(""))
        {
            CanShowRedBacket = true;
        }
        else
        {
            DateTime t1 = DateTime.Parse(SaveShowRedBacketDay);

            if (t1.Year != DateTime.Now.Year || t1.DayOfYear != DateTime.Now.DayOfYear)
            {
                CanShowRedBacket = true;
            }
        }
    }

    public bool CheckShowRedBacket(bool beFirst)
    {
        if (!beShowRedBacket || !CanShowRedBacket)
            return false;

        // beFirst always blocks. Otherwise Random.Range(0,100) yields 0 to 99, and values above 50
        // block, so 51 of the 100 values let it through.
        if (beFirst || UnityEngine.Random.Range(0,100)>50)
            return false;
        CanShowRedBacket = false;
        SaveShowRedBacketDay = DateTime.Now.ToString();
        return true;
    }
}
