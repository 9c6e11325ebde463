/*
 * Plain serializable snapshot of an ObstacleContainer: its id, type, local transform and
 * BoxCollider box, plus the movement fields of the two-point or spline attribute.
 * CreateObstacleContainerInfo first records the static data and then the movement fields chosen by
 * type. ObstacleContainer.Deserialize reads the snapshot back.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleContainerFieldInfo
{
    public int containerId;
    public ObstacleContainerType type;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;

    public bool openDistanceMode;

    /// <summary>
    /// Box of the container's own BoxCollider, which Init enables as the trigger area for trigger
    /// activation.
    /// </summary>
    public Vector3 center;
    public Vector3 size;

    //===移动障碍物
    public ActiveType activeType;
    public float activeDistance;
    public float moveSpeed;
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB;
    public float rotationSmooth;

    public bool isLoop = false;                 // 两点循环/关键帧循环/循环
    public bool AutoClose = true;               // 自动关闭 曲线目标移动障碍
    public bool isRot2 = false;                 // 移动时是否进行中点旋转

    public Vector3[] splineNodePos;
    public Quaternion[] splineNodeRot;

    /// <summary>
    /// The static info has to be set before the movement attribute, because the spline setter's log
    /// message uses containerId.
    /// </summary>
    public static ObstacleContainerFieldInfo CreateObstacleContainerInfo(ObstacleContainer obstacleContainer)
    {
        ObstacleContainerFieldInfo info = new ObstacleContainerFieldInfo();
        info.SetStaticObstacleInfo(obstacleContainer);
        info.SetObstacleAttribute(obstacleContainer);
        return info;
    }

    public void SetStaticObstacleInfo(ObstacleContainer obstacleContainer)
    {
        Transform trans = obstacleContainer.transform;

        containerId = obstacleContainer.containerId;
        type = obstacleContainer.type;

        localPosition = trans.localPosition;
        localRotation = trans.localRotation;
        localScale = trans.localScale;

        // The container must carry a BoxCollider, because its center and size are read without a
        // null check.
        BoxCollider box = trans.GetComponent<BoxCollider>();
        center = box.center;
        size = box.size;
    }

    public void SetObstacleAttribute(ObstacleContainer obstacleContainer)
    {
        // Types other than 曲线移动 and 两点移动 record no movement data, and those fields keep their
        // defaults.
        switch (obstacleContainer.type)
        {
            case ObstacleContainerType.曲线移动:
                SetSplineObstacleInfo(obstacleContainer.splineObstacleAttribute);
                break;
            case ObstacleContainerType.两点移动:
                SetMoveObstacleInfo(obstacleContainer.moveObstacleAttribute);
                break;
        }
    }

    public void SetMoveObstacleInfo(MoveObstacleAttribute attribute)
    {
        moveStart = attribute.pointA;
        moveEnd = attribute.pointB;
        PointB = attribute.PointB;
        moveSpeed = attribute.Speed;
        rotationSmooth = attribute.RoationSmooth;

        isLoop = attribute.isLoop;

        activeType = attribute.activeType;
        // Unlike the component snapshot, the distance fields are copied whatever the activeType
        // is, and no trigger target is captured, since the trigger area is the container's own
        // collider box.
        activeDistance = attribute.ActiveDistance;
        openDistanceMode = attribute.openDistanceMode;
    }

    public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
    {
        isLoop = attribute.isLoop;
        AutoClose = attribute.AutoClose;
        isRot2 = attribute.isRot2;
        moveSpeed = attribute.speed;

        // With a null or empty node list the node arrays stay null, and only the missing nodes are
        // logged together with containerId.
        if (attribute.mTransforms == null || attribute.mTransforms.Length == 0)
        {
            HowinLog.Log("移动障碍容器没有设置引导点，containerID = " + containerId);
        }
        else
        {
            // Node positions and rotations go into two parallel arrays of equal length, in the
            // same order as mTransforms.
            splineNodePos = new Vector3[attribute.mTransforms.Length];
            for (int i = 0; i < splineNodePos.Length; i++)
            {
                splineNodePos[i] = attribute.mTransforms[i].localPosition;
            }

            splineNodeRot = new Quaternion[attribute.mTransforms.Length];
            for (int i = 0; i < splineNodeRot.Length; i++)
            {
                splineNodeRot[i] = attribute.mTransforms[i].localRotation;
            }
        }

        activeType = attribute.activeType;
        activeDistance = attribute.ActiveDistance;
        openDistanceMode = attribute.openDistanceMode;
    }
}
