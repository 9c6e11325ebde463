/*
 * Carries one build component's movement settings and a nested animation clip, and passes each to
 * a DataSerializer under a key equal to its field name.
 */
using UnityEngine;
/// <summary>
/// build组件信息
/// </summary>
public class BuildComponentInfoData: IDataSerializable
{
    [DataSerializable]
    public int moveType;

    [DataSerializable]
    public int rotateType;

    [DataSerializable]
    public Vector3 target;

    [DataSerializable]
    public float speed;

    [DataSerializable]
    public float acceration;

    [DataSerializable]
    public float activeDis;

    [DataSerializable]
    public ObstacleAnimClipData animClip;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("moveType", ref moveType);
        dataSerializer.Serialize("rotateType", ref rotateType);
        dataSerializer.Serialize("target", ref target);
        dataSerializer.Serialize("speed", ref speed);
        dataSerializer.Serialize("acceration", ref acceration);
        dataSerializer.Serialize("activeDis", ref activeDis);
        // The nested clip object is passed with the shared default factory instance for its type,
        // unlike the plain value fields above, which need no factory.
        dataSerializer.Serialize<ObstacleAnimClipData>("animClip", ref animClip, DefaultDataSerializableFactory<ObstacleAnimClipData>.Instance);
    }
}
