using UnityEngine;

/// <summary>
/// 关卡类型
/// </summary>
public enum LevelConditionType
{
    /// <summary>
    /// 计时条件
    /// </summary>
    计时条件 = 1,
    /// <summary>
    /// Numbering continues upward from 1.
    /// </summary>
    被攻击次数条件,
    攻击敌人数条件,
    剩余角色人数条件
}
