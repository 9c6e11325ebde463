/*
 * Copies level objects back and forth between their live scene form and a plain storage form,
 * using static method pairs. In each pair, the method whose name ends in "Data" reads the live
 * object, and for scene components also its transform's local position, rotation and scale, and
 * writes a storage record; its partner writes the record back onto the live object. Enum fields
 * are stored as their int values and cast back on load. The composite-obstacle pair handles
 * optional nested objects differently in each direction: saving only creates them when the source
 * has one, while loading often builds an empty default first. Some load methods also change the
 * scene hierarchy by adding a child transform or a component.
 */
using UnityEngine;

/// <summary>
/// Holds no state of its own, so the methods can be called in any order; each save method and its
/// load partner must list the same fields, or a value will be saved but never restored, or the
/// reverse.
/// </summary>
public class ObstacleGroupTransition
{
    /// <summary>
    /// 将单个复合障碍类型属性数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>	
    public static void TransObstacleComponentFiledInfoData(ObstacleComponentFieldInfoData data, ObstacleComponentFieldInfo info)
    {
        // Copies a composite obstacle's fields from the live info into the storage record. Nested
        // records such as obstacleCurved, obstacleData, obstacleDebuff, multiAnimDef and
        // multiAnimTriggerData are filled through SetData on the objects data already holds rather
        // than on new ones, so those members are expected to exist before this call.
        data.isSpawned = info.isSpawned;
        data.isHide = info.isHide;
        data.containerId = info.containerId;

        data.obstacleID = info.obstacleID;
        data.moveSpeed = info.moveSpeed;
        data.activeDistance = info.activeDistance;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.colliderRadius = info.colliderRadius;
        data.colliderCenter = info.colliderCenter;
        data.colliderSize = info.colliderSize;
        // Enum fields such as activeType are stored as their numeric value, so saved levels keep
        // meaning only while the enum members keep their numbers; reordering the enum would change
        // what old records load as.
        data.activeType = (int)info.activeType;

        // The trigger target record is only built when the source has one; if
        // info.triggerTargetInfo is null, data.triggerTargetInfo is left untouched and keeps
        // whatever it held before the call.
        if (info.triggerTargetInfo != null)
        {
            data.triggerTargetInfo = new TriggerTargetData();
            data.triggerTargetInfo.localPosition = info.triggerTargetInfo.localPosition;
            data.triggerTargetInfo.localRotation = info.triggerTargetInfo.localRotation;
            data.triggerTargetInfo.localScale = info.triggerTargetInfo.localScale;
            data.triggerTargetInfo.center = info.triggerTargetInfo.center;
            data.triggerTargetInfo.size = info.triggerTargetInfo.size;
        }
        data.moveStart = info.moveStart;
        data.moveEnd = info.moveEnd;
        data.PointB = info.PointB;
        data.rotationSmooth = info.rotationSmooth;
        data.spaceType = (int)info.spaceType;
        data.isLoop = info.isLoop;
        data.AutoClose = info.AutoClose;
        data.isRot2 = info.isRot2;
        data.splineNodePos = info.splineNodePos;
        data.splineNodeRot = info.splineNodeRot;
        data.openType = info.openType;

        data.brokenLinePos = info.brokenLinePos;
        // As with the trigger target, a null event array leaves data.brokenLineAnimEvent
        // unchanged. Otherwise a new array of the same length is built, and each event becomes a
        // new record with its type enum stored as an int.
        if (info.brokenLineAnimEvent != null)
        {
            data.brokenLineAnimEvent = new BrokenLineAnimEventData[info.brokenLineAnimEvent.Length];
            for (var i = 0; i < data.brokenLineAnimEvent.Length; i++)
            {
                data.brokenLineAnimEvent[i] = new BrokenLineAnimEventData();
                data.brokenLineAnimEvent[i].type = (int)info.brokenLineAnimEvent[i].type;
                data.brokenLineAnimEvent[i].animName = info.brokenLineAnimEvent[i].animName;
                data.brokenLineAnimEvent[i].animSpeed = info.brokenLineAnimEvent[i].animSpeed;
                data.brokenLineAnimEvent[i].loop = info.brokenLineAnimEvent[i].loop;
                data.brokenLineAnimEvent[i].moveSpeed = info.brokenLineAnimEvent[i].moveSpeed;
                data.brokenLineAnimEvent[i].isExpend = info.brokenLineAnimEvent[i].isExpend;
            }
        }

        // The catch record is optional in the same way: it is only created and filled when
        // info.catchObsInfo is not null.
        if (info.catchObsInfo != null)
        {
            data.catchObsInfo = new CatchObstacleInfoData();
            data.catchObsInfo.localPosition = info.catchObsInfo.localPosition;
            data.catchObsInfo.localRotation = info.catchObsInfo.localRotation;
            data.catchObsInfo.localScale = info.catchObsInfo.localScale;
        }

        data.spawnType = info.spawnType;
        data.spawnID = info.spawnID;
        data.catchAnimID = info.catchAnimID;

        data.startSpeed = info.startSpeed;
        data.bounceTarget = info.bounceTarget;
        data.bounceStart = info.bounceStart;
        data.openMechanism1 = info.openMechanism1;
        data.openMechanism2 = info.openMechanism2;
        data.openMechanism3 = info.openMechanism3;
        data.openMechanism4 = info.openMechanism4;
        data.mechanismCount = info.mechanismCount;

        data.upSpeed = info.upSpeed;
        data.flySpeed = info.flySpeed;
        data.gravity = info.gravity;
        data.accTime = info.accTime;
        data.up = info.up;

        data.down = info.down;
        data.left = info.left;
        data.right = info.right;

        data.aiType = (int)info.aiType;
        data.random = info.random;
        data.randomRate = info.randomRate;

        data.totemsAniID = info.totemsAniID;
        data.activeAnimDis = info.activeAnimDis;
        data.isFowardPlay = info.isFowardPlay;

        data.isActiveTargetEffect = info.isActiveTargetEffect;

        data.animType = (int)info.animType;

        // Unlike the optional blocks above, this array has no null check, so info.moreDataList
        // must not be null; an empty source array gives an empty stored array.
        data.moreDataList = new ObstacleMoreData[info.moreDataList.Length];
        for (var i = 0; i < info.moreDataList.Length; i++)
        {
            data.moreDataList[i] = new ObstacleMoreData();
            // Both sides use the ObstacleMoreData type, but each stored entry is a new object
            // filled by SetData from the matching source entry, so the stored list does not hold
            // the source elements themselves.
            data.moreDataList[i].SetData(info.moreDataList[i]);
        }

        // These three nested objects are updated in place through SetData, not replaced.
        data.obstacleCurved.SetData(info.obstacleCurved);
        data.obstacleData.SetData(info.obstacleData);
        data.obstacleDebuff.SetData(info.obstacleDebuff);

        // Both clip records are optional: a null source clip leaves the stored clip as it was. The
        // wrap mode is stored as an int.
        if (info.animClip != null)
        {
            data.animClip = new ObstacleAnimClipData();
            data.animClip.name = info.animClip.name;
            data.animClip.speed = info.animClip.speed;
            data.animClip.wrapMode = (int)info.animClip.wrapMode;
        }

        if (info.activeAnimClip != null)
        {
            data.activeAnimClip = new ObstacleAnimClipData();
            data.activeAnimClip.name = info.activeAnimClip.name;
            data.activeAnimClip.speed = info.activeAnimClip.speed;
            data.activeAnimClip.wrapMode = (int)info.activeAnimClip.wrapMode;
        }

        // multiAnimList follows the same pattern as moreDataList: it must be non-null, and each
        // entry is rebuilt as a new object through SetData.
        data.multiAnimDef.SetData(info.multiAnimDef);
        data.multiAnimTriggerData.SetData(info.multiAnimTriggerData);
        data.multiAnimList = new ObstacleMultiAnimData[info.multiAnimList.Length];
        for (var i = 0; i < info.multiAnimList.Length; i++)
        {
            data.multiAnimList[i] = new ObstacleMultiAnimData();
            data.multiAnimList[i].SetData(info.multiAnimList[i]);

        }//endfor

        data.idleAnimNames = info.idleAnimNames;
        data.minRandomTime = info.minRandomTime;
        data.maxRandomTime = info.maxRandomTime;

        data.particleType = (int)info.particleType;
        data.activeParticleDis = info.activeParticleDis;
        data.isRender = info.isRender;
        data.isDisableOnLow = info.isDisableOnLow;
        data.openDistanceMode = info.openDistanceMode;

        // The keyframe block is only copied when present; its animation type enum is stored as an
        // int, and the other fields are assigned directly.
        if (info.keyframeAttribute != null)
        {
            data.keyframeAttribute = new KeyframeAnimAttributeData();
            data.keyframeAttribute.keyframeAnimType = (int)info.keyframeAttribute.keyframeAnimType;
            data.keyframeAttribute.keyframe = info.keyframeAttribute.keyframe;
            data.keyframeAttribute.totalFrame = info.keyframeAttribute.totalFrame;
            data.keyframeAttribute.time = info.keyframeAttribute.time;
            data.keyframeAttribute.runAnimName = info.keyframeAttribute.runAnimName;
            data.keyframeAttribute.keyframeAnimName = info.keyframeAttribute.keyframeAnimName;
            data.keyframeAttribute.playerSpeed = info.keyframeAttribute.playerSpeed;
            data.keyframeAttribute.wayPointIndex = info.keyframeAttribute.wayPointIndex;
            data.keyframeAttribute.deltaDistance = info.keyframeAttribute.deltaDistance;
            data.keyframeAttribute.position = info.keyframeAttribute.position;
        }

        data.cameraParamType = (int)info.cameraParamType;
        // The camera recorder record is assigned directly rather than passed through
        // TransCameraParamRecordData.
        data.cameraParameterRecorderData = info.cameraParameterRecorderData;

        data.skillProtected = info.skillProtected;
    }

