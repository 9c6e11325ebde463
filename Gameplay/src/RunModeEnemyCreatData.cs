using System;
using UnityEngine;
/// <summary>
/// 对象模板序列化数据类
/// </summary>
public class RunModeEnemyCreatData : IDataSerializable
{
    #region Normal Attribute
    /// <summary>
    /// 局部位置坐标
    /// </summary>
    [DataSerializable]
    public Vector3 localPosition;
    /// <summary>
    /// 局部旋转坐标
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation;
    /// <summary>
    /// 局部尺度
    /// </summary>
    [DataSerializable]
    public Vector3 localScale;
    /// <summary>
    /// 预设名称
    /// </summary>
    [DataSerializable]
    public string enemyName;//预设名
    #endregion

    #region IDataSerializable API
    /// <summary>
    /// 序列化接口实现类
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        // Every field goes by ref, so the serializer can write it as well as read it. Each key
        // repeats the field's name.
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("enemyName", ref enemyName);
    }
    #endregion
}
