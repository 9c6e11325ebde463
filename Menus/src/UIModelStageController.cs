/*
 * Controls a model display stage: optional self-rotation of its transform, trigger-driven stage
 * and gaizi animators, two member-up effects and several one-shot callbacks. A caller registers an
 * Action with a Set method, and a later call to the matching Execute or SetTeach method runs it
 * once and clears it. A second call does nothing until a new action is registered. Rotation runs
 * each frame in Update while beRotateRoundSelf is set. SetStopRotate clears that flag and can
 * tween back to a facing derived from the role model helper.
 */
using UnityEngine;
using DG.Tweening;

public class UIModelStageController : MonoBehaviour
{
    public Animator stageAnimtor;

    public float roundSpeed;
    System.Action modelCallBack;
    System.Action modelAnimCallBack;

    Transform modelParent;
    bool beRotateRoundSelf = false;

    Vector3 initAngleV3;

    public GameObject leftMemberUpEff;

    public GameObject rightMemberUpEff;
    System.Action modelCallBack2;
    System.Action modelAnimCallBack2;

    private System.Action teachLeftCallBack;
    private System.Action teachRightCallBack;

    public Animator gaizi1Animator;
    public Animator gaizi2Animator;

    void Awake()
    {
        modelParent = this.transform;
        initAngleV3 = modelParent.localEulerAngles;
        // The left effect starts hidden and the right one starts visible.
        if (leftMemberUpEff)
            leftMemberUpEff.SetActive(false);
        if (rightMemberUpEff)
            rightMemberUpEff.SetActive(true);
    }

    void Update()
    {
        if (beRotateRoundSelf)
        {
            // Rotates about the transform's own up axis at roundSpeed degrees per second,
            // independent of frame rate; a roundSpeed of 90 gives a quarter turn each second.
            modelParent.Rotate(Vector3.up, roundSpeed * Time.deltaTime);
        }
    }

    public void SetStartRotate()
    {
        beRotateRoundSelf = true;
    }

    public void SetStopRotate(bool beBack = true)
    {
        beRotateRoundSelf = false;
        if (beBack)
        {
            // The target is the negated local angles of the role helper plus 180 on Y, so a helper
            // at (0,30,0) gives (0,150,0). The 0.3-second tween is skipped when the angles already
            // match exactly.
            Vector3 endA = -UIModelSceneManager.instance.roleUIModelHelp.transform.localEulerAngles + new Vector3(0, 180, 0);
            if (modelParent.localEulerAngles != endA)
            {
                modelParent.DOLocalRotate(endA, 0.3f);
            }
        }
    }

    public void SetModelCallBack(System.Action callBack)
    {
        // Replaces any pending callback without running it.
        modelCallBack = callBack;
    }

    public void ExecuteModelCallBack()
    {
        if (modelCallBack != null)
        {
            modelCallBack();
        }
        // The field is cleared after the call, so each registered callback runs at most once. A
        // callback that registers a new one from inside itself has it cleared here.
        modelCallBack = null;
    }

    public void SetModelAnimCallBack(System.Action callBack)
    {
        modelAnimCallBack = callBack;
    }

    public void ExecuteModelAnimCallBack()
    {
        if (modelAnimCallBack != null)
        {
            modelAnimCallBack();
        }
        // Uses the same run-once handling as ExecuteModelCallBack.
        modelAnimCallBack = null;
    }




    /// <summary>
    /// A second, independent pair of callback slots with the same run-once handling as the first.
    /// </summary>
    public void SetModelCallBack2(System.Action callBack)
    {
        modelCallBack2 = callBack;
    }

    public void ExecuteModelCallBack2()
    {
        if (modelCallBack2 != null)
        {
            modelCallBack2();
        }
        modelCallBack2 = null;
    }

    public void SetModelAnimCallBack2(System.Action callBack)
    {
        modelAnimCallBack2 = callBack;
    }

    public void ExecuteModelAnimCallBack2()
    {
        if (modelAnimCallBack2 != null)
        {
            modelAnimCallBack2();
        }
        modelAnimCallBack2 = null;
    }

    public void SetMemberUpEffect(int left)
    {
        // 1 turns on the left effect and 0 the right one. Any other value changes nothing, and
        // this method never turns either effect off.
        if(left == 1 && leftMemberUpEff)
        {
            leftMemberUpEff.SetActive(true);
        }
        if (left == 0 && rightMemberUpEff)
        {
            rightMemberUpEff.SetActive(true);
        }
    }

