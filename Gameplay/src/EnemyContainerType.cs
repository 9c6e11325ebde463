/// <summary>
/// How an enemy container releases its wave: directly or on a condition, and whether it waits for the wave before it to die.
/// </summary>
public enum EnemyContainerType
{
    直接出怪且等待前一波怪死亡,
    直接出怪且不等待前一波怪死亡,
    条件控制且等待前一波怪死亡,
    条件控制且不等待前一波怪死亡,
    boss_等待所有怪死亡,
}