    /// <summary>
    /// 将存储格式的复合障碍类型属性数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransObstacleComponentFiledInfo(ObstacleComponentFieldInfo info, ObstacleComponentFieldInfoData data)
    {
        // Writes a stored composite obstacle back onto the live info, mirroring the save method
        // field by field. The difference is in optional parts: brokenLineAnimEvent, catchObsInfo,
        // animClip, activeAnimClip and keyframeAttribute are always given a value here, so after
        // loading they are never null even when the record lacks them. triggerTargetInfo, by
        // contrast, is left untouched when the record has none.
        info.isSpawned = data.isSpawned;
        info.isHide = data.isHide;
        info.containerId = data.containerId;
        info.obstacleID = data.obstacleID;
        info.moveSpeed = data.moveSpeed;
        info.activeDistance = data.activeDistance;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.colliderRadius = data.colliderRadius;
        info.colliderCenter = data.colliderCenter;
        info.colliderSize = data.colliderSize;
        // Casting the stored int back to an enum does not check it; a number with no matching
        // member still loads, as an unnamed enum value.
        info.activeType = (ActiveType)data.activeType;

        if (data.triggerTargetInfo != null)
        {
            info.triggerTargetInfo = new TriggerTargetInfo();
            info.triggerTargetInfo.localPosition = data.triggerTargetInfo.localPosition;
            info.triggerTargetInfo.localRotation = data.triggerTargetInfo.localRotation;
            info.triggerTargetInfo.localScale = data.triggerTargetInfo.localScale;
            info.triggerTargetInfo.center = data.triggerTargetInfo.center;
            info.triggerTargetInfo.size = data.triggerTargetInfo.size;
        }
        info.moveStart = data.moveStart;
        info.moveEnd = data.moveEnd;
        info.PointB = data.PointB;
        info.rotationSmooth = data.rotationSmooth;
        info.spaceType = (MoveSpaceType)data.spaceType;
        info.isLoop = data.isLoop;
        info.AutoClose = data.AutoClose;
        info.isRot2 = data.isRot2;
        info.splineNodePos = data.splineNodePos;
        info.splineNodeRot = data.splineNodeRot;
        info.openType = data.openType;

        info.brokenLinePos = data.brokenLinePos;
        // A missing event array is replaced by an empty one on load, so code reading
        // info.brokenLineAnimEvent can take its Length without a null check.
        if (data.brokenLineAnimEvent != null)
        {
            info.brokenLineAnimEvent = new BrokenLineAnimEvent[data.brokenLineAnimEvent.Length];
            for (var i = 0; i < info.brokenLineAnimEvent.Length; i++)
            {
                info.brokenLineAnimEvent[i] = new BrokenLineAnimEvent();
                info.brokenLineAnimEvent[i].type = (BrokenLineType)data.brokenLineAnimEvent[i].type;
                info.brokenLineAnimEvent[i].animName = data.brokenLineAnimEvent[i].animName;
                info.brokenLineAnimEvent[i].animSpeed = data.brokenLineAnimEvent[i].animSpeed;
                info.brokenLineAnimEvent[i].loop = data.brokenLineAnimEvent[i].loop;
                info.brokenLineAnimEvent[i].moveSpeed = data.brokenLineAnimEvent[i].moveSpeed;
                info.brokenLineAnimEvent[i].isExpend = data.brokenLineAnimEvent[i].isExpend;
            }
        }
        else
            info.brokenLineAnimEvent = new BrokenLineAnimEvent[0];

        // A fresh catch record is always assigned before the null check, so a record without catch
        // data still gives a non-null object with default fields, and any previous values on info
        // are dropped.
        info.catchObsInfo = new CatchObstacleInfo();
        if (data.catchObsInfo != null)
        {
            info.catchObsInfo.localPosition = data.catchObsInfo.localPosition;
            info.catchObsInfo.localRotation = data.catchObsInfo.localRotation;
            info.catchObsInfo.localScale = data.catchObsInfo.localScale;
        }

        info.spawnType = data.spawnType;
        info.spawnID = data.spawnID;
        info.catchAnimID = data.catchAnimID;

        info.startSpeed = data.startSpeed;
        info.bounceTarget = data.bounceTarget;
        info.bounceStart = data.bounceStart;
        info.openMechanism1 = data.openMechanism1;
        info.openMechanism2 = data.openMechanism2;
        info.openMechanism3 = data.openMechanism3;
        info.openMechanism4 = data.openMechanism4;
        info.mechanismCount = data.mechanismCount;

        info.upSpeed = data.upSpeed;
        info.flySpeed = data.flySpeed;
        info.gravity = data.gravity;
        info.accTime = data.accTime;
        info.up = data.up;

        info.down = data.down;
        info.left = data.left;
        info.right = data.right;

        info.aiType = (AIType)data.aiType;
        info.random = data.random;
        info.randomRate = data.randomRate;

        info.totemsAniID = data.totemsAniID;
        info.activeAnimDis = data.activeAnimDis;
        info.isFowardPlay = data.isFowardPlay;

        info.isActiveTargetEffect = data.isActiveTargetEffect;

        info.animType = (ObstacleAnimType)data.animType;

        // data.moreDataList must be non-null here; each live entry is a new ObstacleMoreData
        // filled from the stored one.
        info.moreDataList = new ObstacleMoreData[data.moreDataList.Length];
        for (var i = 0; i < data.moreDataList.Length; i++)
        {
            info.moreDataList[i] = new ObstacleMoreData();
            info.moreDataList[i].SetData(data.moreDataList[i]);
        }

        // These nested live objects are filled in place through SetData, so info must already hold
        // them.
        info.obstacleCurved.SetData(data.obstacleCurved);
        info.obstacleData.SetData(data.obstacleData);
        info.obstacleDebuff.SetData(data.obstacleDebuff);

        // Both clips are replaced with new objects before copying, so a record without a clip
        // still loads a default, non-null clip; the stored int wrap mode is cast back to WrapMode.
        info.animClip = new ObstacleAnimClip();
        if (data.animClip != null)
        {
            info.animClip.name = data.animClip.name;
            info.animClip.speed = data.animClip.speed;
            info.animClip.wrapMode = (WrapMode)data.animClip.wrapMode;
        }

        info.activeAnimClip = new ObstacleAnimClip();
        if (data.activeAnimClip != null)
        {
            info.activeAnimClip.name = data.activeAnimClip.name;
            info.activeAnimClip.speed = data.activeAnimClip.speed;
            info.activeAnimClip.wrapMode = (WrapMode)data.activeAnimClip.wrapMode;
        }

        // data.multiAnimList must be non-null; its entries are rebuilt one by one, the same way as
        // moreDataList.
        info.multiAnimDef.SetData(data.multiAnimDef);
        info.multiAnimTriggerData.SetData(data.multiAnimTriggerData);       
        info.multiAnimList = new ObstacleMultiAnimData[data.multiAnimList.Length];
        for (var i = 0; i < data.multiAnimList.Length; i++)
        {
            info.multiAnimList[i] = new ObstacleMultiAnimData();
            info.multiAnimList[i].SetData(data.multiAnimList[i]);
        }

        info.idleAnimNames = data.idleAnimNames;
        info.minRandomTime = data.minRandomTime;
        info.maxRandomTime = data.maxRandomTime;

        info.particleType = (ParticleType)data.particleType;
        info.activeParticleDis = data.activeParticleDis;
        info.isRender = data.isRender;
        info.isDisableOnLow = data.isDisableOnLow;
        info.openDistanceMode = data.openDistanceMode;

        // The keyframe attribute is always recreated, so a record without one resets it to
        // defaults instead of keeping the previous live values.
        info.keyframeAttribute = new KeyframeAnimAttribute();

        if (data.keyframeAttribute != null)
        {
            info.keyframeAttribute.keyframeAnimType = (KeyframeAnimType)data.keyframeAttribute.keyframeAnimType;
            info.keyframeAttribute.keyframe = data.keyframeAttribute.keyframe;
            info.keyframeAttribute.totalFrame = data.keyframeAttribute.totalFrame;
            info.keyframeAttribute.time = data.keyframeAttribute.time;
            info.keyframeAttribute.runAnimName = data.keyframeAttribute.runAnimName;
            info.keyframeAttribute.keyframeAnimName = data.keyframeAttribute.keyframeAnimName;
            info.keyframeAttribute.playerSpeed = data.keyframeAttribute.playerSpeed;
            info.keyframeAttribute.wayPointIndex = data.keyframeAttribute.wayPointIndex;
            info.keyframeAttribute.deltaDistance = data.keyframeAttribute.deltaDistance;
            info.keyframeAttribute.position = data.keyframeAttribute.position;
        }

        // The camera type int is cast back to its enum, and the recorder record is assigned as is.
        info.cameraParamType = (CameraParamType)data.cameraParamType;
        info.cameraParameterRecorderData = data.cameraParameterRecorderData;

        info.skillProtected = data.skillProtected;
    }

