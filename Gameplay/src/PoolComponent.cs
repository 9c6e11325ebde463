/*
 * Records a pooled object's pool name and prefab id. When auto-despawn is on during a game, it
 * returns the object to PoolManager despawnDelay seconds after it is enabled.
 */
using UnityEngine;

public class PoolComponent : MonoBehaviour
{

	[CNName("对象池名称", false,enable=false)]
	public string pool;
	public string PoolName
	{
		get { return pool; }
		set { pool = value; }
	}
	[CNName("预制体ID", false,enable=false)]
	public int id;
	public int PrefabId
	{
		get { return id; }
		set { id = value; }
	}

	[CNName("自动回收", false)]
	public bool isAutoDespawn = false;
	[CNName("回收延迟", false)]
	public float despawnDelay = 0f;


	public bool beDeSpawned = false;
	/// <summary>
	/// Each enable restarts the timer. OnDisable sets beDeSpawned, so a pending call skips
	/// despawning again.
	/// </summary>
	public void OnEnable()
	{
		StopAllCoroutines ();
		CancelInvoke ("SelfDespawn");
		if (isAutoDespawn&&GameControl.Instance.isInGame)
			Invoke ("SelfDespawn", despawnDelay);
		beDeSpawned=false;
	}
	public void SelfDespawn()
	{
		if(!beDeSpawned)
		PoolManager.Instance.Despawn(gameObject);
	}
	public void OnDisable(){
		beDeSpawned = true;
	}
}
