/// <summary>
/// A tutorial prompt placed on a road.
/// </summary>
public class TutorialShowData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
