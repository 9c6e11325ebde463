/*
 * Reports through the PlayMaker bool "beAnimaOver" whether the Animator has finished the state
 * named like the FSM's active state, checking each frame; it also gives the FSM helpers to toggle
 * objects and play sounds. myPMF must be assigned before Awake.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class AnimationCheck : MonoBehaviour {

    public PlayMakerFSM myPMF;
    private Animator myAnimator;
    private FsmBool beAnimatorOverFSM;

    string curSTName = "";
    void Awake()
    {
        myAnimator = GetComponent<Animator>();
        beAnimatorOverFSM = myPMF.FsmVariables.FindFsmBool("beAnimaOver");
    }
	
	void Update () {
        AnimatorStateInfo info = myAnimator.GetCurrentAnimatorStateInfo(0);
        // The flag clears whenever layer 0 is in a different state. It is set again only once the
        // matching state's normalizedTime exceeds 1, meaning one full play.
        if (info.IsName(myPMF.ActiveStateName) == false && beAnimatorOverFSM.Value == true)
        {
            beAnimatorOverFSM.Value = false;
            curSTName = info.ToString();
        }

        if (info.IsName(myPMF.ActiveStateName) == true && beAnimatorOverFSM.Value == false && info.normalizedTime > 1)
        {
            beAnimatorOverFSM.Value = true;
        }
	}

    public void SetObjActive(GameObject obj, bool beActive)
    {
        obj.SetActive(beActive);
    }

    public void SetPlayAudioClip(string nameAC)
    {
        USoundManager.Play(nameAC);
    }
}
