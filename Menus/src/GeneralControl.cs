/*
 * Reads the GeneralControl server flag with a default of true and forces it false on
 * CheckChannelIDStick channels. AldeniaController and ShowRedBacket read the result, so it must be
 * read before them.
 */
using UnityEngine;

public class GeneralControl : MonoBehaviour
{
    private static GeneralControl _instance;
    public static GeneralControl instance { get { return _instance; } }

    [System.NonSerialized] public bool beGeneralControl=true;

    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        beGeneralControl = USDKUtils.UServerData.GetServerParamB("GeneralControl", true);
        if (AldeniaController.instance.CheckChannelIDStick())
        {
            beGeneralControl = false;
        }
    }
}
