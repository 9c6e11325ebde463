/*
 * Plays a timed merge sequence. Update adds each frame's deltaTime to dTime and compares it
 * against consecutive windows whose lengths are oneStageTime through sevenStageTime, plus a fixed
 * 0.1 second eighth window. Each window's action runs at most once, guarded by its stage flag. In
 * turn they hide the non-captain players, park and re-show PlayerMain, delete it, create player
 * 1010 and an extra model, and show that model playing Fit on cube. Once every window has passed,
 * Update restores the side players, enables the follow camera and hands this object to
 * PoolManager.Despawn.
 */
using UnityEngine;

public class PlayerCombine : MonoBehaviour
{
	public float oneStageTime;
	public float twoStageTime;
	public float threeStageTime;
	public float fourStageTime;
    public float fiveStageTime;
    public float sixStageTime;
    public float sevenStageTime;

    /// <summary>
    /// Seconds since the sequence started or since Init last zeroed it; every stage boundary is a
    /// running sum of the stage times.
    /// </summary>
    float dTime = 0;
    public GameObject firstObj;
    public GameObject scendObj;

    private bool twoStageFlag = false;
    private bool threeStageFlag = false;
    private bool fourStageFlag = false;
    private bool fiveStageFlag = false;
    private bool sixStageFlag = false;
   private  bool sevenStageFlag = false;
    private bool eightStageFlag = false;

    public Transform[] trans;
    public Transform cube;
    public float angle;
    private float startTime;
    private PlayerBase pb;
    /// <summary>
    /// Extra model added by AddPlayer in stage six; it is placed on cube in stage seven and put
    /// into PlayerCreator's objList at the end.
    /// </summary>
    private GameObject obj;
    private Animator objAnim;
    /// <summary>
    /// PlayerMain's isTryRole, saved in stage three when roleId is 1009 and written back after
    /// Combine.
    /// </summary>
    private bool isTry;
    void Awake()
    {

    }

    /// <summary>
    /// Every stage flag is reset here so a reused object runs all stages again.
    /// </summary>
    public void Init()
    {
        dTime = 0;
        twoStageFlag = false;
        threeStageFlag = false;
        fourStageFlag = false;
        fiveStageFlag = false;
        sixStageFlag = false;
        sevenStageFlag = false;
        eightStageFlag = false;
        firstObj.SetActive(true);
        scendObj.SetActive(false);
    }

	public void OnEnable ()
	{
		// The merge BGM only plays while GameControl reports isInGame.
		if (GameControl.Instance.isInGame)
			SoundManager.PlayBgm ("合体_BGM");
	}

