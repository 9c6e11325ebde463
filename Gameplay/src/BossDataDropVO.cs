/*
 * Holds one boss drop stage: a minimum life value, a loop start index and a list of drop items.
 * Serialize passes each field to DataSerializer by key, and SetData makes a deep copy of another
 * stage.
 */
using System;
using UnityEngine;
[Serializable]
public class BossDataDropVO : IDataSerializable
{
    [DataSerializable]
    [HowinInspectorLabel("最低生命值")]
    public float lifeMin= 0;
    [DataSerializable]
    [HowinInspectorLabel("循环起始序号")]
    public int roundInd = 1;
    [DataSerializable(factory = typeof(BossDataDropItemVOFactory), visible = false)]
    public BossDataDropItemVO[] itemList = new BossDataDropItemVO[0];
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("lifeMin", ref lifeMin);
        dataSerializer.Serialize("roundInd", ref roundInd);
        // During serialization, item elements are created through the default BossDataDropItemVO
        // factory instance.
        dataSerializer.Serialize("itemList", ref itemList, DefaultDataSerializableFactory<BossDataDropItemVO>.Instance);
    }        
    /// <summary>
    /// Copies scalars directly, then builds a fresh BossDataDropItemVO for every slot so this list
    /// and other's share no objects; other and its itemList must be non-null.
    /// </summary>
    public void SetData(BossDataDropVO other)
    {
        lifeMin = other.lifeMin;
        roundInd = other.roundInd;
        itemList = new BossDataDropItemVO[other.itemList.Length];
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i] = new BossDataDropItemVO();
            itemList[i].SetData(other.itemList[i]);
        }
    }
}