    /// <summary>
    /// 将单个障碍容器类型属性数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>
    public static void TransObstacleContainerFieldInfoData(ObstacleContainerFieldInfoData data, ObstacleContainerFieldInfo info)
    {
        // Saves a container with its id, type, placement, trigger box (center and size) and
        // movement settings. There are no nested or optional parts, so every field is copied on
        // each call.
        data.containerId = info.containerId;
        // The container type is stored as an int, like the other enums.
        data.type = (int)info.type;

        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.openDistanceMode = info.openDistanceMode;
        data.center = info.center;
        data.size = info.size;
        data.activeType = (int)info.activeType;
        data.activeDistance = info.activeDistance;
        data.moveSpeed = info.moveSpeed;
        data.moveStart = info.moveStart;
        data.moveEnd = info.moveEnd;
        data.PointB = info.PointB;
        data.rotationSmooth = info.rotationSmooth;
        data.isLoop = info.isLoop;
        data.AutoClose = info.AutoClose;
        data.isRot2 = info.isRot2;
        data.splineNodePos = info.splineNodePos;
        data.splineNodeRot = info.splineNodeRot;

    }

    /// <summary>
    /// 将存储格式的障碍容器类型属性数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransObstacleContainerFieldInfo(ObstacleContainerFieldInfo info, ObstacleContainerFieldInfoData data)
    {
        // Loads a container record onto the live container, casting the type and activeType ints
        // back to their enums; all other fields are assigned directly.
        info.containerId = data.containerId;
        info.type = (ObstacleContainerType)data.type;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.openDistanceMode = data.openDistanceMode;
        info.center = data.center;
        info.size = data.size;
        info.activeType = (ActiveType)data.activeType;

        info.activeDistance = data.activeDistance;
        info.moveSpeed = data.moveSpeed;
        info.moveStart = data.moveStart;
        info.moveEnd = data.moveEnd;
        info.PointB = data.PointB;

        info.rotationSmooth = data.rotationSmooth;
        info.isLoop = data.isLoop;
        info.AutoClose = data.AutoClose;
        info.isRot2 = data.isRot2;

        info.splineNodePos = data.splineNodePos;
        info.splineNodeRot = data.splineNodeRot;
    }

