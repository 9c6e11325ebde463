/*
 * Stores one boss placement: its local transform, boss id, life settings, two distances and a list
 * of drop entries. Serialize hands each field by ref to a DataSerializer under a fixed string key.
 * SetData copies another instance field by field, and rebuilds the drop list with new element
 * objects rather than sharing the source's.
 */
using UnityEngine;
using System;

[Serializable]
public class BossData : IDataSerializable {

    /// <summary>
    /// Passing by ref lets the serializer assign each field as well as read it through this one
    /// method; the itemList call also supplies a factory for BossDataDropVO elements.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer) {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("bossId", ref bossId);
        dataSerializer.Serialize("bossLifeSelf", ref bossLifeSelf);
        dataSerializer.Serialize("bossLifeTime", ref bossLifeTime);
        dataSerializer.Serialize("bossLifeTotal", ref bossLifeTotal);
        dataSerializer.Serialize("activeDistance", ref activeDistance);
        dataSerializer.Serialize("playerDistance", ref playerDistance);
        dataSerializer.Serialize("itemList", ref itemList, DefaultDataSerializableFactory<BossDataDropVO>.Instance);
    }

    /// <summary>
    /// Requires other.itemList to be non-null, since its Length is read. Each element is a fresh
    /// BossDataDropVO filled through its own SetData, so the two arrays hold no shared element
    /// objects.
    /// </summary>
    public void SetData(BossData other) {
        localPosition = other.localPosition;
        localRotation = other.localRotation;
        localScale = other.localScale;
        bossId = other.bossId;
        bossLifeSelf = other.bossLifeSelf;
        bossLifeTime = other.bossLifeTime;
        bossLifeTotal = other.bossLifeTotal;
        activeDistance = other.activeDistance;
        playerDistance = other.playerDistance;
        itemList = new BossDataDropVO[other.itemList.Length];
        for (int i = 0; i < itemList.Length; ++i) {
            itemList[i] = new BossDataDropVO();
            itemList[i].SetData(other.itemList[i]);
        }
    }

    /// <summary>
    /// The transform fields are hidden in the inspector but still go through Serialize.
    /// </summary>
    [HowinInspectorHide]
    [DataSerializable]
    public Vector3 localPosition;
    [HowinInspectorHide]
    [DataSerializable]
    public Quaternion localRotation;
    [HowinInspectorHide]
    [DataSerializable]
    public Vector3 localScale;

    //#####################inspector#################################
    [DataSerializable]
    [HowinInspectorLabel("BOSS ID")]
    public int bossId = 1;

    [HowinInspectorLabel("独立数据", keySet = "self,true")]
    [DataSerializable]
    public bool bossLifeSelf = false;
    [HowinInspectorLabel("生存时间", keyGet = "self,")]
    [DataSerializable]
    public float bossLifeTime = 100;
    [HowinInspectorLabel("总血量", keyGet = "self,")]
    [DataSerializable]
    public float bossLifeTotal = 400;

    [HowinInspectorLabel("激活距离")]
    [DataSerializable]
    public float activeDistance = 32;
    [DataSerializable]
    [HowinInspectorLabel("与玩家距离")]
    public float playerDistance = 32;

    /// <summary>
    /// Defaults to an empty array, so a freshly made instance can be the source of SetData without
    /// a null drop list.
    /// </summary>
    [DataSerializable(factory = typeof(BossDataDropVOFactory), visible = false)]
    public BossDataDropVO[] itemList = new BossDataDropVO[0];

}
