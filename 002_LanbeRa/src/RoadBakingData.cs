/// <summary>
/// What a road's bake produced (no field of it is read or written yet).
/// </summary>
public class RoadBakingData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
