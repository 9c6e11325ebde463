
/// <summary>
/// Subclasses DefaultDataSerializableFactory for BrokenLineAnimEventData without adding or
/// overriding any members.
/// </summary>
public class BrokenLineAnimEventFactory : DefaultDataSerializableFactory<BrokenLineAnimEventData>
{
}
