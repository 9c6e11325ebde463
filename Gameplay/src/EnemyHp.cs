/*
 * Floating enemy health bar that drives a _Fill shader value and follows its enemy. It despawns
 * itself and leaves Effect2DManager's list once hp reaches zero or the enemy is missing or
 * inactive.
 */
using UnityEngine;

public class EnemyHp : MonoBehaviour {

	public Material material;

	public GameObject hpObj;
	public float height;

	private float percent;
	[HideInInspector]
	public Transform enemyTransform;

	void Awake(){
		// Renderer.material returns this renderer's own material instance, so each bar's fill is
		// independent.
		material = hpObj.GetComponent<SpriteRenderer>().material;
	}

	public void ResetHp(){
		enemyTransform = null;
		material.SetFloat("_Fill", 1f);
		percent = 1f;
	}

	public void RefreshHp(Transform enemyTransform, float hpPercent, float effectHeight){
		this.enemyTransform = enemyTransform;
		percent = hpPercent;
		height = effectHeight;
		material.SetFloat("_Fill", percent);
	}

	void Update(){
		if(percent <= 0f || enemyTransform == null || !enemyTransform.gameObject.activeSelf){
			Effect2DManager.Instance.enemyHpList.Remove(this);
			PoolManager.Instance.Despawn(gameObject);
		}
		
		if(enemyTransform != null){
			transform.position = enemyTransform.position + new Vector3(0f, height, 0f);
		}
	}

	public void OnDisable(){
		// Resetting on disable makes a pooled bar come back full and with no enemy attached.
		ResetHp();
	}
}
