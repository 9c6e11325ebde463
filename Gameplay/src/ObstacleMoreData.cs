/// <summary>
/// An extra action of an obstacle.
/// </summary>
[System.Serializable]
public class ObstacleMoreData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the settings of other.
    /// </summary>
    public void SetData(ObstacleMoreData other)
    {
    }
}
