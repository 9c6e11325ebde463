/*
 * When disabled, reapplies the weather of the fog trigger WeatherMgr has recorded. A Null weather
 * type hides all weather; any other type sets that trigger's type, count, position and size.
 * Nothing happens when no trigger is recorded or its weather is off.
 */
using UnityEngine;

public class CameraWeather : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDisable()
    {

        FogTrigger fog = WeatherMgr.Instance.curFogTrigger;
        if (fog == null || !fog.isUseWeather)
            return;

        if (fog._weatherType == weatherType.Null)
            WeatherMgr.Instance.HideAllWeather();
        else
            WeatherMgr.Instance.SetWeather(fog._weatherType, fog.num, fog.pos, fog.isBig);
    }


}
