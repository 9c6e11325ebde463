/*
 * Central registry and scheduler for live enemies and enemy containers. AddEnemy puts an enemy in
 * the total list, in the sky or land list by type, and in its container's created list. Removing
 * the last enemy of a container that has spawned all its enemies destroys that container and, in
 * level type 4, advances the wave count. Update runs the trial-weapon prompt flow or updates every
 * container, after several game-state guards. lockEnemyNum, lockScreen and lockEnemyNumInScreen
 * chain together to stop or restart the player's run and to start or end the camera's screen lock.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    private static EnemyManager mInstance;
    public int enemyLayer;
    /// <summary>
    /// Seconds accumulated in Update while isTryMech is on and no enemies are alive; the prompt
    /// check runs past 2 and the flow ends past 3.
    /// </summary>
    public float showTryDelay;
    private List<EnemyBase> totalList = new List<EnemyBase>();//总列表
    private List<EnemyBase> skyEnemyList = new List<EnemyBase>();//空中怪物
    private List<EnemyBase> landEnemyList = new List<EnemyBase>();//地面怪物
    /// <summary>
    /// Containers in the order they were added; each new one gets the previous last entry as its
    /// lastContainer.
    /// </summary>
    public List<EnemyContainer> totalContainerList = new List<EnemyContainer>();
    /// <summary>
    /// Holds the containers whose type is one of the two 不等待前一波怪死亡 types; RemoveEnemy removes them
    /// here together with the main list.
    /// </summary>
    public List<EnemyContainer> directContainerList = new List<EnemyContainer>();
    public EnemyContainer curEnemyContainer = null;
    public bool isTryMech = false;
    public static EnemyManager Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new EnemyManager();
            }

            return mInstance;
        }
    }

    public List<EnemyBase> TotalList
    {
        get
        {
            return totalList;
        }
    }

    public List<EnemyBase> LandEnemyList
    {
        get
        {
            return landEnemyList;
        }
    }

    public List<EnemyBase> SkyEnemyList
    {
        get
        {
            return skyEnemyList;
        }
    }

    bool mLockScreen = false;
    /// <summary>
    /// 之前出现怪屏锁定的怪数量
    /// </summary>
    int mLockEnemyNum = 0;

    /// <summary>
    /// Crossing zero switches the screen lock: 0 to positive locks, positive to 0 or below unlocks.
    /// Negative values are clamped to 0 after that check.
    /// </summary>
    public int lockEnemyNum
    {
        set
        {
            // Example: 0 to 2 locks the screen, 2 to 3 changes nothing, 3 to 0 unlocks, and -1
            // from 1 unlocks and stores 0.
            if (value <= 0 && mLockEnemyNum > 0)
            {
                lockScreen = false;
            }
            else if (value > 0 && mLockEnemyNum == 0)
            {
                lockScreen = true;
            }
            if (value < 0) value = 0;
            mLockEnemyNum = value;
        }
        get
        {
            return mLockEnemyNum;
        }
    }

    /// <summary>
    /// 是否处于出现怪物屏幕锁定
    /// </summary>
    public bool lockScreen
    {
        set
        {
            // While the player sprints the setter does nothing, so mLockScreen keeps its old value
            // and the run is not stopped.
            if (!PlayerControl.Instance.isSprint)
            {
                if (!mLockScreen && value)
                {
                    // The camera lock starts only on a false-to-true change, and only if at least
                    // one locked enemy is already counted on screen.
                    if (lockEnemyNumInScreen > 0)
                    {
                        CameraFollow.Instance.StartLockScreen();
                    }
                }
                // Each accepted set stops or restarts the player's run, even when the value is
                // unchanged.
                if (value) PlayerControl.Instance.StopRun();
                else if (!value) PlayerControl.Instance.StartRun();
                mLockScreen = value;
            }
        }
        get
        {
            return mLockScreen;
        }
    }

    /// <summary>
    /// 出现在屏幕锁定中怪物数目
    /// </summary>
    int mLockEnemyNumInScreen = 0;

    public int lockEnemyNumInScreen
    {
        set
        {
            // Only a change from a positive count to exactly 0 ends the camera lock.
            if (value == 0 && mLockEnemyNumInScreen > 0)
                CameraFollow.Instance.EndLockScreen();

            mLockEnemyNumInScreen = value;
        }
        get
        {
            return mLockEnemyNumInScreen;
        }
    }

    public void Awake()
    {
        // The most recent Awake wins and replaces any earlier instance.
        mInstance = this;
        enemyLayer = LayerMask.NameToLayer("Enemy");
    }


    public void AddEnemy(EnemyBase enemy)
    {
        // Every list is guarded by Contains, so adding the same enemy twice leaves one entry. An
        // enemy whose type is neither 空中怪 nor 陆地怪 goes only into totalList.
        if (enemy.enemyContainer != null && !enemy.enemyContainer.mCreatedList.Contains(enemy))
        {
            enemy.enemyContainer.mCreatedList.Add(enemy);
        }

        if (!skyEnemyList.Contains(enemy) && enemy.enemyType == EnemyType.空中怪)
        {
            skyEnemyList.Add(enemy);
        }
        if (!landEnemyList.Contains(enemy) && enemy.enemyType == EnemyType.陆地怪)
        {
            landEnemyList.Add(enemy);
        }
        if (!totalList.Contains(enemy)) totalList.Add(enemy);
    }

    void Update()
    {
        #region 试用武器

        // Nothing spawns outside a game, after a win, during a bounce, while paused, while a door
        // is active, during the player's trial, or before the move tutorial ends or during the
        // attack tutorial.
        if (!GameControl.Instance.isInGame || GameControl.Instance.isGameWin) return;
        if (GameControl.Instance.curBounce != null) return;//弹床期间不出现怪物
        if (Time.timeScale == 0) return;
        if (GameControl.Instance.curDoor != null) return;
        if (PlayerControl.Instance != null && PlayerControl.Instance.isTry) return;
        if (!GameControl.Instance.isEndMoveTeach || GameControl.Instance.isAttackTeach) return;
        // The trial flow replaces container updates. Once no enemies are left, IsCanTry decides
        // after 2 s whether to pause the game and show the trial UI, and isHadShowTry is set
        // either way. Past 3 s both flags clear and container updates resume.
        if (isTryMech)
        {
            if (totalList.Count == 0 && Global.Instance.uiIns != null)
            {
                showTryDelay += Time.deltaTime;
                if (!isHadShowTry)
                {
                    if (showTryDelay > 2f)
                    {
                        if (IsCanTry())
                        {
                            // The argument tells the UI whether the current level is 3.
                            Global.Instance.uiIns.ShowTryRoleUI(GameControl.Instance.levelId == 3);
                            FingerControl.Instance.SetCanControl(false);
                            GameControl.Instance.SetTimeScale(0f);
                            isHadShowTry = true;
                        }
                        else
                        {
                            isHadShowTry = true;
                        }
                    }
                }
                else if (showTryDelay > 3f)
                {
                    isHadShowTry = false;
                    isTryMech = false;
                }
            }
            else if (totalList.Count == 0 && Global.Instance.uiIns == null)
            {
                isTryMech = false;
            }
        }
        #endregion

        else//普通怪物生成方式
        {
            if (totalContainerList.Count == 0) return;
            if (GameControl.Instance == null || !GameControl.Instance.isInGame) return;
            for (int i = 0; i < totalContainerList.Count; i++)
            {
                // Every registered container is updated each frame, in list order.
                totalContainerList[i].UpdateEnemy();
            }
        }
    }

    /// <summary>
    /// 移除所有怪物及容器
    /// </summary>
    public void RemoveAll()
    {
        // Only drops references here; containers and enemies are neither destroyed nor despawned.
        totalContainerList.Clear();
        totalList.Clear();
        skyEnemyList.Clear();
    }

    /// <summary>
    /// 移除所有怪物,所有敌人受到灭团伤害死亡
    /// </summary>
    public void KillAll()
    {
        totalContainerList.Clear();
        skyEnemyList.Clear();
        landEnemyList.Clear();
        // Works from the end of the list. A null entry is just removed. The ReferenceEquals check
        // removes an entry only if it is still at that index after Despawn, so an entry already
        // removed during Despawn is not removed twice.
        while (totalList.Count > 0)
        {
            int last = totalList.Count - 1;
            EnemyBase lastEnemy = totalList[last];
            if (lastEnemy != null)
            {
                GameObject particle = PoolManager.Instance.Spawn("Particle", "Death_yanwu");
                particle.transform.position = lastEnemy.myTF.position;
                PoolManager.Instance.Despawn(lastEnemy.gameObject);
            }
            if (last < totalList.Count && ReferenceEquals(totalList[last], lastEnemy)) totalList.RemoveAt(last);
        }
    }

    /// <summary>
    /// 添加产生器到列表
    /// </summary>
    /// <param name="ec"></param>
    public void AddContainer(EnemyContainer ec)
    {
        // Registers a clone, not ec itself: the copy is parented under the manager at ec's world
        // position, which is stored as recordPos, and is linked to the previous last container.
        GameObject g = (GameObject)GameObject.Instantiate(ec.gameObject);
        g.transform.position = ec.transform.position;
        g.transform.SetParent(transform);
        EnemyContainer esc = g.GetComponent<EnemyContainer>();
        esc.recordPos = g.transform.position;
        if (totalContainerList.Count > 0) esc.lastContainer = totalContainerList[totalContainerList.Count - 1];
        totalContainerList.Add(esc);
        if (esc.containerType == EnemyContainerType.条件控制且不等待前一波怪死亡 || esc.containerType == EnemyContainerType.直接出怪且不等待前一波怪死亡)
        {
            directContainerList.Add(esc);
        }
    }


    /// <summary>
    /// 从列表移除某个怪物
    /// </summary>
    public void RemoveEnemy(EnemyBase enemy)
    {
        if (enemy.enemyContainer != null)
        {
            enemy.enemyContainer.mCreatedList.Remove(enemy);
            //继续判断列表是否已经清空,已经清空则去掉当前这波容器
            if (enemy.enemyContainer.mCreatedList.Count == 0 && enemy.enemyContainer.CheckAllEnemyCreated())
            {
                for (int i = 0; i < totalContainerList.Count; i++)
                {
                    if (totalContainerList[i] == enemy.enemyContainer)
                    {
                        if (directContainerList.Contains(enemy.enemyContainer)) directContainerList.Remove(enemy.enemyContainer);
                        // The container's GameObject is destroyed and unlisted; in level type 4
                        // each finished container counts as one wave for the top task UI.
                        Object.Destroy(totalContainerList[i].gameObject);
                        totalContainerList.RemoveAt(i);

                        //记录"waveNum"
                        if (GameControl.Instance.curLevelData.levelType == 4)
                        {
                            GameControl.Instance.waveNum++;
                            Global.Instance.uiIns.RefreshGameTopTask(GameControl.Instance.waveNum);
                        }
                        break;
                    }
                }
            }
        }

        // Removal repeats AddEnemy's type checks.
        if (skyEnemyList.Contains(enemy) && enemy.enemyType == EnemyType.空中怪)
        {
            skyEnemyList.Remove(enemy);
        }
        if (landEnemyList.Contains(enemy) && enemy.enemyType == EnemyType.陆地怪)
        {
            landEnemyList.Remove(enemy);
        }
        if (totalList.Contains(enemy)) totalList.Remove(enemy);
    }

    /// <summary>
    /// 是否能结束关卡(即最后一个全部死亡的怪物)
    /// </summary>
    /// <param name="enemy">检测的怪物</param>
    /// <returns></returns>
    public bool isCanEndLevel(EnemyBase enemy)
    {
        // True only when the given enemy has endGame set, is the last tracked enemy, and at most
        // one container is left; with two enemies alive it returns false.
        if (totalList.Contains(enemy) && totalList.Count <= 1 && totalContainerList.Count <= 1 && enemy.endGame)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取当前所有存在的怪物列表(屏幕范围内可见的怪)
    /// </summary>
    /// <returns></returns>
    public List<EnemyBase> GetEnemyListInScreen()
    {
        List<EnemyBase> enemyList = new List<EnemyBase>();
        for (int i = 0; i < totalList.Count; i++)
        {
            // An enemy counts as on screen when its projected point is strictly inside the screen
            // rectangle and it is not dead.
            Vector2 posInScene = CameraFollow.Instance.cam.WorldToScreenPoint(totalList[i].transform.position);
            if (posInScene.x < Screen.width && posInScene.x > 0 && posInScene.y > 0 && posInScene.y < Screen.height && !totalList[i].beDead)
                enemyList.Add(totalList[i]);
        }
        return enemyList;
    }

    bool isHadShowTry = false;

    /// <summary>
    /// 检测怪物是否在产生器中
    /// </summary>
    /// <param name="enemy">怪物</param>
    /// <returns></returns>
    public bool CheckEnemyInManager(EnemyBase enemy)
    {
        return totalList.Contains(enemy);
    }



    /// <summary>
    /// 是否能生成容器中的怪物(当前没有任何容器)
    /// </summary>
    /// <returns></returns>
    public bool CanCreateContainerEnemy()
    {
        return 0 == totalContainerList.Count;
    }

    /// <summary>
    /// 是否能生成容器中的怪物(当前没有正在出怪的容器)
    /// </summary>
    /// <param name="container"></param>
    /// <returns></returns>
    public bool CanCreateContainerEnemy(EnemyContainer container)
    {
        // Depends only on curEnemyContainer, not on the container passed in.
        return curEnemyContainer == null;
    }

    public override string ToString()
    {
        return "ECount = " + totalList.Count;
    }
    /// <summary>
    /// 大团爆弹博士,爆炸形态是否存活
    /// </summary>
    /// <returns></returns>
    public Boss GetBossBomb1()
    {
        for (int i = 0; i < totalList.Count; i++)
        {
            if (totalList[i].enemyType == EnemyType.Boss)
            {
                // Every Boss-type enemy must carry a Boss component; the first one whose bossEnum
                // is 爆爆博士形态一 is returned.
                if (totalList[i].GetComponent<Boss>().bossEnum == BossEnum.爆爆博士形态一)
                {
                    return totalList[i].GetComponent<Boss>();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 舞台狼Boss
    /// </summary>
    /// <returns></returns>
    public BossStageStarWolf GetBossStageStarWolf()
    {
        for (int i = 0; i < totalList.Count; i++)
        {
            if (totalList[i].enemyType == EnemyType.Boss)
            {
                // Every Boss-type enemy must carry a BossStageStarWolf component here, or this
                // lookup throws.
                if (totalList[i].GetComponent<BossStageStarWolf>().bossEnum == BossEnum.舞台狼Boss)
                {
                    return totalList[i].GetComponent<BossStageStarWolf>();
                }
            }
        }
        return null;
    }

    public bool IsCanTry()
    {
        // Per level: level 3 refuses only the case below; level 1 refuses if the player's role is
        // 1009 or 1010 or if CreatList holds 1010; level 5 refuses when item 1009 is owned; any
        // other level refuses.
        if (GameControl.Instance.levelId == 3)
        {
            int[] reasultList = GameControl.Instance.CreatList;
            // Sorted so the comparison ignores pick order; Array.Sort reorders the returned array
            // in place.
            System.Array.Sort(reasultList);
            // In level 3 the trial is refused when the picks are exactly those three roles, each
            // armour is owned and all three are worn.
            if (reasultList.SequenceEqual(new int[] { 1006, 1007, 1008 }) && UDataSupport.Instance.GetItemCount(4051) > 0
                && UDataSupport.Instance.GetItemCount(4061) > 0 && UDataSupport.Instance.GetItemCount(4071) > 0
                && DataUtil.GetRoleWear(1006) && DataUtil.GetRoleWear(1007) && DataUtil.GetRoleWear(1008))
            {
                return false;
            }
            else return true;
        }
        else if (GameControl.Instance.levelId == 1)
        {
            bool IsCan = false;
            for (int i = 0; i < GameControl.Instance.CreatList.Length; i++)
            {
                if (GameControl.Instance.CreatList[i] == 1010) { IsCan = true; break; }
            }
            if (PlayerMain.Instance != null && (PlayerMain.Instance.roleId == 1009 || PlayerMain.Instance.roleId == 1010))
                return false;
            else if (IsCan)
            {
                return false;
            }
            else return true;
        }
        else if (GameControl.Instance.levelId == 5)
        {
            if (UDataSupport.Instance.GetItemCount(1009) > 0)
                return false;
            else return true;
        }
        return false;
    }
}
