/*
 * Holds a bend on/off switch, a Vector4 target, a bend distance and an animation duration. They
 * are serialized by key, and SetData copies all four at once.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleComponentCurvedVO : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("isOpen", ref isOpen);
        dataSerializer.Serialize("target", ref target);
        dataSerializer.Serialize("distance", ref distance);
        dataSerializer.Serialize("duration", ref duration);
    }

    /// <summary>
    /// Copies all four fields from other. A null other throws NullReferenceException at the first
    /// read. Vector4 is a struct, so target is copied by value, and later edits to other do not
    /// reach this object.
    /// </summary>
    public void SetData(ObstacleComponentCurvedVO other)
    {
        isOpen = other.isOpen;
        target = other.target;
        distance = other.distance;
        duration = other.duration;
    }

    [HowinInspectorLabel("是否弯曲"), DataSerializable]
    public bool isOpen = true;

    [DataSerializable]
    public Vector4 target = Vector4.zero;

    [DataSerializable, HowinInspectorLabel("弯曲距离")]
    public float distance = 100;

    [DataSerializable, HowinInspectorLabel("动画时间")]
    public float duration = 2f;
}
