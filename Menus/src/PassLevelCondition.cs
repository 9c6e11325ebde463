/*
 * Shows one level condition. Init puts info.condition into passCondition with gou shown when it is
 * finished, or into notPassCondition with gou hidden otherwise, and returns that finished state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassLevelCondition : MonoBehaviour
{
	public GameObject gou;
	public Text passCondition;
    public Text notPassCondition;

	public bool Init(LevelConditionInfo info)
	{
		if(info.isFinishedCondition)
		{
			gou.SetActive(true);
			passCondition.gameObject.SetActive(true);
			passCondition.text = info.condition;
			notPassCondition.gameObject.SetActive(false);

		}else{
			gou.SetActive(false);
			passCondition.gameObject.SetActive(false);
			notPassCondition.gameObject.SetActive(true);
			notPassCondition.text = info.condition;
		}

		return info.isFinishedCondition;
	}
	
}
