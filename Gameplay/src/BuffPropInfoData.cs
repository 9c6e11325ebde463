/*
 * Describes one buff prop placement: a type, local transform, spawn id, buff duration, spawn
 * probability, collider size and visibility flag, each sent through Serialize under its field
 * name.
 */
using UnityEngine;

public class BuffPropInfoData : IDataSerializable {
    [DataSerializable]
    public int type;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public float buffKeepDuration;
    /// <summary>
    /// showRate defaults to 1, colliderSize to Vector3.one and isShow to true, so an unset entry
    /// always spawns, at unit collider size, visible.
    /// </summary>
    [DataSerializable]
    public float showRate = 1f; //生成的概率，随机生成的时候，根据概率确定

    [DataSerializable]
    public Vector3 colliderSize = Vector3.one; //碰撞体大小
    [DataSerializable]
    public bool isShow = true; //是否显示


    public void Serialize(DataSerializer dataSerializer) {
        dataSerializer.Serialize("type", ref type);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("buffKeepDuration", ref buffKeepDuration);
        dataSerializer.Serialize("showRate", ref showRate);
        dataSerializer.Serialize("colliderSize", ref colliderSize);
        dataSerializer.Serialize("isShow", ref isShow);
    }

}
