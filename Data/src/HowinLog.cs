using UnityEngine;

/// <summary>
/// 日志：错误总是输出，普通日志在Open之后才输出
/// </summary>
public static class HowinLog
{
    private static bool isOpen;

    public static void Open()
    {
        isOpen = true;
    }

    public static void Close()
    {
        isOpen = false;
    }

    public static void Log(string message)
    {
        if (isOpen)
            Debug.Log(message);
    }

    public static void Error(params object[] messages)
    {
        Debug.LogError(string.Join(" ", messages));
    }
}
