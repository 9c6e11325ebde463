/// <summary>
/// 存储数据字符串
/// </summary>
public class DataSaveString
{
    //角色等级
    public const string PLAYER_LEVEL = "Playerlv_";
    //角色阶级
    public const string PLAYER_GRADE = "PlayerGrade_";
    //角色是否装备
    public const string PLAYER_WEAR = "PlayerWear_";
}
