/// <summary>
/// A pickup a walker drops (no field of it is read or written yet).
/// </summary>
public class PlebDataPickupVO : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
