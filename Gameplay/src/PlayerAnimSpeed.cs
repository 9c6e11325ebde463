/*
 * Drives an animator's playback speed from a curve over the state's normalized time, copies that
 * speed to the PlayerBase's second animator when isMech is set, and restores speed 1 on exit.
 */
using UnityEngine;

/// <summary>
/// 角色动画速度播放曲线类
/// </summary>
public class PlayerAnimSpeed : StateMachineBehaviour
{
    private PlayerBase pb;
    private float mTime;

    //角色移动动画播放速度曲线
    public AnimationCurve curve;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // PlayerBase is looked up on the animator's parent at every enter; OnStateUpdate and
        // OnStateExit rely on it.
        pb = animator.transform.parent.GetComponent<PlayerBase>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime passes 1 on looping states, and there the curve's wrap mode decides the
        // value.
        var speed = curve.Evaluate(stateInfo.normalizedTime);
        animator.speed = speed;
        if (pb.isMech) pb.anotherAnim.speed = speed;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.speed = 1;
        if (pb.isMech) pb.anotherAnim.speed = 1;
    }
}
