
/// <summary>
/// Subclasses DefaultDataSerializableFactory for BossAttackRandomData without adding or overriding
/// any members.
/// </summary>
public class BossAttackRandomFactory : DefaultDataSerializableFactory<BossAttackRandomData>
{
}
