/// <summary>
/// 游戏数据接口实现
/// </summary>
public class UDataInterImpl
{
}
