/*
 * Picks one weather type at random from weighted rates and applies it through WeatherMgr, together
 * with optional fog and sky colour changes. This happens on the first frame after enabling that a
 * PlayerControl instance exists. Disabling hides the weather and reverts fog and sky.
 */
using UnityEngine;

[System.Serializable]
public class weatherRateData
{
    public weatherType type;
    public float rate;
}


public class SingleWeather : MonoBehaviour
{
    public weatherRateData[] data;
    [CNName("生成位置偏移")]
    public Vector3 creatPos = Vector3.zero;
    public int num;
    public bool isBig;

    private bool isCreated = false;
    [CNName("启用雾化配置")]
    public bool isUseFog = false;
    public Color changeColor;
    public float delayTime = 0f;
    public float changeTime = 1f;

    public bool isChangeSky = false;
    public float skyChangeTime = 1f;
    public Color skyColor;
    public float skyDelayTime = 0f;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        isCreated = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Waiting for PlayerControl.Instance holds setup back until the player exists; isCreated
        // then limits it to once per enable.
        if (!isCreated && PlayerControl.Instance != null)
        {
            isCreated = true;
            creatWeather();
            if (isUseFog)
            {
                WeatherMgr.Instance.ChangeFog(delayTime, changeTime, changeColor);
            }
            if (isChangeSky)
                WeatherMgr.Instance.ChangeSky(skyDelayTime, skyChangeTime, skyColor);
        }
    }

    private void creatWeather()
    {
        // One roll is checked against the running total of rates, and the first match sets the weather and stops. If no
        // entry matches, no weather is set.
        float val = Random.Range(0f, 1f);
        float sum = 0f;
        for (int i = 0; i < data.Length; i++)
        {
            // Example: rates 0.2 and 0.5 give totals 0.2 and 0.7, so a roll of 0.1 picks the first
            // entry and 0.4 the second. Float Random.Range can return 1, so totals of exactly 1
            // can still miss.
            sum += data[i].rate;
            if (val < sum)
            {
                WeatherMgr.Instance.SetWeather(data[i].type, num, creatPos, isBig);
                return;
            }
        }
    }

    void OnDisable()
    {
        if (WeatherMgr.Instance != null)
        {
            // Weather is hidden even when the roll picked nothing.
            WeatherMgr.Instance.HideAllWeather();
            if (isUseFog)
                WeatherMgr.Instance.BackFog(0, changeTime);
            if (isChangeSky)
                WeatherMgr.Instance.BackSky(skyChangeTime);
        }

    }


}