    /// <summary>
    /// 将单个掉落点数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>
    public static void TransPropSpawnInfoData(PropSpawnInfoData data, PropSpawnInfo info)
    {
        // Saves a single prop spawn point: its local placement, the distance at which it is
        // created, its show rate and the prop type, which is copied as is without an int
        // conversion.
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.creatDistance = info.creatDistance;
        data.showRate = info.showRate;
        data.propType = info.propType;
    }

    /// <summary>
    /// 将存储格式的掉落点数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransPropSpawnInfo(PropSpawnInfo info, PropSpawnInfoData data)
    {
        // Loads a spawn point record onto the live spawn info with the same six fields.
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.creatDistance = data.creatDistance;
        info.showRate = data.showRate;
        info.propType = data.propType;
    }

    /// <summary>
    /// 将单个掉落组容器数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>
    public static void TransPickupGroupData(PickupSpawnGroupData data, PickupSpawnGroup info)
    {
        // Saves a pickup group. Placement comes from the group's transform, not from fields of its
        // own, and the two type enums are stored as ints.
        data.name = info.name;
        data.containerId = info.containerId;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.spawnGroupType = (int)info.spawnGroupType;
        data.position = info.position;
        data.spawnType = (int)info.spawnType;
        data.spawnID = info.spawnID;
        data.fruitRate = info.fruitRate;
        data.isAllFruit = info.isAllFruit;
        data.minFruitIndex = info.minFruitIndex;
        data.maxFruitIndex = info.maxFruitIndex;
        data.isTriggerCreate = info.isTriggerCreate;
        data.splinePointsPos = info.splinePointsPos;
    }

