/*
 * Serializable item id and count pair that can hold the id as a raw int or as an ItemID enum.
 * GetItemId prefers the int and falls back to the enum when the int is 0.
 */
using UnityEngine;

/// <summary>
/// 道具数据
/// </summary>
[System.Serializable]
public class S_DataItem
{
    private int itemId;
    public ItemID itemEnum;
    public int itemNum;

    public S_DataItem()
    {
        itemId = (int)itemEnum;
    }

    public S_DataItem(int itemId, int itemNum)
    {
        this.itemId = itemId;
        this.itemNum = itemNum;
    }

    public S_DataItem(ItemID itemEnum, int itemNum)
    {
        this.itemEnum = itemEnum;
        itemId = (int)itemEnum;
        this.itemNum = itemNum;
    }

    public int GetItemId()
    {
        if (itemId == 0) return (int)itemEnum;
        else return itemId;
    }
}
