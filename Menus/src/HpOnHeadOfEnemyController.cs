/*
 * Shows a single-image enemy health bar in UI space. The Vector3 overload of RefreshHp places the
 * bar once. The Transform overload stores the enemy so Update keeps the bar following it and
 * scales it by distance. ResetHp clears the target, refills the image and hides the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpOnHeadOfEnemyController : MonoBehaviour {

	public Image hpImage;
	public GameObject hpObj;
	[HideInInspector]
	public Transform enemyTransform;

	public void RefreshHp(Vector3 worldPos, float hpPercent)
	{
		hpObj.SetActive (true);

		hpObj.transform.position = UIScene.instance.TransformWorldPosToUIPos(worldPos);
		hpImage.fillAmount = hpPercent;
	}
	public void ResetHp()
	{
		enemyTransform = null;

		hpImage.fillAmount = 1;
		hpObj.SetActive (false);
	}


	public void RefreshHp(Transform enemyTransform, float hpPercent)
	{
		this.enemyTransform = enemyTransform;

		if (!hpObj.activeSelf) {
			hpObj.SetActive (true);
		}

		hpImage.fillAmount = hpPercent;
	}

	void Update()
	{

		// Exact comparison: only a fill of exactly 0 hides the bar.
		if (hpImage.fillAmount == 0.0f) 
		{
			hpObj.SetActive (false);
		}

		if(hpObj.activeSelf && enemyTransform != null)
		{
			// Scale is camera distance divided by the z gap between the enemy and the
			// PlayerType.队长 role, capped at 1.2. For example, 10 over 20 gives 0.5, while 10 over
			// 5 gives 2, which is capped to 1.2.
			float scale =  Mathf.Min(1.2f, Mathf.Abs(TSingleton<Global>.Instance.gameIns.GetCameraDistance()) / Mathf.Abs(enemyTransform.position.z - TSingleton<Global>.Instance.gameIns.GetSingleRoleTrans(PlayerType.队长).transform.position.z));
 
			hpObj.transform.localScale = new Vector3(scale, scale, 1.0f);
			// World position is converted to UI space here, as in the other overload.
			hpObj.transform.position = UIScene.instance.TransformWorldPosToUIPos(enemyTransform.position);
		}
	}

}
