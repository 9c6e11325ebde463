/// <summary>
/// Five serializable boss identifiers, valued 0 through 4 in declaration order.
/// </summary>
[System.Serializable]
public enum BossEnum
{
    爆爆博士形态一,
    爆爆博士形态二,
    舞台狼Boss,
    螃蟹Boss,
    泰迪熊Boss
}
