/// <summary>
/// One obstacle plan of a road: its obstacles, obstacle containers, prop drops, camera changes,
/// enemies and their containers, bounce and sprint triggers.
/// </summary>
public class ObstacleGroupData : IDataSerializable
{
    /// <summary>
    /// The container records carry a containerId, a field the obstacle records and pickup group
    /// records also have.
    /// </summary>
    [DataSerializable]
    public ObstacleComponentFieldInfoData[] obstacleInfoList;
    [DataSerializable]
    public ObstacleContainerFieldInfoData[] obstacleContainerList;
    [DataSerializable]
    public PropSpawnInfoData[] propSpawnInfos;
    [DataSerializable]
    public CameraParameterRecorderData[] cameraParameterRecord;
    [DataSerializable]
    public EnemyControlData[] enemys;
    [DataSerializable]
    public EnemyContainerData[] enemyContainer;
    [DataSerializable]
    public BounceTriggerData[] bounceTrigger;
    [DataSerializable]
    public SprintTriggerData[] sprintTrigger;
    /// <summary>
    /// canUseDriver starts true, while every array above starts null in a new instance.
    /// </summary>
    [DataSerializable]
    public bool canUseDriver = true;

    /// <summary>
    /// Each array goes with a DefaultDataSerializableFactory for its element type; the element
    /// types shown here are record classes with their own Serialize.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<ObstacleComponentFieldInfoData>("obstacleInfoList", ref obstacleInfoList, DefaultDataSerializableFactory<ObstacleComponentFieldInfoData>.Instance);
        dataSerializer.Serialize<ObstacleContainerFieldInfoData>("obstacleContainerList", ref obstacleContainerList, DefaultDataSerializableFactory<ObstacleContainerFieldInfoData>.Instance);
        dataSerializer.Serialize<PropSpawnInfoData>("propSpawnInfos", ref propSpawnInfos, DefaultDataSerializableFactory<PropSpawnInfoData>.Instance);
        // cameraParameterRecord keeps the plan's camera changes as a list, beside the single
        // cameraParameterRecorderData each obstacle record holds.
        dataSerializer.Serialize<CameraParameterRecorderData>("cameraParameterRecord", ref cameraParameterRecord, DefaultDataSerializableFactory<CameraParameterRecorderData>.Instance);
        dataSerializer.Serialize<EnemyControlData>("enemys", ref enemys, DefaultDataSerializableFactory<EnemyControlData>.Instance);
        dataSerializer.Serialize<EnemyContainerData>("enemyContainer", ref enemyContainer, DefaultDataSerializableFactory<EnemyContainerData>.Instance);
        dataSerializer.Serialize<BounceTriggerData>("bounceTrigger", ref bounceTrigger, DefaultDataSerializableFactory<BounceTriggerData>.Instance);
        dataSerializer.Serialize<SprintTriggerData>("sprintTrigger", ref sprintTrigger, DefaultDataSerializableFactory<SprintTriggerData>.Instance);
        dataSerializer.Serialize("canUseDriver", ref canUseDriver);
    }
}