    /// <summary>
    /// 将存储格式的掉落组容器类型数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransPickupGroup(PickupSpawnGroup info, PickupSpawnGroupData data, bool isPlaying)
    {
        // Loads a pickup group record onto the live group and its transform. The isPlaying flag
        // does not change which fields are copied; it only decides whether the spline helper below
        // is attached.
        info.name = data.name;
        info.containerId = data.containerId;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        info.spawnGroupType = (SpawnGroupType)data.spawnGroupType;
        info.position = data.position;
        info.spawnType = (SpawnType)data.spawnType;
        info.spawnID = data.spawnID;
        info.fruitRate = data.fruitRate;
        info.isAllFruit = data.isAllFruit;
        info.minFruitIndex = data.minFruitIndex;
        info.maxFruitIndex = data.maxFruitIndex;
        info.isTriggerCreate = data.isTriggerCreate;
        info.splinePointsPos = data.splinePointsPos;

        // Only when not playing and the group has at least one spline point, a component is looked
        // up by the type name "SpawnCreater" and added. SendMessage then calls CreateSpawnCreater
        // on the components of this GameObject. During play, or with a null or empty point array,
        // nothing is added.
        if (!isPlaying && info.splinePointsPos != null && info.splinePointsPos.Length > 0)
        {
            info.gameObject.AddComponent(System.Type.GetType("SpawnCreater")).SendMessage("CreateSpawnCreater");
        }
    }

