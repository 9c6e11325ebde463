using System.Collections.Generic;

/// <summary>
/// 数据类的基类
/// A table record. The loader sets its columns by name; InitValues then registers each value as
/// text under its key.
/// </summary>
public abstract class UDataBase
{
    //按键保存的数据
    private Dictionary<string, string> values = new Dictionary<string, string>();

    public int id { get; set; }

    public string name { get; set; }

    /// <summary>
    /// The table the record belongs to, which is the name of its class (a member of UDataType).
    /// </summary>
    public string dataType
    {
        get { return GetType().Name; }
    }

    /// <summary>
    /// 注册所有的数据
    /// </summary>
    public abstract void InitValues();

    /// <summary>
    /// 注册一个数据；相同的键被覆盖
    /// </summary>
    protected void AddValue(string key, string value)
    {
        values[key] = value;
    }

    /// <summary>
    /// The text registered under the key, or null when none is.
    /// </summary>
    internal string GetValue(string key)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : null;
    }

    /// <summary>
    /// 把以逗号分隔的文本转成整数数组；空文本得到空数组
    /// </summary>
    protected int[] ParseToIntArray(string text)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(text))
            return list.ToArray();
        foreach (string part in text.Split(',', '|', ';'))
        {
            int number;
            if (int.TryParse(part.Trim(), out number))
                list.Add(number);
        }
        return list.ToArray();
    }
}
