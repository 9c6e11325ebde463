/// <summary>
/// The debuff an obstacle gives (none of its settings is read or written yet).
/// </summary>
[System.Serializable]
public class ObstacleComponentDebuffVO : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the stored fields of other; none is stored yet.
    /// </summary>
    public void SetData(ObstacleComponentDebuffVO other)
    {
    }
}
