/*
 * Moves an obstacle along a chain of fold points while it plays a sequence of animation events,
 * and can drop or grab an item along the way. Deserialize rebuilds the point transforms, the event
 * list and the catch and trigger settings from saved field info. In running mode it also caches
 * world positions, with the obstacle's own start position first. Init must supply the owning
 * ObstacleComponent before Reset starts a run. Logic then advances the obstacle one frame at a
 * time, segment by segment, and switches events either at fold points or when a clip finishes. In
 * throw mode it releases the item at the catchAnimID-th event and lets it fall under gravity until
 * it reaches the Ground layer.
 */
using System;
using UnityEngine;

/// <summary>
/// 折线组件类型
/// </summary>
[Serializable]
public class BrokenLineAttribute
{
    /// <summary>
    /// 折线组件打开类型
    /// 每一种折线组件类型对应一种物品生成方式
    /// </summary>
    public BrokenLineOpenType openType;
    /// <summary>
    /// 存放折点指示位置的数组
    /// </summary>
    public Transform[] brokenLinePoints;
    /// <summary>
    /// 折线组件动画事件
    /// </summary>
    public BrokenLineAnimEvent[] brokenLineEvent;
    /// <summary>
    /// 物品生成点
    /// </summary>
    public Transform catchTrans;
    /// <summary>
    /// 折线组件生成类型
    /// </summary>
    public BrokenLineSpawnType spawnType = BrokenLineSpawnType.收集物;
    /// <summary>
    /// 折线组件激活类型
    /// </summary>
    public ActiveType activeType = ActiveType.距离激活;
    /// <summary>
    /// 折线组件激活距离
    /// </summary>
    public float activeDistance;
    /// <summary>
    /// 开启距离模式选项标志位
    /// </summary>
    public bool openDistanceMode;
    public int spawnID;
    public int catchAnimID;
    public float startSpeed;
    public float gravity;
    public bool isInertia;
    public Transform triggerTarget;

    /// <summary>
    /// Element 0 holds the obstacle's start position and element i holds the world position of
    /// brokenLinePoints[i-1]. Outside running mode it stays null, so gizmos read the live
    /// transforms instead.
    /// </summary>
    private Vector3[] brokenLinePos;

    private Transform Self;
    private ObstacleComponent obs;
    private int eventIndex;
    private int lineIndex;
    private BrokenLineAnimEvent curAnimEvent;
    private Vector3 direction;
    private Vector3 target;
    private bool isMoveEnd;
    
    private bool isItemFall;
    private GameObject curItem;
    private float curStartSpeed;
    private float offset_y;
    private Vector3 inertiaDir;

