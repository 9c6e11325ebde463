 /*
  * Handles a pooled pickup. After SetFallAttribute it drops straight down under constant
  * acceleration; otherwise it waits for a trigger contact. Touching a Player-tagged collider
  * collects it, unless that collider is named "Cat"; a Troublemaker or Skill_Coin contact discards
  * it without collecting. Every consuming path disables the collider, sets HasHit and ends in
  * DestroySelf, which hands the object back to PoolManager and disables the component so Update
  * stops. OnEnable and OnDisable reset per-spawn flags, because a reused pool instance does not
  * run Awake again.
  */
 using DG.Tweening;
using UnityEngine;
using System;
public class PickupSpawn : SpawnBase
{
	void Awake ()
	{
		// Cached once here and used by OnEnable and Init, so those must not run before Awake.
		Self = transform;
		isDoubleCoin = false;
	}
	Transform Self;
	private Transform playerTransform;
	private bool HasHit;
	private float distance;
	public PickupData[] pickupDatas;
	public float activeDis;
	public bool isAbsorb;
	public bool isSkill;
	public bool isFall;
	private float absorbDis;
	private float curTime;
	public string money;
	private bool isFly;
	public bool startMagnet;
	public bool canBeMagnet;
	private float height;
	private float startSpeed;
	private float gravity;
	private bool isDoubleCoin = false;
	public string soundName = "收集物音效";
	[HowinInspectorHide]
	public bool isNpcDrop = false;
	void OnEnable ()
	{
		Self.localRotation = Quaternion.identity;
		HasHit = false;
	}

	void OnDisable()
	{
		isNpcDrop = false;
	}

	public void SetAbsorbDis (float distance)
	{
		isAbsorb = true;
		absorbDis = distance;
	}

	float speed = 10.0f;

	public void Init (bool enabled = true)
	{
		GetComponent<Collider> ().enabled = enabled;
		this.enabled = enabled;
		Self.localRotation = Quaternion.identity;
	}


	void Update ()
	{
		if (!enabled)
				return;
		if (!isDoubleCoin) {
			isDoubleCoin = true;
			
		}

		if (isFall) {
			FallLogic();		
		} else if (canMagnet ()) {
			if (isFly) {
				if (curTime == 0) {
					transform.DOKill ();
				}
				// curTime grows at deltaTime/2 while flying or absorbing and at deltaTime/20
				// otherwise; multiplied by speed it becomes the Lerp fraction, so 0.1 s at the
				// fast rate gives curTime 0.05 and a fraction of 0.5, and Lerp clamps at 1 once
				// curTime reaches 0.1.
				curTime += Time.deltaTime / 2;
			} else if (isAbsorb) {
				curTime += Time.deltaTime / 2;

			} else {
				curTime += Time.deltaTime / 20;
			}

			Vector3 targetPos = playerTransform.position;
			// The target sits one unit above the player's pivot.
			targetPos.y += 1.0f;
			transform.position = Vector3.Lerp (transform.position, targetPos, curTime * speed);

			distance = Vector3.Distance (targetPos, transform.position);
			// Collection happens once the pickup is within one unit of that raised target.
			if (distance < 1.0f) {
				OnContackPlayer ();
			}
		} else {
			if (!GetComponent<Collider> ().enabled)
				GetComponent<Collider> ().enabled = true;
		}
	}

	private bool canMagnet() {
		return false;
	}

	private bool IsChangeMusic ()
	{
		return false;
	}

	void OnTriggerEnter (Collider player)
	{
		// HasHit stops a second collection if the trigger fires again before the object is
		// despawned.
		if (player.CompareTag ("Player") && !HasHit) {
			//防止吸金币的时候误被Cat碰撞
			if (!player.name.Equals ("Cat")) {
				playerTransform = player.transform;
				OnContackPlayer ();
			}

		} else if (player.CompareTag ("Troublemaker")) {		//捣蛋鬼
			OnContackTroublemaker ();
		} else if (player.CompareTag ("Skill_Coin") && !isSkill) {		//吸金币
			OnContackTroublemaker ();
		}
	}

		void OnContackPleb ()
		{
		GetComponent<Collider> ().enabled = false;
		startMagnet = false;
		canBeMagnet = false;
		HasHit = true;
		DestroySelf ();
		}

		public void OnContackPlayer ()
		{
		GetComponent<Collider> ().enabled = false;
		startMagnet = false;
		canBeMagnet = false;
		HasHit = true;
		AddDebuffData ();
		AddPickupData ();
		DestroySelf ();
	}

	void AddDebuffData ()
	{
	}

	public bool OnContackTroublemaker ()
	{
		// Returns true only when this call actually consumed the pickup, so a caller can tell
		// whether it took effect.
		if (!canMagnet() && !HasHit) {
			GetComponent<Collider> ().enabled = false;
			startMagnet = false;
			canBeMagnet = false;
			HasHit = true;
			DestroySelf ();
			return true;
		} else
			return false;
	}


	//飞船碰撞增加各种属性
	void AddPickupData ()
	{
	}

		//销毁
		public void DestroySelf ()
		{
				// The player reference is cleared and the component disabled before despawning, so
				// the reused instance starts with no target and no running Update.
				playerTransform = null;
				enabled = false;
				PoolManager.Instance.Despawn (gameObject);
		}

	void FallLogic()
	{
		float height = this.height;
		// Kinematic step d = v·dt + g·dt²/2; with v = 0, g = 10 and dt = 0.1 this gives 0.05.
		float dis=startSpeed * Time.deltaTime + gravity * Mathf.Pow(Time.deltaTime, 2) / 2;
		// Clamps the step to the remaining height, so with 0.03 left it moves exactly 0.03 and
		// never passes the landing point.
		dis= height - dis >= 0?dis:height;
		this.height -= dis;
		// Velocity is advanced after the displacement is computed, matching the formula above.
		startSpeed += gravity * Time.deltaTime;
		transform.position -= Vector3.up * dis;
		// Reaching zero height ends the fall, and later frames take the other Update branches.
		if (this.height <= 0) {
			isFall=false;
		}
	}


	public void SetFallAttribute(float startSpeed,float gravity,float height)
	{
		this.startSpeed = startSpeed;
		this.gravity = gravity;
		this.height = height;
		// isFall is set last, after the motion values it depends on.
		isFall = true;
		
	}
}
