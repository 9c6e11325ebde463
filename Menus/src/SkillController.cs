/*
 * Manages the HUD skill buttons for three team slots. skillList and skillCDControllers are
 * parallel arrays by slot. curPlaySkill holds the controllers of living members in slot order, and
 * RefreshSkill indexes it by PlayerType, the same scheme RoleHpController uses for health bars.
 * After each change, UpdateSkillPlayerType relabels list positions 0, 1 and 2 as leader, left and
 * right. Update moves a highlight across slots once per period, skipping slots on cooldown.
 * SetShowHeTiSkill swaps role 1009 to 1010 for the merge and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillController : MonoBehaviour {
	/// <summary>
	/// 技能列表
	/// </summary>
	public GameObject[] skillList;
	/// <summary>
	/// 技能CD控制器
	/// </summary>
	public SkillCDController[] skillCDControllers;
	/// <summary>
	/// 教学合体技能
	/// </summary>
	public Transform teachHTSkillTF;
	private int lastItemId;
	private List<GameObject> curSkillList = new List<GameObject>();
	private List<SkillCDController> curPlaySkill = new List<SkillCDController>();
	/// <summary>
	/// 技能显示特效间隔.
	/// </summary>
	public float skillIntervalShowTime = 0.3f;
	/// <summary>
	/// It starts at 10, so with the defaults of 2 + 3 = 5 the first highlight starts on the first
	/// Update.
	/// </summary>
	private float skillsEffectTimer = 10;
	public float skillsEffectSpan = 2;
	public float skillsShowTime = 3;

	private int skillIndex = 0;
	public void Init(bool beStartInit) {
		Hide();
		curSkillList.Clear();
		curPlaySkill.Clear();
		int[] roleids = new int[] { RoleDataManager.instance.LeaderId, RoleDataManager.instance.LeftMemberId, RoleDataManager.instance.RightMemberId };
		int skillCount = 0;
		for (int i = 0; i < roleids.Length; i++) {
			// 喜羊羊合体技能
			if(((roleids[i] == 1009)||(roleids[i] == 1010)) && RoleDataManager.instance.GetRoleWear(roleids[i])) {
				SetSkillItem (roleids [i], skillCount, true);
			} else {
				SetSkillItem (roleids [i], skillCount, false);
			}
			if(beStartInit) {
				// Here i matches the list position because one controller was just added per slot.
				// Hiding them lets ShowSkillBtn reveal them later.
				curPlaySkill[i].gameObject.SetActive (false);
			}
			skillCount++;
		}
		teachHTSkillTF.gameObject.SetActive (false);
		UpdateSkillPlayerType ();
	}
	/// <summary>
	/// 设置技能项
	/// </summary>
	private void SetSkillItem(int roleId,int skillIndex,bool beHT) {
		skillList [skillIndex].SetActive (true);
		skillCDControllers [skillIndex].Init (roleId,beHT);
		skillCDControllers [skillIndex].gameObject.SetActive (true);
		curSkillList.Add (skillList [skillIndex]);
		curPlaySkill.Add (skillCDControllers [skillIndex]);
	}
	private void Hide() {
		for (int i = 0; i < skillList.Length; i++) {
			skillCDControllers[i].gameObject.SetActive (false);
		}
	}
	public void ShowSkillBtn(bool beShowAni = true) {
		if (!beShowAni) {
			for (int i = 0;i < curPlaySkill.Count;i++) {
				curPlaySkill [i].gameObject.SetActive (true);
			}
			return;
		}
		// The first delay is already one full interval. With 0.3, the three buttons appear at 0.3,
		// 0.6 and 0.9 s.
		float t = skillIntervalShowTime;
		for(int i = 0;i < curPlaySkill.Count;i++){
			StartCoroutine(DelayShowSkillBtn(i,t));
				t +=  skillIntervalShowTime;
		}
	}
	IEnumerator DelayShowSkillBtn(int i, float delayTime) {
		curPlaySkill[i].gameObject.SetActive(false);
		yield return new WaitForSeconds(delayTime);    
		curPlaySkill[i].gameObject.SetActive(true);
	}
	public void SetOnDisable() {
		for (int i = 0; i < skillCDControllers.Length; i++) {
			skillCDControllers [i].On_Disable ();
		}
	}
	public void RefreshSkill(PlayerType playerType, PlayerStateType stateType) {
		if (stateType == PlayerStateType.Dead) {
			if (curPlaySkill.Count > (int)playerType) {
				// 合体时有一个机甲死亡。停止合体计时(因为每次新建的计时与旧计时共用一组变量,如果不先停旧计时状态将会错乱)
				if (curPlaySkill.Count >= 3 && playerType == PlayerType.队长) {
					UPanelBase<GameRunPanel>.Instance.heTiController.SetHTDead ();
				}
				curPlaySkill [(int)playerType].SetUnUse ();
				curPlaySkill[(int)playerType].gameObject.SetActive (false);
				// As with the health bars, later entries move down, so later PlayerType indexes
				// refer to the members that remain.
				curPlaySkill.RemoveAt ((int)playerType);
			}
		}else if(stateType == PlayerStateType.Relive) {
			Init (false);
		}
		UpdateSkillPlayerType ();
	}
	/// <summary>
	/// 更新技能的角色类型
	/// </summary>
	private void UpdateSkillPlayerType() {
		for (int i = 0;i < curPlaySkill.Count;i++) {
			if (i == 0) curPlaySkill[i].SetPlayerType (PlayerType.队长);
			else if (i == 1) curPlaySkill[i].SetPlayerType (PlayerType.左);
			else curPlaySkill[i].SetPlayerType (PlayerType.右);
		}
	}
		
	void Update() {
		skillsEffectTimer += Time.deltaTime;
		if (skillsEffectTimer >= skillsEffectSpan + skillsShowTime) {
			skillsEffectTimer = 0;
			// StopCoroutine with a string only stops coroutines started with the same string,
			// which is why both calls use the name.
			StopCoroutine ("ShowSkillsEffect");
			StartCoroutine ("ShowSkillsEffect");
			// StartCoroutine has already run the coroutine up to its first yield, so the highlight
			// was chosen with the old index before this advance.
			skillIndex = (skillIndex + 1) % 3;
		}
	}
	IEnumerator ShowSkillsEffect() {
		for (int i = 0; i < 3; i++) {
			skillCDControllers [i].effect.SetActive (false);
		}
		// Checks at most three slots starting at skillIndex and lights the first one not on
		// cooldown, leaving skillIndex on the slot it checked last. Example: slot 0 is on cooldown
		// and slot 1 is free, so slot 1 lights, skillIndex stays 1, and Update then moves it to 2.
		if(!skillCDControllers [skillIndex].IsCDing ) {
			skillCDControllers [skillIndex].effect.SetActive (true);
		}else {
			skillIndex = ( skillIndex+ 1) % 3;
			if(!skillCDControllers [skillIndex].IsCDing ) {
				skillCDControllers [skillIndex].effect.SetActive (true);
			}else {
				skillIndex = ( skillIndex+ 1) % 3;
				if(!skillCDControllers [skillIndex].IsCDing ) {
					skillCDControllers [skillIndex].effect.SetActive (true);
				}
			}
		}
		// Because the period is span plus show time, the highlight stays on for skillsShowTime and
		// then every effect is off for skillsEffectSpan.
		yield return new WaitForSeconds (skillsShowTime);
		for (int i = 0; i < 3; i++) {
			skillCDControllers [i].effect.SetActive (false);
		}
	}
	/// <summary>
	/// 设置显示合体技能
	/// </summary>
	public void SetShowHeTiSkill(bool beShow) {
		for (int i = 0; i < curPlaySkill.Count; i++) {
			// Showing turns any 1009 or 1010 slot into 1010 with the merge flag set. Hiding turns
			// only 1010 back to 1009.
			if (beShow && (curPlaySkill[i].roleId == 1010 || curPlaySkill[i].roleId == 1009)) {
				lastItemId = curPlaySkill[i].roleId;
				curPlaySkill[i].Init (1010,true);
			}else if(!beShow) {
				if (curPlaySkill[i].roleId == 1010) {
					curPlaySkill[i].Init (1009,false);
				}
			}
		}
		UpdateSkillPlayerType ();
	}
	public void RefreshRoleSkill(PlayerType playerType,int roleId) {
		// curSkillList is indexed by PlayerType. Init adds one entry per slot, and nothing here
		// removes entries, so it still holds dead members' items.
		SkillCDController skillCD = curSkillList[(int)playerType].GetComponentInChildren<SkillCDController>(true);
		if(!curPlaySkill.Contains(skillCD)) {
			int index = 0;
			// The same ordered insert as in RoleHpController: it stops at the first live
			// controller whose array slot is not below the target.
			while(index < curPlaySkill.Count && System.Array.IndexOf(skillCDControllers,curPlaySkill[index]) < (int)playerType) {
				index++;
			}
			curPlaySkill.Insert(index,skillCD);
		}
		skillCD.Init(roleId,false);
		UpdateSkillPlayerType();
	}
	/// <summary>
	/// 教学显示合体技能按钮
	/// </summary>
	public Transform ShowTryHTSkillBtn() {
		gameObject.SetActive (true);
		ShowSkillBtn (false);
		SetShowHeTiSkill (true);
		teachHTSkillTF.gameObject.SetActive (true);
		for (int i = 0;i < curPlaySkill.Count;i++) {
			if (curPlaySkill[i].roleId == 1010 || curPlaySkill[i].roleId == 1009) {
				// If several slots match, the last one sets the position.
				teachHTSkillTF.position = curPlaySkill[i].htSkillBtn.position;
			}
		}
		return teachHTSkillTF;
	}
	public void OnClickToTeachHTSkill() {
		for (int i = 0;i < curPlaySkill.Count;i++) {
			if (curPlaySkill[i].roleId == 1010 || curPlaySkill[i].roleId == 1009) {
				curPlaySkill [i].OnClickToSkillBtn ();
			}
		}
	}
}
