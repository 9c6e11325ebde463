/// <summary>
/// The roads a level takes from one scene's road set, in order.
/// </summary>
[System.Serializable]
public class MapContentArr
{
    public int SceneID;
    public MapContent[] mapContents;
}
