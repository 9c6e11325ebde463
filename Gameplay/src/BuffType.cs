/// <summary>
/// Buff kinds, passed as int both to UIInterface.ShowBuff (its tips 0-4: attack, defence, coin, hp,
/// damage blocked) and to BuffShow (which of its texts shows).
/// </summary>
public static class BuffType
{
    public const int 加血 = 3;
    public const int 虚弱 = 4;
}
