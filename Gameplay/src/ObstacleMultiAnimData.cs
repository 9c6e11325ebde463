using UnityEngine;

/// <summary>
/// One part animation of an obstacle: the part (in the scene only) and its local position.
/// </summary>
[System.Serializable]
public class ObstacleMultiAnimData : IDataSerializable
{
    /// <summary>
    /// The animated part; a scene object, not stored.
    /// </summary>
    public GameObject animTarget;
    [DataSerializable]
    public Vector3 animTargetPos;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("animTargetPos", ref animTargetPos);
    }

    /// <summary>
    /// Copies the stored fields of other.
    /// </summary>
    public void SetData(ObstacleMultiAnimData other)
    {
        animTargetPos = other.animTargetPos;
    }
}
