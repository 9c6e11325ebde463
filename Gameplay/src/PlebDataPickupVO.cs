/// <summary>
/// A pickup a walker drops.
/// </summary>
public class PlebDataPickupVO : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
