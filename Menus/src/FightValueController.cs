/*
 * Animates a combat power number. RefreshFightValue starts a coroutine that lerps the shown value
 * from curFightValue, or from zero, to the target over rollWaitTime seconds. Each value is drawn
 * as digit sprites by RefreshNum. If the result is above the previous final value, the number's
 * scale then pulses. OnDisable kills that scale tween.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FightValueController : MonoBehaviour
{
    public const string FIGHT_VALUE_NUM = "ui_attack_num_";

    public Transform fightNumTF;

    public float rollWaitTime = 2.0f;

    public Image[] fightValueNum;

    private int fightValueNumCount;

    private float timer;

    private int curFightValue;
    private int lastFightValue;

    private void OnDisable()
    {
        fightNumTF.DOKill();
    }

    public void RefreshFightValue(int fightValue, bool fromZeroStart=true)
    {
        if (fromZeroStart)
        {
            curFightValue = 0;
        }
        fightValueNumCount = fightValueNum.Length;
        // Unity cannot start a coroutine on an inactive object, so a call made while hidden
        // changes nothing on screen, though curFightValue is already set to 0.
        if (gameObject.activeSelf)
        {
            StartCoroutine(RollFightValue(fightValue));
        }

    }

    private IEnumerator RollFightValue(int fightValue)
    {


        timer = 0.0f;

        var startValue = curFightValue;

        while (timer < rollWaitTime)
        {
            // From 0 to 1000 over 2 s, timer 0.5 gives 250; the int cast truncates fractions.
            curFightValue = (int)Mathf.Lerp(startValue, fightValue, timer / rollWaitTime);
            RefreshNum(curFightValue);
            timer += Time.deltaTime;

            yield return null;
        }
        curFightValue = fightValue;
        RefreshNum(curFightValue);

        if (lastFightValue < curFightValue)
        {
            // Pulse goes 1.2, 1, 1.1, 1, each step 0.2 s, 0.8 s in all.
            fightNumTF.DOScale(1.2f, 0.2f).OnComplete(()=>
            {
                fightNumTF.DOScale(1f, 0.2f).OnComplete(()=>
                {
                    fightNumTF.DOScale(1.1f, 0.2f).OnComplete(()=>
                    {
                        fightNumTF.DOScale(1f, 0.2f);
                    });
                });
            });
        }

        lastFightValue = curFightValue;

        

    }

    private void RefreshNum(int num)
    {
        var numStr = num.ToString();
        var len = numStr.Length;
        // Slot i shows the i-th digit from the right (4071: slot 0 '1'); extra slots are hidden,
        // and digits beyond the slot count are not shown.
        for (int i = 0; i < fightValueNumCount; i++)
        {
            if (i < len)
            {
                if (!fightValueNum[i].gameObject.activeSelf)
                {
                    fightValueNum[i].gameObject.SetActive(true);
                }
                ImageUtil.SetSprite(fightValueNum[i], FIGHT_VALUE_NUM + numStr[len - 1 - i]);
            }
            else
            {
                fightValueNum[i].gameObject.SetActive(false);
            }
        }
    }
}
