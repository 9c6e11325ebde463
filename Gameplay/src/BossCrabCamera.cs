/*
 * Takes over the scene while enabled during a game. It stops camera animation, turns off finger
 * control, resets and interrupts the player, and hides the UI buttons; OnDisable restores these.
 * If isHeTi is set at enable time, the takeover is deferred until isHeTi clears. Instance points
 * at whichever instance ran Awake last.
 */
using UnityEngine;

public class BossCrabCamera : MonoBehaviour {
    public static BossCrabCamera Instance;

    public void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
		if (!GameControl.Instance.isInGame) return;

		// isPause marks a deferred takeover; Update runs CrabCameraFunc on the first frame isHeTi
		// is false.
		if (GameControl.Instance.isHeTi) {
			isPause = true;
		} else CrabCameraFunc();
    }

	bool isPause = false;
    // Update is called once per frame
    void Update()
    {
		if (isPause && !GameControl.Instance.isHeTi) {
			CrabCameraFunc ();
			isPause = false;
		}
    }

	void CrabCameraFunc(){
		if (CameraAnimation.Instance != null) CameraAnimation.Instance.StopAnimation();
        if (FingerControl.Instance != null && FingerControl.Instance.GetCanControl())FingerControl.Instance.SetCanControl(false);
		if (PlayerControl.Instance != null){
			PlayerControl.Instance.ResetPosRightNow();
			PlayerControl.Instance.InterruptLogic(true);
			PlayerControl.Instance.ShowExpression(true);
		}
		if (Global.Instance.uiIns !=null) Global.Instance.uiIns.CloseBtn();
	}

    void OnDisable()
    {
		if (!GameControl.Instance.isInGame) return;
		// Restoring runs even when a deferred takeover never ran; control is turned back on only
		// if it is currently off.
		if (FingerControl.Instance != null && !FingerControl.Instance.GetCanControl())FingerControl.Instance.SetCanControl(true);
		if (PlayerControl.Instance != null)
		{
			PlayerControl.Instance.InterruptLogic(false);
			PlayerControl.Instance.ShowExpression(false);
		}
		if (Global.Instance.uiIns !=null) Global.Instance.uiIns.ShowBtn();
		isPause = false;
    }
}
