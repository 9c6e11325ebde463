/// <summary>
/// An obstacle's own settings.
/// </summary>
[System.Serializable]
public class ObstacleData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the settings of other.
    /// </summary>
    public void SetData(ObstacleData other)
    {
    }
}
