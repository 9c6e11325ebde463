/*
 * Reads the BeReliveControl server flag with a default of false and forces it off when
 * CheckChannelIDStick is true. Afterwards, only in the editor with beTest set, it forces the flag
 * on, so the test switch wins over the channel rule.
 */
using UnityEngine;

public class BeReliveControl : MonoBehaviour
{
    private static BeReliveControl _instance;
    public static BeReliveControl instance { get { return _instance; } }

    [System.NonSerialized] public bool beReliveControl;
    public bool beTest = false;

    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        beReliveControl = USDKUtils.UServerData.GetServerParamB("BeReliveControl", false);
        if (AldeniaController.instance.CheckChannelIDStick())
        {
            beReliveControl = false;
        }

        if (beTest && Application.isEditor)
        {
            beReliveControl = true;
        }
    }
}
