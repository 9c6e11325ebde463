/*
 * Opens and closes a text dialog through an Animator, using beOpening and beCloseing so repeated
 * calls are ignored. Init formats the text and clears both flags. SetOpenDialog activates the
 * object, or rebinds the animator if a close is under way. SetCloseDialog plays Close and
 * deactivates the object when the end event fires.
 */
using UnityEngine;

public class UIModelDialogController : MonoBehaviour {

	public GameObject dialogObj;
	public Animator dialogAni;
	public AnimatorEventController dialogAniEvent;

	public string dialogT = "<color=#EE2D00FF><size=23>送</size></color>{0}\n铠甲装";
	public string dialogT1 = "<color=#EE2D00FF><size=23>送</size></color>{0}\n{1}战神装";

	public TextMesh dialogTextMesh;
	private bool beOpening;
	private bool beCloseing;

	public void Init(string text, string text1)
	{
		// A null or empty text1 selects the one-placeholder template; otherwise both placeholders
		// are filled.
		if (text1 == null || text1.Equals("")) {
			dialogTextMesh.text = string.Format(dialogT, text);
		}
		else {
			dialogTextMesh.text = string.Format(dialogT1, text, text1);
		}
		beOpening = false;
		beCloseing = false;
	}

	public void SetOpenDialog()
	{
		if (beOpening) {
			return;
		}
		if (!dialogObj.activeSelf) {
			dialogObj.SetActive (true);
		}
		else if (beCloseing) {
			dialogAni.Rebind ();
		}
		beOpening = true;
		beCloseing = false;
	}

	public void SetCloseDialog()
	{
		if (beCloseing) {
			return;
		}
		beCloseing = true;
		beOpening = false;
		dialogAni.Play ("Close", -1, 0);
		// The callback rechecks beCloseing, so an open requested during the Close animation keeps
		// the dialog visible.
		dialogAniEvent.SetEndAnimatorCall (delegate() {
			if (beCloseing) {
				dialogObj.SetActive (false);
			}
		});


	}

}
