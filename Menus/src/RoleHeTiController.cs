/*
 * Drives the merge (合体) button on the in-game HUD. SetStartHeTi spends the full gauge held by
 * jiQiController, hides the button, tells the skill bar to show the merge skill and asks the game
 * to combine. Refresh, which has to be polled by its owner, then runs two timed phases on unscaled
 * time: first it waits to show the merge tip, then it waits to hide it and start the duration bar.
 * That bar's callback undoes the merge. SetHTDead stops the bar early, and ShowTryHetiBtn prepares
 * the button for the teaching flow.
 */
using UnityEngine;

public class RoleHeTiController : MonoBehaviour {
	public HeTiTimeController heTiTime;
	public JiQiController jiQiController;
	public Transform hetiBtn;
	public Transform hetiBtnParent;
	public GameObject HeTiTip;
	public float waitTimeHideHeTiTip = 3;
	public float waitTimeShowHeTiTip = 4;
	private float heTiTipTimer = 0;
	/// <summary>
	/// 标记进入结束合体的过程
	/// </summary>
	private bool beInHeTiAni = false;
	/// <summary>
	/// 合体引导中 
	/// </summary>
	private bool beTryHeTi = false;
	/// <summary>
	/// 标记合体
	/// </summary>
	private bool beHeTi = false;
	/// <summary>
	/// 标记延迟一帧生成合体文字特效
	/// </summary>
	private bool beDelayShowHeTiTip = false;

	/// <summary>
	/// Resets the visible parts and the three main flags. heTiTipTimer and beDelayShowHeTiTip are
	/// left as they are, because SetStartHeTi resets them itself before they are read.
	/// </summary>
	public void Init() {
		jiQiController.Init();
		heTiTime.gameObject.SetActive(false);
		hetiBtn.gameObject.SetActive(true);
		beInHeTiAni = false;
		beTryHeTi = false;
		beHeTi = false;
	}

	public void RefreshJiQi() {
		// While merged, the gauge stays at the state ResetHuan left it in until the duration bar's
		// callback clears beHeTi.
		if (beHeTi)
			return;
		jiQiController.RefreshHuan ();
	}
	public void SetStartHeTi() {
		// 机甲气不足不予合体
		if (!jiQiController.IsJiQiEnough) {
			return;
		}
		// Refresh does nothing until beHeTi is set, and beInHeTiAni stays true through both tip
		// phases.
		beHeTi = true;
		beInHeTiAni = true;
		jiQiController.ResetHuan ();
		//合体引导结束
		if (UPanelBase<TeachPanel>.Instance != null && UPanelBase<TeachPanel>.Instance.gameObject.activeSelf && UPanelBase<TeachPanel>.Instance.GetCurTeach () == TeachType.机甲集气) {
			// Passing true keeps the button's world position while it moves under hetiBtnParent,
			// so the teaching overlay can point at the same spot.
			hetiBtn.SetParent (hetiBtnParent, true);
			//告诉教学面板合体
			UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
			// beTryHeTi makes Refresh skip the duration bar, so a merge started during the
			// teaching step is not ended by this class.
			beTryHeTi = true;
			//合体按钮层级超过最大，原因：unity层级刷新不准确导致
			if(GetComponentInParent<SetRootLayerController>()) {
				GetComponentInParent<SetRootLayerController> ().RefreshRendererLayer (hetiBtn.gameObject);
			}
		}
		// 游戏内技能UI 显示合体技能
		if (UPanelBase<GameRunPanel>.Instance != null && UPanelBase<GameRunPanel>.Instance.skillController != null) {
			UPanelBase<GameRunPanel>.Instance.skillController.SetShowHeTiSkill (true);
		}
		// 影藏合体
		hetiBtn.gameObject.SetActive (false);
		// 重置提示
		HeTiTip.SetActive(false);
		heTiTipTimer = 0;
		beDelayShowHeTiTip = true;
		//合体
		TSingleton<Global>.Instance.gameIns.MechCombine();
	}
	public void Refresh() {
		// 未合体直接退出
		if (!beHeTi)
			return;
		// 进入合体过程
		if (beInHeTiAni) {
			heTiTipTimer += Time.unscaledDeltaTime;
			if (beDelayShowHeTiTip) {
				// 延迟持续合体播报,生成合体文字特效
				if (heTiTipTimer >= waitTimeShowHeTiTip) {
					// Switching the tip off and then on makes its enable logic run again, even if
					// it was already showing.
					HeTiTip.SetActive(false);
					HeTiTip.SetActive(true);
					USoundManager.Play("UI_合体_喜羊羊_人音");
					UIScene.instance.SetCameraDepth(7f);
					// With the defaults of 4 and 3, the tip appears about 4 s after the merge and
					// hides about 3 s later. Unscaled time keeps this running even when
					// Time.timeScale is 0.
					heTiTipTimer = 0;
					beDelayShowHeTiTip = false;
				}
			} else {
				if (heTiTipTimer >= waitTimeHideHeTiTip) {
					UPanelBase<GameRunPanel>.Instance.roleHPController.RefreshHeTiJiJia(true);
					heTiTipTimer = 0;
					//取消动画
					HeTiTip.SetActive(false);
					beInHeTiAni = false;
					if (!beTryHeTi) {
						//生成合体时长显示
						heTiTime.gameObject.SetActive(true);
						// This callback is what ends a timed merge. It re-enables merging, hides
						// the bar, restores the button, the HP display and the skill bar, and
						// requests the mech split.
						heTiTime.StartTiao(() => {
							//影藏合体时长显示
							beHeTi = false;
							heTiTime.gameObject.SetActive(false);
							hetiBtn.gameObject.SetActive(true);
							UPanelBase<GameRunPanel>.Instance.roleHPController.RefreshHeTiJiJia(false);
							// 游戏内技能UI 影藏合体技能
							if (UPanelBase<GameRunPanel>.Instance != null && UPanelBase<GameRunPanel>.Instance.skillController != null) {
								UPanelBase<GameRunPanel>.Instance.skillController.SetShowHeTiSkill (false);
							}
							//播放机甲分离动画
							TSingleton<Global>.Instance.gameIns.PlayerMechSplit();
						});
					}
				}
			}
		}
		// This runs whenever beHeTi is true, including during both tip phases.
		if (heTiTime) {
			heTiTime.RefreshHeTiTime ();
		}
	}
	/// <summary>
	/// 角色死亡 停止合体
	/// </summary>
	public void SetHTDead() {
		// 如果合体状态下已死亡,停止合体计时
		if (beHeTi) {
			// Only the bar and beHeTi are cleared here. The button stays hidden, and the split is
			// not requested.
			heTiTime.gameObject.SetActive (false);
			beHeTi = false;
		}
	}
	public Transform ShowTryHetiBtn() {
		gameObject.SetActive (true);
		// Init runs first so the gauge and flags are reset before the button is forced visible.
		Init ();
		// 菜单界面合体面板也会设置激活状态,需要再强制显示
		hetiBtn.gameObject.SetActive (true);
		jiQiController.TryJiQi ();
		return hetiBtn;
	}
	public void SetOnDisable() {
		hetiBtn.gameObject.SetActive (false);
		jiQiController.On_Disable ();
		HeTiTip.gameObject.SetActive (false);
	}
}
