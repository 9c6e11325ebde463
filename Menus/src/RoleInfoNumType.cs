using UnityEngine;

/// <summary>
/// 角色升级属性数值
/// </summary>
public enum RoleInfoNumType
{
    /// <summary>
    /// Numbering starts at 1.
    /// </summary>
    攻击 = 1,
    生命
}
