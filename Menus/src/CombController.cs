/*
 * Displays the combo hit counter. RefreshComb stores the hit count and start time, shows the
 * counter objects, and writes each digit as a sprite with the ones digit in slot 0. RefreshNumAnim
 * then pulses the lowest non-zero digit. RefreshComb also picks an award tier when the count hits
 * set thresholds. Update hides the counter once lianjiWaitTime seconds pass without a new call.
 * _hitNums keeps the last digit shown at each position, so an unchanged digit is not pulsed again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CombController : MonoBehaviour
{
    private int lianjiNum = 0;
    private bool isLianjiShow = false;

    public float lianjiWaitTime = 1.5f;

    public string lianjiIconSpriteName = "ui_game_comb_";
    public string lianjiAwardZiSpriteName = "ui_game_award_";
    /// <summary>
    /// Tiers 1 to 6 fire only when the count equals these values exactly; from showAward7ComboNum
    /// on, a repeating cycle applies.
    /// </summary>
    public int showAward1ComboNum = 8;
    public int showAward2ComboNum = 16;
    public int showAward3ComboNum = 24;
    public int showAward4ComboNum = 32;
    public int showAward5ComboNum = 40;
    public int showAward6ComboNum = 48;
    public int showAward7ComboNum = 56;

    public int jiangeComboNum = 12;


    public Image[] lianjiIcons;
    public Transform[] lianJiTFs;
    public GameObject[] effects;
    public GameObject effect2;
    public GameObject lianji;
    public GameObject lianjiZi;

    public Animator combZiAnimator;

    private float lianjiStartTime;
    private Tweener lianjiTweener;
    private float timeSpan;

    /// <summary>
    /// Indexed by position in the decimal string, 0 being the leftmost digit; room for five digits.
    /// </summary>
    private int[] _hitNums = new int[5];

    public void SetOnDisable()
    {
        if (effect2) effect2.SetActive(false);
        if (lianji) lianji.SetActive(false);
        if (lianjiZi) lianjiZi.SetActive(false);
    }

    public void Init()  
    {
        lianjiNum = 0;
        lianji.SetActive(false);
        lianjiZi.SetActive(false);
    }

    public void ResetCombo()
    {
        lianjiNum = 0;
        lianji.SetActive(false);
        lianjiZi.SetActive(false);
        isLianjiShow = false;
    }

    public void RefreshComb(int hitNum)
    {
        isLianjiShow = true;
        lianjiStartTime = Time.time;
        lianjiNum = hitNum;

        if (!lianji.activeSelf)
        {
            lianji.SetActive(true);
        }
        if (!lianjiZi.activeSelf)
        {
            lianjiZi.SetActive(true);
        }

        combZiAnimator.SetTrigger("comb");

        var lianjiNumStr = lianjiNum.ToString();
        var len = lianjiNum.ToString().Length;
        // Slot i shows the i-th digit from the right: for 305, slot 0 gets '5', slot 1 '0', slot 2
        // '3', each as prefix plus the digit character. Unused slots reset scale and kill tweens
        // before hiding, so no half-finished pulse remains.
        for (int i = 0; i < lianjiIcons.Length; i++)
        {
            if (i < len)
            {
                lianjiIcons[i].gameObject.SetActive(true);
                ImageUtil.SetSprite(lianjiIcons[i], lianjiIconSpriteName + lianjiNumStr[len-1 - i]);
            }
            else
            {
                lianJiTFs[i].localScale = Vector3.one;
                lianJiTFs[i].DOKill();
                lianjiIcons[i].gameObject.SetActive(false);
            }
        }

        RefreshNumAnim(lianjiNum);

        if (lianjiNum == showAward1ComboNum)
        {
            RefreshGood(1);
        }
        else if (lianjiNum == showAward2ComboNum)
        {
            RefreshGood(2);
        }
        else if (lianjiNum == showAward3ComboNum)
        {
            RefreshGood(3);
        }
        else if (lianjiNum == showAward4ComboNum)
        {
            RefreshGood(4);
        }
        else if (lianjiNum == showAward5ComboNum)
        {
            RefreshGood(5);
        }
        else if (lianjiNum == showAward6ComboNum)
        {
            RefreshGood(6);
        }
        else if (lianjiNum >= showAward7ComboNum)
        {
            // Past showAward7ComboNum the tiers cycle 7, 5, 6 every jiangeComboNum hits, with
            // integer division finding the cycle. With defaults 56 and 12: 56 gives 7, 68 gives 5,
            // 80 gives 6, and 92 (cycle 1: 56 + 36) gives 7 again; counts in between match none.
            if (lianjiNum == showAward7ComboNum + jiangeComboNum * 3 * ((lianjiNum - showAward7ComboNum) / jiangeComboNum / 3))
            {
                RefreshGood(7);
            }
            else if (lianjiNum == showAward7ComboNum + jiangeComboNum * ((3 * ((lianjiNum - showAward7ComboNum) / jiangeComboNum / 3)) + 1))
            {
                RefreshGood(5);
            }
            else if (lianjiNum == showAward7ComboNum + jiangeComboNum * ((3 * ((lianjiNum - showAward7ComboNum) / jiangeComboNum / 3)) + 2))
            {
                RefreshGood(6);
            }
        }
    }

    /// <summary>
    /// Walks digits from the right, restarting each effect, and stops at the first non-zero digit.
    /// For 120: '0' is stored, then '2' is pulsed if it differs from the stored tens digit. effect2
    /// restarts when that digit is not the ones digit, as after a carry.
    /// </summary>
    private void RefreshNumAnim(int hitNum)
    {
        var hitNumStr = hitNum.ToString();
        var len = hitNumStr.Length;
        for (int i = 0; i < len; i++)
        {
            effects[i].SetActive(false);
            effects[i].SetActive(true);

            if (hitNumStr[len-1 - i] == '0')
            {
                _hitNums[len-1 - i] = 0;
            }
            else
            {
                if (i!=0)
                {
                    effect2.SetActive(false);
                    effect2.SetActive(true);
                }

                var index = len - 1 - i;
                var value = int.Parse(hitNumStr[index].ToString());
                if (_hitNums[index] != value)
                {
                    _hitNums[index] = value;

                    var _i = i;
                    
                    lianJiTFs[_i].localScale = Vector3.one;
                    lianJiTFs[_i].DOKill();
                    // Scales to 1.8 in 0.08 s, then back to 1 in 0.08 s; the lambda captures the
                    // copy _i, not the loop variable.
                    lianJiTFs[_i].DOScale(1.8f, 0.08f).OnComplete(()=>
                    {
                        lianJiTFs[_i].DOScale(1f, 0.08f);
                    });

                }
                break;
            }
        }
    }

    private void RefreshGood(int goodIndex)
    {
        
    }

    /// <summary>
    /// Uses scaled Time.time, so a zero timeScale also stops the hide countdown.
    /// </summary>
    void Update()
    {
        if (isLianjiShow)
        {
            timeSpan = Time.time - lianjiStartTime;

            if (timeSpan>=lianjiWaitTime)
            {
                lianji.gameObject.SetActive(false);
                lianjiZi.SetActive(false);
                isLianjiShow = false;
            }
        }
    }


}
