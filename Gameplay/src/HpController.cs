/*
 * UI health bar with a quick fill that jumps to the new value and a slow fill that trails behind
 * it. Below changeHpColorPercent it swaps the green pair for the red pair, copying the current
 * fills so the swap shows no jump.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HpController : MonoBehaviour {

	public GameObject hpGreen;
	public Image hpGreenReal;
	public Image hpGreenReduce;
	public GameObject hpRed;
	public Image hpRedReal;
	public Image hpRedReduce;
	public float changeHpColorPercent = 0.3f;

	public void Init(){
		hpGreen.SetActive(true);
		hpRed.SetActive(false);

		RefreshHp(1f);
	}

	public void RefreshHp(float hpPercent){
		// Only one coroutine may drive the slow image, so any earlier animation is stopped first.
		StopAllCoroutines();
		if(hpPercent < changeHpColorPercent){
			if(hpRed.activeSelf){
				StartCoroutine(ChangeImageFillAmount(hpRedReal, hpRedReduce, hpPercent));
			}else{
				hpGreen.SetActive(false);
				hpRed.SetActive(true);
				hpRedReal.fillAmount = hpGreenReal.fillAmount;
				hpRedReduce.fillAmount = hpGreenReduce.fillAmount;

				StartCoroutine(ChangeImageFillAmount(hpRedReal, hpRedReduce, hpPercent));
			}
		}else{
			if(hpRed.activeSelf){
				hpRed.SetActive(false);
				hpGreen.SetActive(true);
				hpGreenReal.fillAmount = hpRedReal.fillAmount;
				hpGreenReduce.fillAmount = hpRedReduce.fillAmount;
			}
			StartCoroutine(ChangeImageFillAmount(hpGreenReal, hpGreenReduce, hpPercent));
		}
	}

	IEnumerator ChangeImageFillAmount(Image imageQuick, Image imageSlow, float targetFillAmount){
		imageQuick.fillAmount = targetFillAmount;
		// Each frame the slow image closes a deltaTime fraction of the remaining gap and snaps
		// once within 0.01. Example: from 1.0 toward 0.5 at 0.02 seconds per frame, the first step
		// gives 0.99.
		while(Mathf.Abs(imageSlow.fillAmount - targetFillAmount) > 0.01f){
			imageSlow.fillAmount = Mathf.Lerp(imageSlow.fillAmount, targetFillAmount, Time.deltaTime);
			if(Mathf.Abs(imageSlow.fillAmount - targetFillAmount) <= 0.01f){
				imageSlow.fillAmount = targetFillAmount;
			}
			yield return null;
		}
	}
}
