/*
 * Drives the entrance effects of a UI player while an animator state plays: on entry it finds
 * UIPlayerEffectController on the animator's parent and forwards Init, per-frame Update and Exit
 * to each entry of its comeEffectConfigList.
 */
using UnityEngine;

public class FSMWithCome : UnityEngine.StateMachineBehaviour
{
    UIPlayerEffectController uiPlayerEffect;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Looked up once per entry; with no such component on the parent, update and exit do
        // nothing.
        uiPlayerEffect = animator.transform.parent.GetComponent<UIPlayerEffectController>();
        if (uiPlayerEffect != null)
        {
            for (int i = 0; i < uiPlayerEffect.comeEffectConfigList.Count; i++)
            {
                uiPlayerEffect.comeEffectConfigList[i].Init();
            }
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (uiPlayerEffect != null)
        {
            for (int i = 0; i < uiPlayerEffect.comeEffectConfigList.Count; i++)
            {
                // normalizedTime is the state's progress, whose integer part counts completed
                // loops.
                uiPlayerEffect.comeEffectConfigList[i].Update(stateInfo.normalizedTime);
            }
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (uiPlayerEffect != null)
        {
            for (int i = 0; i < uiPlayerEffect.comeEffectConfigList.Count; i++)
            {
                uiPlayerEffect.comeEffectConfigList[i].Exit();
            }
        }
    }
}
