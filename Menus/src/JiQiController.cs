/*
 * Fills huan as hits are counted toward neededEnemyNum and shows qizi when the count is complete.
 * RefreshHuan adds one hit and restarts ChangeHuanFillAmount, which moves the fill linearly to
 * count/needed over jiQiTime seconds. ResetHuan animates the fill back to 0 and blocks new hits
 * until that drain ends. TryJiQi fills huan at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class JiQiController : MonoBehaviour {

	public bool IsJiQiEnough
	{
		get{
			return isJiQiEnough;
		}
	}

	[HowinInspectorLabel("集满气需要的hit数")]
	public int neededEnemyNum = 60;
	public Image huan;
	public GameObject qizi;

	private int curKilledEnemyNum = 0;
	private bool isJiQiEnough = false;

	private bool isStartJiQi = false;
	public float jiQiTime = 1.0f;

	private float timer = 0;
	private bool isResetHuan=false;

	public void Init()
	{
		curKilledEnemyNum = 0;
		isJiQiEnough = false;
		qizi.SetActive (false);
		isStartJiQi = true;
		timer = 0;
		isResetHuan = true;
		huan.fillAmount = 0;
	}
	public void TryJiQi()
	{
		curKilledEnemyNum = neededEnemyNum;
		isStartJiQi = false;
		isJiQiEnough = true;
		huan.fillAmount = 1;
		qizi.SetActive (true);
	}
	public void RefreshHuan()
	{
		// Hits are ignored when full, while a reset drain is running, or while inactive, since the
		// coroutine cannot start on an inactive object.
		if (!isJiQiEnough && !isResetHuan && this.gameObject.activeSelf) {
			curKilledEnemyNum++;
			isStartJiQi = true;
			StopCoroutine ("ChangeHuanFillAmount");
			timer = 0;
			StartCoroutine ("ChangeHuanFillAmount");
		}
	}
	IEnumerator ChangeHuanFillAmount()
	{
		// For example, 30 of 60 gives 0.5. An exact 1 sets isJiQiEnough at once, before the
		// animation finishes.
		float targetFill = (float)curKilledEnemyNum / (float)neededEnemyNum;
		if (targetFill == 1) {
			isJiQiEnough = true;
		}
		float addTotalAmount = targetFill - huan.fillAmount;
		float beginAmount = huan.fillAmount;
		while (isStartJiQi) {
			timer += Time.deltaTime;
			// Linear from beginAmount: with jiQiTime 1, going from 0.4 to 0.5 takes about a
			// second, then the fill snaps to the target once within 0.01.
			huan.fillAmount = beginAmount + (timer / jiQiTime) * addTotalAmount;
			if (Mathf.Abs (targetFill - huan.fillAmount) < 0.01f) {
				timer = 0;
				isStartJiQi = false;
				huan.fillAmount = targetFill;	
				if(targetFill == 1.0f )
				{
					qizi.SetActive (true);
				}
				if(targetFill == 0.0f )
				{
					// Reaching 0 ends the reset, so RefreshHuan accepts hits again.
					isResetHuan = false;
				}
			}
			yield return null;
		}
	}
	public void ResetHuan()
	{
		curKilledEnemyNum = 0;
		isJiQiEnough = false;
		qizi.SetActive (false);
		isStartJiQi = true;
		timer = 0;
		isResetHuan = true;
		StopCoroutine ("ChangeHuanFillAmount");
		StartCoroutine ("ChangeHuanFillAmount");
	}
	public void OnEnable()
	{
		// Restarts the animation on enable; if isStartJiQi is false the loop exits at once.
		StartCoroutine ("ChangeHuanFillAmount");
	}
	/// <summary>
	/// Sets the same state as Init. It is a plain public method rather than Unity's OnDisable, so
	/// it runs only when called.
	/// </summary>
	public void On_Disable()
	{
		curKilledEnemyNum = 0;
		isJiQiEnough = false;
		qizi.SetActive (false);
		isStartJiQi = true;
		timer = 0;
		isResetHuan = true;
		huan.fillAmount = 0;
	}
}
