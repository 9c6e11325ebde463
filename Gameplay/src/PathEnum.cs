/// <summary>
/// Straight or curved movement path.
/// </summary>
public enum PathEnum
{
    直线路径,
    曲线路径,
}
