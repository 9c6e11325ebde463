/*
 * Drives the red-packet button on the menu: it shows the countdown or the claimable label from
 * online-time events, plays a teaching intro the first time, and plays an opening animation before
 * the reward panel appears. RedPacketManager supplies the remaining seconds both through
 * GetLastLimitTime in Init and through the OnLineTimeChangeEvent it dispatches while this object
 * is enabled. The beOpenAni and beTeachAni flags are set while a tween or animation runs, and
 * OnClickToRedPacket ignores clicks while either is set.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class RedPacketController : MonoBehaviour
{
	public Transform btnRedPacket;
	public GameObject particle;
	public GameObject limitTime;
	public Text timeText;
	public GameObject bg;
	public GameTipItem gameTipAni;
	public Transform teachBtnPos;
	public Animator redPacketAni;
	public Transform openPos;

	public float moveTime;
	public GameObject canRewardTip;

	public bool BeFirstShowRedPacket
	{
		get { return UPlayerUtils.GetInt("BeFirstShowRedPacket", 1) != 0; }
		set { UPlayerUtils.Save("BeFirstShowRedPacket", value ? 1 : 0); }
	}

	/// <summary>
	/// beOpenAni stays true from SetOpen until the animator end callback resets it; beTeachAni
	/// covers the teaching tween.
	/// </summary>
	private bool beOpenAni;
	private bool beTeachAni;
	/// <summary>
	/// World position captured in Awake; both the teaching tween and the end of the open animation
	/// return the button here.
	/// </summary>
	private Vector3 initPos;

	private void Awake()
	{
		// This must be captured before SetTeach moves the button to teachBtnPos, so the teaching
		// tween has a home to return to.
		initPos = new Vector3(btnRedPacket.position.x, btnRedPacket.position.y, btnRedPacket.position.z);
	}

	void OnEnable()
	{
		UGameEventDispatcher.addListener("OnLineTimeChangeEvent", OnLineTimeChange);
	}

	void OnDisable()
	{
		UGameEventDispatcher.removeListener("OnLineTimeChangeEvent", OnLineTimeChange);
	}

	public void Init()
	{
		// When teaching is finished, shows the idle state with the manager's current remaining
		// time. When teaching is unfinished but may start, the active state is left alone for
		// SetStartTeach to handle.
		if (TeachManager.instance.CheckTeachOver(TeachType.在线奖励))
		{
			gameObject.SetActive(true);
			redPacketAni.Play("RedParket_Idel", -1, 0);
			if (bg) bg.SetActive(false);
			if (particle) particle.SetActive(false);
			RefreshTime(RedPacketManager.instance.GetLastLimitTime());
			gameTipAni.gameObject.SetActive(false);
		}
		else
		{
			if (!TeachManager.instance.CheckCanTeach(TeachType.在线奖励, LevelDataManager.instance.GetCurFinishedMaxLevelId()))
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns true only when teaching is unfinished and allowed for the highest finished level. It
	/// then plays the intro and forces the manager into the claimable state.
	/// </summary>
	public bool SetStartTeach()
	{
		if (TeachManager.instance.CheckTeachOver(TeachType.在线奖励) ||
		    !TeachManager.instance.CheckCanTeach(TeachType.在线奖励, LevelDataManager.instance.GetCurFinishedMaxLevelId()))
		{
			return false;
		}
		else
		{
			SetTeach();
			RedPacketManager.instance.SetInitReward();
			return true;
		}
	}

	void SetTeach()
	{
		beTeachAni = true;
		gameObject.SetActive(true);
		bg.SetActive(true);
		btnRedPacket.position = teachBtnPos.position;
		gameTipAni.gameObject.SetActive(true);
		USoundManager.Play("UI_模式开启_提示");
		// The tip's callback tweens the button back to initPos over 0.5 s, then clears beTeachAni
		// and hands the button to TeachPanel.
		gameTipAni.Init(
			() =>
			{
				btnRedPacket.DOMove(initPos, 0.5f)
					.OnComplete(
						() =>
						{
							beTeachAni = false;
							bg.SetActive(false);
							TeachPanel.Show(TeachType.在线奖励, () => { return btnRedPacket; }, () => { }, true);
						});
			}, 0, "");
	}

	/// <summary>
	/// Formats the seconds as zero-padded minutes and seconds, e.g. 125 gives 2 and 5, shown as
	/// "02:05". Minutes are not capped, so 3725 gives "62:05". Zero or below shows the fixed label
	/// and the claim tip.
	/// </summary>
	void RefreshTime(int seconds)
	{
		if (seconds > 0)
		{
			int minute = (seconds / 60);
			int second = seconds % 60;

			string sqZeroStr = (minute < 10 ? "0" : "") + minute + ":" + (second < 10 ? "0" : "") + second.ToString();

			timeText.text = string.Format("下次{0} ", sqZeroStr);
			if (!limitTime.activeSelf) limitTime.SetActive(true);
			if (canRewardTip.activeSelf) canRewardTip.SetActive(false);
		}
		else
		{
			// Assigns only when the text differs.
			if (!timeText.text.Equals("在线奖励"))
				timeText.text = "在线奖励";
			if (!canRewardTip.activeSelf) canRewardTip.SetActive(true);
		}
	}

	public void OnLineTimeChange(object sender, UGameEvent evt)
	{
		OnLineTimeChangeEvent oltEvt = evt as OnLineTimeChangeEvent;
		RefreshTime(oltEvt.seconds);
	}

	/// <summary>
	/// 打开红包
	/// </summary>
	public void SetOpen()
	{
		// Blocks clicks on the level panel for the whole animation; the end callback turns them
		// back on.
		if (SelectLevelPanel.Instance != null)
		{
			SelectLevelPanel.Instance.beCanClick = false;
		}
		beOpenAni = true;
		if (bg) bg.SetActive(true);
		// The button first moves to openPos over moveTime, then the open trigger fires. The reset
		// and RedPacketPanel_30.Show run only through the AnimatorEventController end callback.
		btnRedPacket.DOMove(openPos.position, moveTime).OnComplete(() =>
		{
			Action temp = null;
			redPacketAni.SetTrigger("OpenRedPack");
			USoundManager.Play("UI_在线红包_打开");
			if (particle) particle.SetActive(true);
			if (redPacketAni.GetComponent<AnimatorEventController>())
			{
				AnimatorEventController aec = redPacketAni.GetComponent<AnimatorEventController>();
				aec.SetEndAnimatorCall(temp ?? (temp = () =>
				{
					if (SelectLevelPanel.Instance != null)
					{
						SelectLevelPanel.Instance.beCanClick = true;
					}
					if (bg) bg.SetActive(false);
					btnRedPacket.position = new Vector3(initPos.x, initPos.y, initPos.z);
					beOpenAni = false;
					redPacketAni.SetTrigger("RedPackIdle");
					RedPacketPanel_30.Show(false);
				}));
			}
		});
	}

	public void OnClickToRedPacket()
	{
		// Ignores clicks while the teaching or opening animation runs.
		if (beOpenAni || beTeachAni) return;
		USoundManager.Play("UI_按钮_点击");
		// During this teaching step, reparents the button back under this object and finishes the
		// teach. Otherwise an internet connection is required unless the first online reward is
		// still pending.
		if (TeachPanel.Instance != null && TeachPanel.Instance.teachType == TeachType.在线奖励)
		{
			btnRedPacket.SetParent(transform);
			TeachPanel.Instance.SetTeachOver(true);
		}
		else
		{
			if (!USDKUtils.UCommon.IsHaveInternet && !RedPacketManager.instance.BeFirstOnLine)
			{
				GameTipsPanel.Show(GameTipType.提示字, "请保持网络连接", true);
				return;
			}
		}
		SetOpen();
	}
}
