/*
 * Drives a two-colour health bar. Each colour has a real image that jumps to the new value and a
 * reduce image that eases toward it over several frames. The bar uses the red pair once the
 * percentage falls below changeHpColorPercent and the green pair otherwise. Init sets the role
 * icon, shows the bar and forces an immediate refresh. SetDead hides the bar. RefreshHp handles
 * every later update: it stops any running ChangeImageFillAmount before choosing whether to snap
 * or animate, and HpInfo carries the image pair and target into that coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HpController : MonoBehaviour {

	public GameObject hpShow;
	public Image roleIcon;
	public GameObject hpGreen;
	public Image hpGreenReal;
	public Image hpGreenReduce;
	public GameObject hpRed;
	public Image hpRedReal;
	public Image hpRedReduce;
	public float changeHpColorPercent = 0.3f;
	public float minHpPercent = 0.05f;

	public void Init(int roleId, float hpPercent)
	{
		// Grade stays 0 unless GetRoleWear is true for the role; a worn role reported at grade 0
		// is raised to 1 for the icon lookup.
		int roleGrade = 0;
		if(RoleDataManager.instance.GetRoleWear(roleId))
		{
			roleGrade = RoleDataManager.instance.GetRoleGrade(roleId);
			if(roleGrade == 0)
			{
				roleGrade = 1;
			}

		}
		if(roleIcon)
		{
			ImageUtil.SetSprite(roleIcon, RoleDataManager.instance.GetGameRunRoleHpIconSprite(roleId, roleGrade));
		}
		hpShow.SetActive(true);
		// Forced, so both images of the chosen colour are set directly to the target with no
		// animation.
		RefreshHp (hpPercent, true);



	}

	/// <summary>
	/// 专门配合人物死亡、2个参数时，由于有闪白行为，而设置，只刷新头型，其他属性均不变化
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void Init(int roleId, bool HeTi)
	{
		// Only the icon changes: HeTi true requests the grade-1 sprite and false grade 0, while
		// visibility and fill are left as they are.
		if(roleIcon)
		{
			ImageUtil.SetSprite(roleIcon, RoleDataManager.instance.GetGameRunRoleHpIconSprite(roleId, HeTi?1:0));
		}
	}
	public void SetDead()
	{
		hpShow.SetActive (false);
		// Not forced, so the 0 still passes through the clamps and, if this object and its parent
		// are active, is animated down to minHpPercent while hidden.
		RefreshHp (0, false);
	}
	public void RefreshHp(float hpPercent, bool beForce = false)
	{
		// The coroutine was started by name, so it must be stopped by name; otherwise an older
		// animation keeps easing toward a stale target.
		StopCoroutine ("ChangeImageFillAmount");
		if (hpPercent < 0) {
			hpPercent = 0;
		}

		// The two clamps give a floor: with the defaults, -0.2 becomes 0 and then 0.05, so the bar
		// never shows fully empty.
		if (hpPercent < minHpPercent) {
			hpPercent = minHpPercent;
		}

		// With the defaults, 0.2 uses the red pair and 0.3 uses the green pair.
		if (hpPercent < changeHpColorPercent) {
			if (hpRed.activeSelf) {
				if (beForce) {
					hpRedReal.fillAmount = hpPercent;
					hpRedReduce.fillAmount = hpPercent;
				} else {
					// StartCoroutine cannot run on an inactive object, so the bar keeps its old
					// fill when this object or its parent is inactive.
					if (transform.parent.gameObject.activeSelf && this.gameObject.activeSelf) {
						StartCoroutine ("ChangeImageFillAmount", new HpInfo (hpRedReal, hpRedReduce, hpPercent));
					}
				}
			} else {
				hpGreen.SetActive (false);
				hpRed.SetActive (true);
				if (beForce) {
					hpRedReal.fillAmount = hpPercent;
					hpRedReduce.fillAmount = hpPercent;
				} else {
					// Red starts from the green images' current fills so the animation continues
					// from where the bar was instead of jumping.
					hpRedReal.fillAmount = hpGreenReal.fillAmount;
					hpRedReduce.fillAmount = hpGreenReduce.fillAmount;
					if (transform.parent.gameObject.activeSelf && this.gameObject.activeSelf) {
						StartCoroutine ("ChangeImageFillAmount", new HpInfo (hpRedReal, hpRedReduce, hpPercent));
					}
				}
			}
		}
		else {
			if (hpGreen.activeSelf) {
				if (beForce) {
					hpGreenReal.fillAmount = hpPercent;
					hpGreenReduce.fillAmount = hpPercent;
				} else {
					if (transform.parent.gameObject.activeSelf && this.gameObject.activeSelf) {
						StartCoroutine ("ChangeImageFillAmount", new HpInfo (hpGreenReal, hpGreenReduce, hpPercent));
					}
				}
			} else {
				// Switching back to green always snaps both images to the target, even when
				// beForce is false.
				hpGreen.SetActive (true);
				hpRed.SetActive (false);
				hpGreenReal.fillAmount = hpPercent;
				hpGreenReduce.fillAmount = hpPercent;
			}
		}
	}

	/// <summary>
	/// The real image jumps at once. The reduce image moves by Lerp with t = deltaTime each frame:
	/// at 60 fps, going from 1.0 toward 0.5, the first step reaches about 0.992. Steps shrink as it
	/// nears the target, and it snaps once within 0.01.
	/// </summary>
	IEnumerator ChangeImageFillAmount(HpInfo info)
	{
		info.realHpImage.fillAmount = info.targetFillAmount;
		while (Mathf.Abs (info.reduceHpImage.fillAmount - info.targetFillAmount) > 0.01f) {
			info.reduceHpImage.fillAmount = Mathf.Lerp (info.reduceHpImage.fillAmount, info.targetFillAmount, Time.deltaTime);
			if(Mathf.Abs(info.reduceHpImage.fillAmount - info.targetFillAmount) <= 0.01f)
			{
				info.reduceHpImage.fillAmount = info.targetFillAmount;
			}
			yield return null;
		}
	}

	public void OnDisable()
	{
		// Stops the easing so the reduce image stays at whatever fill it reached; the next
		// RefreshHp continues from there.
		StopCoroutine ("ChangeImageFillAmount");
	}
}
/// <summary>
/// Single-object argument for the name-started coroutine, bundling the image pair with the target
/// fill.
/// </summary>
public class HpInfo
{
	public Image realHpImage;
	public Image reduceHpImage;
	public float targetFillAmount;

	public HpInfo(Image realHpImage, Image reduceHpImage, float targetFillAmount)
	{
		this.realHpImage = realHpImage;
		this.reduceHpImage = reduceHpImage;
		this.targetFillAmount = targetFillAmount;
	}
}
