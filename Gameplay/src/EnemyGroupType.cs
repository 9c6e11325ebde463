/// <summary>
/// Kind of enemy group.
/// </summary>
public enum EnemyGroupType
{
    普通,
    传送门,
}
