using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One road of the level laid out in the world: its chunks' meshes under "model", its guide line
/// (Spline), its buildings (BuildGroup) and its obstacles and enemies (ObstacleGroup). Grounds follow
/// each other end to start.
/// </summary>
public class Ground : MonoBehaviour
{
    [System.NonSerialized]
    public Ground preGround;
    [System.NonSerialized]
    public Ground nextGround;
    public int sceneID;
    /// <summary>
    /// The road the squad is on: the road this ground was laid out from, until a ChangeTrackNode
    /// trigger switches it.
    /// </summary>
    public int roadID;
    public int buildID;
    public int obstacleID;
    /// <summary>
    /// Where the next ground starts.
    /// </summary>
    public Vector3 endPosition;
    public Quaternion endRotation = Quaternion.identity;

    private BuildGroup buildGroup;
    private ObstacleGroup obstacleGroup;
    private List<TrackChunkBehavior> chunkBehaviors = new List<TrackChunkBehavior>();
    private bool isShown = false;

    /// <summary>
    /// Lays the road out from the given place: its chunks, its guide line, and its build and
    /// obstacle groups (the content's 1-based ids, 0 for none).
    /// </summary>
    public void Build(SegmentSequence road, int sceneID, MapContent content, Vector3 startPosition, Quaternion startRotation)
    {
        this.sceneID = sceneID;
        roadID = content.mapID;
        buildID = content.decorationID;
        obstacleID = content.obstacleID;
        transform.position = startPosition;
        transform.rotation = startRotation;
        endPosition = startPosition;
        endRotation = startRotation;

        Transform model = new GameObject("model").transform;
        model.SetParent(transform);
        model.localPosition = Vector3.zero;
        model.localRotation = Quaternion.identity;
        model.localScale = Vector3.one;

        List<Vector3> path = new List<Vector3>();
        TrackChunk lastChunk = null;
        road.Init(0);
        while (road.HasNextChunk())
        {
            TrackChunk chunk = road.GetNextChunk();
            if (!chunk.CanBeInitialized())
                continue;
            chunk.segment = road;
            chunk.InitPosition(lastChunk, Vector3.zero, Quaternion.identity);
            chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);

            TrackChunkBehavior behavior = TrackChunkBehaviorPool.Instance.GetInstance();
            behavior.transform.SetParent(model);
            behavior.transform.localPosition = chunk.position;
            behavior.transform.localRotation = chunk.rotation;
            behavior.transform.localScale = Vector3.one;
            behavior.Init(chunk, TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default), lastChunk);
            chunkBehaviors.Add(behavior);

            for (int i = 0; i < chunk.interpolatedWaypoints.Length; i++)
                path.Add(model.TransformPoint(chunk.position + chunk.rotation * chunk.interpolatedWaypoints[i].position));
            lastChunk = chunk;
        }

        if (lastChunk != null)
        {
            TrackWaypoint end = lastChunk.LastWaypoint();
            end.Transform(lastChunk.position, lastChunk.rotation);
            endPosition = model.TransformPoint(end.position);
            endRotation = transform.rotation * Quaternion.LookRotation(end.forward, Vector3.up);
        }

        Spline spline = gameObject.AddComponent<Spline>();
        spline.points = path.ToArray();
        spline.Init();

        buildGroup = NewChild("Build").AddComponent<BuildGroup>();
        buildGroup.CreateBuildGroup(buildID > 0 && road.builds != null && buildID <= road.builds.Length ? road.builds[buildID - 1] : new BuildGroupData());
        obstacleGroup = NewChild("Obstacle").AddComponent<ObstacleGroup>();
        obstacleGroup.CreateObstacleGroup(obstacleID > 0 && road.obstacles != null && obstacleID <= road.obstacles.Length ? road.obstacles[obstacleID - 1] : new ObstacleGroupData(), true);
    }

    private GameObject NewChild(string childName)
    {
        GameObject go = new GameObject(childName);
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public void SetTrackNode(int roadID)
    {
        this.roadID = roadID;
    }

    /// <summary>
    /// Puts up the buildings (their loading moves the level loading on) and starts showing the
    /// obstacles near the squad; once only.
    /// </summary>
    public void ShowContent()
    {
        if (isShown)
            return;
        isShown = true;
        if (PlayerControl.Instance != null)
            obstacleGroup.playerTrans = PlayerControl.Instance.transform;
        buildGroup.ShowBuild();
        obstacleGroup.ShowObstacles();
    }

    /// <summary>
    /// Whether a point lies past the end of this ground.
    /// </summary>
    public bool IsPassed(Vector3 position)
    {
        return Vector3.Dot(position - endPosition, endRotation * Vector3.forward) > 0;
    }

    /// <summary>
    /// Heading of the road nearest the point.
    /// </summary>
    public Vector3 GetDirection(Vector3 position)
    {
        Vector3[] points = GetComponent<Spline>().points;
        int nearest = 0;
        for (int i = 1; i < points.Length - 1; i++)
        {
            if ((points[i] - position).sqrMagnitude < (points[nearest] - position).sqrMagnitude)
                nearest = i;
        }
        if (points.Length < 2)
            return transform.forward;
        return (points[nearest + 1] - points[nearest]).normalized;
    }

    /// <summary>
    /// Takes the ground away: its obstacles go back first (ObstacleGroup then calls
    /// OnPutbackObstaclesObstacleOver), then its buildings and chunks.
    /// </summary>
    public void Recycle()
    {
        if (isShown)
            obstacleGroup.PutbackObstacles();
        else
            OnPutbackObstaclesObstacleOver();
    }

    public void OnPutbackObstaclesObstacleOver()
    {
        if (isShown)
            buildGroup.DestroyBuild();
        for (int i = 0; i < chunkBehaviors.Count; i++)
        {
            chunkBehaviors[i].transform.SetParent(TrackChunkBehaviorPool.Instance.transform);
            TrackChunkBehaviorPool.Instance.ReturnInstance(chunkBehaviors[i]);
        }
        chunkBehaviors.Clear();
        // The buildings go back to their pool over the next frames.
        Destroy(gameObject, 1f);
    }
}
