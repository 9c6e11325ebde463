/*
 * Keeps the HUD health bars for three team slots and a list, curHpList, of the bars for members
 * still alive, in slot order. Refresh indexes that list by PlayerType, so after a death the
 * members that remain move down in index. RefreshRoleHp puts a slot back at its ordered position.
 * The live-member count and the hit count are written to GameResultInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class RoleHpController:MonoBehaviour {
	/// <summary>
	/// 角色血量控制器 0:领队 1:左 2:右
	/// </summary>
	public HpController[] hpController;
	//角色血量显示间隔.
	public float showHpDelayTime = 0;
	private List<HpController> curHpList = new List<HpController>();

	public void Init() {
		curHpList.Clear();
		for (int i = 0; i < 3; i++) {
			hpController[i].gameObject.SetActive(false);
			// Slot 0 takes the leader id, slot 1 the left member and slot 2 the right member.
			int roleid = (i==0)?RoleDataManager.instance.LeaderId:(i==1)?RoleDataManager.instance.LeftMemberId:RoleDataManager.instance.RightMemberId;
			hpController[i].Init(roleid,1);
			curHpList.Add(hpController[i]);
		}
	}
	/// <summary>
	/// 初始化合体血
	/// </summary>
	public void RefreshHeTiJiJia(bool heTi) {
		// Only the slot 0 bar is re-initialised, with role id 1009 and the merge flag.
		hpController[0].Init(1009,heTi);
	}
	public void Refresh(PlayerType playerType,PlayerStateType stateType,float hpPercent) {
		int playerIndex = (int)playerType;
		switch(stateType) {
		case PlayerStateType.Dead:
			if (playerIndex < curHpList.Count) {
				curHpList[playerIndex].SetDead();
				// RemoveAt shifts later entries down. For example, when left (index 1) dies, the
				// list becomes [leader, right], and right is now reached with index 1.
				curHpList.RemoveAt(playerIndex);
			}
			GameResultInfo.instance.saveRoleNum = curHpList.Count;
			break;
		case PlayerStateType.Hurt:
			if(playerIndex < curHpList.Count) {
				curHpList[playerIndex].RefreshHp(hpPercent);
			}
			GameResultInfo.instance.beAttackedNum++;
			break;
		case PlayerStateType.Relive:
			Init();
			// Relive rebuilds all three bars and resets the saved-member count to 3.
			GameResultInfo.instance.saveRoleNum = 3;
			break;
		case PlayerStateType.AddHp:
			if(playerIndex < curHpList.Count) {
				curHpList[playerIndex].RefreshHp(hpPercent);
			}
			break;
		}
	}
	/// <summary>
	/// 显示角色血量
	/// </summary>
	public void ShowRoleHp() {
		float t = 0;
		// Each bar waits one more step than the one before. With showHpDelayTime 0.5 and three
		// bars, they appear at 0, 0.5 and 1.0 s.
		for(int i = 0;i < curHpList.Count; i++){
			StartCoroutine(ShowBtn(i,t));
			t +=  showHpDelayTime;
		}
	}
	IEnumerator ShowBtn(int index,float delayTime) {    
		curHpList[index].gameObject.SetActive(false);
		yield return new WaitForSeconds(delayTime);    
		curHpList[index].gameObject.SetActive(true);
	}
	public void RefreshRoleHp(PlayerType playerType,int roleId,float hpPercent) {
		if(curHpList.Contains(hpController[(int)playerType])) {
		}else{
			// Inserting after the live members of lower slots keeps the list in slot order.
			int index = 0;
			// Finds the first live entry whose slot is not below the target slot. Example: the
			// list is [leader, right] and left (slot 1) is being restored. Leader's slot 0 is
			// below 1, so index becomes 1; right's slot 2 is not, so left is inserted at 1.
			while(index < curHpList.Count && System.Array.IndexOf(hpController,curHpList[index]) < (int)playerType) {
				index++;
			}
			curHpList.Insert(index,hpController[(int)playerType]);
		}
		hpController[(int)playerType].Init(roleId,hpPercent);
	}
}
