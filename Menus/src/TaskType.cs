using System;
using UnityEngine;

/// <summary>
/// 任务类型
/// </summary>
[Serializable]
public enum TaskType
{
    /// <summary>
    /// Explicit start at 0, and the rest follow in order.
    /// </summary>
    通过任意关卡 = 0,
    获得金币,
    击败BOSS,
    获得徽章,
    击败小怪,//敌人
    消耗金币
}
