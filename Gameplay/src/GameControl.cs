/*
 * Runs the game session as a singleton that survives scene loads. EnterGame resets per-run state
 * and loads the Game scene asynchronously. Update shows that load as the first half of the
 * progress bar, then additively loads the level's light scene once. Loading then continues by
 * callbacks: OnRoadLoaded reads level data and fills pools, OnSpawnLoaded sets up ground and
 * players, and LoadPlayerCor builds the team and pre-instantiates extra role prefabs.
 * OnPlayerLoaded then schedules the entry camera and sets isInGame, after which Update checks the
 * level's win target each frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
    //数据
    [HideInInspector]
    public int levelId = 1; //关卡ID

    [CNName("关闭LOG", false)]
    public bool closeLog = false;

    /// <summary>
    /// Set in Awake; the last GameControl to wake replaces any earlier one.
    /// </summary>
    private static GameControl mInstance;
    public static GameControl Instance { get { return mInstance; } }
    public AssetManager assetManager;

    public GroundManager groundManager;
    public FingerControl fingerControl;
    public CameraAnimation cameraAnimation;

    [CNName("生成角色ID列表_Test", false)]
    public int[] CreatList;
    public CameraTest[] testCamera;

    public CameraTest curCamaraAnimData = null;
    /// <summary>
    /// Operation of the latest LoadSceneCor; Update reads it for progress and, once it is done, to
    /// start the light scene load.
    /// </summary>
    private AsyncOperation async;
    /// <summary>
    /// Loading progress from 0 to 1: Update fills 0 to 0.5 from the scene load, LoadPlayerCor only
    /// runs at exactly 0.8 and adds 0.15 spread over the team, and OnPlayerLoaded's delayed action
    /// sets 1.
    /// </summary>
    public float loadedPercent = 0;
    [System.NonSerialized]
    public BounceTrigger curBounce;
    [System.NonSerialized]
    public WinDoor curDoor;

	private float recordTimeScale = 0f;
	[HideInInspector]
	public bool isInGame = false;
	[HideInInspector]
	public bool isHeTi = false;

    /// <summary>
    /// These three counters are reset by InitData and BackToUI; Update compares one of them with
    /// curLevelData.levelTarget according to levelType (3 uses saveNum, 4 waveNum, 5 enemyNum).
    /// </summary>
    [System.NonSerialized]
	public int saveNum = 0;      //救的人数
	[System.NonSerialized]
	public int waveNum = 0;      //波数
	[System.NonSerialized]
	public int enemyNum = 0;     //敌人的数量
	[HideInInspector]
	public bool isGameWin = false;   //游戏是否胜利
    [HideInInspector]
    public UDataLevel curLevelData;   //当前关卡信息

	[HideInInspector]
	public bool isMoveTeach = false;     //是否显示过移动教学ui
    [HideInInspector]
    public bool isEndMoveTeach = false; //移动教学结束

	[HideInInspector]
	public bool isAttackTeach = false;   //是否显示过横扫攻击教学ui

	[HideInInspector]
	public bool isFristCage = false; //是否首次救人

    /// <summary>
    /// Distance along z from startMoveTeachPos that the player must pass to finish move teaching.
    /// </summary>
    public float moveTeachDis = 30; //教移动教学结束所需距离
    [HideInInspector]
    public bool isFirstLoad = true; //是否初次进入游戏
    [HideInInspector]
    public bool isCanAutoAttack;    //是否可以自动攻击

    [HideInInspector]
	public bool isLoadLight = false; //是否加载灯光关卡

    /// <summary>
    /// Kept so BackToUI can unload the additively loaded light scene; empty means none was loaded.
    /// </summary>
    private string lightName = "";  //灯光关卡名
    
    /// <summary>
    /// Set by StartMoveTeach; UpdateMoveTeach does nothing on level 1 until it is true.
    /// </summary>
    private bool isStartMoveTeachUI = false;
    [CNName("移动教学显示等待时间", false)]
    public float moveTeachTm = 1; //教学时显示UI等待时间
    /// <summary>
    /// True while the move prompt is on screen; blocks the idle timer from showing it again.
    /// </summary>
    private bool isShowMoveTeachUI;
    /// <summary>
    /// True from StartMoveTeach until the first EndMoveTeach, which records startMoveTeachPos;
    /// while true, neither the idle timer nor the distance check runs.
    /// </summary>
    private bool isShowMoveTeachUIFirst;
    /// <summary>
    /// Idle time gathered by UpdateMoveTeach, compared with moveTeachTm and reset to 0 when the
    /// prompt is shown.
    /// </summary>
    private float mMoveTeachTm; //教学时显示UI等待时间
    private Vector3 startMoveTeachPos; //开始移动时位置

    private bool isStartTeachAttackUI = false;

    /// <summary>
    /// Delay in seconds before OnPlayerLoaded's scheduled actions; LoadPlayerCor sets it to 2.
    /// </summary>
    private float waitTime = 0f;

    public void Awake()
    {
        mInstance = this;
        // Keeps this object and its state alive while the Game scene is loaded and unloaded.
        DontDestroyOnLoad(gameObject);
        isFirstLoad = true; 
        // The game side of the bridge the menus call into, as Testing registers the UI side.
        TSingleton<Global>.Instance.SetGameInterface(new GameImplementation());
        // Caps the frame rate at 35 outside the Windows editor; the editor keeps its default.
        if (Application.platform != RuntimePlatform.WindowsEditor)
            Application.targetFrameRate = 35;
    }

    // Use this for initialization
    private void Start()
    {
        // Logging stays on only in the Windows editor with closeLog unset.
        if (closeLog || Application.platform != RuntimePlatform.WindowsEditor)
            HowinLog.Close();
        else
            HowinLog.Open();

        recordTimeScale = 1;
    }

    /// <summary>
    /// Resets per-run state before the Game scene loads; EnterGame calls it first.
    /// </summary>
    private void InitData()
    {
		saveNum = 0;
		waveNum = 0;
		enemyNum = 0;
		isGameWin = false;
		isMoveTeach = IsMoveTeach();
        // Starts as the inverse of isMoveTeach; it turns true later, one second after
        // UpdateMoveTeach or EndMoveTeach sees the distance covered.
        isEndMoveTeach = !isMoveTeach;
		isAttackTeach = IsAttackTeach();
        isStartMoveTeachUI = false;
		// A first rescue is pending while the FirstCage pref is 0 or unset.
		isFristCage = UPlayerUtils.GetInt("FirstCage", 0) == 0;
		isHeTi = false; 
        isLoadLight = false;
        lightName = ""; 
        // isCanAutoAttack keeps its old value when no UI instance is registered.
        if (TSingleton<Global>.Instance.uiIns != null)
        {
            isCanAutoAttack = !IsAttackTeach();
        }
        if (TSingleton<FingerControl>.Instance != null)
            TSingleton<FingerControl>.Instance.Reset();
    }

    /// <summary>
    /// Loads in single mode, replacing loaded scenes while this object survives; Update polls async
    /// for progress.
    /// </summary>
    private IEnumerator LoadSceneCor(string name)
    {
        loadedPercent = 0f;
        async = SceneManager.LoadSceneAsync(name);
        yield return async;
    }

    public void LoadScene(string name)
    {
        // The string overload passes name as the coroutine's one argument.
        StartCoroutine("LoadSceneCor", name);
    }

    public void EnterGame()
    {
        InitData();
        StartCoroutine("LoadSceneCor", "Game");
    }

    public void LoadLevelInfo()
    {
        // Level rows are stored under levelId + 10000, so level 1 reads row 10001.
        curLevelData = UDataManager.GetValueById<UDataLevel>(levelId + 10000);
        
        //检查是否载具模式
        if (curLevelData != null && curLevelData.levelType == 5)
        {
            // Level type 5 plays in car mode; Update ends such levels through GameWinInCarMode
            // when enemyNum reaches the target.
            PlayerControl.Instance.isCarMode = true;
        }
        CameraFollow.Instance.SetSky(curLevelData.bgType);
        CameraFollow.Instance.SetWeather(curLevelData.weatherType);
    }

    public void BackToUI()
    {
        // Clears run counters and mutes the FX channel, which OnPlayerLoaded later sets back to 1,
        // then kills and hides players before unloading Game and any light scene.
        DataUtil.ClearTmpData();
        enemyNum = 0;
        waveNum = 0;
        saveNum = 0;
        USoundManager.SetVolume("FX", 0);
        PlayerControl.Instance.AllDead();
        TSingleton<PlayerCreator>.Instance.HideAll();
        SceneManager.UnloadSceneAsync("Game");
        if (lightName != "")
            SceneManager.UnloadSceneAsync(lightName);
    }

    // Update is called once per frame
    private void Update()
    {
        // Debug keys: each testCamera entry plays its animation at its target, or at the current
        // camera position when the target is null.
        for (int i = 0; i < testCamera.Length; i++)
        {
            if (Input.GetKeyDown(testCamera[i].key))
            {
                StartCameraAnimation(testCamera[i].type, testCamera[i].target == null ? CameraFollow.Instance.cam.transform.position : testCamera[i].target.transform.position);
            }
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            CameraFollow.Instance.ShakeCamera();
        }

        // While Game loads, progress fills the first half of the bar: async.progress 0.9 shows as
        // 0.45.
        if (async != null && !async.isDone)
        {
            loadedPercent = async.progress * 0.5f;
        }
        else if(async != null && async.isDone && !isLoadLight)
        {
            // Runs once after the load, because isLoadLight is set whether or not the level names
            // a light scene; that scene is added on top of Game.
            curLevelData = UDataManager.GetValueById<UDataLevel>(levelId + 10000);
            if (curLevelData.levelLight != null && curLevelData.levelLight != "")
            {
                lightName = curLevelData.levelLight;
                SceneManager.LoadSceneAsync(curLevelData.levelLight,LoadSceneMode.Additive);
            }
            isLoadLight = true;
        }

        // More debug keys: A starts the skill, Z the special attack, C spawns an enemy from the
        // pool.
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayerMain.Instance.StartSkill();
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            PlayerMain.Instance.SetAnimState(PlayerAnimState.SpecialAttack);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            PoolManager.Instance.Spawn("Enemy", "EnemyFox_Basic");
        }
        UpdateMoveTeach();
        UpdateAttackTeach();
        // Win is checked only in game, with level data, no win yet, a living team and no camera
        // animation active; types 1 and 2 have no target here. Example: type 3 with levelTarget 5
        // wins on the first frame saveNum is 5 or more.
        if (isInGame && curLevelData != null && !isGameWin && !PlayerControl.Instance.IsAllDead() && !cameraAnimation.isActiveAndEnabled)
        {
            switch (curLevelData.levelType)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    if (saveNum >= curLevelData.levelTarget)
                        PlayGameWinCamera();
                    break;
                case 4:
                    if (waveNum >= curLevelData.levelTarget)
                        PlayGameWinCamera();
                    break;
                case 5:
                    if (enemyNum >= curLevelData.levelTarget)
                        GameWinInCarMode();
                    break;
            }

        }
            
    }

    public void UpdateMoveTeach()
    {
        // Move teaching exists only on level 1; on any other level it is marked finished every
        // frame.
        if (levelId != 1)
        {
            isMoveTeach = false;
            isEndMoveTeach = true;
            return;
        }
        if (isInGame && isMoveTeach && isStartMoveTeachUI)
        {
            // The editor and device branches differ only in the idle test: mouse button 0 up
            // versus no touch in progress.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // After the first prompt is dismissed, idling longer than moveTeachTm seconds
                // shows the prompt again and stops running.
                if (!isShowMoveTeachUIFirst && !isShowMoveTeachUI && !Input.GetMouseButton(0))
                {
                    mMoveTeachTm += Time.deltaTime;
                    if (mMoveTeachTm > moveTeachTm)
                    {
                        isShowMoveTeachUI = true;
                        TSingleton<Global>.Instance.uiIns.SetTeachMove(true);
                        PlayerControl.Instance.StopRun();
                        mMoveTeachTm = 0;
                    }
                }

                // Passing moveTeachDis along z since the first EndMoveTeach finishes teaching;
                // e.g. start z 10 and distance 30 finish once z passes 40. Clearing isMoveTeach
                // keeps this block from running again.
                if (!isShowMoveTeachUIFirst && (PlayerControl.Instance.transform.position.z - startMoveTeachPos.z > moveTeachDis))
                {
                    isMoveTeach = false;
                    UPlayerUtils.Save("MoveTeach", 1);
                    if (TSingleton<Global>.Instance.uiIns != null)
                    {
                        TSingleton<Global>.Instance.uiIns.ShowGameTarget();
                    }
                    TSingleton<BackgroundWorker>.Instance.Play(1, () => isEndMoveTeach = true);
                }


            }
            else
            {
                // On devices the player counts as idle when no touch is held; a touch in its Ended
                // phase counts as released.
                if (!isShowMoveTeachUIFirst && !isShowMoveTeachUI && !(Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended))
                {
                    mMoveTeachTm += Time.deltaTime;
                    if (mMoveTeachTm > moveTeachTm)
                    {
                        isShowMoveTeachUI = true;
                        TSingleton<Global>.Instance.uiIns.SetTeachMove(true);
                        PlayerControl.Instance.StopRun();
                        mMoveTeachTm = 0;
                    }
                }

                if (!isShowMoveTeachUIFirst && (PlayerControl.Instance.transform.position.z - startMoveTeachPos.z > moveTeachDis))
                {
                    isMoveTeach = false;
                    UPlayerUtils.Save("MoveTeach", 1);
                    if (TSingleton<Global>.Instance.uiIns != null)
                    {
                        TSingleton<Global>.Instance.uiIns.ShowGameTarget();
                    }
                    TSingleton<BackgroundWorker>.Instance.Play(1, () => isEndMoveTeach = true);
                }


            }
        }
    }

    public void UpdateAttackTeach()
    {
        // Only clears isAttackTeach away from level 3; on level 3 the flag stays as IsAttackTeach
        // and EndAttackTeach set it.
        if (levelId != 3)
        {
            isAttackTeach = false;
            return;
        }
    }


    public void OnRoadLoaded()
    {
        // Level info must be read before pooling starts; OnSpawnLoaded runs as the pool's
        // completion callback.
        LoadLevelInfo();
        PoolManager.Instance.Initalize(OnSpawnLoaded);
    }

    private void OnSpawnLoaded()
    {
        // Ground setup is skipped when no GroundManager exists; players are initialised either
        // way.
        if(GroundManager.instance != null)
            GroundManager.instance.Initialize(false);
        PlayerControl.Instance.Init();

        CurvedShaderManager.Instance.RestoneCurved(true);
    }

    public void LoadPlayer()
    {
        StartCoroutine(LoadPlayerCor());
    }

    public IEnumerator LoadPlayerCor()
    {
        bool isHave = false;
        bool isLoad = false;
        // Does nothing unless loading stands at exactly 0.8, as this is a float equality test.
        if (loadedPercent != 0.8f)
            yield break;

        // Creates each CreatList role: index 0 at playerNode, 1 at the left origin, the rest at
        // the right origin, with PlayerType cast from the index. Each step adds 0.15 / count, so
        // three roles take loading from 0.8 to 0.95.
        for (int i = 0; i < CreatList.Length; i++)
        {
            loadedPercent += 0.15f / CreatList.Length;
            Vector3 pos;
            if (i == 0)
                pos = PlayerControl.Instance.playerNode.position;
            else if (i == 1)
                pos = PlayerControl.Instance.playerOriginPosLeft.position;
            else
                pos = PlayerControl.Instance.playerOriginPosRight.position;
            int grade = DataUtil.GetRoleGrade(CreatList[i]);
            if (!TSingleton<PlayerCreator>.Instance.HavePlayer(CreatList[i]))
                isLoad = true;
            PlayerBase player = TSingleton<PlayerCreator>.Instance.CreatPlayer(CreatList[i], grade, (PlayerType)i, pos, false, null, false);
            if (i == 0)
                player.transform.localScale = PlayerControl.Instance.captainScale * Vector3.one;
            yield return new WaitForEndOfFrame();
        }

        waitTime = isLoad ? 2 : 2;

        // Chooses extra role prefabs to pre-instantiate by captain role and level; 1010 is listed
        // enough times to bring its count to two. Example: level 1, captain not 1009, one 1010
        // already present, gives {1009, 1010}.
        int[] newCreateList = new int[0];
        if (PlayerControl.Instance.playerList[0].roleId == 1009)
        {
            //如果当前role为1009，则加载1010的列表
            isHave = true;
            var roleData = UDataManager.GetValueById<UDataRole>(1010);
            string roleKey = string.Format("Player_{0}_{1}", 1010, roleData.name);
            if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 0)
                newCreateList = new int[] { 1010, 1010 };
            else if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 1)
                newCreateList = new int[] { 1010 };
            else
                newCreateList = new int[0];
        }
        else if (levelId == 1 && PlayerControl.Instance.playerList[0].roleId != 1009)
        {
            isHave = true;
            var roleData = UDataManager.GetValueById<UDataRole>(1010);
            string roleKey = string.Format("Player_{0}_{1}", 1010, roleData.name);
            if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 0)
                newCreateList = new int[] { 1009, 1010, 1010 };
            else if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 1)
                newCreateList = new int[] { 1009, 1010 };
            else
                newCreateList = new int[] { 1009 };
        }
        else if (levelId == 3 && (UDataSupport.Instance.GetItemCount(1007) < 1 || UDataSupport.Instance.GetItemCount(1008) < 1 || UDataSupport.Instance.GetItemCount(1009) < 1))
        {
            isHave = true;
            newCreateList = new int[] { 1006, 1007, 1008 };
        }
        else if (levelId == 5 && UDataSupport.Instance.GetItemCount(1009) < 1)
        {
            isHave = true;
            var roleData = UDataManager.GetValueById<UDataRole>(1010);
            string roleKey = string.Format("Player_{0}_{1}", 1010, roleData.name);
            if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 0)
                newCreateList = new int[] { 1009, 1010, 1010 };
            else if (TSingleton<PlayerCreator>.Instance.GetPlayerNum(roleKey) == 1)
                newCreateList = new int[] { 1009, 1010 };
            else
                newCreateList = new int[] { 1009 };
        }

        if (isHave)
        {
            for (int i = 0;i < newCreateList.Length;i ++)
            {
                UDataRole roleData = UDataManager.GetValueById<UDataRole>(newCreateList[i]);
                string roleKey = string.Format("Player_{0}_{1}", newCreateList[i], roleData.name);
                // Roles other than 1010 are instantiated only when PlayerCreator has none; 1010
                // entries are instantiated each time. Every copy is named by its key, added to
                // objList, its body meshes combined, parented under PlayerCreator and left
                // inactive.
                if (!TSingleton<PlayerCreator>.Instance.HavePlayer(roleKey) && newCreateList[i] != 1010)
                {
                    GameObject obj = Instantiate(Resources.Load("Player/" + roleKey, typeof(GameObject))) as GameObject;
                    obj.name = roleKey;
                    TSingleton<PlayerCreator>.Instance.objList.Add(obj);
                    var Cp = obj.GetComponent<PlayerChangeLook>();
                    if (Cp != null)
                        Cp.Show(0, newCreateList[i], true);
                    obj.transform.Find("body").gameObject.SendMessage("CombineMesh");
                    obj.transform.SetParent(TSingleton<PlayerCreator>.Instance.transform);
                    obj.SetActive(false);

                    yield return new WaitForEndOfFrame();

                }
                else if (newCreateList[i] == 1010)
                {
                    GameObject objA = Instantiate(Resources.Load("Player/" + roleKey, typeof(GameObject))) as GameObject;

                    objA.name = roleKey;
                    TSingleton<PlayerCreator>.Instance.objList.Add(objA);
                    objA.transform.Find("body").gameObject.SendMessage("CombineMesh");
                    objA.transform.SetParent(TSingleton<PlayerCreator>.Instance.transform);
                    objA.SetActive(false);

                    yield return new WaitForEndOfFrame();

                }


            }
        }

        // Runs after every creation step has finished.
        OnPlayerLoaded();
    }

    public void Relive()
    {
        PlayerControl.Instance.Relive();
    }

    private void OnPlayerRelived()
    {
        HowinLog.Log("OnPlayerRelived");
        // Plays the relive camera 0.3 seconds later at the team's node.
        TSingleton<BackgroundWorker>.Instance.Play(0.3f, () => Instance.StartCameraAnimation(CameraAniType.PlayerRelive, PlayerControl.Instance.playerNode.position));
    }

    private void OnPlayerLoaded()
    {
		fingerControl = TSingleton<FingerControl>.Instance;
        RefreshCaptainSkill();

		// After waitTime FX sound comes back and the jump-in starts; 0.2 seconds later music, full
		// progress, the entry camera and isInGame follow, with finger control turned off.
		TSingleton<BackgroundWorker>.Instance.Play(waitTime, () =>
        {
            USoundManager.SetVolume("FX", 1);
            PlayerMain.Instance.IsJumpCome();
        });
		TSingleton<BackgroundWorker>.Instance.Play(waitTime + 0.2f, () =>
        {
            SoundManager.PlayBgm("战斗_BGM");
			loadedPercent = 1;
			Instance.StartCameraAnimation(CameraAniType.PlayerCome, PlayerMain.Instance.myTF.position);
			PlayerControl.Instance.StartPlayerCome();
			TSingleton<FingerControl>.Instance.SetCanControl(false);
			isInGame = true;
        });
        // The bool cast uses Unity's object test, so a destroyed StartGround counts as absent.
        if ((bool)StartGround.Instance)
            StartGround.Instance.SetStartGroundType(curLevelData.sceneType,curLevelData.levelLight);
    }

    //刷新队长技
    public void RefreshCaptainSkill()
    {
        if(CaptainSkillManager.Instance != null)
        {
            // Captain skill data is indexed by roleId - 1001: role 1003 uses entry 2; ids beyond
            // the table get null.
            if (PlayerMain.Instance.roleId - 1001 < CaptainSkillManager.Instance.captainSkillData.Length )
                PlayerControl.Instance.captainSkillData = CaptainSkillManager.Instance.captainSkillData[PlayerMain.Instance.roleId - 1001].data;
            else
                PlayerControl.Instance.captainSkillData = null;
            PlayerControl.Instance.InitCaptainSkill();
        }
        
    }

    public void StartCameraAnimation(CameraAniType type, Vector3 pos, int roldId = 0)
    {
        // The object is activated first; while it is active, Update skips the win check.
        cameraAnimation.gameObject.SetActive(true);
        cameraAnimation.StartAnimation(type, pos, roldId);
    }

    public void PlayGameWinCamera()
    {
        PlayerControl.Instance.playerNode.localPosition = Vector3.zero;
        isGameWin = true;
        // Level types 2, 3 and 4 use the no-boss win camera and kill all enemies; other types
        // choose a camera by whether the captain is role 1010.
        if (curLevelData.levelType == 2 || curLevelData.levelType == 3 || curLevelData.levelType == 4)
        {
            StartCameraAnimation(CameraAniType.普通胜利_无boss, PlayerControl.Instance.playerNode.position);
            EnemyManager.Instance.KillAll();
        }
        else
        {
            if (PlayerMain.Instance.roleId == 1010)
            {
                StartCameraAnimation(CameraAniType.PlayerWinHeTi, PlayerControl.Instance.playerNode.position);
            }
            else
                StartCameraAnimation(CameraAniType.PlayerWin, PlayerControl.Instance.playerNode.position);
        }
        PlayerControl.Instance.ShowExpression(true);
        PlayerControl.Instance.ResetPosRightNow();
    }

    public void GameWinInCarMode()
    {
        // Stops any running camera animation, then hides controls, ends attacks, moves the curve
        // pivot to the follow camera and swaps the car sound. The completion UI follows 0.8
        // seconds later and GameWin at 2 seconds.
        if (cameraAnimation.isActiveAndEnabled)
            cameraAnimation.StopAnimation();
        isGameWin = true;
        if(TSingleton<Global>.Instance.uiIns != null)
        {
            TSingleton<Global>.Instance.uiIns.CloseBtn();
        }
        PlayerControl.Instance.EndAttack();
        PlayerControl.Instance.EndAutoAttack();
        CurvedShaderManager.Instance.curveWorld.pivotPoint = CameraFollow.Instance.transform;
        CameraFollow.Instance.SetEnable(false);
        PlayerControl.Instance.speed = 20;
        USoundManager.Stop(PlayerControl.Instance.carAudio);
        USoundManager.Play(PlayerControl.Instance.carAudio2);
		TSingleton<BackgroundWorker>.Instance.Play(0.8f, () =>
        {
            if (TSingleton<Global>.Instance.uiIns != null)
            {
                TSingleton<Global>.Instance.uiIns.ShowCompleteUI();
            }
        });
        TSingleton<BackgroundWorker>.Instance.Play(2f, () =>
        {
            GameWin();
        });
        
    }

    public void GameWin()
    {
        if (TSingleton<Global>.Instance.uiIns != null)
            TSingleton<Global>.Instance.uiIns.GameComplete();
        // Also set here for callers that reach GameWin directly.
        isGameWin = true;
        SoundManager.StopBgm();
        PlayerControl.Instance.StopRun();
    }

    public void GameFail()
    {
        if (TSingleton<Global>.Instance.uiIns != null)
            TSingleton<Global>.Instance.uiIns.GameFail(PlayerControl.Instance.lastDeadPlayerId);
    }

    public void SetTimeScale(float _mTimeScale)
    {
        Time.timeScale = _mTimeScale;
    }

    public void RecoveryTimeScale()
    {
        // Always restores 1, not any earlier scale.
        Time.timeScale = 1;
    }


    public bool IsFirstCome()
    {
        // True while the FirstCome pref is unset or no level is finished.
        if (UPlayerUtils.GetInt("FirstCome", 0) == 0 || TSingleton<Global>.Instance.uiIns.GetCurFinishedMaxLevelId() < 1)
            return true;
        return false;
    }
    public void EndFirstCome()
    {
        UPlayerUtils.Save("FirstCome", 1);
    }

    public bool IsMoveTeach()
    {
        if (UPlayerUtils.GetInt("MoveTeach", 0) == 0 || TSingleton<Global>.Instance.uiIns.GetCurFinishedMaxLevelId() < 1)
            return true;
        return false;
    }

	public void EndMoveTeach()
	{

        // The first call after StartMoveTeach records the start position for the distance check,
        // so that call never passes it.
        if (isShowMoveTeachUIFirst)
        {
            isShowMoveTeachUIFirst = false;
            startMoveTeachPos = PlayerControl.Instance.transform.position;
        }
        // Every call gives control back, clears the prompt flag and resumes running.
        TSingleton<FingerControl>.Instance.SetCanControl(true);
        if (isShowMoveTeachUI)
            isShowMoveTeachUI = false;

        if (!isShowMoveTeachUIFirst && PlayerControl.Instance.transform.position.z - startMoveTeachPos.z > moveTeachDis)
        {//走完指定距离执行初始教学结束
            TSingleton<BackgroundWorker>.Instance.Play(1, () => isEndMoveTeach = true);
            isMoveTeach = false;
            UPlayerUtils.Save("MoveTeach", 1);
            if (TSingleton<Global>.Instance.uiIns != null)
            {
                TSingleton<Global>.Instance.uiIns.ShowGameTarget();
            }
        }
        
        PlayerControl.Instance.StartRun();
    }

    public bool IsAttackTeach()
    {
        // True while the AttackTeach pref is unset or the highest finished level is below 3.
        if (UPlayerUtils.GetInt("AttackTeach", 0) == 0 || TSingleton<Global>.Instance.uiIns.GetCurFinishedMaxLevelId() < 3)
            return true;
        return false;
    }

    public void EndAttackTeach()
    {
        // isAttackTeach clears one second later; time scale returns to 1 at once, undoing
        // StartAttackTeach.
        TSingleton<BackgroundWorker>.Instance.Play(1, () => isAttackTeach = false);
        UPlayerUtils.Save("AttackTeach", 1);
        RecoveryTimeScale();
        isCanAutoAttack = true;
        if (TSingleton<Global>.Instance.uiIns != null)
        {
            TSingleton<Global>.Instance.uiIns.ShowGameTarget();
        }
    }

    public void StartMoveTeach()
    {
        TSingleton<Global>.Instance.uiIns.SetTeachMove(true);
        isShowMoveTeachUI = true;
        isShowMoveTeachUIFirst = true;
        isStartMoveTeachUI = true;
        PlayerControl.Instance.StopRun();
    }

    public void StartAttackTeach()
    {
        TSingleton<Global>.Instance.uiIns.SetTeachAttack(true);
        TSingleton<FingerControl>.Instance.SetCanControl(true);
        isStartTeachAttackUI = true;
        // Freezes time until EndAttackTeach restores it.
        SetTimeScale(0);
    }

    public void LoadResources()
    {
        PoolManager.Instance.FirstLoad();
    }
}
