/*
 * Implements a buff prop. Init plays a pop-out tween offset by creatPos and then drops the prop to
 * the player's height, while Update carries it forward at the player's speed. A trigger from the
 * Player layer applies the buff for its type, capped by limit except for health. It then shows the
 * UI icon, returns the prop to the pool and plays deadAudio.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;

[RequireComponent (typeof(BoxCollider))]
public class PropBase : MonoBehaviour
{
	public PropSpawnType type;
	[CNName("增加百分比", false)]
	public float addValue;
	[CNName("可作用上限", false)]
	public float limit;
	[CNName("音效", false)]
	public string deadAudio;
	bool isTriggered;
	public float moveTm=0.2f;
	public Vector3 creatPos;
	public void OnEnable()
	{
		isTriggered = false;
		// Starting true keeps Update from moving the prop until Init runs.
		isMoveEnd = true;
	}


	public void Init()
	{
		isMoveEnd = false;
		if (PlayerControl.Instance!= null)
		{
			// The vertical rise and then the drop to player height run only when a player exists,
			// and isMoveEnd turns true at the end of the drop.
			transform.DOMoveY(transform.position.y + creatPos.y, moveTm).SetEase(Ease.OutQuart).OnComplete(  ()=>{
				transform.DOMoveY(PlayerControl.Instance.transform.position.y, 0.3f).SetEase(Ease.Linear).OnComplete(() =>{
					isMoveEnd = true;
				});
			});
	}
		// X and Z offsets tween in parallel with the rise over the same moveTm.
		transform.DOMoveX(transform.position.x + creatPos.x, moveTm).SetEase(Ease.OutQuart);
		transform.DOMoveZ(transform.position.z + creatPos.z, moveTm).SetEase(Ease.OutQuart);
	}
    public bool isMoveEnd;
	public void Update()
	{
		// Keeps pace with the player along z while the tweens run.
		if (!isMoveEnd)
		transform.position += new Vector3(0, 0, PlayerControl.Instance.speed * Time.deltaTime);
	}
    
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTriggered)
		{
			TriggerFunc();
		}
	}

	public void TriggerFunc()
	{
		// Set before the null check, so repeated triggers are ignored even when no player exists.
		isTriggered = true;
		if (PlayerControl.Instance == null)
			return;
		if (type == PropSpawnType.Buff_Attack)
		{
			// The cap is checked before adding, so the last boost can overshoot: limit 30, current
			// 25 and addValue 10 end at 35.
			if (PlayerControl.Instance.addAttackNum < limit)
			{
				PlayerControl.Instance.AddAttack(addValue);
				if (Global.Instance.uiIns != null )
					Global.Instance.uiIns.ShowBuff(0, 0);
			}
		}
		if (type == PropSpawnType.Buff_Defend)
		{
			if (PlayerControl.Instance.addDefenceNum < limit)
			{
				PlayerControl.Instance.AddDefence(addValue);
				if (Global.Instance.uiIns != null)
					Global.Instance.uiIns.ShowBuff(1, 0);
			}
		}
		if (type == PropSpawnType.Buff_Goldcoin)
		{
			if (PlayerControl.Instance.addCoinUpNum < limit)
			{
				PlayerControl.Instance.AddCoinUp(addValue);
				if (Global.Instance.uiIns != null)
					Global.Instance.uiIns.ShowBuff(2, 0);
			}
		}
		if (type == PropSpawnType.Buff_Health)
		{
			// Health has no limit check.
			PlayerControl.Instance.AddHp(addValue, false);
			if (Global.Instance.uiIns != null)
				Global.Instance.uiIns.ShowBuff(3, 0);
		}
				


		// Despawned whether or not a buff was applied.
		PoolManager.Instance.Despawn(gameObject);
		if (deadAudio != null)
			USoundManager.Play(new string[] { deadAudio });
	}


}

public enum PropSpawnType
{
	/// <summary>
	/// Values 0–3 double as indices for random selection in PropSpawn, so their order matters;
	/// PropCoin (4) is outside that range.
	/// </summary>
	Random = -1,
	Buff_Attack = 0,
	Buff_Defend,
	Buff_Goldcoin,
	Buff_Health,
	// The plain coin an enemy drops (a Coin, not a buff).
	PropCoin,
}
