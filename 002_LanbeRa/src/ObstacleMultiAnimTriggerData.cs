/// <summary>
/// What starts an obstacle's part animations (none of its settings is read or written yet).
/// </summary>
[System.Serializable]
public class ObstacleMultiAnimTriggerData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the stored fields of other; none is stored yet.
    /// </summary>
    public void SetData(ObstacleMultiAnimTriggerData other)
    {
    }
}
