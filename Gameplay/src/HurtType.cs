/// <summary>
/// How a hit affects its target (EnemyData, bullets, PlayerBase).
/// </summary>
public enum HurtType
{
    普通,
    受伤,
    击倒,
    击飞,
    晕眩,
    GetBuff,
    Beat,
}
