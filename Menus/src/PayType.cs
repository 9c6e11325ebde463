using UnityEngine;

/// <summary>
/// 货币类型
/// </summary>
public enum PayType
{
    /// <summary>
    /// Implicit values starting at 0.
    /// </summary>
    金币,
    钻石,
    人民币,
    碎片
}
