/*
 * Serializable settings for a falling-leaf effect. They hold the appearance interval and lifetime,
 * a screen-ratio Y position, and a screen-ratio Z range from min to max; the object and timer
 * fields are hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class LeafEffet{
    [HideInInspector]
    public GameObject leafEffectObj;
    [CNName("落叶特效出现的间隔")]
    public float  leafEffectInterval = 10.0f;
    [CNName("落叶特效存在时间")]
    public float  leafEffectExitTime = 2f;
    [HideInInspector]
    public float  leafEffectTime = 0;
    [CNName("落叶特效屏幕比列 Y轴")]
    public float  leafEffectPosY = 0.0f;
    [CNName("落叶特效屏幕比列Z轴Min")]
    public float  leafEffectPosZMin = 0.3f;
    [CNName("落叶特效屏幕比列Z轴Max")]
    public float  leafEffectPosZMax = 0.7f;

}
