using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lays the level's roads out as grounds, one after the other, from the level's road plan (the
/// MapRandom child named Level{levelId}) and the road segments in Resources/Segments. It keeps the
/// ground the squad is on, the one behind it and the one ahead, and moves on as the squad passes
/// the end of the current one.
/// </summary>
public class GroundManager : MonoBehaviour
{
    public static GroundManager instance;

    /// <summary>
    /// The ground the squad is on; set while the level runs.
    /// </summary>
    [System.NonSerialized]
    public Ground curGround;

    private MapRandom mapRandom;
    private int nextRoadIndex;

    public Spline spline
    {
        get { return curGround != null ? curGround.GetComponent<Spline>() : null; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// The roads are at hand once the level's scene is up: the level loading goes on. A ground
    /// manager outside the level's scene (the active one) starts nothing.
    /// </summary>
    void Start()
    {
        if (GameControl.Instance != null && gameObject.scene == SceneManager.GetActiveScene())
            GameControl.Instance.OnRoadLoaded();
    }

    private MapRandom GetMapRandom(string mapName)
    {
        MapRandom[] maps = GetComponentsInChildren<MapRandom>(true);
        for (int i = 0; i < maps.Length; i++)
        {
            if (maps[i].name == mapName)
                return maps[i];
        }
        return maps.Length > 0 ? maps[0] : null;
    }

    /// <summary>
    /// The roads of the plan in order, each with the scene it comes from.
    /// </summary>
    private List<KeyValuePair<int, MapContent>> GetRoads()
    {
        List<KeyValuePair<int, MapContent>> roads = new List<KeyValuePair<int, MapContent>>();
        for (int i = 0; mapRandom != null && mapRandom.mapContentArrList != null && i < mapRandom.mapContentArrList.Length; i++)
        {
            MapContentArr scene = mapRandom.mapContentArrList[i];
            for (int j = 0; scene.mapContents != null && j < scene.mapContents.Length; j++)
                roads.Add(new KeyValuePair<int, MapContent>(scene.SceneID, scene.mapContents[j]));
        }
        return roads;
    }

    /// <summary>
    /// Lays out the first two roads of the level's plan again. In play (inEditor false) the first one also shows its
    /// buildings and obstacles, whose loading goes on to load the players.
    /// </summary>
    public void Initialize(bool inEditor)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Ground old = transform.GetChild(i).GetComponent<Ground>();
            if (old != null)
                old.Recycle();
        }
        mapRandom = GetMapRandom("Level" + (GameControl.Instance != null ? GameControl.Instance.levelId : 1));
        nextRoadIndex = 0;
        curGround = BuildNext(null);
        if (curGround == null)
        {
            Debug.LogError("No road to lay out for " + (mapRandom != null ? mapRandom.name : "this level"));
            return;
        }
        BuildNext(curGround);
        if (!inEditor)
            curGround.ShowContent();
    }

    private Ground BuildNext(Ground previous)
    {
        List<KeyValuePair<int, MapContent>> roads = GetRoads();
        if (nextRoadIndex >= roads.Count)
            return null;
        KeyValuePair<int, MapContent> road = roads[nextRoadIndex++];
        return BuildGround(previous, road.Key, road.Value);
    }

    private Ground BuildGround(Ground previous, int sceneID, MapContent content)
    {
        string roadName = "Road_" + sceneID + "_" + content.mapID;
        SegmentSequence road = AssetManager.LoadRoadSystemSegment(roadName) as SegmentSequence;
        if (road == null)
        {
            HowinLog.Error(roadName + "不存在");
            return null;
        }
        GameObject go = new GameObject(roadName);
        go.transform.SetParent(transform);
        Ground ground = go.AddComponent<Ground>();
        ground.Build(road, sceneID, content, previous != null ? previous.endPosition : transform.position, previous != null ? previous.endRotation : transform.rotation);
        ground.preGround = previous;
        if (previous != null)
            previous.nextGround = ground;
        return ground;
    }

    /// <summary>
    /// Moves on to the next ground once the squad (isPlayer) has passed the end of the current one,
    /// taking the one behind away and laying out the one after; shows the ground ahead once the
    /// game runs. Gives the road's heading at the position.
    /// </summary>
    public Vector3 GetMoveDirection(Vector3 position, bool isPlayer, GroundTrackInfo trackInfo)
    {
        if (curGround == null)
            return Vector3.forward;
        if (isPlayer && curGround.nextGround != null && curGround.IsPassed(position))
        {
            if (curGround.preGround != null)
                curGround.preGround.Recycle();
            curGround.preGround = null;
            curGround = curGround.nextGround;
            BuildNext(curGround);
        }
        if (isPlayer && curGround.nextGround != null && GameControl.Instance != null && GameControl.Instance.isInGame)
            curGround.nextGround.ShowContent();
        if (trackInfo != null)
        {
            trackInfo.lastGround = curGround.preGround;
            trackInfo.curGround = curGround;
        }
        return curGround.GetDirection(position);
    }

    /// <summary>
    /// The ground ahead is laid out again on the road the squad switched to (the current ground's
    /// roadID), in the same scene and with the same decoration and obstacles.
    /// </summary>
    public void ResetNextMapByChangeTrack()
    {
        Ground next = curGround != null ? curGround.nextGround : null;
        if (next == null)
            return;
        MapContent content = new MapContent();
        content.type = MapType.Fixed;
        content.mapID = curGround.roadID;
        content.decorationID = next.buildID;
        content.obstacleID = next.obstacleID;
        next.Recycle();
        curGround.nextGround = null;
        BuildGround(curGround, next.sceneID, content);
    }

    /// <summary>
    /// The rest of the level takes its roads from another road plan, picked at random among this
    /// manager's plans, from the same road on.
    /// </summary>
    public void ChangeMapRandom()
    {
        MapRandom[] maps = GetComponentsInChildren<MapRandom>(true);
        if (maps.Length < 2)
            return;
        MapRandom other = maps[Random.Range(0, maps.Length - 1)];
        mapRandom = other != mapRandom ? other : maps[maps.Length - 1];
    }
}
