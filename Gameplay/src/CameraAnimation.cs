/*
 * Plays scripted camera shots on a dedicated camera: StartAnimation picks an Animator state from
 * the shot type, disables the main camera, stops the player and input, and precomputes where the
 * rig parent should travel; Update slides the parent along the shot's AnimData windows and calls
 * StopAnimation once the state finishes. StopAnimation restores the main camera, input, buttons
 * and running, then deactivates the object, whose OnDisable clears curType. Win and boss-death
 * shots are held: StopAnimation returns early for them, and StartAnimation refuses new shots after
 * those and PlayerFail until curType is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
[System.Serializable]
public class CameraTest
{
    public KeyCode key;
    public CameraAniType type;
    [CNName("测试用目标点")]
    public Transform target;
}
/// <summary>
/// 不要轻易更改 CameraAniType 中摄像机动画的类型顺序
/// </summary>
public class CameraAnimation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last CameraAnimation to wake is the one Instance returns.
    /// </summary>
    private static CameraAnimation mInstance;
    public static CameraAnimation Instance
    {
        get
        {
            return mInstance;
        }
    }
    private Camera selfCamera;
    public Animator selfAnimator;
    public Transform parent;

    //开始运动时的摄像机父物体坐标
    private Vector3 startPos;
    //结束运动时的摄像机父物体坐标
    private Vector3 endPos;

    /// <summary>
    /// Length in seconds of the current Animator state, read lazily in Update, where 0 means not
    /// yet read; mTime is seconds since the shot started.
    /// </summary>
    private float totolTime;
    private float mTime;
    private bool isStartAnim;

    //当前摄像机动画
    private List<AnimData> curAnimData;
    //移动向量
    private Vector3 moveVec;

    [HideInInspector]
    public List<CameraAnimData> animDataList = new List<CameraAnimData>();
    [HideInInspector]
    public CameraAniType curType;

    //自动攻击
    private bool isPlayerAutoAttack = false;
    private bool isAttack = false;

    private bool isBtnClosed = false;

    private int defaultCullingMask;
    private bool isPlay = false;
    public Camera mainCamera;

	[CNName("灰太狼二世镜头结束")]
	public string bomb1EndAudio;
	[CNName("机器人镜头结束")]
	public string bomb2EndAudio;

    void Awake()
    {
        mInstance = this;
        selfCamera = transform.GetComponent<Camera>();
        selfAnimator = transform.GetComponent<Animator>();
        isBtnClosed = false;
    }
    void Start()
    {
        // The object deactivates itself right after registering, so Update does not run until it
        // is activated again.
        GameControl.Instance.cameraAnimation = this;
        gameObject.SetActive(false);
        defaultCullingMask = selfCamera.cullingMask;
        mainCamera = Camera.main;
    }
    void Update()
    {
        if (isStartAnim)
            mTime += Time.deltaTime;

        // StartAnimation resets totolTime to 0, so the new state's length is read here on the next
        // frame.
        if (totolTime == 0)
            totolTime = selfAnimator.GetCurrentAnimatorStateInfo(0).length;
        // The first window moves the parent from startPos toward endPos, with progress being
        // elapsed time inside the window over its length. E.g. a 2 s clip with window 0.1–0.4
        // spans 0.2–0.8 s, and at mTime 0.5 the curve is evaluated at 0.5; with a curve rising
        // from 0 to 1 the parent ends at endPos.
        if (curAnimData.Count >= 1 && mTime > curAnimData[0].startTimePoint * totolTime && mTime < curAnimData[0].endTimePoint * totolTime)
        {
            parent.position = startPos + moveVec * curAnimData[0].speedCurve.Evaluate((mTime - curAnimData[0].startTimePoint * totolTime) / ((curAnimData[0].endTimePoint - curAnimData[0].startTimePoint) * totolTime));
        }
        else if (curAnimData.Count >= 2 && mTime > curAnimData[1].startTimePoint * totolTime && mTime < curAnimData[1].endTimePoint * totolTime)
        {
            // The second window moves back from endPos by the same vector, so a rising curve
            // returns the parent to startPos; as an else-if it is skipped while the first window
            // is active.
            parent.position = endPos - moveVec * curAnimData[1].speedCurve.Evaluate((mTime - curAnimData[1].startTimePoint * totolTime) / ((curAnimData[1].endTimePoint - curAnimData[1].startTimePoint) * totolTime));
        }

        if (selfAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
        {
            StopAnimation();
        }
    }

    public void StopAnimation()
    {
        // Win and boss-death shots stop here, leaving the shot camera active and the main camera
        // off.
        if (curType == CameraAniType.PlayerWin || curType == CameraAniType.PlayerWinRight || curType == CameraAniType.PlayerWinHeTi || curType == CameraAniType.螃蟹怪死亡 || curType == CameraAniType.普通胜利_无boss || curType == CameraAniType.泰迪熊死亡 || curType == CameraAniType.舞台狼死亡)
            return;

        if (GameControl.Instance.isInGame == false)
            return;
        
        if (curType == CameraAniType.PlayerTry)
            PlayerControl.Instance.TryRoleEnd();

        if (curType == CameraAniType.BossCome1)
            USoundManager.Play(bomb1EndAudio);
        if (curType == CameraAniType.BossCome2)
            USoundManager.Play(bomb2EndAudio);

        isPlay = false;
        mainCamera.enabled = true;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        if (curType == CameraAniType.PlayerCome)
            PlayerControl.Instance.isPlayCameraAnimEnd = true;

        else
        {
            if (curType == CameraAniType.PlayerFail)
            {
                // Clearing isStartAnim lets GameFail fire only once; the early return skips
                // re-enabling input, showing buttons and deactivation.
                if (Global.Instance.uiIns != null && isStartAnim)
                {
                    Global.Instance.uiIns.GameFail(PlayerControl.Instance.lastDeadPlayerId);
                    isStartAnim = false;
                    return;
                }
            }

            if (!EnemyManager.Instance.lockScreen && GameControl.Instance)
            {
                // After PlayerSkill, running resumes only when GameControl has no curBounce; other
                // shots resume it unless EnemyManager's lockScreen is set.
                if (curType != CameraAniType.PlayerSkill || GameControl.Instance.curBounce == null)
                    PlayerControl.Instance.StartRun(true);
            }
        }


        // These four shot types leave finger input off and close the skill screen effect instead.
        if (curType != CameraAniType.PlayerSkill && curType != CameraAniType.PRESET && curType != CameraAniType.PlayerJump && curType != CameraAniType.PlayerFail)
        {
            FingerControl.Instance.SetCanControl(true);
        }
        else
        {
            Global.Instance.uiIns.CloseSkillScreenEffect();
        }


        
        if (Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.ShowBtn();
        }

        if (Global.Instance != null && curType == CameraAniType.PlayerCome)
            Global.Instance.uiIns.GameRunBeginCameraOver();

        if (GameControl.Instance.isCanAutoAttack && PlayerControl.Instance != null)
            PlayerControl.Instance.StartAutoAttack();


        isStartAnim = false;
        gameObject.SetActive(false);
    }

    public void StartAnimation(CameraAniType type, Vector3 pos, int roldId = 0)
    {
        // A shot already in its Animator state is not restarted; the check uses the plain type
        // name, not a roldId variant.
        if (selfAnimator.GetCurrentAnimatorStateInfo(0).IsName(type.ToString()))
            return;

        // Blocks any new shot while a held win, boss-death or fail shot is current.
        if (curType == CameraAniType.PlayerWin || curType == CameraAniType.PlayerWinRight || curType == CameraAniType.PlayerWinHeTi || curType == CameraAniType.螃蟹怪死亡 || curType == CameraAniType.普通胜利_无boss || curType == CameraAniType.泰迪熊死亡
            || curType == CameraAniType.舞台狼死亡 || curType == CameraAniType.PlayerFail)
            return;

        isPlay = true;
        // Restores the full mask first so layers hidden by the previous shot don't stay hidden.
        selfCamera.cullingMask = defaultCullingMask;
        selfAnimator.speed = 1.0f;

        parent.localPosition = Vector3.zero;
        if(type == CameraAniType.PlayerWin || type == CameraAniType.PlayerWinRight || type == CameraAniType.PlayerWinHeTi|| type == CameraAniType.螃蟹怪死亡 || type == CameraAniType.普通胜利_无boss || type == CameraAniType.泰迪熊死亡 || type == CameraAniType.舞台狼死亡)
        {
            PlayerControl.Instance.ResetPosRightNow();
            PlayerControl.Instance.ResetPlayerAnimState();
            PlayerControl.Instance.EndAttack();
        }

        //boss攻击5结束后，屏幕特效要关闭
        if (curType == CameraAniType.BossBomb2_Attack5 && type != CameraAniType.BossBomb2_Attack5)
        {
            if (Global.Instance.uiIns != null) Global.Instance.uiIns.CloseSkillScreenEffect();
        }

        // With parent at local zero, endPos = startPos + moveVec works out to pos plus the main
        // camera's y/z offset from the reference node (playerNode for types whose name contains
        // Player, enemyAniTras otherwise), with x taken straight from pos. E.g. pos (3,0,5),
        // camera y/z (4,-10), node y/z (1,0) gives endPos (3,3,-5).
        Vector3 deltaPos = new Vector3(0, mainCamera.transform.position.y, mainCamera.transform.position.z) - parent.position;
        moveVec = pos + deltaPos - (type.ToString().Contains("Player") ? new Vector3(0, PlayerControl.Instance.playerNode.position.y, PlayerControl.Instance.playerNode.position.z) : new Vector3(0, PlayerControl.Instance.enemyAniTras.position.y, PlayerControl.Instance.enemyAniTras.position.z));
        // A nonzero roldId selects a variant state such as PlayerSkill_2; PlayerCome ignores it.
        if (type == CameraAniType.PlayerCome)
        {
			// The first arrival in level 1 uses the ComeFirst state instead of PlayerCome.
			if (GameControl.Instance.IsFirstCome() && GameControl.Instance.levelId == 1)
			{
				selfAnimator.Play("ComeFirst");
				
			}
			else
			{
				selfAnimator.Play(type.ToString());
			}
		}

        else if (roldId != 0)
            selfAnimator.Play(type + "_" + roldId);
        else
            selfAnimator.Play(type.ToString());
        isStartAnim = true;

        // No break: if several entries share the type, curAnimData comes from the last and every
        // entry's layers are removed from the mask.
        for (int i = 0; i < animDataList.Count; i++)
        {
            if (type == animDataList[i].type)
            {
                curAnimData = animDataList[i].data;
                
                for (int j = 0; j < animDataList[i].shieldLayer.Count; j++)
                {
                    selfCamera.cullingMask -= 1 << (int)animDataList[i].shieldLayer[j];
                }
            }
        }

        totolTime = 0;

        startPos = parent.position;
        endPos = startPos + moveVec;
        mTime = 0;

        curType = type;
       
        PlayerControl.Instance.StopRun(true);

        isPlayerAutoAttack = PlayerControl.Instance.isAutoAttack;
        isAttack = PlayerControl.Instance.isAttack;
        PlayerControl.Instance.EndAutoAttack();
        
        FingerControl.Instance.SetCanControl(false);
        
        //boss攻击5动画开始后，屏幕特效要开始
        if (type == CameraAniType.BossBomb2_Attack5 && Global.Instance.uiIns != null)
            Global.Instance.uiIns.ShowBossAttck5Effect();

        if (type == CameraAniType.BossCome1 || type == CameraAniType.BossCome2 || type == CameraAniType.泰迪熊出场 || type == CameraAniType.舞台狼出场)
        {
            PlayerControl.Instance.ResetPosRightNow();
        }

        // The shot camera renders in place of the main camera until StopAnimation re-enables it.
        mainCamera.enabled = false;
        if (Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.CloseBtn();
        }
    }

    public void OnDisable()
    {
        // Clearing curType here is what releases the lock on new shots after a held shot.
        curType = CameraAniType.None;
    }
}
