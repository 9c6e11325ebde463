
/// <summary>
/// Subclasses DefaultDataSerializableFactory for BossDataDropVO without adding or overriding any
/// members.
/// </summary>
public class BossDataDropVOFactory : DefaultDataSerializableFactory<BossDataDropVO>
{
}
