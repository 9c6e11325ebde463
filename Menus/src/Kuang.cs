/// <summary>
/// Declares an enum of five values numbered 1 to 5, with no member at 0.
/// </summary>
public enum Kuang
{
    黄色框 = 1,
    粉色框,
    蓝色框,
    绿色框,
    银色框
}
