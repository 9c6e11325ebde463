/*
 * A pooled projectile that carries damage data and hits enemies or the player through trigger
 * contact. Awake loads an optional table row once per instance, and OnEnable arms the trigger
 * collider on every spawn. One of the Init overloads must then run to set owner, target, lifetime
 * and damage, play launch audio and spawn the pooled shadow and warning markers. Each frame Update
 * counts down lifetime and places the markers, and LateUpdate gates the collider for start delays
 * and repeated hits. Trigger callbacks route by layer into SetAttack or SetCollisionDestroy, and
 * both end in SetDestroy, which despawns the bullet back to the pool.
 */
#pragma warning disable 0219
using UnityEngine;
using System;
using DG.Tweening;
using KV;

/// <summary>
/// These attributes guarantee that the GetComponent calls in Awake find a collider and a move
/// controller.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(BulletMoveControl))]
[RequireComponent(typeof(Rigidbody))]
public class Bullet:MonoBehaviour
{
	[NonSerialized]
	public Transform myTF;
	/// <summary>
	/// This collider is switched on and off by OnEnable and UpdateAttackFun to delay hits or to
	/// pulse them.
	/// </summary>
	BoxCollider myBoxCollider;

	[CNName("数据表索引ID")]
	public int BulletId=0;
	[KV.VisibilityWithBool("beDataBaseConfig",false)]
	public float liveTime=5f;
	[KV.VisibilityWithBool("beDataBaseConfig",false)]
	public bool beCollisionDestroy = true;

	[CNName("读取数据配置表")]
	public bool beDataBaseConfig=false;
	[KV.VisibilityWithBool("beDataBaseConfig",false)]
	public AttackDamageConfig attackDamageConfig;

	[CNName("是否属于主角")]
	public bool beBelongToPlayer;

	[CNName("攻击方式配置")]
	public AttackFunConfig attackFunConfig;
	
	[CNName("子弹音效")]
	public string bulletAudio;
	[CNName("单一子弹音效")]
	public bool singleBulletAudio=false;
	[CNName("击中音效")]
	public string attackAudioClip;
	[CNName("单一击中音效")]
	public bool singleAttackAudio=false;

	[CNName("击中特效")]
	public GameObject attackEffect;
	[CNName("特效强行和地面平齐")]
	public bool effectForceOnGround;
	
	[CNName("击中对象后不消失")]
	public bool beCollisionTargetNoDestroy;
	[CNName("击中地面后不消失")]
	public bool beColGroundNoDestroy;
	[CNName("是否是激光")]
	public bool beBulletLaser;
	//---
	[NonSerialized]
	public GameObject parentObj=null;
	[NonSerialized]
	public GameObject target=null;
	//---
	[HowinInspectorLabel("是否有地面投影")]
	public bool beHasShadow;
	/// <summary>
	/// Only its name is used, as the key for the "Particle" pool; the spawned copy is the one that
	/// moves.
	/// </summary>
	[KV.VisibilityWithBool("beHasShadow",true)]
	public GameObject shadowObj=null;
	[KV.VisibilityWithBool("beHasShadow",true)]
	public Vector3 shadowOffestV3=Vector3.zero;
	/// <summary>
	/// This is the pooled shadow instance, which OnDisable returns and clears.
	/// </summary>
	Transform shadowTF=null;

	[HowinInspectorLabel("是否有击中位置预警")]
	public bool beHasWarnAni;
	[KV.VisibilityWithBool("beHasWarnAni",true)]
	public GameObject warnAniObj=null;
	[KV.VisibilityWithBool("beHasWarnAni",true)]
	public Vector3 warnAniV3=Vector3.zero;
	Transform warnAniTF=null;

	//---
	private ReceiveAttackData attackData = new ReceiveAttackData();

	/// <summary>
	/// While true, UpdateAttackFun counts curTriggerDelayTM down before it enables the collider.
	/// </summary>
	private bool beTriggerDelay = false;
	private float curTriggerDelayTM =0f;
	private float curTriggerShowTM=0f;
	private float curTriggerIntervalTM=0f;

	float curLiveTime;
	[NonSerialized]
	public BulletMoveControl bulletMove;
	
	UDataBullet uDataBullet;
	[NonSerialized]
	public int bulletLV;

	/// <summary>
	/// Value 0 gives the owner anger on hit. Values below 2 receive percentage attack captain
	/// skills, and 2 receives skill-damage captain skills.
	/// </summary>
	public int bulletType;
	
	#region unity func

