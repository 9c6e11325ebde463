/*
 * Collects the server-driven flag components. ReadServerControl asks each one to re-read its
 * value. GeneralControl is read first because its fresh result decides whether the seven flags
 * inside the if are refreshed at all. CheckChannelIDStick is the shared channel test that those
 * readers use to override server values.
 */
using UnityEngine;

public class AldeniaController : MonoBehaviour
{
    public static AldeniaController instance;

    private void Awake()
    {
        instance = this;
    }

    public void ReadServerControl()
    {
        GeneralControl.instance.Read();
        if (GeneralControl.instance.beGeneralControl)
        {
            // Each instance must already be set by its own Awake, or this call throws.
            BePopRole.instance.Read();
            BeReliveControl.instance.Read();
            BeShowCostConfirm.instance.Read();
            RandomControl.instance.Read();
            ShowBtUI.instance.Read();
            ShowGiftsBox.instance.Read();
            TryPushControl.instance.Read();
        }
        ShowLoginVIP.instance.Read();
        ShowRedBacket.instance.Read();
    }

    /// <summary>
    /// 检测是否为计费点渠道
    /// </summary>
    /// <returns></returns>
    public bool CheckChannelIDStick()
    {
        if (
            USDKUtils.UChannelID.IsCM ||
            USDKUtils.UChannelID.IsCMMM ||
            USDKUtils.UChannelID.IsCT ||
            USDKUtils.UChannelID.IsCU
            )
            return true;
        else
            return false;
    }
}
