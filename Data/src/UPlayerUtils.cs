using UnityEngine;

/// <summary>
/// 玩家数据的保存，保存在PlayerPrefs中
/// </summary>
public static class UPlayerUtils
{
    public static int GetInt(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static string GetString(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    /// <summary>
    /// 保存并写入文件
    /// </summary>
    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 保存并写入文件
    /// </summary>
    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
