/*
 * World-space health bar for one player, driving _Fill on sprite materials in green and red pairs
 * like HpController. Awake caches the materials, Init sets both fills, RefreshHp animates to a new
 * value, and Update follows the player and hides the bar displayTime seconds after the last
 * refresh. Fills are floored at disChangePercent, so a living player's bar is never drawn below
 * that value.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerHp : MonoBehaviour {

	public GameObject hpGreen;
	public SpriteRenderer hpGreenReal;
	public Material hpGreenRealMat;
	public SpriteRenderer hpGreenReduce;
	public Material hpGreenReduceMat;
	public GameObject hpRed;
	public SpriteRenderer hpRedReal;
	public Material hpRedRealMat;
	public SpriteRenderer hpRedReduce;
	public Material hpRedReduceMat;
	[CNName("改变颜色 阀值")]
	public float changeHpColorPercent = 0.3f;

	public GameObject hpOnHead;
	[CNName("消失时间")]
	public float displayTime = 3f;
	/// <summary>
	/// Reset to zero by RefreshHp and counted up in Update.
	/// </summary>
	public float mDisplayTime = 0f;
	[CNName("不降低血量 阀值")]
	public float disChangePercent = 0.1f;

	PlayerType playerType;
	private float height;

	/// <summary>
	/// Bundles the arguments because the string-named StartCoroutine accepts only one parameter.
	/// </summary>
	public class FillAmountParams{
		public Material imageQuick;
		public Material imageSlow;
		public float targetFillAmount;

		public FillAmountParams(Material imageQuick, Material imageSlow, float targetFillAmount){
			this.imageQuick = imageQuick;
			this.imageSlow = imageSlow;
			this.targetFillAmount = targetFillAmount;
		}
	}

	void Awake(){
		// Reading .material gives each renderer its own copy, so bars do not share fill values.
		hpGreenRealMat = hpGreenReal.material;
		hpGreenReduceMat = hpGreenReduce.material;
		hpRedRealMat = hpRedReal.material;
		hpRedReduceMat = hpRedReduce.material;
		// Each bar starts full with zero height offset until Init or RefreshHp sets a real one.
		Init(1f, 0f);
	}

	public void Init(float hpPercent, float height){
		hpGreen.SetActive(true);
		hpRed.SetActive(false);
		this.height = height;

		// Example: 0.05 with the default 0.1 is shown as 0.1.
		if(hpPercent <= disChangePercent){
			hpGreenRealMat.SetFloat("_Fill", disChangePercent);
			hpGreenReduceMat.SetFloat("_Fill", disChangePercent);
		}else{
			hpGreenRealMat.SetFloat("_Fill", hpPercent);
			hpGreenReduceMat.SetFloat("_Fill", hpPercent);
		}
	}

	public void RefreshHp(PlayerType playerType, float hpPercent, float height){
		this.playerType = playerType;
		this.height = height;
		mDisplayTime = 0f;
		// Zero or lower hides the bar at once, without animation.
		if(hpPercent <= 0f){
			gameObject.SetActive(false);
			return;
		}
		if(hpPercent < disChangePercent){
			hpPercent = disChangePercent;
		}

		if(hpPercent < changeHpColorPercent){
			if(hpRed.activeSelf){
				// Starting by string name lets StopCoroutine by the same name halt any earlier
				// animation.
				StopCoroutine("ChangeImageFillAmount");
				StartCoroutine("ChangeImageFillAmount", new FillAmountParams(hpRedRealMat, hpRedReduceMat, hpPercent));
			}else{
				hpGreen.SetActive(false);
				hpRed.SetActive(true);
				// Copying the green fills onto the red materials keeps the swap seamless.
				hpRedRealMat.SetFloat("_Fill",hpGreenRealMat.GetFloat("_Fill"));
				hpRedReduceMat.SetFloat("_Fill",hpGreenReduceMat.GetFloat("_Fill"));

				StopCoroutine("ChangeImageFillAmount");
				StartCoroutine("ChangeImageFillAmount", new FillAmountParams(hpRedRealMat, hpRedReduceMat, hpPercent));
			}
		}else{
			if(!hpGreen.activeSelf){
				hpGreen.SetActive(true);
				hpRed.SetActive(false);
			}
			StopCoroutine("ChangeImageFillAmount");
			StartCoroutine("ChangeImageFillAmount", new FillAmountParams(hpGreenRealMat, hpGreenReduceMat, hpPercent));
		}
	}

	IEnumerator ChangeImageFillAmount(FillAmountParams paras){
		paras.imageQuick.SetFloat("_Fill", paras.targetFillAmount);
		while(Mathf.Abs(paras.imageSlow.GetFloat("_Fill") - paras.targetFillAmount) > 0.01f){
			// Same gap-closing step as HpController, but it reads and writes the material's _Fill
			// value.
			paras.imageSlow.SetFloat("_Fill", Mathf.Lerp(paras.imageSlow.GetFloat("_Fill"), paras.targetFillAmount, Time.deltaTime));
			if(Mathf.Abs(paras.imageSlow.GetFloat("_Fill") - paras.targetFillAmount) <= 0.01f){
				paras.imageSlow.SetFloat("_Fill", paras.targetFillAmount);
			}
			yield return null;
		}
		// A final one-second wait before the coroutine ends.
		yield return new WaitForSeconds(1f);
	}

	void Update(){
		mDisplayTime += Time.deltaTime;
		// With the default of 3, the bar hides three seconds after the last refresh.
		if(mDisplayTime > displayTime){
			gameObject.SetActive(false);
			return;
		}
		// The bar tracks its player by type; if that player's instance is null, it stays where it
		// was.
		if(playerType == PlayerType.队长 && PlayerMain.Instance != null)
			transform.position = PlayerMain.Instance.myTF.position + new Vector3(0f, height, 0f);
		else if(playerType == PlayerType.左 && PlayerLeft.Instance != null)
			transform.position = PlayerLeft.Instance.myTF.position + new Vector3(0f, height, 0f);
		else if(playerType == PlayerType.右 && PlayerRight.Instance != null)
			transform.position = PlayerRight.Instance.myTF.position + new Vector3(0f, height, 0f);
	}

	public void OnDisable(){
		// Hiding stops the animation, leaving the slow fill at whatever partial value it had
		// reached.
		StopCoroutine("ChangeImageFillAmount");
	}
}