    /// <summary>
    /// 将相机参数数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>
    public static void TransCameraParamRecordData(CameraParameterRecorderData data, CameraParameterReplace info)
    {
        // Saves a camera override area. Most tuning values live in info.replaceParam, while
        // restorePreParam, delay, keepTime and isTrigger are read from info itself, so both
        // objects must be set up.
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;

        data.distance = info.replaceParam.distance;
        data.height = info.replaceParam.height;
        data.shiftAngle = info.replaceParam.shiftAngle;
        data.distanceDamping = info.replaceParam.distanceDamping;
        data.heightDamping = info.replaceParam.heightDamping;
        data.shiftDamping = info.replaceParam.shiftDamping;
        data.isFollowTarget = info.replaceParam.isFollowTarget;
        data.lerpDamping = info.replaceParam.lerpDamping;
        data.isAutoRotate = info.replaceParam.isAutoRotate;
        data.restorePreParam = info.restorePreParam;

        // The field-of-view value keeps the name fileOfView on both sides and is copied as is.
        data.fileOfView = info.replaceParam.fileOfView;
        data.farClipPlane = info.replaceParam.farClipPlane;

        data.targetPos = info.replaceParam.targetPos;
        data.targetRot = info.replaceParam.targetRot;
        data.targetPosDamping = info.replaceParam.targetPosDamping;
        data.targetRotDamping = info.replaceParam.targetRotDamping;
        data.fieldOfViewDamping = info.replaceParam.fieldOfViewDamping;
        data.farDamping = info.replaceParam.farDamping;

        data.delay = info.delay;
        data.keepTime = info.keepTime;
        data.isTrigger = info.isTrigger;
    }

    /// <summary>
    /// 将存储格式的相机参数类型数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransCameraParamRecord(CameraParameterReplace info, CameraParameterRecorderData data)
    {
        // Loads a camera record back, writing placement to the transform and tuning values to
        // info.replaceParam, which must already exist. The assignments do not depend on each
        // other, so the order in which delay, keepTime and isTrigger are set has no effect.
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        info.replaceParam.distance = data.distance;
        info.replaceParam.height = data.height;
        info.replaceParam.shiftAngle = data.shiftAngle;
        info.replaceParam.distanceDamping = data.distanceDamping;
        info.replaceParam.heightDamping = data.heightDamping;
        info.replaceParam.shiftDamping = data.shiftDamping;
        info.replaceParam.isFollowTarget = data.isFollowTarget;
        info.replaceParam.lerpDamping = data.lerpDamping;
        info.replaceParam.isAutoRotate = data.isAutoRotate;
        info.restorePreParam = data.restorePreParam;

        info.replaceParam.fileOfView = data.fileOfView;
        info.replaceParam.farClipPlane = data.farClipPlane;

        info.replaceParam.targetPos = data.targetPos;
        info.replaceParam.targetRot = data.targetRot;
        info.replaceParam.targetPosDamping = data.targetPosDamping;
        info.replaceParam.targetRotDamping = data.targetRotDamping;
        info.replaceParam.fieldOfViewDamping = data.fieldOfViewDamping;
        info.replaceParam.farDamping = data.farDamping;

        info.keepTime = data.keepTime;
        info.isTrigger = data.isTrigger;
        info.delay = data.delay;
    }

