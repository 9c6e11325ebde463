/// <summary>
/// Kind of enemy: flying ones and ground ones are kept in separate lists by EnemyManager, Boss has its own flow.
/// </summary>
public enum EnemyType
{
    陆地怪,
    空中怪,
    Boss,
}
