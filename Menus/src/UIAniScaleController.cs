/*
 * Scale tween built on UIAniBase. With beChangeTo it grows from the starting scale by addValueV3;
 * otherwise it shrinks from the starting scale plus addValueV3 back to the start.
 */
using UnityEngine;
using DG.Tweening;

public class UIAniScaleController : UIAniBase
{
    public override void _OnAwake()
    {
        initValueV3 = thisTF.localScale;
    }

    public override void _OnEnable()
    {
        if (beChangeTo)
        {
            thisTF.localScale = initValueV3;
            endValueV3 = thisTF.localScale + addValueV3;
        }
        else
        {
            thisTF.localScale = initValueV3 + addValueV3;
            endValueV3 = initValueV3;
        }
    }

    public override void AniOver()
    {
        if (beChangeTo)
        {
            thisTF.localScale = initValueV3 + addValueV3;
        }
        else
        {
            thisTF.localScale = initValueV3;
        }
    }

    public override Tween _GetDoTween()
    {
        // Only endValueV3.x is used, as a uniform scale: an end of (1.2, 1.5, 1) tweens every axis
        // to 1.2.
        return thisTF.DOScale(endValueV3.x, time);
    }
}
