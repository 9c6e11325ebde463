/*
 * On each enable, shows looseUiObjs and hides strictUIObjs when ShowBtUI's flag is on, and does
 * the reverse when it is off.
 */
using UnityEngine;

public class ShowBTUiController : MonoBehaviour {
	public GameObject[] strictUIObjs;
	public GameObject[] looseUiObjs;
	void OnEnable(){
		for (int i = 0; i < strictUIObjs.Length; i++) {
			strictUIObjs [i].SetActive (!ShowBtUI.instance.beShowBtUI);
		}
		for (int i = 0; i < looseUiObjs.Length; i++) {
			looseUiObjs [i].SetActive (ShowBtUI.instance.beShowBtUI);
		}
	}
}
