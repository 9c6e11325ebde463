/// <summary>
/// Where a parabola bullet ends: the normal target, a special object, or an offset from itself.
/// </summary>
public enum ParabolaEndType
{
    普通,
    特殊对象为终点,
    距离自身偏移为终点,
}
