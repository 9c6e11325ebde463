/*
 * Looks up display text by key in a tab-separated table that is loaded on first use. A key with no
 * entry returns the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言文字：Resources/Language/Chinese.txt每行一条“键\t文字”；键本身就是中文文字，没有配置的键显示键本身
/// </summary>
public static class ULanguageManager
{
    private static Dictionary<string, string> strings;

    public static string GetString(string key)
    {
        if (strings == null)
        {
            strings = new Dictionary<string, string>();
            TextAsset file = Resources.Load<TextAsset>("Language/Chinese");
            if (file != null)
            {
                foreach (string line in file.text.Replace("\r", "").Split('\n'))
                {
                    int tab = line.IndexOf('\t');
                    // tab > 0 skips lines with no tab and lines with an empty key; a later
                    // duplicate key overwrites an earlier one.
                    if (tab > 0)
                    {
                        strings[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
        }
        string value;
        return key != null && strings.TryGetValue(key, out value) ? value : key;
    }
}
