/*
 * Shows one attribute as a fill bar with a number, plus an optional preview bar and "+N" label for
 * the next step. Init sets everything at once, while RefreshTiao clears the label and starts
 * RollTiao. RollTiao lerps the fill and the shown number from their on-screen values to the
 * targets over rollTiaoTime seconds, then snaps to the targets and applies the next-step preview.
 * The start number is read back from curValueText, so that text must always hold a parseable
 * number.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 角色属性滑动条控制脚本
/// </summary>
public class RoleUpgradeTiaoController : MonoBehaviour
{
    public Image tiao;               //当前滑动条
    public Image upTiao;             //即将升级的滑动条
    public Text curValueText;       //当前数值
    public Text addValueText;

    public void Init(float curValue, float curFillAmount, float addValue = 0, float addFillAmount = 0)
    {
        curValueText.text =  curValue.ToString() ;
        tiao.fillAmount = curFillAmount;

        if (addValueText != null)
        {
            // A bar that is exactly full (fill 1) gets an empty label instead of "+N".
            if (curFillAmount != 1)
            {
                addValueText.text = "+" + addValue;
            }
            else
            {
                addValueText.text = "";
            }
        }

        if (upTiao != null)
        {
            upTiao.fillAmount = addFillAmount;
        }
    }

    public void RefreshTiao(float targetValue, float targetFillAmount, float nextAddValue = 0, float nextAddFillAmount = 0)
    {
        if (addValueText != null)
        {
            addValueText.text = "";
        }

        // The string form lets StopCoroutine halt a roll that was started with the same string, so
        // two rolls never drive the bar at once.
        StopCoroutine("RollTiao");
        StartCoroutine("RollTiao", new TiaoInfo(targetValue, targetFillAmount, nextAddValue, nextAddFillAmount));
    }

    public float rollTiaoTime = 1f;   //过渡效果花费时间
    /// <summary>
    /// Elapsed roll time, set back to 0 only when a roll snaps to its target.
    /// </summary>
    float timer = 0;
    private IEnumerator RollTiao(TiaoInfo info)
    {
        float curFillAmount = tiao.fillAmount;     //当前滑动条数值
        float curValue = float.Parse(curValueText.text);  //当前显示数值

        while (timer < rollTiaoTime)
        {
            timer += Time.deltaTime;
            tiao.fillAmount = Mathf.Lerp(curFillAmount, info.targetFillAmount, timer / rollTiaoTime);
            curValueText.text = ((int)Mathf.Lerp(curValue, info.targetValue, timer / rollTiaoTime)).ToString();
            // Example: rolling from 0.2 to 0.6 snaps once the fill reaches 0.59. When the target
            // is below the current fill, the difference is already negative, so the roll snaps on
            // its first frame.
            if (info.targetFillAmount - tiao.fillAmount <= 0.01)
            {
                tiao.fillAmount = info.targetFillAmount;
                curValueText.text = info.targetValue.ToString();
                if (addValueText != null && info.targetFillAmount != 1)
                {
                    addValueText.text = "+" + info.nextAddValue;
                }

                if (upTiao != null)
                {
                    upTiao.fillAmount = info.nextAddFillAmount;
                }
                timer = 0;
                break;
            }
            yield return null;
        }
    }

    public void OnDisable()
    {
        StopCoroutine("RollTiao");
    }
}
