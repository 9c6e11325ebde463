using System.Collections.Generic;

public delegate void OnEvent(object sender, UGameEvent evt);

/// <summary>
/// 游戏事件的派发：监听者按事件名注册，派发时按注册的顺序调用
/// </summary>
public static class UGameEventDispatcher
{
    private static Dictionary<string, List<OnEvent>> listeners = new Dictionary<string, List<OnEvent>>();

    /// <summary>
    /// 添加监听；同一个监听只添加一次
    /// </summary>
    public static void addListener(string name, OnEvent handler)
    {
        List<OnEvent> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = new List<OnEvent>();
            listeners[name] = list;
        }
        if (!list.Contains(handler))
            list.Add(handler);
    }

    public static void removeListener(string name, OnEvent handler)
    {
        List<OnEvent> list;
        if (listeners.TryGetValue(name, out list))
            list.Remove(handler);
    }

    /// <summary>
    /// 派发事件给这个事件名的所有监听者
    /// </summary>
    public static void dispatcherEvent(object sender, UGameEvent evt)
    {
        List<OnEvent> list;
        if (!listeners.TryGetValue(evt.eventName, out list))
            return;
        foreach (OnEvent handler in list.ToArray())
            handler(sender, evt);
    }
}
