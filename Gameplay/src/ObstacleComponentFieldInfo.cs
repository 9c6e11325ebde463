/*
 * Builds a serializable snapshot of an ObstacleComponent so that an obstacle can be stored as
 * plain data. CreateObstacleComponentInfo fills a new instance in a fixed order: first the shared
 * transform, animation, particle and nested data, then the movement fields chosen by the
 * component's ObstacleType, then the trigger-result fields, and finally the NPC direction and AI
 * flags. Transforms such as trigger targets, spline nodes and catch points are stored as local
 * position, rotation and scale values rather than as references. Fields that no branch touches
 * keep their declared defaults, so which fields matter depends on the obstacle type, its
 * activeType and its trigger result.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleComponentFieldInfo {
    public bool isSpawned;
    public bool isHide;
    public int containerId;
    public int obstacleID;
    public float moveSpeed;
    public float activeDistance;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public ActiveType activeType;
    public TriggerTargetInfo triggerTargetInfo;
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB;
    public float rotationSmooth;
    public MoveSpaceType spaceType;
    public Vector3[] splineNodePos;
    public Quaternion[] splineNodeRot;
    public int openType;
    public Vector3[] brokenLinePos;
    public BrokenLineAnimEvent[] brokenLineAnimEvent;
    public CatchObstacleInfo catchObsInfo;
    public int spawnType;
    public int spawnID;
    public int catchAnimID;
    public float startSpeed;
    public Vector3 bounceTarget;
    public Vector3 bounceStart;
    public Vector3 openMechanism1;
    public Vector3 openMechanism2;
    public Vector3 openMechanism3;
    public Vector3 openMechanism4;
    /// <summary>
    /// Bit mask of the openMechanism transforms that were active when captured: bit 0 is
    /// openMechanism1 and bit 3 is openMechanism4 (see SetTriggerResultData).
    /// </summary>
    public int mechanismCount;
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public AIType aiType;
    public bool random;
    public float randomRate;
    public ObstacleAnimType animType;
    public ObstacleAnimClip animClip;
    public ObstacleAnimClip activeAnimClip;
    public string[] idleAnimNames;
    public float minRandomTime;
    public float maxRandomTime;
    public ParticleType particleType;
    public float activeParticleDis;
    public bool openDistanceMode;
    public GameObject[] pickupTrigger;
    public KeyframeAnimAttribute keyframeAttribute;
    public CameraParamType cameraParamType;
    public CameraParameterRecorderData cameraParameterRecorderData;
    public bool skillProtected;

    public float colliderRadius = 1f;
    public Vector3 colliderCenter = Vector3.zero;
    public Vector3 colliderSize = new Vector3(3f, 3f, 1f);                 // 触发器的Collider

    public bool isLoop = false;                 // 两点循环/关键帧循环/循环
    public bool AutoClose = true;               // 自动关闭 曲线目标移动障碍

    public bool isRot2 = false;                 // 移动时是否进行中点旋转

    /// <summary>
    /// These defaults stay unless a setter overwrites them: gravity is written by the broken-line
    /// setter and by the 弹跳 result, flySpeed by 弹跳, and accTime by 加速/减速; none of the setters in
    /// this class writes upSpeed.
    /// </summary>
    public float upSpeed = 15f;
    public float flySpeed = 15f;
    public float gravity = 15f;
    public float accTime = 0.7f;

    //新增的属性----------------------
    public int totemsAniID = 1;//图腾摆件的动画ID
    public float activeAnimDis = 1f;//动画图腾显示距离
    public bool isFowardPlay = true;//动画正放反放
    public bool isActiveTargetEffect = true;//是否允许播放
    //------------------------------

    public ObstacleMoreData[] moreDataList = new ObstacleMoreData[0];

    public ObstacleComponentCurvedVO obstacleCurved = new ObstacleComponentCurvedVO();         //曲线物件
    [DataSerializable]
    public ObstacleData obstacleData = new ObstacleData();
    public ObstacleComponentDebuffVO obstacleDebuff = new ObstacleComponentDebuffVO();         //减益障碍物
    public ObstacleMultiAnimData multiAnimDef = new ObstacleMultiAnimData();
    public ObstacleMultiAnimData[] multiAnimList = new ObstacleMultiAnimData[0];
    public ObstacleMultiAnimTriggerData multiAnimTriggerData = new ObstacleMultiAnimTriggerData();
    public bool isRender = true;                                            // 是否渲染
    public bool isDisableOnLow = false;                                     // 低端机是否屏蔽？

    /// <summary>
    /// Entry point for serialization; SetStaticObstacleInfo must run first because the spline
    /// setter logs obstacleID, which is only assigned there.
    /// </summary>
    public static ObstacleComponentFieldInfo CreateObstacleComponentInfo(ObstacleComponent obstacleComponent)
    {
        ObstacleComponentFieldInfo info = new ObstacleComponentFieldInfo();
        info.SetStaticObstacleInfo(obstacleComponent);
        info.SetObstacleAttribute(obstacleComponent);

        // 折线不需要初始化的时候播放
        if (obstacleComponent.type != ObstacleType.折线移动)
        {
            // Skipping this for 折线移动 also keeps the gravity value that SetBrokenLineObstacleInfo
            // just wrote, since the 弹跳 branch would otherwise overwrite it.
            info.SetTriggerResultData(obstacleComponent.triggerResult, obstacleComponent.triggerData);
        }

        info.SetNPCControlData(obstacleComponent);
        return info;
    }

    /// <summary>
    /// Requires the obstacle to have a parent transform, because the parent is read unconditionally
    /// to find its container.
    /// </summary>
    public void SetStaticObstacleInfo(ObstacleComponent obstacleComp)
    {
        var trans = obstacleComp.transform;

        ObstacleContainer container = trans.parent.GetComponent<ObstacleContainer>();
        // An obstacle whose parent has no ObstacleContainer is recorded with containerId 0.
        containerId = (container == null) ? 0 : container.containerId;

        obstacleID = obstacleComp.obstacleID;
        
        localPosition = trans.localPosition;
        localRotation = trans.localRotation;
        localScale = trans.localScale;

        random = obstacleComp.random;
        randomRate =obstacleComp.randomRate;

        isRender = obstacleComp.isRender;
        isDisableOnLow = obstacleComp.isDisableOnLow;


        isDisableOnLow = obstacleComp.isDisableOnLow;
        totemsAniID = obstacleComp.totemsAniID;
        activeAnimDis = obstacleComp.activeAnimDis;
        isFowardPlay = obstacleComp.isFowardPlay;

        animType = obstacleComp.animType;
        animClip = obstacleComp.animClip;
        activeAnimClip = obstacleComp.activeAnimClip;
        idleAnimNames = obstacleComp.idleAnimNames;

        // The list is rebuilt at the component's current length, and each entry is a new
        // ObstacleMoreData filled through SetData, so the snapshot holds its own entry objects
        // rather than the component's array.
        moreDataList = new ObstacleMoreData[obstacleComp.moreDataList.Length];
        for (int i = 0; i < obstacleComp.moreDataList.Length; i++) {
            moreDataList[i] = new ObstacleMoreData();
            moreDataList[i].SetData(obstacleComp.moreDataList[i]);
        }
        obstacleCurved.SetData(obstacleComp.obstacleCurved);
        obstacleData.SetData(obstacleComp.obstacleData);
        obstacleDebuff.SetData(obstacleComp.obstacleDebuff);


        multiAnimDef.SetData(obstacleComp.multiAnimDef);
        multiAnimTriggerData.SetData(obstacleComp.multiAnimTriggerData);
        multiAnimList = new ObstacleMultiAnimData[obstacleComp.multiAnimList.Length];
        for (int i = 0; i < obstacleComp.multiAnimList.Length; i++)
        {
            // When an animation target object is assigned, its current local position is written
            // back onto the component's own entry before copying, so the copied animTargetPos
            // matches the target's position at capture time.
            if (obstacleComp.multiAnimList[i].animTarget != null)
            {
                obstacleComp.multiAnimList[i].animTargetPos
                = obstacleComp.multiAnimList[i].animTarget.transform.localPosition;
            }
            multiAnimList[i] = new ObstacleMultiAnimData();
            multiAnimList[i].SetData(obstacleComp.multiAnimList[i]); 
        }

        isActiveTargetEffect = obstacleComp.isActiveTargetEffect;
        minRandomTime = obstacleComp.minRandomTime;
        maxRandomTime = obstacleComp.maxRandomTime;
        particleType = obstacleComp.particleType;
        activeParticleDis = obstacleComp.activeParticleDis;

        cameraParamType = obstacleComp.cameraParamType;
        skillProtected = obstacleComp.skillProtected;
    }

    /// <summary>
    /// Only the three movement types write movement fields; any other ObstacleType leaves
    /// moveStart, splineNodePos, brokenLinePos and the other movement data at their defaults.
    /// </summary>
    public void SetObstacleAttribute(ObstacleComponent obstacleComponent)
    {
        switch (obstacleComponent.type)
        {
            case ObstacleType.曲线移动:
                SetSplineObstacleInfo(obstacleComponent.splineObstacleAttribute);
                break;
            case ObstacleType.两点移动:
                SetMoveObstacleInfo(obstacleComponent.moveObstacleAttribute);
                break;
            case ObstacleType.折线移动:
                SetBrokenLineObstacleInfo(obstacleComponent.brokenLineAttribute);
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
        spaceType = attribute.spaceType;
        isLoop = attribute.isLoop;

        activeType = attribute.activeType;
        // Exactly one activation branch fills its data: distance activation keeps the radius and
        // mode, keyframe activation keeps the keyframe attribute, and every other activeType is
        // handled as a trigger target.
        if (activeType == ActiveType.距离激活)
        {
            activeDistance = attribute.ActiveDistance;
            openDistanceMode = attribute.openDistanceMode;
        }
        else if (activeType == ActiveType.关键帧激活)
        {
            keyframeAttribute = attribute.keyframeAttribute;
        }
        else
        {
            // Trigger activation needs attribute.triggerTarget to be set and to carry a
            // BoxCollider, because its box center and size are read without a null check.
            triggerTargetInfo = new TriggerTargetInfo();
            triggerTargetInfo.localPosition = attribute.triggerTarget.localPosition;
            triggerTargetInfo.localRotation = attribute.triggerTarget.localRotation;
            triggerTargetInfo.localScale = attribute.triggerTarget.localScale;
            triggerTargetInfo.center = attribute.triggerTarget.GetComponent<BoxCollider>().center;
            triggerTargetInfo.size = attribute.triggerTarget.GetComponent<BoxCollider>().size;
        }

    }

    public void SetBrokenLineObstacleInfo(BrokenLineAttribute attribute)
    {
        // Points are copied in their original order, so brokenLinePos[i] is the local position of
        // brokenLinePoints[i].
        brokenLinePos = new Vector3[attribute.brokenLinePoints.Length];

        for (int i = 0; i < brokenLinePos.Length; i++)
        {
            brokenLinePos[i] = attribute.brokenLinePoints[i].localPosition;
        }

        brokenLineAnimEvent = attribute.brokenLineEvent;

        catchObsInfo = new CatchObstacleInfo();
        catchObsInfo.localPosition = attribute.catchTrans.localPosition;
        // Unlike the other rotations in this class, the catch rotation is stored as Euler angles
        // rather than as a Quaternion.
        catchObsInfo.localRotation = attribute.catchTrans.localRotation.eulerAngles;
        catchObsInfo.localScale = attribute.catchTrans.localScale;

        // The open and spawn types are stored as ints, so the enum values are written by their
        // underlying numbers.
        openType = (int)attribute.openType;
        spawnType = (int)attribute.spawnType;
        spawnID = attribute.spawnID;
        catchAnimID = attribute.catchAnimID;
        startSpeed = attribute.startSpeed;
        gravity = attribute.gravity;

        activeType = attribute.activeType;
        // There is no keyframe branch here: any activeType other than distance activation takes
        // the trigger-target path and needs a BoxCollider on triggerTarget.
        if (activeType == ActiveType.距离激活)
        {
            activeDistance = attribute.activeDistance;
            openDistanceMode = attribute.openDistanceMode;
        }
        else
        {
            triggerTargetInfo = new TriggerTargetInfo();
            triggerTargetInfo.localPosition = attribute.triggerTarget.localPosition;
            triggerTargetInfo.localRotation = attribute.triggerTarget.localRotation;
            triggerTargetInfo.localScale = attribute.triggerTarget.localScale;
            triggerTargetInfo.center = attribute.triggerTarget.GetComponent<BoxCollider>().center;
            triggerTargetInfo.size = attribute.triggerTarget.GetComponent<BoxCollider>().size;
        }

    }

    public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
    {
        isLoop = attribute.isLoop;
        AutoClose = attribute.AutoClose;
        isRot2 = attribute.isRot2;
        moveSpeed = attribute.speed;

        // With a null or empty node list the node arrays are left untouched (null for a fresh
        // instance), and only a log line that includes obstacleID records the missing nodes.
        if (attribute.mTransforms == null || attribute.mTransforms.Length == 0)
        {
            HowinLog.Log("移动障碍没有设置引导点，obstacleID = " + obstacleID);
        }
        else
        {
            // Positions and rotations are kept in two parallel arrays of equal length, indexed the
            // same as mTransforms.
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

        // Unlike the two-point setter, distance activation here records only activeDistance;
        // openDistanceMode is not copied for spline obstacles.
        if (activeType == ActiveType.距离激活)
        {
            activeDistance = attribute.ActiveDistance;
        }
        else if (activeType == ActiveType.关键帧激活)
        {
            keyframeAttribute = attribute.keyframeAttribute;
        }
        else
        {
            triggerTargetInfo = new TriggerTargetInfo();
            triggerTargetInfo.localPosition = attribute.triggerTarget.localPosition;
            triggerTargetInfo.localRotation = attribute.triggerTarget.localRotation;
            triggerTargetInfo.localScale = attribute.triggerTarget.localScale;
            triggerTargetInfo.center = attribute.triggerTarget.GetComponent<BoxCollider>().center;
            triggerTargetInfo.size = attribute.triggerTarget.GetComponent<BoxCollider>().size;
        }
    }

    /// <summary>
    /// Fills only the fields that the given trigger result uses; results that are not listed and
    /// the empty cases (碰撞击飞, 收集) record nothing.
    /// </summary>
    public void SetTriggerResultData(TriggerResult result, TriggerResultData data)
    {
        switch (result)
        {
            case TriggerResult.弹跳:
                // For 弹跳, bounceTarget and bounceStart must both be assigned, because their
                // positions are read without null checks.
                bounceTarget = data.bounceTarget.localPosition;
                bounceStart = data.bounceStart.localPosition;
                flySpeed = data.flySpeed;
                gravity = data.gravity;
                // Builds a bit mask: mechanism n adds 1 << (n - 1) when its object is active. For
                // example, if only mechanisms 1 and 3 are active, the result is 1 + 4 = 5. A
                // mechanism that is present but inactive still has its position stored, but its
                // bit stays clear.
                mechanismCount = 0;
                if (data.openMechanism1 != null)
                {
                    openMechanism1 = data.openMechanism1.localPosition;
                    mechanismCount += data.openMechanism1.gameObject.activeSelf ? 1 : 0;
                }
                if (data.openMechanism2 != null)
                {
                    openMechanism2 = data.openMechanism2.localPosition;
                    mechanismCount += data.openMechanism2.gameObject.activeSelf ? (1 << 1) : 0;
                }
                if (data.openMechanism3 != null)
                {
                    openMechanism3 = data.openMechanism3.localPosition;
                    mechanismCount += data.openMechanism3.gameObject.activeSelf ? (1 << 2) : 0;
                }
                if (data.openMechanism4 != null)
                {
                    openMechanism4 = data.openMechanism4.localPosition;
                    mechanismCount += data.openMechanism4.gameObject.activeSelf ? (1 << 3) : 0;
                }
                break;
            case TriggerResult.碰撞击飞:
                break;
            // Both speed-change results share the same duration field.
            case TriggerResult.加速:
            case TriggerResult.减速:
                accTime = data.accTime;
                break;
            case TriggerResult.生成收集物组:
                pickupTrigger = data.pickupTrigger;
                break;
            case TriggerResult.收集:
                break;
        }
    }

    /// <summary>
    /// Copies the four direction flags and the AI type exactly as they are set on the component.
    /// </summary>
    public void SetNPCControlData(ObstacleComponent obstacleComp)
    {
        up = obstacleComp.up;
        down = obstacleComp.down;
        left = obstacleComp.left;
        right = obstacleComp.right;
        aiType = obstacleComp.aiType;
    }
}
