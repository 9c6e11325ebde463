/// <summary>
/// What a road's bake produced.
/// </summary>
public class RoadBakingData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
