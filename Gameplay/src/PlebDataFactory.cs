
/// <summary>
/// Subclasses DefaultDataSerializableFactory for PlebData without adding or overriding any members.
/// </summary>
public class PlebDataFactory : DefaultDataSerializableFactory<PlebData>
{
}
