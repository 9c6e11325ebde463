/*
 * Lights a row of stars for a role's grade and replays the newest star's animation when the same
 * role's grade changes. Refresh stores the last roleId and shifted grade to detect that change,
 * then tells each GradeStarItem whether it is lit and animated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleGradeStarController : MonoBehaviour {

	public List<GradeStarItem> startItemLists;
	private int roleId;
	private int grade;
	public void Refresh(int _roleId, int _grade, bool beInit)
	{

		bool beShowStarAni = false;
		// The grade is shifted by 2 before use, so grade 0 lights two stars and grade 1 lights
		// three.
		_grade += 2; 

		// Animation plays only for the same role with a different grade; switching roles never
		// animates.
		if(roleId == _roleId)
		{
			if(grade != _grade)
			{
				beShowStarAni = true;

			}
		}


		roleId = _roleId;
		grade = _grade;


		for(int i=0; i<startItemLists.Count; i++)
		{
			// Index grade-1 is the top lit star; for example, a shifted grade of 3 lights indices
			// 0–2 and may animate index 2.
			if(i == grade-1)
			{
				startItemLists[i].Refresh(true, beShowStarAni, beInit);
			}
			else if(i< grade)
			{
				startItemLists[i].Refresh(true, false, beInit);
			}
			else
			{
				startItemLists[i].Refresh(false, false, beInit);
			}
		}	
	}




}

public class GradeStarItem : MonoBehaviour {

	public GameObject starH;
	public Animator starAni;

	/// <summary>
	/// Turning the animator object off and on restarts it; beInit shows it with the Animator
	/// disabled and takes priority over beShowAni.
	/// </summary>
	public void Refresh(bool light, bool beShowAni, bool beInit)
	{
		starH.SetActive (light);
		if (!light) {
			starAni.gameObject.SetActive (false);
		}
		else if (beInit) {
			starAni.gameObject.SetActive (false);
			starAni.gameObject.SetActive (true);
			starAni.enabled = false;
		}
		else if (beShowAni) {
			starAni.gameObject.SetActive (false);
			starAni.gameObject.SetActive (true);
			starAni.enabled = true;
		}
	}
}