	/// <summary>
	/// Awake runs once per pooled instance, so the table row is looked up only then.
	/// InitAttackDamage is called here so the damage config is usable even before Init.
	/// </summary>
	void Awake(){
		myTF=transform;
		myBoxCollider=GetComponent<BoxCollider>();
		bulletMove=GetComponent<BulletMoveControl> ();
		uDataBullet=UDataManager.GetValueById<UDataBullet>(BulletId);
		if(beDataBaseConfig && uDataBullet!=null){
			liveTime=uDataBullet.time;
			beCollisionDestroy=uDataBullet.collision;
			
			bulletType = uDataBullet.bulletType;
		}
		InitAttackDamage (attackDamageConfig.attackLV);
	
	}

	/// <summary>
	/// This runs on every spawn from the pool. With a delay of 0.3, the collider stays off until
	/// roughly 0.3 s of frames have passed in UpdateAttackFun.
	/// </summary>
	void OnEnable(){
		if(attackFunConfig.triggerBoxDelayTime==0f){
			beTriggerDelay=false;
			myBoxCollider.enabled=true;
		}
		else{
			myBoxCollider.enabled=false;
			beTriggerDelay=true;
		}
		curTriggerDelayTM=attackFunConfig.triggerBoxDelayTime;
		curTriggerShowTM=0f;
		curTriggerIntervalTM=0f;
		
	}

	/// <summary>
	/// This releases the markers whenever the bullet is disabled, so the next Init spawns fresh
	/// ones instead of leaking the old ones.
	/// </summary>
	void OnDisable(){
		if(shadowTF){
			PoolManager.Instance.Despawn(shadowTF.gameObject);
			shadowTF=null;
		}
		if(warnAniTF){
			PoolManager.Instance.Despawn(warnAniTF.gameObject);
			warnAniTF=null;
		}
	}
	#endregion

	#region self func
	/// <summary>
	/// Resetting curLiveTime here is what restarts the lifetime of a reused bullet. Without Init,
	/// DoLiveTime starts from whatever value is left over.
	/// </summary>
	public void Init(BulletData bulletData,int level,GameObject parentObj,GameObject target,bool beBelongToPlayer){
		this.parentObj=parentObj;
		this.beBelongToPlayer=beBelongToPlayer;
		this.target=target;
		curLiveTime=liveTime;
		bulletLV=level;

		if(bulletMove) bulletMove.Init (this,bulletData,target);
		InitAttackDamage (level);

		// An empty name skips launch audio. The equipment overload below has no such check.
		if(bulletAudio!=""){
			if(singleBulletAudio && !USoundManager.IsPlaying(bulletAudio)){
				USoundManager.Play(new string[]{bulletAudio});
			}
			else if(!singleBulletAudio){
				USoundManager.Play(new string[]{bulletAudio});
			}
		}

		//地面投影
		if(beHasShadow && shadowObj!=null){
			// The marker comes from the "Particle" pool by prefab name, and UpdateShadow positions
			// it every frame.
			shadowTF=PoolManager.Instance.Spawn("Particle",shadowObj.name).transform;
		}
		//预警
		if(beHasWarnAni && warnAniObj!=null){
			warnAniTF=PoolManager.Instance.Spawn("Particle",warnAniObj.name).transform;
		}
	}

	/// <summary>
	/// This variant is for equipment-driven bullets and passes advance and the equipment row into
	/// the damage calculation.
	/// </summary>
	public void Init(BulletData bulletData,int level,GameObject parentObj,GameObject target,bool beBelongToPlayer,int advance,UDataEquip data){
		this.parentObj=parentObj;
		this.beBelongToPlayer=beBelongToPlayer;
		this.target=target;
		curLiveTime=liveTime;
		bulletLV=level;
		
		if(bulletMove) bulletMove.Init (this,bulletData,target);
		InitAttackDamage (level,advance,data);
		
		if(singleBulletAudio && !USoundManager.IsPlaying(bulletAudio)){
			USoundManager.Play(new string[]{bulletAudio});
		}
		else if(!singleBulletAudio){
			USoundManager.Play(new string[]{bulletAudio});
		}
			
		
		//地面投影
		if(beHasShadow && shadowObj!=null){
			shadowTF=PoolManager.Instance.Spawn("Particle",shadowObj.name).transform;
		}
		//预警
		if(beHasWarnAni && warnAniObj!=null){
			warnAniTF=PoolManager.Instance.Spawn("Particle",warnAniObj.name).transform;
		}
	}

