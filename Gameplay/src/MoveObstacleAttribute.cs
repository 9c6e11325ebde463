using UnityEngine;

/// <summary>
/// Two-point movement of an obstacle container: from pointA to pointB (in the space spaceType
/// names) at Speed, turning smoothly (RoationSmooth), back and forth when isLoop; it starts by
/// distance, trigger or keyframe (activeType).
/// </summary>
[System.Serializable]
public class MoveObstacleAttribute
{
    public Vector3 pointA;
    public Vector3 pointB;
    /// <summary>
    /// The middle point the container turns at when it moves with a midpoint rotation.
    /// </summary>
    public Vector3 PointB;
    public float Speed = 1f;
    public float RoationSmooth = 5f;
    public MoveSpaceType spaceType;
    public bool isLoop;
    public ActiveType activeType = ActiveType.距离激活;
    public float ActiveDistance = 50;
    public bool openDistanceMode;
    public KeyframeAnimAttribute keyframeAttribute;
    public Transform triggerTarget;

    private Transform trans;

    public void Init(ObstacleContainer container)
    {
        trans = container.transform;
        Reset();
    }

    /// <summary>
    /// Back at pointA.
    /// </summary>
    public void Reset()
    {
        if (trans != null)
            SetPosition(pointA);
    }

    private void SetPosition(Vector3 position)
    {
        if (spaceType == MoveSpaceType.相对局部位置移动)
            trans.localPosition = position;
        else
            trans.position = position;
    }

    public void DrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(pointA, pointB);
    }

    public void Deserialize(ObstacleContainerFieldInfo info)
    {
        pointA = info.moveStart;
        pointB = info.moveEnd;
        PointB = info.PointB;
        Speed = info.moveSpeed;
        RoationSmooth = info.rotationSmooth;
        isLoop = info.isLoop;
        activeType = info.activeType;
        ActiveDistance = info.activeDistance;
        openDistanceMode = info.openDistanceMode;
    }
}
