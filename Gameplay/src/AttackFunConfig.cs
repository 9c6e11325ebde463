/*
 * Groups serializable attack-creation settings: a BulletAttackType mode and three float
 * trigger-box timings. The delay defaults to 0, the show time to -1 and the interval to 0.
 */
using UnityEngine;
using System;
using KV;

/// <summary>
/// 设置攻击创建方式的配置
/// </summary>
[System.Serializable]
public class  AttackFunConfig 
{
    [CNName ("攻击方式")]
    public BulletAttackType bulletAttackType;
    public float triggerBoxDelayTime = 0;
    /// <summary>
    /// 子弹自动消失的时间
    /// </summary>
    [VisibilityWithEnum("bulletAttackType", false, (int)BulletAttackType.普通)]
    public float triggerBoxShowTime = -1;
    /// <summary>
    /// 子弹全部创建之前的等待时间
    /// </summary>
    [VisibilityWithEnum("bulletAttackType", true, new int[]{(int)BulletAttackType.间隔攻击})]
    public float triggerBoxIntervalTime = 0;
}
