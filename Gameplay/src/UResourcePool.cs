using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool's scene object: pooled objects wait under it, and items lists the kinds set up for it
/// in the inspector.
/// </summary>
public class UResourcePool : MonoBehaviour
{
    public UResourceItem[] items;

    public UResourceItem[] GetInspectorItemsByGroup(string group)
    {
        List<UResourceItem> list = new List<UResourceItem>();
        for (int i = 0; items != null && i < items.Length; i++)
        {
            if (items[i] != null && items[i].group == group)
                list.Add(items[i]);
        }
        return list.ToArray();
    }

    void Awake()
    {
        UResourceManager.SetPool(this);
    }
}
