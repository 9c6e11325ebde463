using UnityEngine;
using UTools;
public enum UIAnimatorType
{
    /// <summary>
    /// Implicit values starting at 0.
    /// </summary>
    间隔播放,
    间隔显示
}
public interface UiCommonInf
{
    void OnClickToGoBack();
}
