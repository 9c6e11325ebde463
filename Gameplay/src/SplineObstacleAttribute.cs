/*
 * Serializable settings plus the runtime timer for an obstacle that moves along a path of node
 * transforms. Init binds the transforms and the obstacle's ObstacleComponent, and Reset clears the
 * keyframe timer. Update advances updateTime by speed until Duration, then either wraps when
 * looping or notifies the obstacle and stops. With keyframe activation of the
 * walk-loop-plus-keyframe kind, Update waits, plays a keyframe clip, queues the run clip, and
 * holds movement while the keyframe clip plays. The Deserialize overloads rebuild the settings and
 * the node children from saved field info.
 */
using UnityEngine;

[System.Serializable]
public class SplineObstacleAttribute
{
    public float speed = 1f;  //距离时间比
    public float Duration = 10;

    public bool isLoop = false;

    public bool AutoClose = true;

    public bool isRot2 = false;

    [HideInInspector]
    public bool HideOnExecute = true;
    [HideInInspector]
    public bool drawGizmos = true;

    public Transform Self;
    public Transform Child;

    /// <summary>
    /// 用来保存所有变换点
    /// </summary>
    public Transform[] mTransforms;  //和编辑器耦合，不能删除

    public KeyframeAnimAttribute keyframeAttribute; //分离到此结构体中，和编辑器耦合

    public ActiveType activeType = ActiveType.距离激活;
    public float ActiveDistance = 50;   //距离激活 的距离值

    public bool openDistanceMode;
    public Transform triggerTarget;

    /// <summary>
    /// Cleared when a non-looping run finishes. Only Init and Reset set it again.
    /// </summary>
    private bool enableMove = true;
    /// <summary>
    /// Seconds since Reset, counted toward keyframeAttribute.time. This is separate from
    /// updateTime.
    /// </summary>
    private float time;
    private bool keyframeAnimPlayed;
    ObstacleComponent targetObs;

    /// <summary>
    /// 当前时间
    /// </summary>
    public float updateTime;

    public void Init(Transform tr, Transform child)
    {
        Self = tr;
        Child = child;
        enableMove = true;
        drawGizmos = true;
        // Init zeroes updateTime, while Reset leaves it unchanged.
        updateTime = 0;
        targetObs = tr.GetComponent<ObstacleComponent>();
    }

    public void Reset()
    {
        time = 0;
        keyframeAnimPlayed = false;
        enableMove = true;
    }

    /// <summary>
    /// 更新障碍样条曲线状态
    /// </summary>
    public void Update()
    {
        if (activeType == ActiveType.关键帧激活 && keyframeAttribute.keyframeAnimType == KeyframeAnimType.行走循环加关键帧动画)
        {
            if (!keyframeAnimPlayed)
            {
                time += Time.deltaTime;
                if (time >= keyframeAttribute.time)
                {
                    // Play starts the keyframe clip at once, and PlayQueued starts the run clip
                    // when it ends. keyframeAnimPlayed keeps this to once per Reset.
                    targetObs.anim.Play(keyframeAttribute.keyframeAnimName);
                    targetObs.anim.PlayQueued(keyframeAttribute.runAnimName);
                    keyframeAnimPlayed = true;
                }
            }
            // While the keyframe clip is playing, Update returns before the timer advances, so the
            // obstacle pauses on its path.
            if (!string.IsNullOrEmpty(keyframeAttribute.keyframeAnimName) && targetObs.anim.IsPlaying(keyframeAttribute.keyframeAnimName))
                return;
        }

        if (!enableMove)
            return;

        // With speed 2 and Duration 10, the end is reached after 5 seconds of real time.
        updateTime += Time.deltaTime * speed;
        if (updateTime >= Duration)
        {
            if (isLoop)
            {
                // Subtracting instead of zeroing keeps the overshoot: 10.03 becomes 0.03.
                updateTime -= Duration;
            }
            else
            {
                // Reached only once per run, because enableMove is cleared right after.
                if (targetObs != null)
                    targetObs.onGetTargetPos();

                enableMove = false;
            }
        }
    }

    /// <summary>
    /// 设置样条曲线节点变换位置
    /// </summary>
    public void SetupSplineController(Transform[] tans)
    {
        mTransforms = tans;
    }

    public void Clear()
    {
        mTransforms = null;
    }

    public void DrawGizmos(Transform tr)
    {
    }

    /// <summary>
    /// 编辑器下使用方法
    /// </summary>
    [ContextMenu("rename children")]
    private void RenameChildren()
    {
		for (int i=0; i<mTransforms.Length; i++) 
		{
			// D2 pads the index to two digits, giving pivot01, pivot02 and so on.
			mTransforms[i].name="pivot"+string.Format("{0:D2}", i+1);
		}
    }

