/*
 * Declares an enum of three UI animation values, numbered 0 to 2.
 */
using UnityEngine;
public enum UIAniType
{
    移动,
    缩放,
    透明度
}
