using UnityEngine;

/// <summary>
/// 关卡类型
/// </summary>
public enum LevelType
{
    /// <summary>
    /// Numbering starts at 1.
    /// </summary>
    BOSS = 1,
    终点,
    拯救,
    防守,
    板车
}
