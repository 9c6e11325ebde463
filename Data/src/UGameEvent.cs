/// <summary>
/// 游戏事件的基类，事件按名字派发
/// </summary>
public class UGameEvent
{
    public string eventName { get; private set; }

    public UGameEvent(string name)
    {
        eventName = name;
    }
}
