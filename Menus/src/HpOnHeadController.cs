/*
 * Shows a health bar that follows a player character on screen and hides itself about one second
 * after a change finishes animating. Init hides the bar and resets it to full green. Each
 * RefreshHp call records which PlayerType to follow, shows the bar, picks the green or red pair by
 * changeHpColorPercent and restarts ChangeImageFillAmount. While the bar is visible, Update moves
 * it every frame to the UI position of that role.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HpOnHeadController : MonoBehaviour {

	public GameObject hpGreen;
	public Image hpGreenReal;
	public Image hpGreenReduce;
	public GameObject hpRed;
	public Image hpRedReal;
	public Image hpRedReduce;
	public GameObject hpOnHead;
	public float changeHpColorPercent = 0.3f;

	/// <summary>
	/// Written by RefreshHp and read by Update; until the first RefreshHp it holds the enum's
	/// default value.
	/// </summary>
	private PlayerType playerType;
	public void Init()
	{
		hpOnHead.SetActive (false);

		hpGreen.SetActive (true);
		hpRed.SetActive (false);
		hpGreenReal.fillAmount = 1;
		hpGreenReduce.fillAmount = 1;
	}
	public void RefreshHp(PlayerType playerType, float hpPercent)
	{
		this.playerType = playerType;
		if (!hpOnHead.activeSelf) {
			hpOnHead.SetActive (true);
		}
		// No floor is applied here, unlike the minHpPercent clamp in HpController.
		if (hpPercent < changeHpColorPercent) {
			if (hpRed.activeSelf) {
				StopCoroutine ("ChangeImageFillAmount");
				StartCoroutine ("ChangeImageFillAmount", new FillAmountParams (hpRedReal, hpRedReduce, hpPercent));

			} else {
				hpGreen.SetActive (false);
				hpRed.SetActive (true);
				// Red takes over the green fills so the bar animates on from its current value.
				hpRedReal.fillAmount = hpGreenReal.fillAmount;
				hpRedReduce.fillAmount = hpGreenReduce.fillAmount;
				StopCoroutine ("ChangeImageFillAmount");
				StartCoroutine ("ChangeImageFillAmount", new FillAmountParams (hpRedReal, hpRedReduce, hpPercent));

			}
		}
		else {
			// Coming back above the threshold copies the red fills into green, so rising health
			// also eases instead of snapping.
			if (hpRed.activeSelf) {
				hpRed.SetActive (false);
				hpGreen.SetActive (true);
				hpGreenReal.fillAmount = hpRedReal.fillAmount;
				hpGreenReduce.fillAmount = hpRedReduce.fillAmount;
			}
			StopCoroutine ("ChangeImageFillAmount");
			StartCoroutine ("ChangeImageFillAmount", new FillAmountParams (hpGreenReal, hpGreenReduce, hpPercent));
		}
	}
	/// <summary>
	/// imageQuick jumps to the target and imageSlow eases toward it.
	/// </summary>
	public class FillAmountParams
	{
		public Image imageQuick;
		public Image imageSlow;
		public float targetFillAmount;
		public FillAmountParams(Image imageQuick, Image imageSlow, float targetFillAmount)
		{
			this.imageQuick = imageQuick;
			this.imageSlow = imageSlow;
			this.targetFillAmount = targetFillAmount;

		}
	}
	/// <summary>
	/// Each RefreshHp stops this coroutine before starting it again, so the bar hides only after
	/// updates stop long enough for the easing plus the one-second wait to finish.
	/// </summary>
	IEnumerator ChangeImageFillAmount(FillAmountParams paras)
	{
		paras.imageQuick.fillAmount = paras.targetFillAmount;
		while (Mathf.Abs(paras.imageSlow.fillAmount-paras.targetFillAmount) > 0.01f) {
			paras.imageSlow.fillAmount = Mathf.Lerp (paras.imageSlow.fillAmount, paras.targetFillAmount, Time.deltaTime);
			if(Mathf.Abs(paras.imageSlow.fillAmount - paras.targetFillAmount) <= 0.01f)
			{
				paras.imageSlow.fillAmount = paras.targetFillAmount;
			}
			yield return null;
		}
		yield return new WaitForSeconds (1.0f);
		hpOnHead.SetActive (false);
	}

	void Update()
	{
		if(hpOnHead.activeSelf)
		{
			// The position is recomputed every frame through UIScene, so the bar tracks the moving
			// character.
			hpOnHead.transform.position = UIScene.instance.TransformWorldPosToUIPos(TSingleton<Global>.Instance.gameIns.GetSingleRoleTrans(playerType).position);
		}
	}


	public void OnDisable()
	{
		StopCoroutine ("ChangeImageFillAmount");
	}
}
