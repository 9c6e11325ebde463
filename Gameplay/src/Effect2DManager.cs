/*
 * Central spawner for floating world-space effects: enemy health bars, damage numbers, buff labels
 * and per-player health bars. While enabled, it listens to ENEMY_HURT and PLAYER_STATE_CHANGED and
 * turns each event into prefabs from the 2DEffect pool. enemyHpList holds one bar per enemy
 * transform, and each EnemyHp removes itself from the list when done. playerHpList is indexed by
 * the integer value of PlayerType, so slot order must match that enum. Instance is set in Awake so
 * other components can reach this manager.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Effect2DManager : MonoBehaviour {

	[HideInInspector]
	public List<EnemyHp> enemyHpList = new List<EnemyHp>();
	[HideInInspector]
	public List<HurtValue> hurtValueList = new List<HurtValue>();
	/// <summary>
	/// Indexed by (int)PlayerType; InitPlayerHp and RoleGetHurt append to it, so the order of adds
	/// decides which bar belongs to which player.
	/// </summary>
	public List<PlayerHp> playerHpList = new List<PlayerHp>();

	/// <summary>
	/// These limits bound the random offset of player damage numbers: vertical between Down and Up,
	/// horizontal between Left and Right.
	/// </summary>
	public float hurtNumLimitUp = 5f;
	public float hurtNumLimitDown = 5f;
	public float hurtNumLimitLeft = 1f;
	public float hurtNumLimitRight = 1f;

	public const string EFFECT2D_POOL_NAME = "2DEffect";

	[CNName("怪物血量预置体名")]
	public string enemyHpName;
	[CNName("主角血量预置体名")]
	public string playerHpName;
	[CNName("伤害数字预置体名")]
	public string hurtValueName;
	[CNName("buff预置体名")]
	public string buffShowName;
	public static Effect2DManager Instance;

	public void Awake(){
		Instance = this;
	}

	public void OnEnable(){
		UGameEventDispatcher.addListener("ENEMY_HURT", EnemyGetHurt);
		UGameEventDispatcher.addListener("PLAYER_STATE_CHANGED", RoleHurt);
	}

	public void EnemyGetHurt(object sender, UGameEvent evt){
		EnemyHurt eh = evt as EnemyHurt;
		// Bosses still get a damage number, but no floating health bar.
		RefreshEnemyHurtValue(eh.enemyTransform, eh.damage, eh.isCritical, false, eh.HurtNumVec);
		if(!eh.isBoss)
			RefreshEnemyHp(eh.enemyTransform, eh.hpPercent, eh.effectHeight);
	}

	public void RefreshEnemyHp(Transform enemyTransform, float hpPercent, float effectHeight){
		int lsLength = enemyHpList.Count;
		// A linear search reuses an existing bar, so repeated hits on one enemy update a single
		// bar instead of stacking new ones.
		for (int i = 0; i < lsLength; i++){
			if(enemyHpList[i].enemyTransform == enemyTransform){
				enemyHpList[i].RefreshHp(enemyTransform, hpPercent, effectHeight);
				return;
			}
		}

		GameObject enemyHpGo = PoolManager.Instance.Spawn(EFFECT2D_POOL_NAME, enemyHpName);
		EnemyHp eh = enemyHpGo.GetComponent<EnemyHp>();
		eh.RefreshHp(enemyTransform, hpPercent, effectHeight);
		enemyHpList.Add(eh);
	}

	public void InitPlayerHp(){
		GameObject playerHpGo = PoolManager.Instance.Spawn(EFFECT2D_POOL_NAME, playerHpName);
		PlayerHp ph = playerHpGo.GetComponent<PlayerHp>();
		// Spawned hidden; the bar only appears on the first Hurt or Relive event for its slot.
		playerHpGo.SetActiveSafe(false);
		playerHpList.Add(ph);
	}

	public void RemoveAllPlayerHp(){
		for (int i = 0; i < playerHpList.Count; i++) {
			PoolManager.Instance.Despawn(playerHpList[i].gameObject);
		}
		playerHpList.Clear();
	}

	public void RoleHurt(object sender, UGameEvent evt){
		PlayerStateChangedEvent playStateEvt = evt as PlayerStateChangedEvent;
		RoleGetHurt(playStateEvt);
	}

	private void RoleGetHurt(PlayerStateChangedEvent evt){
		//角色死亡 隐藏血条
		if(evt.eventType == PlayerStateType.Dead && playerHpList.Count > (int)evt.playerType){
			playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(false);
		}else if(evt.eventType == PlayerStateType.Hurt && evt.hpPercent == 0f){
			if(playerHpList.Count > (int)evt.playerType)
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(false);
		}else if(evt.eventType == PlayerStateType.Hurt){
			//扣血 
			if(playerHpList.Count < PlayerControl.Instance.playerList.Count){
				for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++) {
					GameObject go1 = Instantiate(Resources.Load("2DEffect/" + playerHpName, typeof(GameObject))) as GameObject;
					go1.SetActiveSafe(false);
					playerHpList.Add(go1.GetComponent<PlayerHp>());
				}
			}
			Transform tempTransform = null;

			// 队长 maps to PlayerMain, 右 to PlayerRight, and any other type to PlayerLeft.
			if(evt.playerType == PlayerType.队长){
				tempTransform = PlayerMain.Instance.myTF;
			}else if(evt.playerType == PlayerType.右){
				tempTransform = PlayerRight.Instance.myTF;
			}else{
				tempTransform = PlayerLeft.Instance.myTF;
			}
			RefreshPlayerHurtValue(tempTransform, evt.value, evt.isCritical, true);

			// A slot whose object was destroyed compares equal to null in Unity, so a fresh bar is
			// loaded from Resources in its place.
			if(playerHpList[(int)evt.playerType] == null){
				GameObject go = Instantiate(Resources.Load("2DEffect/" + playerHpName, typeof(GameObject))) as GameObject;
				playerHpList[(int)evt.playerType] = go.GetComponent<PlayerHp>();
			}
			// Init runs only when the bar is hidden, so a bar already on screen keeps its fill and
			// animates on from there in RefreshHp.
			if(!playerHpList[(int)evt.playerType].gameObject.activeSelf){
				//设置RoleHp激活
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(true);
				playerHpList[(int)evt.playerType].Init(evt.hpPercent, evt.hpHeight);
			}
			playerHpList[(int)evt.playerType].RefreshHp(evt.playerType, evt.hpPercent, evt.hpHeight);
		}else if(evt.eventType == PlayerStateType.Dead){
			if(playerHpList.Count > (int)evt.playerType)
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(false);
		}else if(evt.eventType == PlayerStateType.Relive){
			//复活 激活干掉的Role 
			if(playerHpList.Count < PlayerControl.Instance.playerList.Count){
				for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++) {
					GameObject go1 = Instantiate(Resources.Load("2DEffect/" + playerHpName, typeof(GameObject))) as GameObject;
					go1.SetActiveSafe(false);
					playerHpList.Add(go1.GetComponent<PlayerHp>());
				}
			}

			if(playerHpList[(int)evt.playerType] == null){

				GameObject go = Instantiate(Resources.Load("2DEffect/" + playerHpName, typeof(GameObject))) as GameObject;
				playerHpList[(int)evt.playerType] = go.GetComponent<PlayerHp>();
			}
			if(!playerHpList[(int)evt.playerType].gameObject.activeSelf){
				//设置RoleHp激活
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(true);
				playerHpList[(int)evt.playerType].Init(evt.hpPercent, evt.hpHeight);
			}else if(playerHpList[(int)evt.playerType].gameObject.activeSelf){
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(false);
				playerHpList[(int)evt.playerType].gameObject.SetActiveSafe(true);
			}
			playerHpList[(int)evt.playerType].RefreshHp(evt.playerType, evt.hpPercent, evt.hpHeight);
		}
	}

	public void RefreshPlayerHurtValue(Transform tra, float damage, bool isCritical, bool isPlayer){
		int lsLength = hurtValueList.Count;
		// Example: with the defaults 5 and 5, upDis is always 5, and with 1 and 1, lrDis is 1.
		float upDis = UnityEngine.Random.Range(hurtNumLimitDown, hurtNumLimitUp);
		float lrDis = UnityEngine.Random.Range(hurtNumLimitLeft, hurtNumLimitRight);
		Vector3 tempVec = new Vector3(lrDis, upDis, 0f);
		GameObject go = PoolManager.Instance.Spawn(EFFECT2D_POOL_NAME, hurtValueName);
		HurtValue hv = go.GetComponent<HurtValue>();
		hv.RefreshHurtValue(tra, damage, isCritical, isPlayer, tempVec);
	}

	/// <summary>
	/// Unlike the player version, the number's offset comes from the event instead of a random
	/// range.
	/// </summary>
	public void RefreshEnemyHurtValue(Transform tra, float damage, bool isCritical, bool isPlayer, Vector3 hurtNumPos){
		int lsLength = hurtValueList.Count;
		GameObject go = PoolManager.Instance.Spawn(EFFECT2D_POOL_NAME, hurtValueName);
		HurtValue hv = go.GetComponent<HurtValue>();
		hv.RefreshHurtValue(tra, damage, isCritical, isPlayer, hurtNumPos);
	}

	/// <summary>
	/// type selects which preset label BuffShow displays.
	/// </summary>
	public void ShowBuff(string zi, int type, Transform tra, float height){
		GameObject go = PoolManager.Instance.Spawn(EFFECT2D_POOL_NAME, buffShowName);
		BuffShow bs = go.GetComponent<BuffShow>();
		bs.Show(zi, type, tra, height);
	}
	public void OnDestroy(){
		playerHpList.Clear();
	}

	public void OnDisable() {
		// Unsubscribing here pairs with OnEnable, so a disabled manager gets no events.
		UGameEventDispatcher.removeListener("ENEMY_HURT", EnemyGetHurt);
		UGameEventDispatcher.removeListener("PLAYER_STATE_CHANGED", RoleHurt);
	}
}
