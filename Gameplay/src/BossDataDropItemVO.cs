/*
 * Holds one timed drop entry for a boss: an interval, an obstacle type and id, a road index, a
 * hide value and optional second-drop settings. Serialize passes each field by ref under its own
 * string key, and SetData copies every field from another instance.
 */
using UnityEngine;
using System;

[Serializable]
public class BossDataDropItemVO : IDataSerializable {




    /// <summary>
    /// Each key string matches its field name and is the name the serializer files that value
    /// under.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer) {
        dataSerializer.Serialize("time", ref time);
        dataSerializer.Serialize("obsType", ref obsType);
        dataSerializer.Serialize("obsId", ref obsId);
        dataSerializer.Serialize("road", ref road);
        dataSerializer.Serialize("hideRandom", ref hideRandom);
        dataSerializer.Serialize("obsDrop", ref obsDrop);
        dataSerializer.Serialize("obsLife", ref obsLife);
        dataSerializer.Serialize("obs2Id", ref obs2Id);
    }
    /// <summary>
    /// Plain assignment of each of the eight serialized fields; a field added to this class must be
    /// added both here and in Serialize to be copied and stored.
    /// </summary>
    public void SetData(BossDataDropItemVO other) {
        time = other.time;
        obsType = other.obsType;
        obsId = other.obsId;
        road = other.road;
        hideRandom = other.hideRandom;
        obsDrop = other.obsDrop;
        obsLife = other.obsLife;
        obs2Id = other.obs2Id;
    }
    //#####################inspector#################################

    [HowinInspectorLabel("间隔时间")]
    [DataSerializable]
    public float time = 1f;

    //障碍、攻击、收集
    [DataSerializable]
    [HowinInspectorLabel("障碍类型", keySet = "obs,障碍物,收集物;att,Boss属性")]
    public BossDataDropItemObsType obsType = BossDataDropItemObsType.障碍物;

    //这里真正的障碍物ID
    [DataSerializable]
    [HowinInspectorLabel("障碍ID", keyGet = "obs;att,属性值")]
    public int obsId = 1;

    [HowinInspectorLabel("道路", keyGet = "obs")]
    [DataSerializable]
    public int road = 0;
    [HowinInspectorLabel("隐藏概率", keyGet = "obs")]
    [DataSerializable]
    public int hideRandom = 0;

    [DataSerializable]
    [HowinInspectorLabel("二次掉落", keySet = "drop,true")]
    public bool obsDrop = false;

    [HowinInspectorLabel("障碍生命值", keyGet = "drop")]
    [DataSerializable]
    public int obsLife = 0;
    [DataSerializable]
    [HowinInspectorLabel("二次障碍ID", keyGet = "drop")]
    public int obs2Id = 1;

}
