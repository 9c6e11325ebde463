/// <summary>
/// Declares an enum of four treasure reward values, numbered 0 to 3.
/// </summary>
public enum TreasureRewardType
{
    Coin,
    Diamond,
    徽章,
    复活石
}
