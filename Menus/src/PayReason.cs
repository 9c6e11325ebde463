using UnityEngine;

/// <summary>
/// 购买的途径
/// </summary>
public enum PayReason
{
    /// <summary>
    /// Purchase is 0, the value used by the VIP screen.
    /// </summary>
    购买,
    升级,
    进阶,
    一键满级,
    兑换,
    兑换装扮
}
