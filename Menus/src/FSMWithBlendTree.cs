/*
 * Steps a float animator parameter through parameterConfigLST while the state runs, holding each
 * entry for its showTime seconds and then applying the next entry's value, wrapping back to the
 * start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FSMWithBlendTree : StateMachineBehaviour
{
    public string parameterName;
    public List<ParameterConfig> parameterConfigLST;

    [System.Serializable]
    public class ParameterConfig
    {
        public float showTime;
        public float setParameter;
    }

    private float curShowTime;

    private int parameterIndex;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The first hold uses 0 rather than entry 0's value, which is applied only after the list
        // wraps; the list must not be empty.
        animator.SetFloat(parameterName, 0);
        parameterIndex = 0;
        curShowTime = 0f;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        curShowTime += Time.deltaTime;
        if (curShowTime >= parameterConfigLST[parameterIndex].showTime)
        {
            parameterIndex++;
            if (parameterIndex >= parameterConfigLST.Count)
            {
                parameterIndex = 0;
            }
            curShowTime = 0f;

            animator.SetFloat(parameterName, parameterConfigLST[parameterIndex].setParameter);
        }
    }
}
