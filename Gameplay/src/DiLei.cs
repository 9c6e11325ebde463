/*
 * Drives a group of ground-crack pieces. On enable, each DiLeiMove is activated and sent toward
 * the target at the same index. The group then drifts forward at player speed for moveTime seconds
 * and is returned to the pool once 30 units behind the player.
 */
using UnityEngine;


//正常的地裂
public class DiLei : MonoBehaviour {
	//目标集合
	public Transform[] targetList;
	//地裂部分集合
	public DiLeiMove[] dileiList;
	//飞行时间
	public float moveTime;
	//计时器
	float dTime;
    /// <summary>
    /// 复用只需要初始化
    /// </summary>
    public void OnEnable()
    {
        Init();
    }
    public void Init ()
    {
		//创建DiLei
		for (int i = 0; i < targetList.Length; i++) {
			// dileiList must have at least as many entries as targetList, since pieces are paired
			// with targets by index.
			dileiList [i].gameObject.SetActive (true);
			dileiList [i].Init (targetList [i]);
		}
		dTime = 0;
	}
	
	// Update is called once per frame
	public void Update () {
		// Drift stops after moveTime, so the group then falls behind the scrolling player and is
		// despawned.
		if (dTime < moveTime) {
            transform.Translate(PlayerControl.Instance.speed * Time.deltaTime * Vector3.forward);
			dTime += Time.deltaTime;
		}

        if (transform.position.z < PlayerControl.Instance.transform.position.z - 30)
        {
            PoolManager.Instance.Despawn(gameObject);
        }

    }
	public void OnDrawGizmos()
	{
		for (int i = 0; i < targetList.Length; i++) {
			Gizmos.DrawSphere (targetList [i].position, 0.3f);
		}
	}
}
