/*
 * Reads isShowCostConfirm from the server with a default of true. On channels where
 * CheckChannelIDStick is true, the server value is ignored and the flag is forced true.
 */
using System;
using UnityEngine;

public class BeShowCostConfirm : MonoBehaviour
{
    private static BeShowCostConfirm _instance;
    public static BeShowCostConfirm instance { get { return _instance; } }

    [NonSerialized] public bool isShowCostConfirm = true;

    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        isShowCostConfirm = USDKUtils.UServerData.GetServerParamB("isShowCostConfirm", true);
        if (AldeniaController.instance.CheckChannelIDStick())
        {
            isShowCostConfirm = true;
        }
    }
}
