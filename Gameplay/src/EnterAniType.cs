/// <summary>
/// How an enemy enters the field.
/// </summary>
public enum EnterAniType
{
    无,
    瞬间传送,
    跳入场地,
    自定义偏移进入位置,
}
