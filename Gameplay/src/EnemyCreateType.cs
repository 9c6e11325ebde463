/// <summary>
/// What makes an enemy creator spawn: normally, on the boss hp, after a time, or on a death.
/// </summary>
public enum EnemyCreateType
{
    正常,
    血量,
    时间,
    死亡,
}
