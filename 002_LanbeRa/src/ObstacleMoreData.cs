/// <summary>
/// An extra action of an obstacle (none of its settings is read or written yet).
/// </summary>
[System.Serializable]
public class ObstacleMoreData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the stored fields of other; none is stored yet.
    /// </summary>
    public void SetData(ObstacleMoreData other)
    {
    }
}
