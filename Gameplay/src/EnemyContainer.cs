/*
 * Spawns a group of enemies from its EnemyCreat children once the player comes within
 * activeDistance of recordPos along z. OnEnable gathers and resets the creators. Each UpdateEnemy
 * call applies the gates, then either creates all enemies at once or creates them one at a time
 * through CheckCanCreateNext and CreateNext. Waiting modes hold while lastContainer is set. The
 * boss mode holds while EnemyManager still lists enemies or more than one container. isEndCreated
 * marks the container finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class EnemyContainer : MonoBehaviour
{
    [CNName("容器ID", false, enable = false)]
    public int containerID;
    [CNName("激活距离", false)]
    public float activeDistance;
    [CNName("激活时在主角前方距离", false)]
    public float fixedDistance;
    [CNName("类型", false)]
    public EnemyContainerType containerType;
    public bool isEndCreated;
    //是否是固定点容器
    [HideInInspector]
    public bool IsInFixedPointContainer = false;

    Transform Trans;
    List<EnemyCreat> mEnemyList;
    /// <summary>
    /// Index of the next creator in one-at-a-time modes, plus the time since the last spawn, which
    /// 时间 rules compare against.
    /// </summary>
    int mCreatEnemyIndex = 0;
    float mCreateTime = 0;
    //该容器是否开始准备怪物生成
    bool isStartCreated = false;
    //最后一个生成的怪物
    [HideInInspector]
    public EnemyBase curEnemy;
    //容器与 Ground 绑定
    Ground curGround;
    //容器的z轴位置
    public Vector3 recordPos;
    //容器之间的连接
    public EnemyContainer lastContainer;
    //判断是否击杀，波数文字的颜色发生改变
    bool isRefreshUI;
    public List<EnemyBase> mCreatedList = new List<EnemyBase>();

    public bool IsCreated
    {
        get
        {
            return isEndCreated;
        }
    }
    void OnEnable()
    {
        isEndCreated = false;
        isStartCreated = false;
        mCreatEnemyIndex = 0;
        Trans = transform;
        // Inactive children are included, and their hierarchy order becomes the spawn order.
        mEnemyList = new List<EnemyCreat>(GetComponentsInChildren<EnemyCreat>(true));
        curGround = GetComponentInParent<Ground>();
        for (int i = 0; i < mEnemyList.Count; i++)
        {
            mEnemyList[i].Reset();
        }
        isRefreshUI = false;
    }

    public void UpdateEnemy()
    {
        if (!PlayerControl.Instance.isComeAniEnd)return;
        //当前地面未创建
        if (GroundManager.instance.curGround == null)
        {
            return;
        }

        // A finished, fixed-point or empty container does nothing.
        if (isEndCreated || IsInFixedPointContainer ||mEnemyList == null || mEnemyList.Count == 0) return;
        // Only z distance counts. Once started, isStartCreated stays set, so later calls skip this
        // distance test.
        if (recordPos.z - PlayerControl.Instance.transform.position.z > activeDistance && !isStartCreated) return;
        isStartCreated = true;

        //波数UI
        if (GameControl.Instance.curLevelData.levelType == 4 && !isRefreshUI)
        {
            // The second argument tells the wave UI whether this is the only container left.
            TSingleton<Global>.Instance.uiIns.RefreshEnemyWave(containerID, EnemyManager.Instance.totalContainerList.Count == 1);
            isRefreshUI = true;
        }

        if (!isStartCreated) return;

        isStartCreated = true;
        // The timer grows only while a mode can proceed; the final else resets it, so a 时间 wait
        // counts from when the container became free to spawn.
        mCreateTime += Time.deltaTime;

        //直接出怪且不等待前一波怪死亡
        if (containerType == EnemyContainerType.直接出怪且不等待前一波怪死亡)
        {
            // Spawns everything at once and finishes without checking other containers.
            CreateALL();
            isEndCreated = true;
        }
        //直接出怪且等待前一波怪死亡
        else if (containerType == EnemyContainerType.直接出怪且等待前一波怪死亡 && CanCreateContainerEnemy())
        {
            // CreateALL sets isEndCreated itself, so this runs once after lastContainer clears.
            CreateALL();
        }
        //条件控制且等待前一波怪死亡
        else if (containerType == EnemyContainerType.条件控制且等待前一波怪死亡 && CanCreateContainerEnemy())
        {
            CheckCanCreateNext();
        }
        //条件控制且不等待前一波怪死亡
        else if (containerType == EnemyContainerType.条件控制且不等待前一波怪死亡)
        {
            CheckCanCreateNext();
        }
        //boss需要等全部怪物死亡后创建
        else if (containerType == EnemyContainerType.boss_等待所有怪死亡 && CanCreateBoss())
        {
            // The boss spawns only when no enemies remain and at most this container is still
            // registered.
            CreateALL();
        }
        else
        {
            mCreateTime = 0;
        }
    }

    public void Reset()
    {
        // Clears the chain link and creator flags. In play mode it also re-registers with
        // EnemyManager and empties mCreatedList. mCreateTime is left as it is.
        isEndCreated = false;
        isStartCreated = false;
        lastContainer = null;
        mCreatEnemyIndex = 0;

        for (int i = 0; mEnemyList != null && i < mEnemyList.Count; i++)
        {
            mEnemyList[i].IsCreated = false;
        }

        if (Application.isPlaying)
        {
            EnemyManager.Instance.AddContainer(this);
            mCreatedList.Clear();
        }
    }

    public void CreateALL()
    {
        if (isEndCreated) return;

        // Set before the loop. Creators already used by the one-at-a-time path are skipped.
        isEndCreated = true;

        for (int i = 0; mEnemyList != null && i < mEnemyList.Count; i++)
        {
            EnemyCreat enemy = mEnemyList[i];
            if (!enemy.IsCreated)
            {
                enemy.CreateEnemy(this);
            }
        }
    }

    #region 非所有敌人同时创建

    /// <summary>
    /// 满足(正常或 血量大于百分比 或  死亡)检测接着创建
    /// </summary>
    public void CheckCanCreateNext()
    {
        // The rule on the previously created creator decides when the next one spawns; the first
        // spawns at once. Example: with 血量, controlValue 0.5 and a curEnemy of maxHp 1000, the
        // next spawns at 500 hp or below, or when that enemy is dead or inactive. While curEnemy
        // is null, 血量 and 死亡 rules keep waiting.
        if (mCreatEnemyIndex == 0)
        {
            CreateNext();
        }
        else
        {
            if (mEnemyList[mCreatEnemyIndex - 1].createType == EnemyCreateType.正常)
            {
                CreateNext();
            }
            else if (mEnemyList[mCreatEnemyIndex - 1].createType == EnemyCreateType.血量 && curEnemy != null && (curEnemy.curHp <= curEnemy.maxHp * mEnemyList[mCreatEnemyIndex - 1].controlValue || curEnemy.beDead || !curEnemy.isActiveAndEnabled))
            {
                CreateNext();
            }
            else if (mEnemyList[mCreatEnemyIndex - 1].createType == EnemyCreateType.时间 && mCreateTime >= mEnemyList[mCreatEnemyIndex - 1].controlValue)
            {
                CreateNext();
            }
            else if (mEnemyList[mCreatEnemyIndex - 1].createType == EnemyCreateType.死亡 && curEnemy != null && (curEnemy.beDead || !curEnemy.isActiveAndEnabled))
            {
                CreateNext();
            }
        }
    }

    public void CreateNext()
    {
       //生成boss时候显示警告文字必须等EnemyManager.Instance.TotalList.Count  == 0 
        if (mEnemyList[mCreatEnemyIndex].isShowWarningUI && EnemyManager.Instance.TotalList.Count == 0 && EnemyManager.Instance.totalContainerList.Count <= 1 || !mEnemyList[mCreatEnemyIndex].isShowWarningUI)
        {
            mEnemyList[mCreatEnemyIndex].CreateEnemy(this);          
            mCreatEnemyIndex++;
            // After the last creator the container is finished, and UpdateEnemy then returns
            // before mCreatEnemyIndex could index past the list.
            if (mCreatEnemyIndex == mEnemyList.Count) isEndCreated = true;
            mCreateTime = 0;
        }
    }
    #endregion

    /// <summary>
    /// 检测是否所有怪物都创建完毕
    /// </summary>
    /// <returns></returns>
    public bool CheckAllEnemyCreated()
    {
        //遍历容器里所有怪物
        bool isAllCreated = true;
        // A null or empty list counts as all created. The result is isEndCreated, which can
        // already be true from CreateALL or CreateNext.
        for (int i = 0; mEnemyList != null && i < mEnemyList.Count; i++)
        {
            if (!mEnemyList[i].IsCreated)
            {
                isAllCreated = false;
                break;
            }
        }
        if (isAllCreated)
            isEndCreated = true;

        return isEndCreated;
    }

    /// <summary>
    /// 检测是否连线容器出敌
    /// </summary>
    /// <returns></returns>
    public bool CanCreateContainerEnemy()
    {
        // lastContainer links to a preceding container; waiting modes hold while it is set.
        return lastContainer == null;
    }

    /// <summary>
    /// 检测boss的出怪条件:场上的怪物都死亡了且其他容器不含怪物
    /// </summary>
    /// <returns></returns>
    public bool CanCreateBoss()
    {
        // EnemyManager must list no enemies and at most one container, which counts this one.
        return EnemyManager.Instance.TotalList.Count  == 0 && EnemyManager.Instance.totalContainerList.Count <= 1;
    }


    /// <summary>
    /// Inspector button field that invokes CreatEnemyObj.
    /// </summary>
    [HowinInspectorButton("创建怪物对象", "CreatEnemyObj")]
    public bool button;
    /// <summary>
    /// Adds a child with an EnemyCreat bound to this containerID, plus a child named target under
    /// it, all with identity local transforms.
    /// </summary>
    public void CreatEnemyObj()
    {
        GameObject go = new GameObject("怪物");
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        EnemyCreat creat = go.AddComponent<EnemyCreat>();
        creat.containerId = containerID;

        GameObject target = new GameObject("target");
        target.transform.parent = go.transform;
        target.transform.localPosition = Vector3.zero;
        target.transform.localRotation = Quaternion.identity;
        target.transform.localScale = Vector3.one;
    }
}
