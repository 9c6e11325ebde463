/*
 * On enable, spawns one pooled laser obstacle at each target's position and rotation and plays the
 * attack sound. On disable, despawns them and clears the array so the next enable spawns a fresh
 * set.
 */
using UnityEngine;

//激光
public class LaserCreat : MonoBehaviour {
    //预制体大字符串
    public string prefabName;
    //攻击区坐标集合
    public Transform[] target;
	//攻击区集合
	public GameObject[] objs;
	//启动后延迟
	public float delay;
    //攻击后的音效
    public string laserAC;
	private void OnEnable()
    {
        OnShow();
    }
    /// <summary>
    /// 激光生成方法
    /// </summary>
    private void OnShow()
    {      
        //创建
        if (objs == null || objs.Length == 0)
        {
            objs = new GameObject[target.Length];
            for (int i = 0; i < target.Length; i++)
            {
                objs[i] = PoolManager.Instance.Spawn("Obstacle", prefabName);
                objs[i].transform.position = target[i].position;
                objs[i].transform.rotation = target[i].rotation;
            }
            if (laserAC != null)
                USoundManager.Play(laserAC);
        }
     }
    /// <summary>
    /// 到时关闭激光
    /// </summary>
     private void OnDisable()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            PoolManager.Instance.Despawn(objs[i]);
        }
        // Clearing the array lets the guard in OnShow pass on the next enable.
        objs = null;
    }
}
