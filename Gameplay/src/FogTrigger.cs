/*
 * Scene trigger volume that acts when the player first enters it. It changes the fog, starts or
 * clears weather after a delay through BackgroundWorker, and changes the sky colour through
 * WeatherMgr. Disabling it clears weather and reverts fog and sky. It registers itself as
 * WeatherMgr's curFogTrigger, which CameraWeather reads to reapply its weather. It fires once per
 * enable.
 */
using UnityEngine;

public partial class FogTrigger : MonoBehaviour
{

    //----------雾化---------
    [CNName("启用雾化配置")]
    public bool isUseFog = true;

    public enum FogTriggerType
    {
        进入, 退出
    }
    public FogTriggerType type = FogTriggerType.进入;

    public float delayTime = 0f;
    public float changeTime = 1f;
    public Color changeColor;

    private bool isTrigger = false;
    //----------天气---------
    [CNName("启用天气配置")]
    public bool isUseWeather = true;
    public weatherType _weatherType = weatherType.Null;
    public bool isBig = false;
    public Vector3 pos;
    public int num = 0;

    public float weatherDelay = 0;

    //---------boss摄像机--------
    public bool isBossCamera = false;


    //---------天空配置--------

    public bool isChangeSky = false;
    public float skyChangeTime = 1f;
    public Color skyColor;
    public float skyDelayTime = 0f;

    //---------波数配置--------
    public bool isUseWaveNum = false;
    public int waveNum = 0;

    //-------------------------

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        isTrigger = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // Entry is ignored when the trigger has already fired, when the collider is not the
        // player's, or when isUseWaveNum is set, so a wave-number trigger never fires from a
        // collision here.
        if (isTrigger || other.gameObject != PlayerControl.Instance.gameObject || isUseWaveNum)
            return;
        isTrigger = true;
        triggerFunc();
    }
    private static BackgroundWorker.DelayRunMethod dl = null;
    private void triggerFunc()
    {
        if (isUseFog)
        {
            // curFogTrigger is set only when fog is in use, so a weather-only trigger is never the
            // one CameraWeather reapplies.
            WeatherMgr.Instance.curFogTrigger = this;

            if (type == FogTriggerType.进入)
            {
                WeatherMgr.Instance.ChangeFog(delayTime, changeTime, changeColor);

            }
            else if (type == FogTriggerType.退出)
                WeatherMgr.Instance.BackFog(0, changeTime);
        }
        if (isUseWeather)
        {
            // With isBossCamera set, entry neither starts nor clears weather.
            if (!isBossCamera)
            {
                if (_weatherType == weatherType.Null)
                    BackgroundWorker.Instance.Play(weatherDelay, delegate() { WeatherMgr.Instance.HideAllWeather(); });
                else
                    BackgroundWorker.Instance.Play(weatherDelay, dl == null ? delegate() { WeatherMgr.Instance.SetWeather(_weatherType, num, pos, isBig); } : dl);
            }
        }
        if (isChangeSky)
            WeatherMgr.Instance.ChangeSky(skyDelayTime, skyChangeTime, skyColor);
    }

    void OnDisable()
    {
        if (WeatherMgr.Instance != null)
        {
            // Clearing curFogTrigger leaves CameraWeather nothing to reapply until another fog
            // trigger fires.
            WeatherMgr.Instance.curFogTrigger = null;
            WeatherMgr.Instance.HideAllWeather();
            if (isUseFog)
                WeatherMgr.Instance.BackFog(0, changeTime);
            if (isChangeSky)
                WeatherMgr.Instance.BackSky(skyChangeTime);
        }

    }

}
