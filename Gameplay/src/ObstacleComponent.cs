using System;
using UnityEngine;

/// <summary>
/// An obstacle in the road (on the pooled obstacle prefabs): its kind and motion settings, its
/// animations, what its trigger does, and the NPC settings; Serialized turns it into the record an
/// obstacle plan keeps. A spline obstacle moves along its path and, set to close itself, asks to be
/// recycled at the end; ObstacleGroup takes recycled obstacles back to the pool.
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
    [CNName("障碍ID")]
    public int obstacleID;
    public ObstacleType type;

    public MoveObstacleAttribute moveObstacleAttribute;
    public SplineObstacleAttribute splineObstacleAttribute;
    public BrokenLineAttribute brokenLineAttribute;

    public TriggerResult triggerResult;
    public TriggerResultData triggerData;

    public bool random;
    public float randomRate = 1f;
    public bool isRender = true;
    public bool isDisableOnLow;
    public int totemsAniID = 1;
    public float activeAnimDis = 1f;
    public bool isFowardPlay = true;
    public bool isActiveTargetEffect = true;

    public Animation anim;
    public ObstacleAnimType animType;
    public ObstacleAnimClip animClip;
    public ObstacleAnimClip activeAnimClip;
    public string[] idleAnimNames;
    public float minRandomTime;
    public float maxRandomTime;
    public ObstacleMoreData[] moreDataList = new ObstacleMoreData[0];
    public ObstacleComponentCurvedVO obstacleCurved = new ObstacleComponentCurvedVO();
    public ObstacleData obstacleData = new ObstacleData();
    public ObstacleComponentDebuffVO obstacleDebuff = new ObstacleComponentDebuffVO();
    public ObstacleMultiAnimData multiAnimDef = new ObstacleMultiAnimData();
    public ObstacleMultiAnimData[] multiAnimList = new ObstacleMultiAnimData[0];
    public ObstacleMultiAnimTriggerData multiAnimTriggerData = new ObstacleMultiAnimTriggerData();

    public ParticleType particleType;
    public float activeParticleDis;
    public CameraParamType cameraParamType;
    public bool skillProtected;

    // NPC
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public AIType aiType;

    [HideInInspector]
    public Transform ObstacleTrans;
    /// <summary>
    /// Set when the obstacle is done and wants to go back to its pool.
    /// </summary>
    [HideInInspector]
    public bool isRecycle;
    /// <summary>
    /// A paused obstacle is not recycled for being left behind.
    /// </summary>
    [HideInInspector]
    public bool isPause;

    private Action<ObstacleComponent> clearFare;

    void Awake()
    {
        ObstacleTrans = transform;
        if (anim == null)
            anim = GetComponentInChildren<Animation>();
    }

    void OnEnable()
    {
        isRecycle = false;
        isPause = false;
        if (type == ObstacleType.曲线移动 && splineObstacleAttribute != null)
        {
            splineObstacleAttribute.Init(transform, transform);
            splineObstacleAttribute.Reset();
        }
    }

    void Update()
    {
        if (type == ObstacleType.曲线移动 && splineObstacleAttribute != null && !isPause)
            splineObstacleAttribute.Update();
    }

    /// <summary>
    /// The one to tell when this obstacle goes away (a dropped obstacle's group, which then forgets it).
    /// </summary>
    public void SetClearFare(Action<ObstacleComponent> callback)
    {
        clearFare = callback;
    }

    void OnDisable()
    {
        if (clearFare != null)
        {
            Action<ObstacleComponent> callback = clearFare;
            clearFare = null;
            callback(this);
        }
    }

    /// <summary>
    /// The spline path's end is reached.
    /// </summary>
    public void onGetTargetPos()
    {
        if (splineObstacleAttribute.AutoClose)
            isRecycle = true;
    }

    public ObstacleComponentFieldInfo Serialized()
    {
        return ObstacleComponentFieldInfo.CreateObstacleComponentInfo(this);
    }
}
