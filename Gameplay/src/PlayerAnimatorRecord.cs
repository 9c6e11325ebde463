/*
 * Holds two Animator references, body and driver, with no behaviour of its own.
 */
using UnityEngine;

public class PlayerAnimatorRecord : MonoBehaviour
{
    public Animator bodyAnimator;
    public Animator driverAnimator;
}
