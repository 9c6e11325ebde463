/*
 * Deactivates every object in initHideShowList each time this component is enabled; SetInitHide
 * can also be called directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitHideShowController : MonoBehaviour {

	public List<GameObject> initHideShowList;

	void OnEnable()
	{
		SetInitHide ();
	}

	public void SetInitHide()
	{
		for(int i=0, length=initHideShowList.Count; i<length; i++)
		{
			initHideShowList [i].SetActive (false);
		}
	}
}
