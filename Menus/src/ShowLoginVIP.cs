/*
 * Reads the ShowLoginVIP server flag with a default of true. It forces the flag off only for the
 * IsCU channel, not for the full CheckChannelIDStick set.
 */
using System;
using UnityEngine;

public class ShowLoginVIP : MonoBehaviour
{
    private static ShowLoginVIP _instance;
    public static ShowLoginVIP instance { get { return _instance; } }

    [NonSerialized] public bool beShowLoginVIP=true;
    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        beShowLoginVIP = USDKUtils.UServerData.GetServerParamB("ShowLoginVIP", true);
        if (USDKUtils.UChannelID.IsCU)
        {
            beShowLoginVIP = false;
        }
    }
}
