/// <summary>
/// How an enemy moves (the FSM reads it): normally, or running away.
/// </summary>
public enum MoveType
{
    普通,
    逃跑,
}
