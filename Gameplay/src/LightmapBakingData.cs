using UnityEngine;

/// <summary>
/// A renderer's baked lightmap slot: which lightmap and its tiling and offset.
/// </summary>
[System.Serializable]
public class LightmapBakingData : IDataSerializable
{
    [DataSerializable]
    public int lightmapIndex;
    [DataSerializable]
    public Vector4 lightmapTilingOffset;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("lightmapIndex", ref lightmapIndex);
        dataSerializer.Serialize("lightmapTilingOffset", ref lightmapTilingOffset);
    }
}
