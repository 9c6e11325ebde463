/// <summary>
/// One road of a level: the road Road_{SceneID}_{mapID}, and which of its build groups
/// (decorationID) and obstacle groups (obstacleID) it uses, both 1-based with 0 for none.
/// </summary>
[System.Serializable]
public class MapContent
{
    public MapType type;
    public int mapID;
    public int decorationID;
    public int obstacleID;
}
