using UnityEngine;

/// <summary>
/// One building of a build group: its prefab name, placement (rotation as Euler angles), its
/// renderers' lightmap slots and its moving part.
/// </summary>
[System.Serializable]
public class BuildInfo
{
    public string buildName;
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale = Vector3.one;
    public LightmapBakingData[] buildLightmapData;
    public BuildComponentInfo buildCompInfo;
}
