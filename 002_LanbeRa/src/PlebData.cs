/// <summary>
/// A walker of the road (no field of it is read or written yet).
/// </summary>
public class PlebData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
