using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System;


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

