using UnityEngine;
using UnityEditor;
using System;

#if UNITY_EDITOR

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class CNName : PropertyAttribute
{
    public string cnName = string.Empty;

    public bool showSaveLoadBtn = false;

    public bool enable = true;

    public CNName(string name, bool showSaveLoadBtn = false)
    {
        this.cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
#endif
