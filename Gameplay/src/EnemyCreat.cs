/*
 * Spawn point for one enemy, placed under an EnemyContainer. It takes a pooled "Enemy" object by
 * enemyName, copies rotation and scale from its first child, and places it relative to the player
 * using this point's local position, the container's fixedDistance and height. CreateEnemy starts
 * the delayed coroutine and may show the boss warning UI, while CreateEnemyFunc does the same
 * spawn at once. Both paths give curData to the spawned EnemyBase, store it as the container's
 * curEnemy, set IsCreated and can start a camera animation. Reset clears IsCreated so the point
 * can spawn again.
 */
using UnityEngine;
using System.Collections;
using KV;

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor as well, so the parent lookups there also happen
/// outside play mode.
/// </summary>
[ExecuteInEditMode]
public class EnemyCreat : MonoBehaviour
{

    //------属性
    public EnemyData curData = new EnemyData();
    public enum EnemyType
    {
        小怪,
        Boss,
    }

    [CNName("容器ID", false, enable = false)]
    public int containerId;
    [CNName("怪物名", false)]
    public string enemyName;
    public float bornDelay;//出生延迟
                           //是否已经生成成功
    private bool mIsCreated;
    /// <summary>
    /// 是否已经生成成功
    /// </summary>
    public bool IsCreated
    {
        get { return mIsCreated; }
        set { mIsCreated = value; }
    }

    private Transform mTransSelf;

    //怪物类型
    public EnemyType enemyType;
    [HideInInspector]
    public float distance;
    public float height;

    /// <summary>
    /// 自身transform的缓存
    /// </summary>
    public Transform Trans
    {
        get
        {
            if (null == mTransSelf)
            {
                mTransSelf = transform;
            }

            return mTransSelf;
        }
    }

    [CNName("控制变量", false)]
    public float controlValue = 0;

    //-----属性 end------

    Ground ground;
    EnemyContainer enemyContainer;

    public EnemyCreateType createType = EnemyCreateType.正常;

    [CNName("生成时播放镜头动画", false)]
    public bool isPlayCameraAnim = false;
    [VisibilityWithBool("isPlayCameraAnim", true)]
    public CameraAniType cameraAnimType;

    public bool isShowWarningUI = false;

    void Awake()
    {
        //分别获取父Ground,及父容器
        ground = transform.GetComponentInParent<Ground>();
        // This object needs a parent; a root-level EnemyCreat would throw on transform.parent
        // here.
        enemyContainer = transform.parent.GetComponent<EnemyContainer>();
    }

    public void Reset()
    {
        IsCreated = false;
    }
    public void OnDrawGizmosSelected()
    {
        // Draws only when a first child exists, because that child supplies the spawned enemy's
        // rotation and scale: red marks the child, green this point, yellow the line between them.
        if (Trans.childCount > 0)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(Trans.GetChild(0).position, 0.5f);
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(Trans.position, 0.5f);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(Trans.position, Trans.GetChild(0).position);
        }
    }

    public void CreateEnemy(EnemyContainer container)
    {
        // The coroutine runs on this component, so the warning UI appears immediately, before
        // bornDelay has passed.
        StartCoroutine(CreateEnemyCor(container));
        if (isShowWarningUI && Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.ShowBossWarningUI();
        }
    }

    public void CreateEnemyFunc(EnemyContainer container)
    {
        GameObject enemy = PoolManager.Instance.Spawn("Enemy", enemyName);
        enemy.SetActiveSafe(true);
        EnemyBase eb = (EnemyBase)enemy.GetComponent(typeof(EnemyBase));
        // An EnemyBase already flagged isInited is not reused: the error is logged and the method
        // calls itself to spawn another object.
        if (eb.isInited)
        {
            Debug.LogError("container id" + container.containerID + "enemyName = " + enemyName);
            CreateEnemyFunc(container);
        }
        else
        {
            Transform t = Trans.GetChild(0);
            enemy.transform.rotation = t.rotation;
            enemy.transform.localScale = t.localScale;
            // Example: player at (0,0,100), local position (2,0,5), fixedDistance 10 and height 1
            // give a spawn position of (2,1,115).
            enemy.transform.position = PlayerControl.Instance.transform.position + Trans.localPosition + new Vector3(0f, 0f, container.fixedDistance) + new Vector3(0, height, 0);
            eb.enemyContainer = container;
            eb.SetData(curData);
            IsCreated = true;

            //添加私有怪物列表
            container.curEnemy = eb;

            if (isPlayCameraAnim)
            {
                // The camera animation starts at the spawn position, a Boss then resets the
                // player's position, and enemyAniTras moves to this point's local position.
                GameControl.Instance.StartCameraAnimation(cameraAnimType, enemy.transform.position, 0);
                if (enemyType == EnemyType.Boss) PlayerControl.Instance.ResetPosRightNow();
                PlayerControl.Instance.enemyAniTras.localPosition = Trans.localPosition;
            }
        }
    }

    public IEnumerator CreateEnemyCor(EnemyContainer container)
    {
        // Waits bornDelay at least once, then waits again in bornDelay steps while isHeTi is true.
        // Example: bornDelay 1 with isHeTi true for the first 2.5 s spawns the enemy at 3 s.
        do
        {
            yield return new WaitForSeconds(bornDelay);
        }
        while (GameControl.Instance != null && GameControl.Instance.isHeTi);

        GameObject enemy = PoolManager.Instance.Spawn("Enemy", enemyName);
        enemy.SetActiveSafe(true);

        EnemyBase eb = (EnemyBase)enemy.GetComponent(typeof(EnemyBase));
        if (eb.isInited)
        {
            Debug.LogError("container id" + container.containerID + "enemyName = " + enemyName);
            CreateEnemyFunc(container);
            // After the synchronous respawn, the block below is skipped for the original enemy.
            yield return new WaitForEndOfFrame();
        }
        else
        {
            Transform t = Trans.GetChild(0);
            enemy.transform.rotation = t.rotation;
            enemy.transform.localScale = t.localScale;
            // As in CreateEnemyFunc, the height offset is added here.
            enemy.transform.position = PlayerControl.Instance.transform.position + Trans.localPosition + new Vector3(0f, 0f, container.fixedDistance) + new Vector3(0, height, 0);
            eb.enemyContainer = container;
            eb.SetData(curData);
            IsCreated = true;

            //添加私有怪物列表
            container.curEnemy = eb;
            if (isPlayCameraAnim)
            {
                // In this path the Boss reset comes before the camera animation, and enemyAniTras
                // is not moved.
                if (enemyType == EnemyType.Boss) PlayerControl.Instance.ResetPosRightNow();
                GameControl.Instance.StartCameraAnimation(cameraAnimType, enemy.transform.position, 0);
            }
        }
    }

}