    /// <summary>
    /// Draws the cached path when it exists. Otherwise it chains Self through the point transforms
    /// and stops at the first unassigned point.
    /// </summary>
    public void DrawGizmos(Transform Self)
    {
        if (brokenLinePos != null)
        {
            for (int i = 1; i < brokenLinePos.Length; i++)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(brokenLinePos[i - 1], brokenLinePos[i]);
            }
        }
        else
        {
            for (int i = 0; i < brokenLinePoints.Length; i++)
            {
                if (brokenLinePoints[i] == null)
                    return;
                Transform last = i == 0 ? Self : brokenLinePoints[i - 1];
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(last.position, brokenLinePoints[i].position);
            }
        }
    }

    /// <summary>
    /// Must run before Reset or Logic, because both use obs and Self.
    /// </summary>
    public void Init(ObstacleComponent obs)
    {
        this.obs = obs;
        Self = obs.transform;
    }

    /// <summary>
    /// lineIndex starts at 1 so that the first segment runs from brokenLinePos[0], the start, to
    /// brokenLinePos[1]. The first event is played before the direction is chosen, and a path with
    /// no fold points ends at once.
    /// </summary>
    public void Reset()
    {
        eventIndex = 0;
        lineIndex = 1;
        isItemFall = false;
        obs.anim.Stop();
        obs.anim.gameObject.SetActive(true);
        ChangeAnimEvent();
        isMoveEnd = CheckDirection();
        if (openType == BrokenLineOpenType.扔物品)
        {
            CreateItem();
            curStartSpeed = startSpeed;
        }
    }
    
    /// <summary>
    /// Once the path is finished it hides the animated object a single time and, in grab mode,
    /// returns the held item to the pool.
    /// </summary>
    public void Logic()
    {
        if (isMoveEnd)
        {
            if (obs.anim.gameObject.activeSelf)
            {
                obs.anim.gameObject.SetActive(false);
                if (openType == BrokenLineOpenType.抓物品)
                {
                    RecycleItem();
                }
            }
        }
        else if (curAnimEvent != null)
        {
            // Moves along the current segment at the active event's moveSpeed, scaled by the frame
            // time.
            Self.position += direction * curAnimEvent.moveSpeed * Time.deltaTime;
            // The step can overshoot the fold point, so the position is snapped back onto the
            // target before the next segment is chosen.
            if (IsBrokenLinePoint())
            {
                Self.position = target;
                isMoveEnd = CheckDirection();
                //检查到达的最后一个折点是否触发下一段动画
                if (!isMoveEnd && curAnimEvent.type == BrokenLineType.折点触发)
                {
                    ChangeAnimEvent();
                }
            }
            //检查是否播放完当前动画以此切换下一个动画(若当前播放的是循环播放的就不进行切换)
            if (curAnimEvent.type == BrokenLineType.动画播放完触发 && !obs.anim.isPlaying)
            {
                // Looping clips keep isPlaying true, so only a clip played once can advance an
                // event of this type.
                ChangeAnimEvent();
            }
            if (isItemFall)
            {
                //计算下一次下落位置，重力时间堆计算减缓下落
                float fall_y = curStartSpeed * Time.deltaTime + gravity * Mathf.Pow(Time.deltaTime, 2) / 2;
                curStartSpeed += gravity * Time.deltaTime;
                //射线检测当前下落位置是否超出地面
                RaycastHit hit;
                // Casts from the item's bottom, offset_y below its pivot, over just this frame's
                // fall distance. When ground is hit, the item is placed so that its bottom rests
                // on the hit point and the fall stops.
                if (Physics.Raycast(curItem.transform.position + Vector3.down * offset_y, 
                    Vector3.down, out hit, fall_y,
                    1 << LayerMask.NameToLayer("Ground")))
                {
                    curItem.transform.position = hit.point + Vector3.up * offset_y;
                    isItemFall = false;
                }
                else
                {
                    if (isInertia)
                    {
                    }
                    else
                    {
                        curItem.transform.position += Vector3.down * fall_y;
                    }
                }
            }
        }
    }

    private void CreateItem()
    {
        curItem = null;
        if (curItem != null)
        {
            curItem.transform.parent = catchTrans;
            curItem.transform.localPosition = Vector3.zero;
            curItem.transform.localRotation = Quaternion.identity;
            curItem.transform.localScale = Vector3.one;
            curItem.SetActive(true);
            //计算物品碰撞器垂直高度，抵消模型离地面偏移问题
            Collider collider = curItem.GetComponentInChildren<Collider>();
            if (collider != null && collider.isTrigger)
            {
                Vector3 offset = Vector3.zero;
                if (collider is BoxCollider)
                {
                    offset = (collider as BoxCollider).center;
                }
                else if (collider is SphereCollider)
                {
                    offset = (collider as SphereCollider).center;
                }
                Bounds bounds = collider.bounds;
                // Equals the world half-height of the collider minus its scaled center height,
                // which gives the distance from the pivot down to the collider's bottom.
                offset_y = Vector3.Dot(Vector3.up, bounds.extents - Vector3.Scale(offset, collider.transform.lossyScale));
            }
        }
        else
        {
            HowinLog.Error("对象创建失败");
        }
    }
    /// <summary>
    /// Despawns the item only when a pool manager exists, but clears the reference in every case.
    /// </summary>
    public void RecycleItem()
    {
        if (curItem != null)
        {
            if (PoolManager.Instance != null)
            {
                PoolManager.Instance.Despawn(curItem);
            }
            curItem = null;
        }
    }

    /// <summary>
    /// catchAnimID counts from 1, so with catchAnimID 3 the item is detached when event index 2 is
    /// about to play. Its inertia direction is the obstacle's forward vector flattened onto the
    /// horizontal plane. Past the last event nothing changes, and the current event keeps running.
    /// </summary>
    private void ChangeAnimEvent()
    {
        if (eventIndex < brokenLineEvent.Length)
        {
            if (eventIndex == catchAnimID - 1 && openType == BrokenLineOpenType.扔物品)
            {
                isItemFall = true;
                curItem.transform.parent = null;
                inertiaDir = Self.forward;
                inertiaDir.y = 0;
                inertiaDir = inertiaDir.normalized;
            }

            curAnimEvent = brokenLineEvent[eventIndex++];
            // Each event's clip name must exist on the Animation component, because its speed and
            // wrap mode are set through the name indexer.
            obs.anim[curAnimEvent.animName].speed = curAnimEvent.animSpeed;
            obs.anim[curAnimEvent.animName].wrapMode = curAnimEvent.loop ? WrapMode.Loop : WrapMode.Once;
            obs.anim.Play(curAnimEvent.animName);
        }
    }

    /// <summary>
    /// Returns true when no segment remains. Otherwise it stores the next unit direction and target
    /// and advances lineIndex.
    /// </summary>
    private bool CheckDirection()
    {
        if (lineIndex < brokenLinePos.Length)
        {
            direction = (brokenLinePos[lineIndex] - brokenLinePos[lineIndex - 1]).normalized;
            target = brokenLinePos[lineIndex];
            lineIndex++;
            return false;
        }
        return true;
    }

    private bool IsBrokenLinePoint()
    {
        // A negative dot product means the target now lies behind the direction of travel. For
        // example, heading +x toward x 5, a position of x 5.2 gives -0.2, so the point has been
        // passed.
        return Vector3.Dot(direction, target - Self.position) < 0;
    }

    public void Deserialize(ObstacleComponentFieldInfo info, Transform Self, bool isRunning)
    {
        // Existing children under BrokeLinePoint are reused by index, and any further points are
        // created with the first free point_N name.
        brokenLinePoints = new Transform[info.brokenLinePos.Length];

        Transform point_parent = Self.Find("BrokeLinePoint");
        if (!point_parent)
        {
            GameObject obj = new GameObject("BrokeLinePoint");
            point_parent = obj.transform;
            point_parent.parent = Self;
            point_parent.localPosition = Vector3.zero;
            point_parent.localRotation = Quaternion.identity;
            point_parent.localScale = Vector3.one;
        }
        int childCount = point_parent.childCount;

        for (int i = 0; i < brokenLinePoints.Length; i++)
        {
            if (i < childCount)
            {
                brokenLinePoints[i] = point_parent.GetChild(i);
            }
            else
            {
                int newIndex = 0;
                while (CheckObjectName(point_parent, "point_" + (++newIndex))) ;
                GameObject obj = new GameObject("point_" + newIndex);
                brokenLinePoints[i] = obj.transform;
            }
        }
        for (int i = 0; i < brokenLinePoints.Length; i++)
        {
            brokenLinePoints[i].parent = point_parent;
            brokenLinePoints[i].localPosition = info.brokenLinePos[i];
            brokenLinePoints[i].localRotation = Quaternion.identity;
            brokenLinePoints[i].localScale = Vector3.one;
        }


        if (isRunning)
        {
            // One slot larger than the point list, so the start position can precede the fold
            // points.
            brokenLinePos = new Vector3[brokenLinePoints.Length + 1];
            for (int i = 0; i < brokenLinePos.Length; i++)
            {
                if (i == 0)
                {
                    brokenLinePos[i] = Self.position;
                }
                else
                {
                    brokenLinePos[i] = brokenLinePoints[i - 1].position;
                }
            }
        }
        else
        {
            brokenLinePos = null;
        }

        // Builds new event objects field by field instead of sharing the serialized ones.
        brokenLineEvent = new BrokenLineAnimEvent[info.brokenLineAnimEvent.Length];
        for (int i = 0; i < brokenLineEvent.Length; i++)
        {
            brokenLineEvent[i] = new BrokenLineAnimEvent();
            brokenLineEvent[i].type = info.brokenLineAnimEvent[i].type;
            brokenLineEvent[i].animName = info.brokenLineAnimEvent[i].animName;
            brokenLineEvent[i].animSpeed = info.brokenLineAnimEvent[i].animSpeed;
            brokenLineEvent[i].loop = info.brokenLineAnimEvent[i].loop;
            brokenLineEvent[i].moveSpeed = info.brokenLineAnimEvent[i].moveSpeed;
        }
        catchTrans.localPosition = info.catchObsInfo.localPosition;
        catchTrans.localRotation = Quaternion.Euler(info.catchObsInfo.localRotation);
        catchTrans.localScale = info.catchObsInfo.localScale;
        activeDistance = info.activeDistance;
        openDistanceMode = info.openDistanceMode;
        openType = (BrokenLineOpenType)info.openType;
        spawnType = (BrokenLineSpawnType)info.spawnType;
        spawnID = info.spawnID;
        catchAnimID = info.catchAnimID;
        startSpeed = info.startSpeed;
        gravity = info.gravity;
        isMoveEnd = false;
        curAnimEvent = null;

        activeType = info.activeType;
        // Only the trigger activation type creates the trigger box, and it reuses an existing
        // triggerTarget when one is set.
        if (activeType == ActiveType.触发器激活)
        {
            if (triggerTarget == null)
            {
                triggerTarget = new GameObject("Trigger_Box").transform;
            }
            triggerTarget.parent = Self;
            triggerTarget.localPosition = info.triggerTargetInfo.localPosition;
            triggerTarget.localRotation = info.triggerTargetInfo.localRotation;
            triggerTarget.localScale = info.triggerTargetInfo.localScale;
            BoxCollider collider = triggerTarget.gameObject.AddComponent<BoxCollider>();
            collider.center = info.triggerTargetInfo.center;
            collider.size = info.triggerTargetInfo.size;
            collider.isTrigger = true;
            collider.gameObject.layer = LayerMask.NameToLayer("Obstacle");
        }
    }

    private bool CheckObjectName(Transform trans, string name)
    {
        int childCount = trans.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (trans.GetChild(i).name.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Grabs only in grab mode with the obstacle spawn type. The other object must carry one of the
    /// two obstacle tags and match spawnID, nothing may be held yet, and the object must have a
    /// parent whose name differs from catchTrans's name.
    /// </summary>
    public void OnCatchItemTrigger(Collider other)
    {
        if (openType == BrokenLineOpenType.抓物品)
        {
            if (spawnType == BrokenLineSpawnType.障碍物 && (other.CompareTag("Obstacle") || other.CompareTag("Obstacle_Interective")))
            {
                ObstacleComponent otherObs = other.transform.GetComponentInParent<ObstacleComponent>();
                if (otherObs != null && spawnID == otherObs.obstacleID && curItem == null)
                {
                    if (otherObs.transform.parent != null && !otherObs.transform.parent.name.Equals(catchTrans.name))
                    {
                        otherObs.gameObject.SetActive(false);
                        CreateItem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy with obj inserted at index. For example, [a,b,c] with x at index 1 gives
    /// [a,x,b,c], and an index equal to the length appends.
    /// </summary>
    public T[] AddNewObject<T>(T[] list, T obj, int index)
    {
        T[] temps = new T[list.Length + 1];
        for (int i = 0; i < temps.Length; i++)
        {
            if (i == index)
            {
                temps[i] = obj;
            }
            else
            {
                temps[i] = list[i - (i < index ? 0 : 1)];
            }
        }
        return temps;
    }

    /// <summary>
    /// Returns a copy with the element at index dropped. For example, [a,b,c] at index 1 gives
    /// [a,c].
    /// </summary>
    public T[] ClearObject<T>(T[] list, int index)
    {
        T[] temps = new T[list.Length - 1];
        int tempIndex = 0;
        for (int i = 0; i < list.Length; i++)
        {
            if (i == index)
            {
                continue;
            }
            temps[tempIndex++] = list[i];
        }
        return temps;
    }
}
