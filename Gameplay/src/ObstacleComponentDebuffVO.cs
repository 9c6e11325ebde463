/// <summary>
/// The debuff an obstacle gives.
/// </summary>
[System.Serializable]
public class ObstacleComponentDebuffVO : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the settings of other.
    /// </summary>
    public void SetData(ObstacleComponentDebuffVO other)
    {
    }
}
