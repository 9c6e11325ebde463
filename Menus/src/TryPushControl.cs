/*
 * Can place a gift panel before a flow continues, controlled by a server flag read the same way as
 * BePopRole's. CheckTryPushGift invokes the callback either at once or from the shown panel's
 * result handler.
 */
using UnityEngine;

public class TryPushControl : MonoBehaviour
{
	private static TryPushControl _instance;

	public static TryPushControl instance {
		get {
			return _instance;
		}
	}

	[System.NonSerialized]
	public bool beTryPushControl = false;
	public bool beTest = false;
	void Awake(){
		_instance = this;
	}

	public void Read(){
		beTryPushControl = USDKUtils.UServerData.GetServerParamB ("TryPushControl", false);
		if (AldeniaController.instance.CheckChannelIDStick ()) {
			beTryPushControl = false;
		}
		if (beTest && Application.isEditor) {
			beTryPushControl = true;
		}
	}

	public void CheckTryPushGift(System.Action callBack){
		if (beTryPushControl)
		{
			// On level 1 or 5 the GiftXyyTeamHTPanel_30 panel is tried first; on level 3 the
			// GiftHtlThreePanel_25 panel is tried.
			if (GiftXyyTeamHTPanel_30.CheckCanBuy () && (LevelDataManager.instance.GetCurChallengedLevelId () == 1 || 
				LevelDataManager.instance.GetCurChallengedLevelId () == 5)) {
				// Setting the captured callBack to null makes it run at most once, even if the
				// panel reports a result more than once.
				GiftXyyTeamHTPanel_30.Show((result)=>{
					if(callBack != null)
					{
						callBack();
						callBack = null;
					}
				});
			}
			else if (GiftHtlThreePanel_25.CheckCanBuy () && LevelDataManager.instance.GetCurChallengedLevelId () == 3) {
				GiftHtlThreePanel_25.Show (false,(result)=>{
					if(callBack != null)
					{
						callBack();
						callBack = null;
					}
				});
			}else{
				if(callBack != null)
				{
					callBack();
					callBack = null;
				}
			}
		}
		else{
			if(callBack != null)
			{
				callBack();
				callBack = null;
			}
		}
	}
}
