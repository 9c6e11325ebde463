/*
 * Event raised under its tag when an item count changes, carrying the item id, amount and whether
 * it was spent; DayTaskManager listens for it.
 */
using UnityEngine;
public class ItemCountChangeEvent : UGameEvent
{
    public const string ITEM_COUNT_CHAGE_EVENT_TAG = "ItemCountChangeEvent";
    public bool isConsume;
    public int itemId;
    public bool needSendLog;
    public int nums;

    public ItemCountChangeEvent(int itemId, int nums, bool isConsume):base(ITEM_COUNT_CHAGE_EVENT_TAG)
    {
        this.needSendLog = true;
        this.itemId = itemId;
        this.nums = nums;
        this.isConsume = isConsume;
    }
}
