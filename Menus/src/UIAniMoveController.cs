/*
 * Move variant of UIAniBase that tweens a transform between a recorded position and that position
 * plus addValueV3, in local or world space as beLocal selects. Awake records the start position.
 * Each enable places the transform where the tween begins and computes endValueV3, and _GetDoTween
 * then moves it there over time seconds. In change-to mode the transform moves outward by the
 * offset; otherwise it starts offset and returns to the recorded position.
 */
using DG.Tweening;
using UnityEngine;

public class UIAniMoveController : UIAniBase
{
    public override void _OnAwake()
    {
        if (beLocal)
        {
            initValueV3 = thisTF.localPosition;
        }
        else
        {
            initValueV3 = thisTF.position;
        }
    }

    public override void _OnEnable()
    {
        if (beLocal)
        {
            if (beChangeTo)
            {
                thisTF.localPosition = initValueV3;
                // With a start of (0,0,0) and an offset of (0,100,0), it moves from the origin to
                // (0,100,0); the other mode moves from (0,100,0) back to the origin.
                endValueV3 = thisTF.localPosition + addValueV3;
            }
            else
            {
                thisTF.localPosition = initValueV3 + addValueV3;
                endValueV3 = initValueV3;
            }
        }
        else
        {
            if (beChangeTo)
            {
                thisTF.position = initValueV3;
                endValueV3 = thisTF.position + addValueV3;
            }
            else
            {
                thisTF.position = initValueV3 + addValueV3;
                endValueV3 = initValueV3;
            }
        }
    }

    /// <summary>
    /// Snaps to the end value without tweening; in "change to" mode that is the stored position
    /// plus the offset, so calling it after the tween has already arrived leaves it in place.
    /// </summary>
    public override void AniOver()
    {
        if (beLocal)
        {
            if (beChangeTo)
            {
                thisTF.localPosition = initValueV3 + addValueV3;
            }
            else
            {
                thisTF.localPosition = initValueV3;
            }
        }
        else
        {
            if (beChangeTo)
            {
                thisTF.position = initValueV3 + addValueV3;
            }
            else
            {
                thisTF.position = initValueV3;
            }
        }
    }

    public override Tween _GetDoTween()
    {
        if (beLocal)
        {
            return thisTF.DOLocalMove(endValueV3, time);
        }
        else
        {
            return thisTF.DOMove(endValueV3, time);
        }
    }
}
