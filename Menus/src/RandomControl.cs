/*
 * Holds the RandomControl server flag, read with a default of false and with no channel override.
 */
using UnityEngine;

public class RandomControl : MonoBehaviour
{
    private static RandomControl _instance;
    public static RandomControl instance { get { return _instance; } }
    [System.NonSerialized] public bool beRandomControl;

    private void Awake()
    {
        _instance = this;
    }

    public void Read()
    {
        beRandomControl = USDKUtils.UServerData.GetServerParamB("RandomControl", false);
    }
}
