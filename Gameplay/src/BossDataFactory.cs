
/// <summary>
/// Subclasses DefaultDataSerializableFactory for BossData without adding or overriding any members.
/// </summary>
public class BossDataFactory : DefaultDataSerializableFactory<BossData>
{
}
