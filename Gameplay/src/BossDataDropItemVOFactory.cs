
/// <summary>
/// Subclasses DefaultDataSerializableFactory for BossDataDropItemVO without adding or overriding
/// any members.
/// </summary>
public class BossDataDropItemVOFactory : DefaultDataSerializableFactory<BossDataDropItemVO>
{
}
