/*
 * Declares a serializable enum of five dialog path values, numbered 0 to 4.
 */
using System;
using UnityEngine;

[Serializable]
public enum DialogPath
{
    关卡开始,
    关卡结束,
    狼族战队试用前,
    第一个开场镜头,
    战队开启
}
