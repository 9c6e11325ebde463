/*
 * Reads the ShowBtUI server flag with a default of false and forces it off on CheckChannelIDStick
 * channels. In the editor with beTest set, it then forces the flag on, overriding both.
 */
using System;
using UnityEngine;

public class ShowBtUI : MonoBehaviour
{
    private static ShowBtUI _instance;
    public static ShowBtUI instance { get { return _instance; } }

    [NonSerialized]public bool beShowBtUI=false;

    public bool beTest;
    private void Awake()
    {
        _instance = this;
    }



    public void Read()
    {
        beShowBtUI = USDKUtils.UServerData.GetServerParamB("ShowBtUI", false);
        if (AldeniaController.instance.CheckChannelIDStick())
        {
            beShowBtUI = false;
        }
        if (beTest && Application.isEditor)
        {
            beShowBtUI = true;
        }
    }
}
