/// <summary>
/// An obstacle's animation clip: name, speed and wrap mode (a WrapMode value).
/// </summary>
public class ObstacleAnimClipData : IDataSerializable
{
    [DataSerializable]
    public string name;
    [DataSerializable]
    public float speed = 1f;
    [DataSerializable]
    public int wrapMode;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("speed", ref speed);
        dataSerializer.Serialize("wrapMode", ref wrapMode);
    }
}