	public void Update()
	{
		dTime += Time.deltaTime;
		// Adds angle degrees of Y rotation to cube every frame, so the spin speed depends on frame
		// rate.
		if (cube != null)
			cube.localRotation = Quaternion.Euler(cube.localRotation.eulerAngles + new Vector3(0,angle,0));
		// Nothing happens during the first window.
		if (dTime < oneStageTime)
		{

		}
		else if (dTime < (twoStageTime + oneStageTime) && dTime >= oneStageTime)
		{
			// Stage two, run once: stops running and hides every player whose selfType is not 队长,
			// marking each with isInterruptLogic. Example: with oneStageTime 1 and twoStageTime 2,
			// this window covers dTime from 1 up to 3 seconds, and stage three starts at 3.
			if(!twoStageFlag)
			{
                PlayerControl.Instance.StopRun(false);
				for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
				{
                    if (PlayerControl.Instance.playerList[i].selfType != PlayerType.队长)
					{
						PlayerControl.Instance.playerList[i].isInterruptLogic = true;
                        PlayerControl.Instance.playerList[i].gameObject.SetActiveSafe(false);
					}
				}    
				twoStageFlag = true;
			}
		}
		else if (dTime < (oneStageTime + twoStageTime + threeStageTime) && dTime >= (oneStageTime+twoStageTime) )
		{
            if(!threeStageFlag)
            {
                // Only roleId 1009 is moved onto cube, shrunk to 0.4 scale and hidden; other roles
                // stay where they are.
                if (PlayerMain.Instance.roleId == 1009)
                {
                    PlayerMain.Instance.myTF.position = cube.position;
                    PlayerMain.Instance.myTF.localScale = Vector3.one * 0.4f;
                    PlayerMain.Instance.myTF.SetParent(cube);
                    PlayerMain.Instance.myTF.rotation = Quaternion.Euler(Vector3.zero);
                    PlayerMain.Instance.gameObject.SetActive(false);
                    isTry = PlayerMain.Instance.isTryRole;
                }
                threeStageFlag = true;
            }
            
		}
		else if (dTime < (oneStageTime + twoStageTime + threeStageTime + fourStageTime) && dTime >= (oneStageTime + twoStageTime + threeStageTime) )
		{
            if(!fourStageFlag)
            {
                // Stage four shows PlayerMain again, zeroes its rotation and plays its Change
                // animation.
                PlayerMain.Instance.gameObject.SetActive(true);
                PlayerMain.Instance.myTF.rotation = Quaternion.Euler(Vector3.zero);
                PlayerMain.Instance.SetAnimState (PlayerAnimState.Change);
                fourStageFlag = true;
            }
		}
        else if (dTime < (fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime) && dTime >= (fourStageTime + threeStageTime + twoStageTime + oneStageTime))
        {
            if(!fiveStageFlag)
            {
                // Stage five removes the current PlayerMain through PlayerCreator.
                TSingleton<PlayerCreator>.Instance.DeletePlayer(PlayerMain.Instance, true);
                fiveStageFlag = true;
            }
           
        }
        else if (dTime >= (fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime) &&
            dTime < (sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime))
        {
            if (!sixStageFlag)
            {
                // Both the new player and the added model start hidden; the model is revealed in
                // stage seven.
                PlayerBase pb=TSingleton<PlayerCreator>.Instance.CreatPlayer(1010, 0, PlayerType.队长, PlayerControl.Instance.playerNode.position, false);
                obj = TSingleton<PlayerCreator>.Instance.AddPlayer("Player_1010_合体喜羊羊");
                obj.SetActive(false);
                pb.gameObject.SetActive(false);
               
                sixStageFlag = true;
            }
        }
        else if (dTime >= (sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime) &&
        dTime < (sevenStageTime + sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime))
        {
            if (!sevenStageFlag)
            {
                // The flag is only set once obj exists, so without obj this step is retried every
                // frame of the window.
                if (obj != null)
                {
                    obj.transform.rotation = Quaternion.Euler(Vector3.zero);
                    objAnim = obj.transform.Find("body").GetComponentInChildren<Animator>();
                    obj.transform.localScale = 0.35f * Vector3.one;
                    obj.transform.position = cube.position;
                    obj.transform.SetParent(cube);
                    obj.transform.rotation = Quaternion.Euler(Vector3.zero);
                    obj.gameObject.SetActive(true);
                    // Fit is played on both the body Animator and SmallPlayerAnim's animator; obj
                    // must have a body child and a SmallPlayerAnim component.
                    objAnim.Play("Fit");
                    obj.GetComponent<SmallPlayerAnim>().myAnimator.Play("Fit");
                    sevenStageFlag = true;
                }
            }
        }
        else if (dTime >= (sevenStageTime + sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime) &&
        dTime < (0.1f + sevenStageTime + sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime))
        {
            if (!eightStageFlag)
            {
                // Stage eight lasts a fixed 0.1 seconds: PlayerMain is shown with its animator
                // object hidden, and reattached under playerNode at captainScale.
                PlayerMain.Instance.gameObject.SetActive(true);
                PlayerMain.Instance.myAnimator.gameObject.SetActive(false);

                PlayerMain.Instance.myTF.SetParent(PlayerControl.Instance.playerNode);
                PlayerMain.Instance.myTF.localScale = Vector3.one * PlayerControl.Instance.captainScale;
                PlayerMain.Instance.myTF.localPosition = Vector3.zero;
                PlayerMain.Instance.myTF.rotation = Quaternion.Euler(Vector3.zero);

                eightStageFlag = true;
            }
        }
        else if (dTime >= (0.1f + sevenStageTime + sixStageTime + fiveStageTime + fourStageTime + threeStageTime + twoStageTime + oneStageTime))
        {
            // After the last window: this branch has no flag and ends by handing this object to
            // PoolManager.Despawn.
            if(TSingleton<Global>.Instance.uiIns!=null)
            {
                TSingleton<Global>.Instance.uiIns.ShowBtn();
            }
           
            // Left and right players, when present, are put back at their origin positions,
            // released from isInterruptLogic, shown and set to Idle.
            for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
            {
                if(PlayerRight.Instance)
                {
                    PlayerRight.Instance.myTF.position = PlayerControl.Instance.playerOriginPosRight.position;
                    PlayerRight.Instance.isInterruptLogic = false;
                    PlayerRight.Instance.myTF.rotation = Quaternion.Euler(Vector3.zero);
                    PlayerRight.Instance.gameObject.SetActiveSafe(true);
                    PlayerRight.Instance.SetAnimState(PlayerAnimState.Idle);
                }

                if (PlayerLeft.Instance)
                {
                    PlayerLeft.Instance.myTF.position = PlayerControl.Instance.playerOriginPosLeft.position;
                    PlayerLeft.Instance.isInterruptLogic = false;
                    PlayerLeft.Instance.myTF.rotation = Quaternion.Euler(Vector3.zero);
                    PlayerLeft.Instance.gameObject.SetActiveSafe(true);
                    PlayerLeft.Instance.SetAnimState(PlayerAnimState.Idle);
                }
            }
            // The animator object hidden in stage eight is shown again before Combine runs, and
            // the saved isTryRole is restored after it.
            PlayerMain.Instance.myAnimator.gameObject.SetActive(true);
			PlayerMain.Instance.Combine();
            PlayerMain.Instance.isTryRole = isTry;
            CameraFollow.Instance.cam.enabled = true;
            // obj is hidden, reset to unit scale and zero local rotation under PlayerCreator, and
            // stored in its objList.
            obj.SetActive(false);
            obj.transform.SetParent(TSingleton<PlayerCreator>.Instance.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            TSingleton<PlayerCreator>.Instance.objList.Add(obj);

            // Auto attack and attack are ended on PlayerControl before this object returns to the
            // pool.
            PlayerControl.Instance.EndAutoAttack();
            PlayerControl.Instance.EndAttack();
            PoolManager.Instance.Despawn(gameObject);
        }
	}
}
