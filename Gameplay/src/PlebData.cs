/// <summary>
/// A walker of the road.
/// </summary>
public class PlebData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
