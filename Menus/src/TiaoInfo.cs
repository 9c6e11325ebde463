/// <summary>
/// 滑动条的显示信息
/// </summary>
public class TiaoInfo
{
    public float targetValue;
    public float targetFillAmount;
    public float nextAddValue;          //下一级的数值作为提示
    public float nextAddFillAmount;     //下一级用来做滑动条底层的数值

    /// <summary>
    /// Built by RefreshTiao as the single argument to RollTiao, which applies the target values
    /// first and the next-step values only after the bar arrives.
    /// </summary>
    public TiaoInfo(float targetValue, float targetFillAmount, float nextAddValue, float nextAddFillAmount)
    {
        this.targetValue = targetValue;
        this.targetFillAmount = targetFillAmount;
        this.nextAddValue = nextAddValue;
        this.nextAddFillAmount = nextAddFillAmount;
    }
}
