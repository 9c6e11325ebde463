/// <summary>
/// Lightmap slots baked for a group of buildings (no field of it is read or written yet).
/// </summary>
public class LightmapBakingArrayData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
