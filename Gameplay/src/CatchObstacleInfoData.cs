using UnityEngine;

/// <summary>
/// Where a broken-line obstacle holds what it catches (rotation as Euler angles).
/// </summary>
public class CatchObstacleInfoData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Vector3 localRotation;
    [DataSerializable]
    public Vector3 localScale;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
    }
}
