
/// <summary>
/// Subclasses DefaultDataSerializableFactory for PlebDataPickupVO without adding or overriding any
/// members.
/// </summary>
public class PlebDataPickupVOFactory : DefaultDataSerializableFactory<PlebDataPickupVO>
{
}
