/// <summary>
/// 数据类的类型
/// </summary>
public enum UDataType
{
    /// <summary>
    /// 未定义 (0) is what UDataUtils.GetDataType returns for null data or an empty type string.
    /// </summary>
    未定义 = 0,
    UDataItem = 1,
    UDataRole = 2,
    UDataSkill = 3,
    UDataBuff = 4,
    UDataEquip = 5,
    UDataShop = 6,
    UDatapayConfig = 7,
    UDataMonster = 8,
    UDataBullet = 9,
    UDataSoundProp = 10,
    UDataSoundGroup = 11,
    UDataLevel = 12
}