	/// <summary>
	/// When a table row applies, this copies base attack, level increment, volatility and crit
	/// values from it. It always mirrors hurt type, stun time and force into attackData.
	/// </summary>
	void InitAttackDamage(int level){
		if(beDataBaseConfig && uDataBullet!=null)
		{
			attackDamageConfig.attack=uDataBullet.attack;
			attackDamageConfig.attackAddWithLevel=uDataBullet.attackInc;
			attackDamageConfig.attackVolatility=uDataBullet.attackVolatility;
			attackDamageConfig.critDamageData.critRandom=uDataBullet.critChance;
			attackDamageConfig.critDamageData.critDamage=uDataBullet.critDamge;
			attackDamageConfig.critDamageData.critDamageVolatility=uDataBullet.critDamgeVolatility;
			
			// The table's damage type string picks the HurtType. The knock-up case also sets force
			// (0,0,5), the stun case sets stunTime 0, and any other string gives the normal type.
			if(uDataBullet.damageType.Equals("击倒")){
				attackDamageConfig.hurtType=HurtType.击倒;
			}
			else if(uDataBullet.damageType.Equals("击飞")){
				attackDamageConfig.hurtType=HurtType.击飞;
				attackDamageConfig.addForce=new Vector3(0f,0f,5f);
			}
			else if(uDataBullet.damageType.Equals("晕眩")){
				attackDamageConfig.hurtType=HurtType.晕眩;
				attackDamageConfig.stunTime = 0f;
			}
			else{
				attackDamageConfig.hurtType=HurtType.普通;
			}
		}


		attackData.hurtType=attackDamageConfig.hurtType;
		attackData.stunTime=attackDamageConfig.stunTime;
		attackData.addForce=attackDamageConfig.addForce;
	}
	/// <summary>
	/// Example: attack 100 plus attackAdvance 10 plus attackAdvanceInc 5 at advance 2 gives 120.
	/// Equipment attack 20 plus attackInc 4 at level 3 gives 152. A captain skill of 0.1 plus 0.05
	/// at advance 2 multiplies that by 1.2 to 182.4, and addAttackPercent 0.1 then gives 200.64.
	/// </summary>
	void InitAttackDamage(int level,int advance,UDataEquip data){
		if(beDataBaseConfig && uDataBullet!=null)
		{
			attackDamageConfig.attack=uDataBullet.attack + uDataBullet.attackAdvance + uDataBullet.attackAdvanceInc*advance;
			attackDamageConfig.attackAddWithLevel=uDataBullet.attackInc;
			attackDamageConfig.attackVolatility=uDataBullet.attackVolatility;
			// Crit chance and crit damage scale with both level and advance, while base attack
			// scales with advance only.
			attackDamageConfig.critDamageData.critRandom=uDataBullet.critChance + uDataBullet.critChanceInc*level + uDataBullet.critChanceAdvance + uDataBullet.critChanceAdvanceInc*advance; 
			attackDamageConfig.critDamageData.critDamage=uDataBullet.critDamge + uDataBullet.critDamgeInc*level + uDataBullet.critDamageAdvance + uDataBullet.critDamageAdvanceInc*advance;
			attackDamageConfig.critDamageData.critDamageVolatility=uDataBullet.critDamgeVolatility;
			if(data!=null){
				attackDamageConfig.attack += data.attack + data.attackInc * level;
				attackDamageConfig.critDamageData.critRandom += data.critChance + data.critChanceInc * level;
				attackDamageConfig.critDamageData.critDamage += data.critDamage + data.critDamageInc * level;
			}
			if(PlayerControl.Instance.captainSkillData!=null){
				// Each matching skill multiplies the current attack, so several skills compound
				// instead of adding up.
				for(int i=0;i<PlayerControl.Instance.captainSkillData.Length;i++){
					if(PlayerControl.Instance.captainSkillData[i].type==CaptainSkillType.提升攻击_百分比&& bulletType<2){
						attackDamageConfig.attack+=attackDamageConfig.attack*(PlayerControl.Instance.captainSkillData[i].baseValue+PlayerControl.Instance.captainSkillData[i].incValue*advance);
					}else if(PlayerControl.Instance.captainSkillData[i].type==CaptainSkillType.提升技能伤害_百分比&& bulletType==2){
						attackDamageConfig.attack+=attackDamageConfig.attack*(PlayerControl.Instance.captainSkillData[i].baseValue+PlayerControl.Instance.captainSkillData[i].incValue*advance);
					}
				}
			}
			if(PlayerControl.Instance!=null)attackDamageConfig.attack*=1f+PlayerControl.Instance.addAttackPercent;
			if(uDataBullet.damageType.Equals("击倒")){
				attackDamageConfig.hurtType=HurtType.击倒;
			}
			else if(uDataBullet.damageType.Equals("击飞")){
				attackDamageConfig.hurtType=HurtType.击飞;
				attackDamageConfig.addForce=new Vector3(0f,0f,5f);
			}
			else if(uDataBullet.damageType.Equals("晕眩")){
				attackDamageConfig.hurtType=HurtType.晕眩;
				attackDamageConfig.stunTime = 0f;
			}
			else{
				attackDamageConfig.hurtType=HurtType.普通;
			}
			
			// This is assigned after the skill loop, so the loop reads the type that Awake already
			// took from the same row.
			bulletType = uDataBullet.bulletType;
		}
		attackData.hurtType=attackDamageConfig.hurtType;
		attackData.stunTime=attackDamageConfig.stunTime;
		attackData.addForce=attackDamageConfig.addForce;
	}