    /// <summary>
    /// Saves an enemy spawner. Besides the spawner's own transform, it records the local position
    /// and rotation of its first child, so the spawner must have at least one child; Unity's
    /// GetChild throws on an out-of-range index. Health, level, path, start logic and drop settings
    /// come from info.curData, not from info.
    /// </summary>
    public static void TransEnemyControlData(EnemyControlData data, EnemyCreat info)
    {
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.childLocalPos = info.transform.GetChild(0).localPosition;
        data.childLocalRot = info.transform.GetChild(0).localRotation;

        data.containerID = info.containerId;

        data.enemyType = (int)info.enemyType;
        data.enemyName = info.enemyName;
        data.bornDelay = info.bornDelay;

        // The stored HP field is filled from curData.hp, which uses a different name on the live
        // side.
        data.HP = info.curData.hp;
        data.distance = info.distance;
        data.height = info.height;
        data.controlValue = info.controlValue;
        data.level = info.curData.level;
        data.createType = (int)info.createType;
        data.moveSpeed = info.curData.moveSpeed;
        // The path configuration and start logic values are assigned directly, without any
        // conversion.
        data.pathConfigDatas = info.curData.pathConfigDatas;
        data.startLogicType = info.curData.startLogicType;
        data.startLogicTM = info.curData.startLogicTM;
        data.startLogicDisPlayer = info.curData.startLogicDisPlayer;

        data.beMoveWithCamera = info.curData.beMoveWithCamera;
        data.isLock = info.curData.isLock;
        data.lockDistance = info.curData.lockDistance;
        data.enterAniType = info.curData.enterAniType;
        data.offectPosV3 = info.curData.offectPosV3;

        data.isPlayCameraAnim = info.isPlayCameraAnim;
        data.cameraAnimType = (int)info.cameraAnimType;
        data.isShowWarningUI = info.isShowWarningUI;

        data.endGame = info.curData.endGame;
        data.isPlayDeadCameraAnim = info.curData.isPlayDeadCameraAnim;
        // Both camera animation types, and the drop type, are stored as ints and cast back to
        // their enums on load.
        data.deadCamAnimType = (int)info.curData.deadCamAnimType;
        data.isTryMech = info.curData.isTryMech;
        data.beInvincibleBeforeLogic = info.curData.beInvincibleBeforeLogic;
        data.isDrop = info.curData.isDrop;
        data.dropType = (int)info.curData.dropType;
        data.dropRate = info.curData.dropRate;
    }

    /// <summary>
    /// Loads an enemy spawner record. The spawner's own local scale is not restored; only position
    /// and rotation are.
    /// </summary>
    public static void TransEnemyControl(EnemyCreat info, EnemyControlData data)
    {
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;

        // GetChild(0) below needs a child, so one named "Child" is created when there is none. The
        // parent setter keeps world placement, so the local scale is reset to one here, and the
        // local position and rotation are then overwritten from the record.
        if (info.transform.childCount == 0)
        {
            Transform child = new GameObject("Child").transform;
            child.transform.parent = info.transform;
            child.transform.localScale = Vector3.one;
        }

        // The first child receives the stored offset; with the block above, this works even on a
        // spawner that had no children.
        info.transform.GetChild(0).localPosition = data.childLocalPos;
        info.transform.GetChild(0).localRotation = data.childLocalRot;

        info.containerId = data.containerID;

        // The enemy type uses the enum nested in EnemyCreat; the camera animation fields use
        // CameraAniType.
        info.enemyType = (EnemyCreat.EnemyType)data.enemyType;
        info.bornDelay = data.bornDelay;
        info.enemyName = data.enemyName;

        info.curData.hp = data.HP;
        info.distance = data.distance;
        info.height = data.height;
        info.controlValue = data.controlValue;
        info.curData.level = data.level;
        info.createType = (EnemyCreateType)data.createType;
        info.curData.moveSpeed = data.moveSpeed;
        info.curData.pathConfigDatas = data.pathConfigDatas;
        info.curData.startLogicType = data.startLogicType;
        info.curData.startLogicTM = data.startLogicTM;
        info.curData.startLogicDisPlayer = data.startLogicDisPlayer;

        info.curData.beMoveWithCamera = data.beMoveWithCamera;
        info.curData.isLock = data.isLock;
        info.curData.lockDistance = data.lockDistance;
        info.curData.enterAniType = data.enterAniType;
        info.curData.offectPosV3 = data.offectPosV3;

        info.isPlayCameraAnim = data.isPlayCameraAnim;
        info.cameraAnimType = (CameraAniType)data.cameraAnimType;
        info.isShowWarningUI = data.isShowWarningUI;

        info.curData.endGame = data.endGame;
        info.curData.isPlayDeadCameraAnim = data.isPlayDeadCameraAnim;
        // deadCamAnimType uses the same CameraAniType enum as cameraAnimType, and the drop type
        // int is cast to PropSpawnType.
        info.curData.deadCamAnimType = (CameraAniType)data.deadCamAnimType;
        info.curData.isTryMech = data.isTryMech;
        info.curData.beInvincibleBeforeLogic = data.beInvincibleBeforeLogic;
        info.curData.isDrop = data.isDrop;
        info.curData.dropType = (PropSpawnType)data.dropType;
        info.curData.dropRate = data.dropRate;
    }

