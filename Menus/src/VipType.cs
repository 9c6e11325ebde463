using UnityEngine;

/// <summary>
/// vip类型
/// </summary>
public enum VipType
{
    /// <summary>
    /// Starts at 1, so the default 0 matches no VIP type.
    /// </summary>
    黄金VIP = 1,

    钻石VIP,

    双VIP,
}
