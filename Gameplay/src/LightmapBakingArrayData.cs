/// <summary>
/// Lightmap slots baked for a group of buildings.
/// </summary>
public class LightmapBakingArrayData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
