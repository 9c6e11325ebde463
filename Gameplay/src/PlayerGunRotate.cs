/*
 * Drives the right-hand IK goal of the Animator on this object. While ikActive is set,
 * OnAnimatorIK pins the hand to rightHandObj's position and rotation at full weight. Otherwise
 * both weights drop to zero.
 */
using UnityEngine;
[RequireComponent (typeof (Animator))]
public class PlayerGunRotate : MonoBehaviour
{
    PlayerBase player;
    public bool ikActive = false;
    public Transform rightHandObj = null;
    public Transform[] arms;
    public Transform[] guns;
    protected Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Unity calls this only for Animator layers with IK Pass enabled; weights of 0 leave the hand
    /// where the animation puts it.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        if (animator)
        {
            if (ikActive)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1);
                if (rightHandObj != null)
                {
                    animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandObj.position);
                    animator.SetIKRotation(AvatarIKGoal.RightHand, rightHandObj.rotation);
                }
            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
            }
        }
    }  
}
