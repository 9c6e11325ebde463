/*
 * Holds editor-set references to an Animator and a skill-attack object, with no behaviour.
 */
using UnityEngine;

public class SmallPlayerAnim : MonoBehaviour
{
    public Animator myAnimator;
    public GameObject skillAttack;
}
