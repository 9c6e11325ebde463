/*
 * Makes the player jump along a child SpringPath the first time something on the Player layer
 * enters this trigger after the object is enabled, then starts a jump camera animation and replays
 * a child effect. Each frame it also registers itself as GameControl's current bounce once the
 * player is within lockDis of it, and clears that slot when the player is more than 15 units past
 * it. While it is untriggered and in range, it keeps EnemyManager's lockScreen in step with
 * whether any enemies remain.
 */
using UnityEngine;



[RequireComponent (typeof (BoxCollider))]
public class BounceTrigger : ObstacleBase
{
	
	private bool isTriggered = false;
    public SpringPath curSpline;
    private Animator myAnimator;
    public float lockDis = 60f;
    public int animationType = 0;

    //跳板特效
    public GameObject jumpEffect;

    public void Awake()
    {
        myAnimator = transform.GetComponent<Animator>();
        curSpline = transform.GetComponentInChildren<SpringPath>();
        jumpEffect = transform.Find("JUMP_EFFECT").gameObject;
        jumpEffect.SetActive(false);
    }

	void OnEnable(){
		// Re-enabling the pad clears the flag, so a reused pad can launch the player again.
		isTriggered = false;
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTriggered)
		{
			PlayerControl.Instance.DoJump(curSpline);
			
			GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerJump, PlayerControl.Instance.playerNode.position, animationType);

			isTriggered = true;

            //特效处理
            jumpEffect.SetActive(false);
            jumpEffect.SetActive(true);

        }
	}

    protected override void Update()
    {
        // With the player at z 100, a pad at z 80 is behind the 85 threshold, so the
        // current-bounce slot is cleared.
        if (transform.position.z < PlayerControl.Instance.transform.position.z - 15f)
        {
            GameControl.Instance.curBounce = null;
        }
        else
        {
            //锁定激活
            if ((transform.position.z - PlayerControl.Instance.transform.position.z) <= lockDis && GameControl.Instance.curBounce == null)
                GameControl.Instance.curBounce = this;
            //屏幕锁定处理
            if (!isTriggered && (transform.position.z - PlayerControl.Instance.transform.position.z) <= lockDis)
            {
                // The lock is set only when enemies exist and released only when none remain, so
                // an unchanged state writes nothing.
                if (EnemyManager.Instance.TotalList.Count > 0 && !EnemyManager.Instance.lockScreen)
                    EnemyManager.Instance.lockScreen = true;
                else if (EnemyManager.Instance.TotalList.Count == 0 && EnemyManager.Instance.lockScreen)
                    EnemyManager.Instance.lockScreen = false;
            }
        }
    }

    void OnDisable()
    {
        // Disabling the pad always empties the slot, even if another pad had claimed it.
        GameControl.Instance.curBounce = null;
    }

}
