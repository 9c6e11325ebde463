/*
 * Persistent root of the UI. It holds the canvas, debug switches and layering bases, registers
 * itself as the static instance and survives scene loads. Update runs the most recently registered
 * Escape handler unless a teaching or story dialog panel is open, payment is unavailable, or the
 * game-run panel hides its common back button. Pausing the app instead triggers the game-run
 * panel's go-back when that button is shown. The class also accumulates battle time into
 * GameResultInfo, converts positions into canvas space and stores the music switch through
 * UPlayerUtils.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//游戏主场景，所有场景中的UI共存，由这两个根节点管理和投射
public class UIScene : MonoBehaviour
{
	/// <summary> 快速结算     </summary>
	[HowinInspectorLabel("快速结算")]
	public bool beQuickSettle = false;
	/// <summary> 屏蔽教学     </summary>
	[HowinInspectorLabel("屏蔽教学")]
	public bool beIgnoreTeach = false;
	/// <summary> 屏蔽剧情对话     </summary>
	[HowinInspectorLabel("屏蔽剧情对话")]
	public bool beIgnoreStoryDialog = false;
	/// <summary> 一直播放剧情对话     </summary>
	[HowinInspectorLabel("一直播放剧情对话")]
	public bool stroyDialogAlong = true;
	/// <summary> 测试战队开启教学     </summary>
	[HowinInspectorLabel("测试战队开启教学")]
	public bool beTeachTeam = false;

	/// <summary>一般根节点                 </summary>
	public Canvas canvas;
	public TeachFingerController teachFinger;

	/// <summary>一般根节点 基础层级    </summary>
	public int normalBaseRootLayer=0;
	/// <summary>弹出根节点 基础层级    </summary>
	public int popUpBaseRootLayer=10000;
	/// <summary>每一页UI所占的层级间隔    </summary>
	public int rootLayerInterval = 100;

	private int normalRootLayerIndex;
	private int popUpRootLayerIndex;

	/// <summary>单例		</summary>
	private static UIScene _instance;

	/// <summary>判断是否刚结束七日登陆界面    </summary>
	private bool isEnterSevenDay = false;

	public static UIScene instance
	{
		get
		{
			return _instance;
		}
	}
	public bool IsEnterSevenDay
	{
		get { return isEnterSevenDay; }
		set { isEnterSevenDay = value; }
	}
	public bool IsMusicOn
	{
		// A missing key reads as 1, so music counts as on until it is saved off.
		get { return UPlayerUtils.GetInt("IsMusicOn", 1) == 1; }
		set
		{
			if (value)
			{
				UPlayerUtils.Save("IsMusicOn", 1);
			}
			else
			{
				UPlayerUtils.Save("IsMusicOn", 0);
			}
		}
	}

	/// <summary>
	/// Disabling the object resets the seven-day flag and saves music as on.
	/// </summary>
	public void OnDisable()
	{
		isEnterSevenDay = false;
		IsMusicOn = true;
	}
	void Awake()
	{
		_instance = this;
		// Keeps this object alive across scene loads, so the static instance stays valid.
		DontDestroyOnLoad(gameObject);
	}
	public Vector3 TransformWorldPosToUIPos(Vector3 worldPos)
	{
		// The point goes from world to screen through the main camera, then from screen to world
		// through the canvas camera. z is replaced with the canvas's anchored z so the result lies
		// in the canvas plane.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		Vector3 uiPos=canvas.worldCamera.ScreenToWorldPoint(screenPos);
		// 转换UI位置并返回
		return new Vector3(uiPos.x, uiPos.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z);
	}
	public Vector3 TransformScreenPosToUIPos(Vector3 screenPos)
	{
		Vector3 uiPos = canvas.worldCamera.ScreenToWorldPoint(screenPos);
		// 转换UI位置并返回
		return new Vector3(uiPos.x, uiPos.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z);
	}

	public float GetCameraDepth()
	{
		return canvas.worldCamera.depth;
	}
	public void SetCameraDepth(float depth)
	{
		canvas.worldCamera.depth = depth;
	}
	/// <summary>初始化一个 支付平台初始化不死心的开服 延迟一段时间在初始化        </summary>
	public void InitOperatorThreeSecondsLater()
	{
		// Invoke calls the method by name, so InitOperator must keep that exact name.
		Invoke("InitOperator", 3.0f);
	}

	void InitOperator()
	{
		USDKUtils.UCommon.InitOperator();
	}

	/// <summary>
	/// Used as a stack: the handler added last is the one Escape runs.
	/// </summary>
	public List<Action> keyEscapeList = new List<Action>();
	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			// On pause, the same blocking checks as Escape apply before the game-run panel's back
			// action is triggered.
			if (((null != UPanelBase<TeachPanel>.Instance) && UPanelBase<TeachPanel>.Instance.gameObject.activeSelf)
				|| ((null != UPanelBase<StoryDialogPanel>.Instance) && UPanelBase<StoryDialogPanel>.Instance.gameObject.activeSelf)
				|| USDKUtils.UPay.IsCanPay == false)
			{
				//教学、剧情对话、无支付环境不响应事件
			}
			else if ((null != UPanelBase<GameRunPanel>.Instance) && UPanelBase<GameRunPanel>.Instance.gameObject.activeSelf
				&& !UPanelBase<GameRunPanel>.Instance.beSpecialHideCommonBtn)//gamerun显示普通返回按钮
			{
				UPanelBase<GameRunPanel>.Instance.OnClickToGoBack();
			}
		}
	}

	void Update()
	{
		//按ESC按键 UI要返回的层级
		if (Input.GetKeyDown(KeyCode.Escape))//对于开启了返回按钮的Panel来说，执行了该操作会刷新Panel
		{
			if (((null != UPanelBase<TeachPanel>.Instance) && UPanelBase<TeachPanel>.Instance.gameObject.activeSelf)
				|| ((null != UPanelBase<StoryDialogPanel>.Instance) && UPanelBase<StoryDialogPanel>.Instance.gameObject.activeSelf)
				|| USDKUtils.UPay.IsCanPay==false)
			{
				//教学、剧情对话、无支付环境不响应事件
			}
			else if ((null != UPanelBase<GameRunPanel>.Instance) && UPanelBase<GameRunPanel>.Instance.gameObject.activeSelf && UPanelBase<GameRunPanel>.Instance.beSpecialHideCommonBtn)//gamerun隐藏普通返回按钮
			{
				//do nothing
			}
			else if (keyEscapeList.Count > 0)
			{
				// Only the top handler runs; it stays in the list until SetEscape removes it.
				keyEscapeList[keyEscapeList.Count - 1]();
			}
		}

		if (beRecordGameRunTime)
		{
			// Time.deltaTime is scaled time, so the total does not grow while timeScale is 0.
			GameResultInfo.instance.gameTime += Time.deltaTime;
		}
	}
	/// <summary>
	/// Removing always pops the last entry whatever call is passed, so removals must come in
	/// reverse order of additions. Removing from an empty list throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetEscape(Action call, bool add)
	{
		if (add)
			keyEscapeList.Add(call);
		else
			keyEscapeList.RemoveAt(keyEscapeList.Count - 1);
	}

	/// <summary> 设置开始记录游戏的总时间，每次战斗会归零重新记录       </summary>
	private bool beRecordGameRunTime = false;
	public void StartRecordGameRunTime(bool start)
	{
		if(start)
		{
			// Starting resets the total to zero; stopping keeps it.
			GameResultInfo.instance.gameTime = 0;
		}
		beRecordGameRunTime = start;

	}
	public GameTipsPanel gameTipsPanel;
	public Transform tipRoot;
	/// <summary>
	/// Reuses the single panel assigned in the inspector: it is activated and returned, not
	/// instantiated.
	/// </summary>
	public GameTipsPanel CreateGameTipsPanel()
	{
		gameTipsPanel.gameObject.SetActive(true);
		return gameTipsPanel.GetComponent<GameTipsPanel>();

	}
}
