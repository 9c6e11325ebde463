using UnityEngine;

/// <summary>
/// 种族
/// </summary>
public enum RaceType
{
    /// <summary>
    /// 0 means every race.
    /// </summary>
    全部 = 0,
    羊族 = 1,
    狼族 = 2,
}
