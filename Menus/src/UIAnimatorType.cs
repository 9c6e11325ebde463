/*
 * Declares a three-value animator type enum and UiCommonInf, which requires a back-click handler.
 */
using UnityEngine;
public enum UIAnimatorType
{
    间隔播放,
    间隔显示,
    //只在目标显示时计时
    显示条件
}
public interface UiCommonInf
{
    void OnClickToGoBack();
}