    public void SetTeachLeftMemberCallBack(System.Action callBack)
    {
        teachLeftCallBack = callBack;
    }

    public void SetTeachLeftMember()
    {
        // Runs the tutorial callback once and then drops it, so repeated calls do nothing until
        // SetTeachLeftMemberCallBack registers another.
        if (teachLeftCallBack != null)
        {
            teachLeftCallBack();
            teachLeftCallBack = null;
        }
    }

    public void SetTeachRightMemberCallBack(System.Action callBack)
    {
        teachRightCallBack = callBack;
    }

    public void SetTeachRightMember()
    {
        // Has the same run-once behaviour as SetTeachLeftMember, for the right-side callback.
        if (teachRightCallBack != null)
        {
            teachRightCallBack();
            teachRightCallBack = null;
        }
    }

    public void ChangeStageState(StageState state)
    {
        // Without a stage animator every state is ignored; otherwise each state fires one trigger
        // named in StageAnimParas.
        if (stageAnimtor == null) return;
        switch (state)
        {
            case StageState.stageDownUp:
                stageAnimtor.SetTrigger(StageAnimParas.StageDownUp);
                break;
            case StageState.stageDown:
                stageAnimtor.SetTrigger(StageAnimParas.StageDown);
                break;
            case StageState.stageUp:
                stageAnimtor.SetTrigger(StageAnimParas.StageUp);
                break;
            case StageState.teamStageDownUp:
                stageAnimtor.SetTrigger(StageAnimParas.TeamStageDownUp);
                break;
            case StageState.stageUpSpan:
                stageAnimtor.SetTrigger(StageAnimParas.StageUpSpan);
                break;
            case StageState.stageUpSpanTeach:
                stageAnimtor.SetTrigger(StageAnimParas.StageUpSpanTeach);
                break;
        }
    }

    public void ChangeGaiziState(GaiziState state)
    {
        // gaizi1Animator is required; gaizi2Animator is triggered only when assigned.
        if (gaizi1Animator == null) return;
        switch (state)
        {
            case GaiziState.gaiziOpen:
                gaizi1Animator.SetTrigger(GaiziAnimParas.GaiziOpen);
                if (gaizi2Animator != null) gaizi2Animator.SetTrigger(GaiziAnimParas.GaiziOpen);
                break;
            case GaiziState.gaiziClose:
                gaizi1Animator.SetTrigger(GaiziAnimParas.GaiziClose);
                if (gaizi2Animator != null) gaizi2Animator.SetTrigger(GaiziAnimParas.GaiziClose);
                break;
        }
    }

    public void ChangeGaizi1State(GaiziState state)
    {
        // Drives only the first gaizi animator, where ChangeGaiziState drives both.
        if (gaizi1Animator == null) return;
        switch (state)
        {
            case GaiziState.gaiziOpen:
                gaizi1Animator.SetTrigger(GaiziAnimParas.GaiziOpen);
                break;
            case GaiziState.gaiziClose:
                gaizi1Animator.SetTrigger(GaiziAnimParas.GaiziClose);
                break;
        }
    }

    public void ChangeGaizi2State(GaiziState state)
    {
        // Still works when gaizi1Animator is missing, a case in which ChangeGaiziState returns
        // early.
        if (gaizi2Animator == null) return;
        switch (state)
        {
            case GaiziState.gaiziOpen:
                gaizi2Animator.SetTrigger(GaiziAnimParas.GaiziOpen);
                break;
            case GaiziState.gaiziClose:
                gaizi2Animator.SetTrigger(GaiziAnimParas.GaiziClose);
                break;
        }
    }
}

/// <summary>
/// These trigger names must match the trigger parameters of the stage Animator; a name it lacks
/// triggers nothing.
/// </summary>
public class StageAnimParas
{
    public const string StageDownUp = "stageDownUp";
    public const string StageDown = "stageDown";
    public const string StageUp = "stageUp";
    public const string TeamStageDownUp = "teamStageDownUp";
    public const string StageUpSpan = "stageUpSpan";
    public const string StageUpSpanTeach = "stageUpSpanTeach";
}

/// <summary>
/// Trigger names shared by both gaizi animators.
/// </summary>
public class GaiziAnimParas
{
    public const string GaiziOpen = "gaiziOpen";
    public const string GaiziClose = "gaiziClose";
}
