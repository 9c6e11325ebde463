using UnityEngine;

/// <summary>
/// A prop drop point of an obstacle plan: placement, how far ahead it appears, its chance and
/// prop type.
/// </summary>
public class PropSpawnInfoData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public float creatDistance = 50;
    [DataSerializable]
    public float showRate = 1;
    [DataSerializable]
    public int propType;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("creatDistance", ref creatDistance);
        dataSerializer.Serialize("showRate", ref showRate);
        dataSerializer.Serialize("propType", ref propType);
    }
}
