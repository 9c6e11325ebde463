/// <summary>
/// A tutorial prompt placed on a road (no field of it is read or written yet).
/// </summary>
public class TutorialShowData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
