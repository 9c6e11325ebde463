/// <summary>
/// When an enemy starts its logic after it appears.
/// </summary>
public enum StartLogicType
{
    无,
    时间,
    距离,
    定时,
    与主角距离,
}
