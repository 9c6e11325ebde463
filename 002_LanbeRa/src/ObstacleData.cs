/// <summary>
/// An obstacle's own settings (none of them is read or written yet).
/// </summary>
[System.Serializable]
public class ObstacleData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the stored fields of other; none is stored yet.
    /// </summary>
    public void SetData(ObstacleData other)
    {
    }
}
