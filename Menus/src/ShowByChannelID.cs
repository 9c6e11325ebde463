/*
 * On each enable, may hide its own GameObject. With beShowByChannelIDStick set, it stays visible
 * only on CheckChannelIDStick channels or with no internet; when cleared, only on other channels
 * with internet.
 */
using UnityEngine;

public class ShowByChannelID : MonoBehaviour
{
    public bool beShowByChannelIDStick=true;

    private void OnEnable()
    {
        if (beShowByChannelIDStick)
        {
            if (!AldeniaController.instance.CheckChannelIDStick() && USDKUtils.UCommon.IsHaveInternet)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (AldeniaController.instance.CheckChannelIDStick() || !USDKUtils.UCommon.IsHaveInternet)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
