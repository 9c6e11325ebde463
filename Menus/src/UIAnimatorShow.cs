/*
 * Replays an Animator on a timer. After delayAppearTM it shows and runs the animator, stops it
 * once the state's normalized time passes showTM, waits intervalTM, then runs it again. In 间隔显示
 * mode, with the animator on another object, that object is hidden between plays and its count
 * restarts. Otherwise the animator is only disabled, and lastAniTm keeps the normalized time
 * reached, so the next stop comes showTM later. In 显示条件 mode the timer runs only while the target
 * object is active.
 */
using UnityEngine;

public class UIAnimatorShow : MonoBehaviour
{
    public Animator targetAni;
    public UIAnimatorType showType;
    public float delayAppearTM;
    public float showTM;
    public float intervalTM;

    private float curTime;
    private bool beDelayAppear;
    private bool beShow;
    private float lastAniTm;

    void Awake()
    {
        if (targetAni == null)
        {
            targetAni = GetComponent<Animator>();
        }
    }

    void OnEnable()
    {
        if (showType == UIAnimatorType.间隔显示 && targetAni.gameObject != gameObject)
        {
            // In interval mode the object is hidden between plays, unless it carries this component.
            // Otherwise only the animator is paused, holding its frame.
            targetAni.gameObject.SetActive(false);
            targetAni.enabled = false;
        }
        else
        {
            targetAni.enabled = false;
        }

        curTime = 0f;
        beDelayAppear = true;
        beShow = false;
        lastAniTm = 0f;
    }

    void Update()
    {
        if (showType == UIAnimatorType.显示条件 && !targetAni.gameObject.activeSelf) return;

        // Counts scaled time, so a paused time scale also pauses the cycle.
        curTime += Time.deltaTime;

        if (curTime > delayAppearTM && beDelayAppear)
        {
            beDelayAppear = false;
            targetAni.gameObject.SetActive(true);
            targetAni.enabled = true;
            beShow = true;
            curTime = 0f;
        }

        if (beDelayAppear) return;

        if (beShow && targetAni.GetCurrentAnimatorStateInfo(0).normalizedTime > showTM + lastAniTm)
        {
            beShow = false;

            if (showType == UIAnimatorType.间隔显示 && targetAni.gameObject != gameObject)
            {
                targetAni.gameObject.SetActive(false);
                targetAni.enabled = false;
                lastAniTm = 0f;
            }
            else
            {
                targetAni.enabled = false;
                // For example, stopped at 1.05 with showTM 1, the next play stops once normalized
                // time passes 2.05.
                lastAniTm = targetAni.GetCurrentAnimatorStateInfo(0).normalizedTime;
            }

            curTime = 0f;
        }

        if (!beShow && curTime >= intervalTM)
        {
            targetAni.gameObject.SetActive(true);
            targetAni.enabled = true;
            beShow = true;
            curTime = 0f;
        }
    }
}