	void Update(){
		DoLiveTime ();
		UpdateShadow ();
	}
	void UpdateShadow(){
		if(beHasShadow && shadowTF){
			shadowTF.eulerAngles=Vector3.zero;
			// The shadow follows the bullet in X and Z but sits 0.02 above the player's Y. Its
			// rotation is zeroed every frame so it stays flat.
			shadowTF.position=new Vector3(myTF.position.x,PlayerControl.Instance.transform.position.y+0.02f,myTF.position.z)+shadowOffestV3;
		}
		if(beHasWarnAni && warnAniTF){
			// The warning marks bulletMove.targetEndPosV3, the move controller's end point, at the
			// same ground height.
			warnAniTF.position=new Vector3(bulletMove.targetEndPosV3.x,PlayerControl.Instance.transform.position.y+0.02f,bulletMove.targetEndPosV3.z)+warnAniV3;
			warnAniTF.eulerAngles=Vector3.zero;
		}
	}

	/// <summary>
	/// With liveTime 5, the bullet despawns once about 5 s of frame deltas have been subtracted.
	/// </summary>
	void DoLiveTime(){
		curLiveTime-=Time.deltaTime;
		if(curLiveTime<=0f){
			SetDestroy();
		}
	}

	/// <summary>
	/// After the delay, normal bullets keep the collider on. Other types leave it on for one
	/// LateUpdate, then turn it off and count triggerBoxIntervalTime before turning it on again, so
	/// an interval of 0.5 gives another chance to hit roughly every half second.
	/// </summary>
	void UpdateAttackFun(){
		if(beTriggerDelay){
			curTriggerDelayTM-=Time.deltaTime;
			if(curTriggerDelayTM<=0f){
				myBoxCollider.enabled=true;
				curTriggerShowTM=0f;
				beTriggerDelay=false;
			}
		}
		else{
			if(attackFunConfig.bulletAttackType==BulletAttackType.普通) {
				return;
			}
			
			if(myBoxCollider.enabled){
				myBoxCollider.enabled=false;
				curTriggerIntervalTM=0f;
			}
			else{
				curTriggerIntervalTM+=Time.deltaTime;
				if(curTriggerIntervalTM>=attackFunConfig.triggerBoxIntervalTime){
					curTriggerShowTM=0f;
					myBoxCollider.enabled=true;
				}
			}
		}
	}

