/// <summary>
/// What an obstacle trigger does to the player.
/// </summary>
public enum TriggerResult
{
    弹跳,
    碰撞击飞,
    加速,
    减速,
    生成收集物组,
    收集,
}
