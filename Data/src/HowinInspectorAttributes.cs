using System;

/// <summary>
/// 编辑器中字段显示的名字；keyGet/keySet是读写这个字段时调用的方法名
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HowinInspectorLabelAttribute : Attribute
{
    public string label;
    public string keyGet;
    public string keySet;

    public HowinInspectorLabelAttribute(string label)
    {
        this.label = label;
    }
}

/// <summary>
/// 编辑器中的按钮，点击时调用method
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HowinInspectorButtonAttribute : Attribute
{
    public string label;
    public string method;

    public HowinInspectorButtonAttribute(string label, string method)
    {
        this.label = label;
        this.method = method;
    }
}

/// <summary>
/// 编辑器中不显示的字段
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class HowinInspectorHideAttribute : Attribute
{
}
