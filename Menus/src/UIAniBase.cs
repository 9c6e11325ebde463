/*
 * Base for tweened UI effects. Subclasses fill initValueV3 and endValueV3 in _OnAwake and
 * _OnEnable, supply the tween in _GetDoTween and the final state in AniOver. Enabling kills any
 * running tween, and beShowSelf jumps straight to the end state. SetAniStart builds the tween and
 * applies ease, unscaled update, delay and loops, and completion calls SetAniOver.
 */
using UnityEngine;
using DG.Tweening;

public class UIAniBase : MonoBehaviour
{
    public GameObject targetObj;

    public bool beLocal;
    public bool beChangeTo;
    public UIAniType aniType;
    public Vector3 addValueV3;
    public float time;
    public float delayTime;
    public Ease ease;
    public bool beIngoreTime;
    public bool beShowSelf;

    public int loop = 1;

    protected Transform thisTF;
    protected Vector3 initValueV3;
    protected Vector3 endValueV3;

    protected Tween tween;

    void Awake()
    {
        thisTF = transform;
        if (targetObj == null)
        {
            targetObj = gameObject;
        }
        _OnAwake();
    }

    void OnEnable()
    {
        if (tween != null) tween.Kill(false);
        _OnEnable();

		if(beShowSelf) {
			SetAniOver ();
		}
    }

    /// <summary>
    /// 设置动画转变为最终状态
    /// </summary>
    public void SetAniOver()
    {
        if (tween != null)
        {
            tween.Kill(false);
        }

        AniOver();
    }

    //设置动画开始
    public void SetAniStart()
    {
        DoTween();
    }

    public virtual void _OnAwake()
    {
    }

    public virtual void _OnEnable()
    {
    }

    public virtual void AniOver()
    {

    }

    private void DoTween()
    {
        tween = _GetDoTween().OnComplete(() =>
        {
            SetAniOver();
        });

        if (tween == null) return;
        tween.SetEase(ease);

        if (beIngoreTime)
        {
            tween.SetUpdate(true);
        }

        if (delayTime != 0f)
        {
            tween.SetDelay(delayTime);
        }

        // A loop of 0 leaves the tween's own loop setting; -1 would make DOTween loop forever.
        if (loop != 0)
        {
            tween.SetLoops(loop);
        }
    }

    public virtual Tween _GetDoTween()
    {
        return thisTF.DOLocalMove(endValueV3, time);
    }
    
}
