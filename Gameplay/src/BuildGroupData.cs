/// <summary>
/// One decoration plan of a road: its buildings, collision boxes and the road's lightmap slots.
/// </summary>
public class BuildGroupData : IDataSerializable
{
    [DataSerializable]
    public BuildInfoData[] buildList;
    [DataSerializable]
    public BoxColliderData[] boxCollider;
    [DataSerializable]
    public LightmapBakingData[] roadLightmapData;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<BuildInfoData>("buildList", ref buildList, DefaultDataSerializableFactory<BuildInfoData>.Instance);
        dataSerializer.Serialize<BoxColliderData>("boxCollider", ref boxCollider, DefaultDataSerializableFactory<BoxColliderData>.Instance);
        dataSerializer.Serialize<LightmapBakingData>("roadLightmapData", ref roadLightmapData, DefaultDataSerializableFactory<LightmapBakingData>.Instance);
    }
}
