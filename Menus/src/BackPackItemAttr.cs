/*
 * Serializable pair of an item id and its frame style.
 */
using System;
using UnityEngine;

[Serializable]
public class BackPackItemAttr
{
    public ItemID ItemId;
    public Kuang kuang;

    public BackPackItemAttr()
    {
    }
}
