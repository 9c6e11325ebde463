/*
 * Shows one of several preset text labels above a target and keeps it at the target's height each
 * frame. Show picks the label by index. Enabling or disabling hides every label, so a reused
 * instance starts blank.
 */
using UnityEngine;

public class BuffShow : MonoBehaviour {

	public TextMesh[] list;
	private TextMesh curText;
	private Transform target;
	private float height;

	public void OnEnable() {
		for (int i = 0; i < list.Length; i++) {
			list[i].gameObject.SetActive(false);
		}
	}
	public void Show(string zi, int type, Transform tra, float mHeight){
		// type indexes list directly, so it must be within the array's bounds.
		curText = list[type];
		curText.text = zi;
		curText.gameObject.SetActive(true);

		this.target = tra;
		this.height = mHeight;
	}

	void Update(){
		// x stays unchanged, so the label follows only the target's y (plus height) and z.
		if(target != null)
			transform.position = new Vector3(transform.position.x, target.position.y + height, target.position.z);
	}

	public void OnDisable(){
		for (int i = 0; i < list.Length; i++) {
			list[i].gameObject.SetActive(false);
		}
	}
		
}
