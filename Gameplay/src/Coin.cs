/*
 * A pooled pickup that is thrown outward by tweens, then bounces under its own simple gravity
 * until a bounce limit, and finally flies toward a player before returning to the pool. Init
 * starts the launch tweens, and their completion sets stayForMove. FixedUpdate then runs the
 * bounce. OnTriggerEnter, or a won game, calls StartAttract, which kills the tweens and switches
 * FixedUpdate to homing. OnEnable resets all of this state because instances are reused through
 * PoolManager.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Coin : MonoBehaviour {
	[CNName("吸附范围")]
	public float attractDis = 5f;
	public float moveTmMin = 1f;
	public float moveTmMax = 1f;
	[CNName("吸附速度")]
	public float attractSpeed;
	[CNName("重力加速度")]
	public float grivaty = 9.8f;

	public enum CoinEnum{GoldCoin, SilverCoin};
	public CoinEnum _coinEnum;
	private bool IsCanCoinMove;
	private Transform thisTF;
	private Transform target;
	public string coinAC;

	public Vector3 explodeVecMin;
	public Vector3 explodeVecMax;
	private float groundY;
	public float rotationY;

	[CNName("初始速度 最小值")]
	public float speedMin;
	[CNName("初始速度 最大值")]
	public float speedMax;
	private float mSpeed;
	[CNName("最大弹跳次数")]
	public int maxBoundTime;
	[CNName("落地后速度衰减到原有的百分比 小数")]
	public float damping;
	private int mBoundTime = 0;
	private bool isUnderGround = false;
	private bool stayForMove;

	void Awake(){
		thisTF = this.transform;
		// The trigger sphere's radius is the attract distance, so OnTriggerEnter fires once a
		// player comes within attractDis.
		transform.GetComponent<SphereCollider>().radius = attractDis;
	}

	void OnEnable(){
		IsCanCoinMove = false;
		stayForMove = false;

		float tempRY = UnityEngine.Random.Range(0f, rotationY);
		transform.rotation = Quaternion.Euler(new Vector3(0f, tempRY, 0f));
		// The bounce floor is the player's height at the moment of enabling, not the terrain under
		// the coin.
		groundY = PlayerControl.Instance != null ? PlayerControl.Instance.transform.position.y : 0f;
		target = null;
		thisTF.DOKill();
		mBoundTime = 0;
		mSpeed = UnityEngine.Random.Range(speedMin, speedMax);
		isUnderGround = false;
	}

	void FixedUpdate(){
		if(PlayerControl.Instance == null)return;
		// After a win, every coin that is not already homing is pulled toward PlayerMain, so
		// leftover coins collect themselves.
		if(GameControl.Instance.isInGame && GameControl.Instance.isGameWin && !IsCanCoinMove){
			target = PlayerMain.Instance != null ? PlayerMain.Instance.myTF : null;
			StartAttract(true);
		}

		if(stayForMove && !IsCanCoinMove){
			//控制弹起到几次以后停下来
			if(base.transform.position.y < groundY && !this.isUnderGround){
				this.mSpeed = Mathf.Abs(this.mSpeed);
				this.mSpeed *= this.damping;
				this.mBoundTime++;
				this.isUnderGround = true;
			}else if(base.transform.position.y > groundY && this.isUnderGround){
				this.isUnderGround = false;
			}
			// A coin still below the floor but moving down is pushed back upward, with one step of
			// gravity added so the next subtraction cancels it.
			if(base.transform.position.y < groundY && this.mSpeed < 0f){
				this.mSpeed = Mathf.Abs(this.mSpeed);
				this.mSpeed += grivaty * Time.fixedDeltaTime;
			}
			// Once maxBoundTime bounces are reached, the integration stops and the coin rests
			// where it is.
			if(this.mBoundTime < this.maxBoundTime){
				this.mSpeed -= grivaty * Time.fixedDeltaTime;
				Vector3 v1 = base.transform.position + new Vector3(0f, this.mSpeed * Time.fixedDeltaTime, 0f);
				base.transform.position = v1;
			}
		}
		// Coins more than 15 units behind the player on z are recycled, which also plays the
		// pickup sound.
		if(thisTF.position.z < PlayerControl.Instance.transform.position.z - 15f)
			SelfDestory();
		if(target == null)return;
		if(IsCanCoinMove){
			thisTF.position = Vector3.MoveTowards(thisTF.position, target.position, attractSpeed * Time.deltaTime);
			if(Vector3.Distance(thisTF.position, target.position) < 1f){
				SelfDestory();
			}
		}
	}

	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.layer != LayerMask.NameToLayer("Player") || IsCanCoinMove)return;
		PlayerBase pb = collider.GetComponent<PlayerBase>();
		if(pb == null || pb.isDead || pb.isInSkill || pb.isInterruptLogic)return;
		target = pb.transform;
		StartAttract(true);
	}

	public void Init(){
		// The landing point is picked at random within the explodeVec range around the current
		// position. All three axes ease over the same random duration.
		float tempX = UnityEngine.Random.Range(thisTF.position.x + explodeVecMin.x, thisTF.position.x + explodeVecMax.x);
		float tempZ = UnityEngine.Random.Range(thisTF.position.z + explodeVecMin.z, thisTF.position.z + explodeVecMax.z);
		float tempTM = UnityEngine.Random.Range(moveTmMin, moveTmMax);
		float tempSpeedY = explodeVecMax.y / tempTM;
		if(PlayerControl.Instance != null){
			thisTF.DOMoveY(thisTF.position.y + UnityEngine.Random.Range(explodeVecMin.y, explodeVecMax.y), tempTM)
				.SetEase(Ease.OutSine);
			thisTF.DOMoveX(tempX, tempTM).SetEase(Ease.OutSine);
			thisTF.DOMoveZ(tempZ, tempTM)
				.SetEase(Ease.OutSine)
				.OnComplete(
					()=>{
						stayForMove = true;
						// Starting the bounce with a downward speed makes the coin fall from the
						// top of its arc.
						mSpeed = - Mathf.Abs(this.mSpeed);
					}
				);
		}
		
	}

	/// <summary>
	/// Same launch as Init(), but with a fixed offset pos and duration time instead of random ones.
	/// </summary>
	public void Init(Vector3 pos, float time){
		float tempX = thisTF.position.x + pos.x;
		float tempZ = thisTF.position.z + pos.z;
		float tempTM = time;
		float tempSpeedY = explodeVecMax.y / tempTM;
		if(PlayerControl.Instance != null){
			thisTF.DOMoveY(thisTF.position.y + pos.y, tempTM)
				.SetEase(Ease.OutSine);
			thisTF.DOMoveX(tempX, tempTM).SetEase(Ease.OutSine);
			thisTF.DOMoveZ(tempZ, tempTM)
				.SetEase(Ease.OutSine)
				.OnComplete(
					()=>{
						stayForMove = true;
						mSpeed = - Mathf.Abs(this.mSpeed);
					}
				);
		}
	}

	public void StartAttract(bool start){
		// Killing the tweens without completing them stops the launch, so the homing in
		// FixedUpdate is not overridden and OnComplete never sets stayForMove.
		thisTF.DOKill();
		IsCanCoinMove = start;
	}

	public void SelfDestory(){
			// The object is returned to the pool first, then the coin's clip is played by name.
			PoolManager.Instance.Despawn(gameObject);
			USoundManager.Play(coinAC);
	}
}
