/// <summary>
/// How a side player moves by itself: not at all, in line, or spreading out.
/// </summary>
public enum PlayerSelfMoveType
{
    Null,
    直线,
    散开,
}
