/*
 * Spawns pooled enemies at spawn-point children positioned relative to the player, and despawns
 * them again. Spawning happens either when an enter trigger calls ShowEnemy, or in Update when
 * enterTrigger is set and the EnemyManager list is empty. HideEnemy returns every object recorded
 * by ShowEnemy to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunModeContainer : MonoBehaviour
{
    [HowinInspectorButton("创建怪物", "CreatEnemyInEditor")]
    public bool btn1 = false;
    void Start()
    {
    }

    void Update()
    {
        // The flag waits until no enemies remain, then spawns once and clears itself.
        if (enterTrigger == true && EnemyManager.Instance.TotalList.Count == 0)
        {
            ShowEnemy();
            enterTrigger = false;
        }
    }

    public void ShowEnemy()
    {
        for (int i = 0; i < mCreatList.Count; ++i)
        {
            GameObject obj = PoolManager.Instance.Spawn("Enemy", mCreatList[i].enemyName);
            // The spawn point's local position is an offset from the player's current world
            // position: local (0,0,20) with the player at (5,0,100) places the enemy at (5,0,120).
            obj.transform.position = mCreatList[i].transform.localPosition + PlayerControl.Instance.transform.position;
            createdList.Add(obj);
        }
    }
    public void HideEnemy()
    {
        for (int i = 0; i < createdList.Count; ++i)
        {
            PoolManager.Instance.Despawn(createdList[i]);
        }
    }

	public	void CreatTrigger()
	{
        // Builds one enter and one exit trigger child. RequireComponent on RunModeTrigger makes
        // AddComponent attach a BoxCollider as well.
        GameObject cObj = new GameObject("进入触发器");
        RunModeTrigger cCtrl = cObj.AddComponent<RunModeTrigger>();
        cCtrl.curType = RunModeTriggerType.Enter;
        cObj.transform.SetParent(gameObject.transform);

        GameObject eObj = new GameObject("退出触发器");
        RunModeTrigger eCtrl = eObj.AddComponent<RunModeTrigger>();
        eCtrl.curType = RunModeTriggerType.Exist;
        eObj.transform.SetParent(gameObject.transform);

    }
	/// <summary>
	/// Editor helper: adds a spawn point child and registers it in mCreatList, which is
	/// serialized, so points added this way are kept with the scene.
	/// </summary>
	public	void CreatEnemyInEditor()
	{
        GameObject cObj = new GameObject("怪物");
        RunModeEnemyCreat cCtrl = cObj.AddComponent<RunModeEnemyCreat>();
        cCtrl.transform.SetParent(gameObject.transform);
        mCreatList.Add(cCtrl);
    }
	public	void Save()
	{
		
	}
    [SerializeField]
    List<RunModeEnemyCreat> mCreatList = new List<RunModeEnemyCreat>();
    public bool enterTrigger = false;
    /// <summary>
    /// Holds the objects spawned by ShowEnemy so that HideEnemy can despawn them.
    /// </summary>
    List<GameObject> createdList = new List<GameObject>();
}