    /// <summary>
    /// Saves an enemy container's transform placement, id, active and fixed distances, and type
    /// (stored as an int).
    /// </summary>
    public static void TransEnemyContainerData(EnemyContainerData data, EnemyContainer info)
    {
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.containerID = info.containerID;
        data.activeDistance = info.activeDistance;
        data.fixedDistance = info.fixedDistance;
        data.containerType = (int)info.containerType;
    }

    /// <summary>
    /// Loads an enemy container record onto its transform and fields, casting the stored type back
    /// to EnemyContainerType.
    /// </summary>
    public static void TransEnemyContainer(EnemyContainer info, EnemyContainerData data)
    {
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        info.containerID = data.containerID;
        info.activeDistance = data.activeDistance;
        info.fixedDistance = data.fixedDistance;
        info.containerType = (EnemyContainerType)data.containerType;
    }

    /// <summary>
    /// Saves a bounce trigger. The name has every "(Clone)" removed, so an object created with
    /// Unity's Instantiate, for example "Spring(Clone)", is stored as "Spring".
    /// </summary>
    public static void TransObstacleBaseData(BounceTriggerData data, BounceTrigger info)
    {
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.name = info.transform.name.Replace("(Clone)", "");

        // The spring path is the first SpringPath found on this object or its children. Its path
        // points must have at least three transforms, and only the first three are saved, as pos1
        // to pos3.
        var springPath = info.GetComponentInChildren<SpringPath>();

        data.pos1 = springPath.pathPointTFs[0].localPosition;
        data.pos2 = springPath.pathPointTFs[1].localPosition;
        data.pos3 = springPath.pathPointTFs[2].localPosition;
        data.lockDis = info.lockDis;
        data.time = springPath.time;
        data.animationType = info.animationType;
    }

    /// <summary>
    /// Loads a bounce trigger record. The stored name is not written back here; only placement, the
    /// three path points, lockDis, time and animationType are restored.
    /// </summary>
    public static void TransObstacleBase(BounceTrigger info, BounceTriggerData data)
    {
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        // The same SpringPath lookup is used as when saving, so the three stored points go back to
        // the same first three path transforms.
        var springPath = info.GetComponentInChildren<SpringPath>();
        springPath.pathPointTFs[0].localPosition = data.pos1;
        springPath.pathPointTFs[1].localPosition = data.pos2;
        springPath.pathPointTFs[2].localPosition = data.pos3;
        info.lockDis = data.lockDis;
        springPath.time = data.time;
        info.animationType = data.animationType;
    }

    /// <summary>
    /// 将单个推进障碍触发器数据转换为存储格式数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="info"></param>  
    public static void TransSprintTriggerData(SprintTriggerData data, SprintTrigger info)
    {
        // Saves a sprint trigger's placement, its name with "(Clone)" removed, and its speed and
        // distance.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.name = info.transform.name.Replace("(Clone)", "");
        data.speed = info.speed;
        data.dis = info.dis;
    }

    /// <summary>
    /// 将存储格式的推进障碍类型属性数据解读为正式的属性数据
    /// </summary>
    /// <param name="info"></param>
    /// <param name="data"></param>
    public static void TransSprintTrigger(SprintTrigger info, SprintTriggerData data)
    {
        // Loads a sprint trigger record. As with the bounce trigger, the saved name is not applied
        // back to the object.
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        info.dis = data.dis;
        info.speed = data.speed;
    }
}
