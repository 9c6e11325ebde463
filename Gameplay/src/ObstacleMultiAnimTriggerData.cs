/// <summary>
/// What starts an obstacle's part animations.
/// </summary>
[System.Serializable]
public class ObstacleMultiAnimTriggerData : IDataSerializable
{
    public void Serialize(DataSerializer dataSerializer)
    {
    }

    /// <summary>
    /// Copies the settings of other.
    /// </summary>
    public void SetData(ObstacleMultiAnimTriggerData other)
    {
    }
}
