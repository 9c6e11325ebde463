
/// <summary>
/// Subclasses DefaultDataSerializableFactory for CatchObstacleInfoData without adding or overriding
/// any members.
/// </summary>
public class CatchObstacleInfoFactory : DefaultDataSerializableFactory<CatchObstacleInfoData>
{
}