    /// <summary>
    /// 编辑器下使用方法
    /// </summary>
    [ContextMenu("Sort children")]
    private void Sort()
    {
        // Each node's new index is the count of nodes whose number, read after the length of
        // "ScenePoint__", is smaller. Numbers 3, 1, 2 get ranks 2, 0, 1, which yields the order 1,
        // 2, 3. A name with no integer at that point makes int.Parse throw.
        int[] id = new int[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; i++)
        {
            string name1 = mTransforms[i].name;
            int sort = 0;
            for (int j = 0; j < mTransforms.Length; j++)
            {
            	if ( this.CompareString(name1,mTransforms[j].name)>0)
            		sort++;
            }
            id[i] = sort;
            HowinLog.Log("id:" + sort);
        }
        Transform[] trans = new Transform[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; i++)
            trans[id[i]] = mTransforms[i];
        mTransforms = null;
        mTransforms = trans;
    }
    
    private int CompareString(string strA,string strB)
    {
        // Returns 1 only when strA's number is strictly greater; any other case returns -1.
        if ( int.Parse(strA.Substring("ScenePoint__".Length)) > int.Parse(strB.Substring("ScenePoint__".Length)))
            return 1;
        else
            return -1;
    }
    /// <summary>
    /// 编辑器下使用方法
    /// </summary>
    [ContextMenu("Inverse")]
    private void Inverse()
    {
        Transform[] trans = new Transform[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; i++)
        {
            // Mirrors the order, so [a, b, c] becomes [c, b, a].
            trans[mTransforms.Length - i - 1] = mTransforms[i];
        }
        mTransforms = null;
        mTransforms = trans;
    }

    /// <summary>
    /// 反序列化障碍信息  编辑器下调用
    /// </summary>
    public void Deserialize(ObstacleComponentFieldInfo obsInfo, Transform trans)
    {
        isLoop = obsInfo.isLoop;
        AutoClose = obsInfo.AutoClose;
        isRot2 = obsInfo.isRot2;
        speed = obsInfo.moveSpeed;
        ActiveDistance = obsInfo.activeDistance;
        openDistanceMode = obsInfo.openDistanceMode;
        keyframeAttribute = obsInfo.keyframeAttribute;

        // Old node objects are destroyed immediately before rebuilding, so repeated calls do not
        // pile up pivots under the obstacle.
        if (mTransforms != null)
        {
            for (int i = 0; i < mTransforms.Length; ++i)
            {
                GameObject.DestroyImmediate(mTransforms[i].gameObject);
            }
        }
        // splineNodeRot is read with the same index, so it must be at least as long as
        // splineNodePos.
        mTransforms = new Transform[obsInfo.splineNodePos.Length];
        for (int i = 0; i < mTransforms.Length; ++i)
        {
            GameObject obj = new GameObject();
            mTransforms[i] = obj.transform;
            mTransforms[i].parent = trans;
            mTransforms[i].localPosition = obsInfo.splineNodePos[i];
            mTransforms[i].localRotation = obsInfo.splineNodeRot[i];
            mTransforms[i].name = "pivot" + string.Format("{0:D2}", i + 1);
        }

        activeType = obsInfo.activeType;
        // Trigger activation reuses triggerTarget or creates a "Trigger_Box" child. It then copies
        // the saved transform and adds a trigger BoxCollider on the Obstacle layer.
        if (activeType == ActiveType.触发器激活)
        {
            if (triggerTarget == null)
            {
                triggerTarget = new GameObject("Trigger_Box").transform;
            }
            triggerTarget.parent = trans;
            triggerTarget.localPosition = obsInfo.triggerTargetInfo.localPosition;
            triggerTarget.localRotation = obsInfo.triggerTargetInfo.localRotation;
            triggerTarget.localScale = obsInfo.triggerTargetInfo.localScale;
            BoxCollider bc = triggerTarget.gameObject.AddComponent<BoxCollider>();
            bc.center = obsInfo.triggerTargetInfo.center;
            bc.size = obsInfo.triggerTargetInfo.size;
            bc.isTrigger = true;
            bc.gameObject.layer = LayerMask.NameToLayer("Obstacle");
        }
    }

    /// <summary>
    /// 反序列化障碍信息  给障碍集合调用
    /// </summary>
    public void Deserialize(ObstacleContainerFieldInfo obsInfo, Transform trans)
    {
        isLoop = obsInfo.isLoop;
        AutoClose = obsInfo.AutoClose;
        isRot2 = obsInfo.isRot2;
        speed = obsInfo.moveSpeed;
        ActiveDistance = obsInfo.activeDistance;
        openDistanceMode = obsInfo.openDistanceMode;
        if (mTransforms != null)
        {
            for (int i = 0; i < mTransforms.Length; ++i)
            {
                GameObject.DestroyImmediate(mTransforms[i].gameObject);
            }

        }

        mTransforms = new Transform[obsInfo.splineNodePos.Length];
        for (int i = 0; i < mTransforms.Length; ++i)
        {
            GameObject obj = new GameObject();
            mTransforms[i] = obj.transform;
            mTransforms[i].parent = trans;
            mTransforms[i].localPosition = obsInfo.splineNodePos[i];
            mTransforms[i].localRotation = obsInfo.splineNodeRot[i];
            mTransforms[i].name = "pivot" + string.Format("{0:D2}", i + 1);
        }

        // Unlike the other overload, this one copies neither keyframeAttribute nor any trigger
        // box.
        activeType = obsInfo.activeType;
    }

    public void KeyFrameAnimLogic(Transform trans, Animation anim)
    {
    }
}
