/*
 * Stores one start and one end callback and runs whichever has been set, activates an object from
 * a list by index, and plays a named sound; each setter replaces the callback it holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimatorEventController : MonoBehaviour
{
	private Action startAniCall;
	private Action endAniCall;
    public List<GameObject> showObjList;

    public void SetShowObj(int index)
    {
        // An index past the end, or a null or destroyed entry, does nothing; with three entries,
        // index 3 is skipped.
        if (index < showObjList.Count && showObjList[index])
        {
            showObjList[index].SetActive(true);
        }
    }

	/// <summary>
	/// Replaces any earlier callback rather than adding to it.
	/// </summary>
	public void SetStartAnimatorCall(Action callBack)
	{
		startAniCall = callBack;
	}

	public void StartAnimatorCall()
	{
		if (startAniCall != null)
			startAniCall ();
	}

	public void SetEndAnimatorCall(Action callBack)
	{
		endAniCall = callBack;
	}

	public void EndAnimatorCall()
	{
		if (endAniCall != null)
			endAniCall ();
	}

	public void SetPlayAudio(string audio)
	{
        USoundManager.Play(new string[] { audio });
	}
}
