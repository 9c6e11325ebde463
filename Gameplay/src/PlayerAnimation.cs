/*
 * Animator state hooks for a player. They count charge time in SkillLoop and fire SkillLoopEnd,
 * clear the jump flag and return to idle near the end of JumpEnd, and tell the parent PlayerBase
 * when special attack, skill and hurt states exit.
 */
using UnityEngine;

/// <summary>
/// 角色动画辅助类
/// </summary>
public class PlayerAnimation : StateMachineBehaviour
{
    PlayerAttack pa;
    float mTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo,int layerIndex)
    {
        pa = animator.gameObject.GetComponent<PlayerAttack>();
        // Reset on every state enter, so each SkillLoop is timed from zero.
        mTime = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //SkillLoop 蓄力和 SkillAttack 技能发射
        if (stateInfo.IsName("SkillLoop"))
        {
            mTime += Time.deltaTime;
            // Once the time is reached, the trigger is set again on every frame until the state
            // changes.
            if (mTime >= pa.skillLoopTime)
                animator.SetTrigger("SkillLoopEnd");
        }

        // Fires once 99% of the state has played, and again on each later frame while still in
        // JumpEnd.
        if (stateInfo.IsName("JumpEnd") && stateInfo.normalizedTime >= 0.99)
        {
            PlayerBase pb = animator.transform.parent.GetComponent<PlayerBase>();
            animator.SetBool("IsJumpEnd", false);
            if (pb.isMech)
                pb.anotherAnim.SetBool("IsJumpEnd", false);
            pb.SetAnimState(PlayerAnimState.Idle);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Each exit hook looks up PlayerBase on the parent and does nothing when there is none.
        if (stateInfo.IsName("SpecialAttack") || stateInfo.IsName("MoveSpecialAttack"))
        {
            PlayerBase pb = animator.transform.parent.GetComponent<PlayerBase>();
            if (pb != null)
                pb.EndSpecialAttack();
        }

        if (stateInfo.IsName("SkillAttack"))
        {
            PlayerBase pb = animator.transform.parent.GetComponent<PlayerBase>();
            if (pb != null)
                pb.EndSkill();
        }

        if (stateInfo.IsName("Hurt") || stateInfo.IsName("MoveHurt"))
        {
            PlayerBase pb = animator.transform.parent.GetComponent<PlayerBase>();
            if (pb != null)
                pb.isHurt = false;
        }
    }
}
