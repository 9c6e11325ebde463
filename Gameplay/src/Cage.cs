/*
 * Implements a cage enemy that locks the screen as the player approaches and unlocks when told to.
 * CheckLock moves it from 未锁屏 to 锁屏 within lockDistance. After SetCanUnLock, the next CheckLock
 * moves it to 已解锁, adjusting EnemyManager's lock counters and GameControl's saveNum. A cage more
 * than 10 units behind the player along z is sent to its Destroy state.
 */
using UnityEngine;

public class Cage : EnemyBase
{
    //释放的绵羊
    public GameObject sheepObj;
    //是否可以解锁
    private bool isCanUnLock;
    //产生大金币的cd
    public float creatCoinCd;
    //绵羊感谢语音
    public string thanksAudio;
    //大金币参数配置
    public BigCoinConfig[] coinConfig;
    public override void Awake()
    {
        base.Awake();
    }
    public override void OnEnable()
    {
        base.OnEnable();
        sheepObj.SetActive(true);       
        isCanUnLock = false;
        // Cleared so that a reused cage starts alive.
        beDead = false;
    }
    public override void Update()
    {
        base.Update();
        // The state check stops ToDestroy from being resent every frame once the FSM is already in
        // Destroy.
        if (transform.position.z < PlayerControl.Instance.transform.position.z - 10f && !myPMF.ActiveStateName.Equals("Destroy"))
        {
            SetActionEvent("ToDestroy", true);
        }
        
    }
    protected override void CheckLock()
    {
        //锁屏状态
        if (isLock && transform.position.z - PlayerControl.Instance.transform.position.z < lockDistance && lockStatus == LockStatus.未锁屏)
        {   
            EnemyManager.Instance.lockEnemyNum += 1;
            lockStatus = LockStatus.锁屏;
            //锁屏后有冲天特效
            SetActionEvent("ToUp", true);
            // Only the first cage to lock while isFristCage is set plays the camera animation; the
            // flag is then cleared.
            if (GameControl.Instance != null && GameControl.Instance.isFristCage)
            {
                GameControl.Instance.StartCameraAnimation(CameraAniType.第一次出现笼子, transform.position);
                GameControl.Instance.isFristCage = false;
                UPlayerUtils.Save("FirstCage", 1);
            }
        }
        //解锁状态
        if (lockStatus == LockStatus.锁屏 && isCanUnLock)
        {
           
            // Unlocking reverses the lock count and also lowers lockEnemyNumInScreen. Moving to
            // 已解锁 makes this branch run only once.
            EnemyManager.Instance.lockEnemyNum -= 1;
            EnemyManager.Instance.lockEnemyNumInScreen -= 1;
            lockStatus = LockStatus.已解锁;
            PlaySaveAnim();
        }
    }
    //播放存数动画
    private void PlaySaveAnim()
    {
        if (GameControl.Instance != null)
        {
            //设置存活数
            GameControl.Instance.saveNum++;

            //任务2在游戏中更新任务进度
            if (GameControl.Instance.curLevelData.levelType == 3)
            {
                if (enemyEnum == EnemyEnum.笼子)
                {
                    TSingleton<Global>.Instance.uiIns.RefreshGameTopTask(GameControl.Instance.saveNum);
                }
            }
        }
    }
    public void SetCanUnLock()
    {
        isCanUnLock = true;
    }

    /// <summary>
    /// 创建几个大金币，往上飞
    /// </summary>
    private void CreatBigCoin()
    {
        // Spawns one pooled Big_Coin per coinConfig entry. Each starts at the cage with unit scale
        // and is initialized with its entry's pos and time.
        for (int i = 0; i < coinConfig.Length; i++)
        {
            GameObject coin = PoolManager.Instance.Spawn("Props", "Big_Coin");
            coin.transform.position = transform.position;
            coin.transform.localScale = Vector3.one;
            coin.GetComponent<Coin>().Init(coinConfig[i].pos, coinConfig[i].time) ;          
        }
        PoolManager.Instance.testlist = UResourceManager.GetSpawnedObjects();
    }
    public void PlayThanks()
    {
        USoundManager.Play(thanksAudio);
    }
}
[System.Serializable]
public class BigCoinConfig
{
    public Vector3 pos;
    public float time;
}
