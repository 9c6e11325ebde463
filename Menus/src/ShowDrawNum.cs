/*
 * Displays a number as digit sprites named NumSpriteName plus the digit, filling numImages from
 * the ones place upward; negative numbers show as zero.
 */
using UnityEngine;

public class ShowDrawNum : MonoBehaviour
{
	public string NumSpriteName;
	public UnityEngine.UI.Image[] numImages;
	public void Show(int num,bool constLength = true){
		int lenth = numImages.Length;
		string str = "";
		if (num < 0)
			num = 0;
		if (constLength) {
			// Pads to at least two digits: 7 becomes 07, so image 0 shows 7 and image 1 shows 0.
			str =  string.Format ("{0:00}", num);
			for (int i = 0; i < lenth; i++) {
				numImages [i].SetSprite( NumSpriteName + str [ str.Length - 1 - i].ToString ());
			}
		} else {
			str = num.ToString ();
			// Images beyond the number's digit count are hidden.
			for (int i = 0; i < lenth; i++) {
				if (i < str.Length) {
					numImages [i].gameObject.SetActive (true);
					numImages [i].SetSprite (NumSpriteName + str [str.Length - 1 - i].ToString ());
				} else {
					numImages [i].gameObject.SetActive (false);
				}
			}
		}
	}
}