	void LateUpdate(){
		UpdateAttackFun ();
	}
	void OnTriggerEnter(Collider other){
		CheckAttackCollider (other);
	}
	/// <summary>
	/// Only non-normal types hit again while overlapping, so normal bullets damage once on entry.
	/// </summary>
	void OnTriggerStay(Collider other){
		if(attackFunConfig.bulletAttackType==BulletAttackType.普通) {
			return;
		}
		CheckAttackCollider (other);
	}
	void CheckAttackCollider(Collider other){

		// The ground check comes before the owner check, so ground stops bullets from either side
		// unless beColGroundNoDestroy is set.
		if(other.gameObject.layer==LayerMask.NameToLayer("Ground") && !beColGroundNoDestroy){
			SetCollisionDestroy (true);
			
		}
		else if(beBelongToPlayer){
			
			if(other.gameObject.layer==EnemyManager.Instance.enemyLayer){
				SetAttack(other.gameObject);
			}
			else if(other.gameObject.layer==LayerMask.NameToLayer("Bullet") && beCollisionDestroy && !beCollisionTargetNoDestroy){//敌人发射的子弹
				Bullet bullet=other.gameObject.GetComponent<Bullet>();
				// Player bullets cancel only enemy bullets. The enemy bullet is removed only if
				// its own beCollisionDestroy allows it.
				if(!bullet.beBelongToPlayer){
					SetCollisionDestroy(true);
					if(bullet.beCollisionDestroy)
						bullet.SetCollisionDestroy(true);
				}
				
			}
		
	
			
		}
		else{
	
			if(other.gameObject.layer==LayerMask.NameToLayer("Player")){
				SetAttack(other.gameObject);
			}
			else if(other.gameObject.layer==LayerMask.NameToLayer("PlayerDodge")){
				// DontRequireReceiver keeps objects without an OnDodge handler from raising an
				// error.
				other.gameObject.SendMessage("OnDodge",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void SetAttack(GameObject obj){
		float c=attackDamageConfig.GetCriticalDamage(bulletLV);
		// A crit is any nonzero crit bonus, and the hit deals base damage for bulletLV plus that
		// bonus.
		bool beCri=c==0?false:true;
		attackData.attack = attackDamageConfig.GetAttackDamage (bulletLV)+c;
		//攻击对方
		if(beBelongToPlayer){
			var enemyBase = obj.GetComponent<EnemyBase>();
			
			if(parentObj!=null){
				var parentBase=parentObj.GetComponent<PlayerBase>();
				if(parentBase!=null && bulletType == 0)
					parentBase.AddAngryValue(true);
				// A dead owner cancels the hit, and the bullet keeps flying.
				if(parentBase!=null && parentBase.isDead)
					return;
			}
			//必杀对象要与父类合并
			if(enemyBase == null)
			{
				// Colliders on child objects are resolved to the EnemyBase on a parent.
				enemyBase = obj.GetComponentInParent<EnemyBase>();
			}

			// Dead or unregistered enemies are ignored, and the bullet is not destroyed.
			if(enemyBase!=null && !enemyBase.beDead && EnemyManager.Instance.CheckEnemyInManager(enemyBase)){
			
				attackData.bulletType = bulletType;
				enemyBase.SetReceiveAttack(attackData,beCri);

			}else return;
		}
		//攻击玩家
		else{
			//闪避检测
			var pldt=obj.GetComponent<PlayerDodgeTrigger>();
			if(pldt!=null) pldt.OnDodge();
			var playerBase = obj.GetComponent<PlayerBase>();
			if(playerBase!=null)
			{
				// Dodging, invincible or interrupted players take no damage, and the bullet passes
				// on. Damage is truncated to int.
				if(playerBase.isDodge) return;
				if(playerBase.isInvincible || playerBase.isInterruptLogic) return;
				playerBase.OnHurt((int)attackData.attack,beCri);
			}else return;
		}
		// Lasers replace this with the point where a ray from the bullet toward the target centre
		// meets the target's collider. The last matching hit wins, and the bullet position is used
		// if none match.
		Vector3 targetColsPos = myTF.position; //击中对象位置
		//激光检测
		if(beBulletLaser){
			Vector3 destPos = obj.transform.position;
			
			if(obj.GetComponent<EnemyBase>())
				destPos = obj.GetComponent<EnemyBase>().myCenterTF.position;
			else if(obj.GetComponent<PlayerBase>())
				destPos = obj.GetComponent<PlayerBase>().GetCenterPoint();
			Vector3 atkDir = destPos - myTF.position;
			
			var ray = new Ray(myTF.position,atkDir);
			var hits = Physics.RaycastAll(myTF.position, atkDir);
			
			foreach(var val in hits)
			{
				if(val.collider.gameObject == obj)
					targetColsPos = val.point;
			}
		}
		// Effect and hit audio always play, but the bullet is despawned only if
		// beCollisionTargetNoDestroy is off.
		SetCollisionDestroy(targetColsPos,!beCollisionTargetNoDestroy);
	}
	
	public void SetCollisionDestroy(bool beDestroy){
		SetCollisionDestroy(myTF.position, beDestroy);
	}

	public void SetCollisionDestroy(Vector3 pos, bool beDestroy){
		if(attackEffect){
			Transform tf=PoolManager.Instance.Spawn("Particle",attackEffect.name).transform;
			if(effectForceOnGround){
				tf.position=new Vector3(pos.x, 0f, pos.z);
			}
			else{
				tf.position=pos;
			}
		}
		
		// Only null skips the hit sound, so an empty name still reaches USoundManager.Play.
		if(attackAudioClip!=null){
			if(singleAttackAudio && !USoundManager.IsPlaying(attackAudioClip)){
				USoundManager.Play(new string[]{attackAudioClip});
			}
			else if(!singleAttackAudio){
				USoundManager.Play(new string[]{attackAudioClip});
			}
			
		}
		if(beDestroy)
			SetDestroy();
	}
	public void SetDestroy(){
		// The bullet is returned to the pool rather than destroyed, which triggers OnDisable
		// cleanup and a later OnEnable re-arm.
		PoolManager.Instance.Despawn(gameObject);
	}
	#endregion
}
