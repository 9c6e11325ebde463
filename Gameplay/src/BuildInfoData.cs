using UnityEngine;

/// <summary>
/// One building of a decoration plan: its prefab name, placement (rotation as Euler angles),
/// its renderers' lightmap slots and its moving parts.
/// </summary>
public class BuildInfoData : IDataSerializable
{
    [DataSerializable]
    public string buildName;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Vector3 localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public LightmapBakingData[] buildLightmapData;
    [DataSerializable]
    public BuildComponentInfoData buildCompInfo;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("buildName", ref buildName);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize<LightmapBakingData>("buildLightmapData", ref buildLightmapData, DefaultDataSerializableFactory<LightmapBakingData>.Instance);
        dataSerializer.Serialize<BuildComponentInfoData>("buildCompInfo", ref buildCompInfo, DefaultDataSerializableFactory<BuildComponentInfoData>.Instance);
    }
}
