/*
 * Moves an enemy along a chain of configured paths, one step per call of UpdatePathControl.
 * InitPathControl copies the path configs and resets the shared PathTrackInfo. Each update hands
 * that info to PathManager.mInstance.GetMoveDirection, moves the transform by the returned
 * displacement, applies any path point data reached, and then orients the enemy. InitPathControl
 * must run before UpdatePathControl, because GetPathName reads pathConfigDataList without a null
 * check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DoMoveWithPath : MonoBehaviour
{
    [CNName("当前路径名称")]
    public string curPathName;

    private EnemyBase enemyBase;
    /// <summary>
    /// Tracking state carried between frames; the manager's return value replaces it on every move.
    /// </summary>
    private PathTrackInfo pathTrackInfo = new PathTrackInfo();
    private Transform myTF;
    [NonSerialized]
    public List<PathConfigData> pathConfigDataList;
    void Awake()
    {
        if (enemyBase == null) enemyBase = GetComponent<EnemyBase>();
        if (pathTrackInfo == null) pathTrackInfo = new PathTrackInfo();
        myTF = transform;
    }
    void OnEnable()
    {
        // Reset on each enable; the next UpdatePathControl overwrites it with the name from
        // GetPathName.
        curPathName = "未开始路径";
    }
    public void SetMoveSpeed(float _moveSpeed)
    {
        pathTrackInfo.mSpeed = _moveSpeed;
    }
    /// <summary>
    /// The existing list is cleared and refilled rather than replaced. A null array leaves it
    /// empty, so CheckStopPathMove reports stopped.
    /// </summary>
    public void InitPathControl(PathConfigData[] pathConfigDatas, float speed)
    {
        if (pathConfigDataList == null) pathConfigDataList = new List<PathConfigData>();
        pathConfigDataList.Clear();
        if (pathConfigDatas != null)
        {
            for (int i = 0; i < pathConfigDatas.Length; i++)
            {
                pathConfigDataList.Add(pathConfigDatas[i]);
            }
        }
        pathTrackInfo.Init(speed);
    }
    /// <summary>
    /// An index past the end is clamped to the last entry. With 3 entries and pathIndex 5, this
    /// returns entry 2's name, so a finished route keeps showing its last path.
    /// </summary>
    public string GetPathName()
    {
        int length = pathConfigDataList.Count;
        if (length <= 0) return "未配置路径";
        if (length <= pathTrackInfo.pathIndex)
        {
            return pathConfigDataList[length - 1].pathControllerName;
        }
        return pathConfigDataList[pathTrackInfo.pathIndex].pathControllerName;
    }
    public void UpdatePathControl()
    {
        // Cleared first, so UpdatePathPointData only sees point data set during this frame's
        // GetMoveDirection call. When the enemy is held on the path, nothing is applied.
        pathTrackInfo.pathPointData = null;
        // A null beStopOnPath counts as not stopped.
        if (enemyBase.beStopOnPath == null || !enemyBase.beStopOnPath.Value)
        {
            UpdatePathMove();
            UpdatePathPointData();
        }
        // Runs even while held on the path, so the Ori_Vertical and Ori_Role orientations still
        // apply.
        UpdatePathRotation();
        string curName = GetPathName();
        if (!curPathName.Equals(curName))
        {
            curPathName = curName;
        }
    }

    private void UpdatePathMove()
    {
        // Per-frame outputs are reset so that a direction or end flag left from the previous frame
        // cannot move the enemy again or kill it twice.
        pathTrackInfo.direction = Vector3.zero;
        pathTrackInfo.moveDis = 0;
        pathTrackInfo.beEndDestroy = false;
        pathTrackInfo.beEndPath = false;
        pathTrackInfo.Update();
        pathTrackInfo = PathManager.mInstance.GetMoveDirection(pathTrackInfo, pathConfigDataList);
        // direction is a world-space displacement for this frame, not a unit vector.
        myTF.Translate(pathTrackInfo.direction, Space.World);
        if (pathTrackInfo.curSpeed == 0f) beStopMovePath = true;
        else beStopMovePath = false;
        // The manager sets this only after the last configured path ends on a controller marked
        // beEndDestroy.
        if (pathTrackInfo.beEndDestroy)
        {
            enemyBase.OnDead();
        }
        else if (pathTrackInfo.beMoveEndPath)
        {
        }
    }

    private void UpdatePathRotation()
    {
        // Turns toward the movement. The y component is zeroed only for the zero test, while
        // LookRotation still uses the full direction. At 60 fps the lerp factor is about 10/60 ≈
        // 0.17 per frame.
        if (pathTrackInfo.pathOri == PathOrientation.Ori_Path && (enemyBase.beStopOnPath == null || !enemyBase.beStopOnPath.Value))
        {
            Vector3 dir = Vector3.zero;
            dir = pathTrackInfo.direction;
            dir.y = 0;
            if (dir != Vector3.zero) myTF.rotation = Quaternion.Lerp(myTF.rotation, Quaternion.LookRotation(pathTrackInfo.direction), Time.deltaTime * 10);
        }
        else if (pathTrackInfo.pathOri == PathOrientation.Ori_Vertical)
        {
            myTF.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if (pathTrackInfo.pathOri == PathOrientation.Ori_Role)
        {
            myTF.LookAt(PlayerControl.Instance.transform);
        }

    }
    /// <summary>
    /// Copies the reached point's settings into the tracking state and the enemy. A stopTime of -1
    /// is handled like a positive stop time for the attack-interval flag.
    /// </summary>
    private void UpdatePathPointData()
    {
        if (pathTrackInfo.pathPointData == null) return;
        pathTrackInfo.stopTime = pathTrackInfo.pathPointData.stopTime;
        if (pathTrackInfo.pathPointData.beStopTimeOnAnimation)
        {
            // Once this is true, later UpdatePathControl calls skip both movement and point data
            // for as long as it stays set.
            if (enemyBase.beStopOnPath != null) enemyBase.beStopOnPath.Value = true;
        }
        if (pathTrackInfo.pathPointData.stopTime > 0 || pathTrackInfo.pathPointData.stopTime == -1)
        {
            enemyBase.beStopAttackInterval = pathTrackInfo.pathPointData.beStopAttackIntervalTM;
        }
        if (pathTrackInfo.pathPointData.beSetStopMoveWithGround)
        {
            enemyBase.beStopOnGround = pathTrackInfo.pathPointData.beStopMoveWithGround;
        }
        if (pathTrackInfo.pathPointData.beChangeSpeed)
        {
            pathTrackInfo.mSpeed = pathTrackInfo.pathPointData.speed;
        }
        // A zero aSpeed leaves the current acceleration unchanged.
        if (pathTrackInfo.pathPointData.aSpeed != 0)
        {
            pathTrackInfo.aSpeed = pathTrackInfo.pathPointData.aSpeed;
            pathTrackInfo.aSpeedTime = pathTrackInfo.pathPointData.aSpeedTime;
        }
        // PathOrientation.Null keeps the current orientation mode.
        if (pathTrackInfo.pathPointData.pathOri != PathOrientation.Null)
        {
            pathTrackInfo.pathOri = pathTrackInfo.pathPointData.pathOri;
        }
        // Assigned at every point, so a point without beInvincible clears invincibility.
        enemyBase.bePathInvincible = pathTrackInfo.pathPointData.beInvincible;

        enemyBase.SetActionEvent(pathTrackInfo.pathPointData.aniStateName, false);
        if (pathTrackInfo.pathPointData.beChangeMoveIndex)
        {
            enemyBase.SetMoveType(pathTrackInfo.pathPointData.changeMoveType);
        }
        // Cleared so the same point is not applied twice.
        pathTrackInfo.pathPointData = null;
    }

    bool beStopMovePath;
    /// <summary>
    /// Reports stopped when no paths are configured or when the last move ran at zero current
    /// speed.
    /// </summary>
    public bool CheckStopPathMove()
    {
        if (pathConfigDataList == null) return true;
        if (pathConfigDataList.Count <= 0) return true;
        if (beStopMovePath)
        {
            return true;
        }
        return false;
    }
}
[Serializable]
public class PathConfigData : IDataSerializable
{
    [HowinInspectorLabel("路径")]
    public string pathControllerName;
    [HowinInspectorLabel("路径循环")]
    public int pathLoopLimit = -1;
    [HowinInspectorLabel("路径跳转")]
    public int loopToPathIndex = -1;
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("pathControllerName", ref pathControllerName);
        dataSerializer.Serialize("pathLoopLimit", ref pathLoopLimit);
        dataSerializer.Serialize("loopToPathIndex", ref loopToPathIndex);
    }
}
public class PathConfigDataFactory : DefaultDataSerializableFactory<PathConfigData>
{

}
