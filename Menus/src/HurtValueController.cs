/*
 * Shows a damage number as a row of digit images at a world position, pops it with a DOTween
 * punch-scale, and hides it after waitTimeHide seconds. RefreshHurtValue stores the position and
 * damage, then restarts Refresh so a new hit replaces the one already showing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class HurtValueController : MonoBehaviour {
	
	public string spriteName;
	public Image[] hurtValueImage;
	public GameObject hurtValueObj;



	public float waitTimeHide = 0.3f;
	public bool isMonster = false;

	public int vibrato = 10;
	public float elasticity = 1;

	private Vector3 worldPos;
	private float damage;
	private Tweener tweener;
	public void RefreshHurtValue(Vector3 worldPos, float damage)
	{
		hurtValueObj.SetActive (true);
		this.worldPos = worldPos;
		this.damage = damage;
		StopCoroutine ("Refresh");
		hurtValueObj.transform.localScale = Vector3.one;
		StartCoroutine ("Refresh");
	}
	IEnumerator Refresh()
	{
		// Damage is truncated, not rounded: 123.9 becomes "123", which lights the first three
		// images with sprites named spriteName plus each digit. Unused images are hidden, and
		// digits beyond the array length are dropped.
		int damageToInt = (int)damage;
		string damageToString = damageToInt.ToString ();
		int strLength = damageToString.Length;
		int arrayLength = hurtValueImage.Length;
		for (int i = 0; i < arrayLength; i++) {
			if (i < strLength) {
				hurtValueImage [i].gameObject.SetActive (true);
				ImageUtil.SetSprite (hurtValueImage [i], spriteName + damageToString [i]);
			}
			else {
				hurtValueImage [i].gameObject.SetActive (false);
			}
		}
		hurtValueObj.transform.position = UIScene.instance.TransformWorldPosToUIPos(worldPos);
		// The tween is built once with auto-kill off, so later hits reuse it through Restart.
		if (tweener == null) {
			tweener = hurtValueObj.transform.DOPunchScale (Vector3.one, waitTimeHide, vibrato, elasticity);
			tweener.SetAutoKill (false);
		}

		if (tweener.IsPlaying ()) {
			tweener.Pause ();
		}
		if (isMonster) {
			// Monster numbers shrink with distance: camera distance divided by the z gap to the
			// PlayerType.队长 role, minus 0.3, capped at 1.2. For example, 10 over 20 gives 0.5 -
			// 0.3 = 0.2.
			float scale = Mathf.Min (1.2f, Mathf.Abs (TSingleton<Global>.Instance.gameIns.GetCameraDistance()) / Mathf.Abs (worldPos.z - TSingleton<Global>.Instance.gameIns.GetSingleRoleTrans(PlayerType.队长).transform.position.z) - 0.3f);
			hurtValueObj.transform.localScale = new Vector3 (scale, scale, 1.0f);

		} else {
			hurtValueObj.transform.localScale = Vector3.one;
		}
		tweener.Restart (true);

		yield return new WaitForSeconds (waitTimeHide);
		hurtValueObj.SetActive (false);
	}
}
