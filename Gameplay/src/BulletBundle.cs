/*
 * Fires pooled bullets in timed groups. OnEnable resets the counters and works out the owner,
 * level and pool name, from a Bullet on the same object, from the player hierarchy, or from an
 * EnemyBase parent. After delayShootTime, each Update first turns a player emitter toward its
 * current enemy. It then spawns bullets from bulletDataList whenever the per-bullet interval has
 * passed. After bulletNum shots it pauses for the group interval, and after bulletBundleNum groups
 * (unless -1) it deactivates itself. AddBullet places and aims each bullet according to
 * bulletBundleType, then hands it the owner, target and level data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class BulletData {//单个子弹发射数据类
    public string bulletName;//子弹名称
    public BulletMoveType bulletMoveType;//子弹位移类型
    public Vector3 offectPosV3;//发射偏移位置
    public Vector3 titleOffectPosV3;//子弹位置偏移量
    public Vector3 offectRotationV3;//子弹角度偏移
    public float moveSpeed;//子弹移动速度
    public Vector3 aSpeedV3;//子弹加速度
    public float startStayTime;//发射时需要停留的时间
    public float stayTime;//子弹到达目标后需要在目标停留多久

    public Vector3 moveSpeedV3;//速度向量
}
public class BulletBundle : MonoBehaviour {
    //Utils Fields
    [HideInInspector]
    public bool beBelongToPlayer;//是否属于玩家
    [HideInInspector]
    public bool beBelongToPlayerInited;
    [HideInInspector]
    public bool singleShootAudio = false;//是否不重复播放发射音效
    [HideInInspector]
    public BulletBundleType bulletBundleType;//子弹组类型
    [HideInInspector]
    public bool beTrackShootRotation = true;//是否发射方向有追踪目标
    [HideInInspector]
    public BulletLockEnum bulletLockEnum;//子弹锁定目标类型
    [HideInInspector]
    public bool isLookTarget = true;//是否看向锁定目标
    [HideInInspector]
    public Vector3 bulletLockAngleOffestV3;//子弹锁定角度偏移
    [HideInInspector]
    public float delayShootTime;
    [HideInInspector]
    public List<BulletData> bulletDataList=new List<BulletData>();//子弹组信息
    [HideInInspector]
    public GameObject shootPointObj;//子弹发射参考对象
    [HideInInspector]
    public string shootAudioClip;//发射音效
    [HideInInspector]
    public GameObject shootEffect;//发射时播放的特效
    [HideInInspector]
    public int bulletBundleNum;//子弹组循环次数,-1为无限
    [HideInInspector]
    public float bulletBundleIntervalTime;//子弹组发射间隔时间
    [HideInInspector]
    public int bulletNum;//子弹在组内的发射数量
    [HideInInspector]
    public float bulletIntervalTime;//子弹发射间隔时间
    [HideInInspector]
    public bool carModeFix = true;//是否在载具模式下修正初始位置
    [HideInInspector]
    public Vector3 carModeFixV3 = new Vector3(0,-2.5f,0);//载具模式下的位置修正
    [HideInInspector]
    public Vector3 startAngleV3;//子弹组圆形发射的起始角度
    [HideInInspector]
    public Vector3 endAngleV3;//子弹组圆形发射的结束角度

    //Fields
    PlayerType playerType;
    GameObject parentObj;
    float curDelayShootTime;
    int curBulletBundleNum;
    float curBulletBundleIntervalTime;
    int curBulletIndex;//当前索引
    int curBulletListIndex;//当前子弹数据集的索引
    float curBulletIntervalTime;//用于当前子弹的时间计数
    bool beBulletBundleInterval;//用于判断是否在组间隔时间
    int bulletLV;
    int advanceLV;
    UDataEquip equiData;//如果是玩家发射的子弹，则为玩家的装备信息
    float attackIntervalTM;
    Transform myTF;
    /// <summary>
    /// Captured in Awake, before UpdateRotation has turned anything, and restored whenever a player
    /// emitter has no enemy to face.
    /// </summary>
    Vector3 initAngleV3;
    /// <summary>
    /// Chosen once per enable, so every bullet in one activation shares the same random deviation.
    /// </summary>
    Vector3 curBulletLockAngleOffestV3;
    GameObject trackObj;//追踪对象
    string poolName;
    /// <summary>
    /// Raised while a shot sound is playing, so bullets spawned within the same 0.01 seconds do not
    /// trigger it again.
    /// </summary>
    bool bePlayerAC;
    void Awake(){
        myTF = this.transform;
        initAngleV3 = this.transform.localEulerAngles;
    }
    void OnEnable() {
        beBulletBundleInterval = false;
        curBulletBundleNum = 0;
        curBulletBundleIntervalTime = 0;
        curBulletIndex = 0;
        // Starting full lets the first bullet fire on the first frame after the delay instead of
        // waiting one whole interval.
        curBulletIntervalTime = bulletIntervalTime;
        curDelayShootTime = 0;
        curBulletListIndex = 0;
        if (shootPointObj == null)
            shootPointObj = this.gameObject;

        // A bundle carried by a bullet takes its owner and level from that bullet.
        Bullet bullet = this.GetComponent<Bullet>();
        if (bullet != null) {
            parentObj = bullet.parentObj;
            bulletLV = bullet.bulletLV;
            poolName = beBelongToPlayer ? "Bullet" : "EnemyBullet";
        } else if (beBelongToPlayer) {
            if (!beBelongToPlayerInited) {
                if (this.GetComponentInParent<PlayerBase>() == null)
                    parentObj = transform.parent.GetComponentInParent<PlayerBase>().gameObject;
                else
                    parentObj = transform.GetComponentInParent<PlayerBase>().gameObject;
                if (parentObj.GetComponent<PlayerMain>())
                    playerType = PlayerType.队长;
                else if (parentObj.GetComponent<PlayerLeft>())
                    playerType = PlayerType.左;
                else if (parentObj.GetComponent<PlayerRight>())
                    playerType = PlayerType.右;

                // Level is mapped to a tier: 1-10 gives 0, 11-20 gives 1, 21-30 gives 2, and 31 or
                // more gives 3. For example, level 15 gives 1.
                bulletLV = DataUtil.GetRoleLevel(GetComponentInParent<PlayerBase>().roleId);
                if (bulletLV < 11)
                    advanceLV = 0;
                else if (bulletLV < 21)
                    advanceLV = 1;
                else if (bulletLV < 31)
                    advanceLV = 2;
                else
                    advanceLV = 3;
                equiData = GetComponentInParent<PlayerBase>().equiData;

                poolName = "Bullet";

                beBelongToPlayerInited = true;
            }
        } else {
            EnemyBase enemyBase = this.GetComponentInParent<EnemyBase>();
            if (enemyBase != null) {
                bulletLV = enemyBase.level;
            }            
            poolName = "EnemyBullet";
        }

        GetTrackObjInScreen();

        curBulletLockAngleOffestV3 = Vector3.zero;
        // Each axis is drawn in the range from -offset to +offset.
        if (bulletLockEnum == BulletLockEnum.锁定角度偏移) {
            curBulletLockAngleOffestV3 = new Vector3(Random.Range(-bulletLockAngleOffestV3.x, bulletLockAngleOffestV3.x),
              Random.Range(-bulletLockAngleOffestV3.y, bulletLockAngleOffestV3.y), Random.Range(-bulletLockAngleOffestV3.z, bulletLockAngleOffestV3.z));
        }

        bePlayerAC = false;
    }

    void OnDisable() {
        attackIntervalTM = Time.time;
    }
    void Update() {
        // The counter is reset in OnEnable, so the start delay applies again on every activation.
        curDelayShootTime += Time.deltaTime;
        if (curDelayShootTime < delayShootTime)
            return;
        UpdateRotation();
        DoFireBullet();
    }
    void UpdateRotation() {
        // Only player emitters turn, and they turn toward the owner's current attack target.
        if (beBelongToPlayer && parentObj.GetComponent<PlayerBase>()) {
            EnemyBase enemyBase = parentObj.GetComponent<PlayerBase>().curAttackEnemy;
            if ((enemyBase!=null)&&isLookTarget) {
                Vector3 vector3 = Vector3.zero;

                vector3.x = enemyBase.GetShootCenterPos().x - myTF.position.x;
                vector3.y = enemyBase.GetShootCenterPos().y - myTF.position.y;
                //在射击游戏中总感觉子弹射到怪物身上以后就残留在怪物身上了，而不是穿过它。如果怪物可以在z轴移动，这个问题就更明显了，破坏了视觉效果。
                vector3.z = Mathf.Abs(enemyBase.GetShootCenterPos().z - myTF.position.z);
                // Each frame covers 10 * deltaTime of the remaining turn; at 60 fps that is about
                // a sixth of it.
                myTF.localRotation = Quaternion.Slerp(myTF.localRotation,
                      Quaternion.LookRotation(vector3), 10 * Time.deltaTime);

            } else {
                myTF.localEulerAngles = initAngleV3;
            }
        }
    }
    void DoFireBullet() {
        // During the group pause nothing fires and curBulletIntervalTime stays at 0, so the next
        // group's first shot waits a full interval after the pause ends.
        if (beBulletBundleInterval) {
            curBulletBundleIntervalTime += Time.deltaTime;
            if (curBulletBundleIntervalTime >= bulletBundleIntervalTime) {
                beBulletBundleInterval = false;
            }
            return;
        }

        curBulletIntervalTime += Time.deltaTime;

        // The timer is zeroed after every shot, so a positive interval fires at most one bullet
        // per frame and drops any extra time. An interval of 0 or less fires the whole group in a
        // single frame.
        while (true) {
            if (curBulletIntervalTime >= bulletIntervalTime) {
                //循环绘制子弹
                if (curBulletListIndex >= bulletDataList.Count) {
                    //归0循环
                    curBulletListIndex = 0;
                }
                AddBullet(curBulletListIndex);

                curBulletIndex++;
                curBulletListIndex++;
                curBulletIntervalTime = 0;

                if (curBulletIndex >= bulletNum) {
                    beBulletBundleInterval = true;
                    curBulletIndex = 0;
                    // Each new group starts again from the first data entry.
                    curBulletListIndex = 0;
                    curBulletBundleNum++;
                    curBulletBundleIntervalTime = 0;
                    // Picks a new tracking target only if none is held.
                    GetTrackObjInScreen();
                    // Deactivating calls OnDisable, and the next OnEnable resets all counters.
                    if (curBulletBundleNum >= bulletBundleNum && bulletBundleNum != -1) {     
                        this.gameObject.SetActive(false);
                    }
                     return;
                }
                
            } else
              {
                return;
            }
        }
    }

    void AddBullet(int bulletIndex) {
        // The pool is "Bullet" or "EnemyBullet", as chosen in OnEnable.
        GameObject bulletObj = PoolManager.Instance.Spawn(poolName, bulletDataList[bulletIndex].bulletName);
        if (bulletObj == null) {
            HowinLog.Error("生成子弹失败", "找不到" + bulletDataList[bulletIndex].bulletName + ",无法生成,检查对象池");
            return;
        }
        Bullet mBullet = bulletObj.GetComponent<Bullet>();
        BulletData data = bulletDataList[bulletIndex];
        GameObject targetObj = GetTargetObj();
        Vector3 bulletOffectPosV3 = new Vector3(Random.Range(-data.titleOffectPosV3.x, data.titleOffectPosV3.x),
            Random.Range(-data.titleOffectPosV3.y, data.titleOffectPosV3.y), Random.Range(-data.titleOffectPosV3.z, data.titleOffectPosV3.z));
        mBullet.myTF.position = shootPointObj.transform.position+data.offectPosV3+bulletOffectPosV3;
        if (beBelongToPlayer && PlayerControl.Instance.isCarMode&&carModeFix)
            mBullet.myTF.position += carModeFixV3;

        Vector3 eulerAngles = Vector3.zero;
        // Without tracking, the base angle is zero in world space rather than the shoot point's
        // rotation.
        if (beTrackShootRotation) {
            eulerAngles += shootPointObj.transform.eulerAngles;
        }
        // The locked type aims straight at the target and ignores the base angle. Player targets
        // are aimed at their center point, and with no target the bullet keeps its spawned
        // rotation.
        if (bulletBundleType == BulletBundleType.锁定) {
            if (targetObj != null) {
                if (targetObj.GetComponent<PlayerBase>()) {
                    mBullet.myTF.LookAt(targetObj.GetComponent<PlayerBase>().GetCenterPoint());
                } else {
                    mBullet.myTF.LookAt(targetObj.transform);
                }
            }
        } else {
            Vector3 addAngle = Vector3.zero;
            if (bulletBundleType == BulletBundleType.圆形) {
                addAngle = (endAngleV3 - startAngleV3) / (float)bulletNum;
                addAngle = startAngleV3 + addAngle * curBulletIndex;
            }

            mBullet.myTF.eulerAngles = eulerAngles + addAngle;

        }

        // The per-entry rotation offset is added after aiming, including after LookAt.
        mBullet.myTF.eulerAngles += data.offectRotationV3;
        if (beTrackShootRotation || bulletBundleType == BulletBundleType.锁定) {
            mBullet.myTF.eulerAngles += curBulletLockAngleOffestV3;
        }

        // A player bullet whose movement tracks a target is given the on-screen enemy picked by
        // GetTrackObjInScreen instead, and that enemy may be null.
        if (mBullet.beBelongToPlayer && mBullet.bulletMove.CheckTrackTarget()) {
            targetObj = trackObj;
        }
        // One coroutine starts per bullet; bePlayerAC keeps rapid shots from stacking the sound.
        StartCoroutine(PlayAudioClip());
        if (beBelongToPlayer)
            mBullet.Init(data, bulletLV, parentObj, targetObj, beBelongToPlayer, advanceLV, equiData);
        else
            mBullet.Init(data, bulletLV, parentObj, targetObj, beBelongToPlayer);

        // Makes the bullet follow the shoot point from its spawn position.
        if (mBullet.GetComponent<DoMoveWithObj>() && parentObj) {
            mBullet.GetComponent<DoMoveWithObj>().SetMoveWithObj(shootPointObj.transform, mBullet.myTF.position);
        }

        if (shootEffect != null) {
            shootEffect.SetActive(true);
        }
    }
    IEnumerator PlayAudioClip() {
        if (!bePlayerAC) {
            bePlayerAC = true;
            if (shootAudioClip != null) {
                // With singleShootAudio set, the sound plays only when it is not already playing;
                // otherwise it plays on every accepted call.
                if (singleShootAudio && !USoundManager.IsPlaying(shootAudioClip))
                    USoundManager.Play(shootAudioClip);
                else if (!singleShootAudio)
                    USoundManager.Play(shootAudioClip);
            }
        }
        yield return new WaitForSeconds(0.01f);//为了确保在点位移动类型时不重复播放子弹发射声音
        bePlayerAC = false;
    }
    /// <summary>
    /// Target order: the target of a Bullet on this object first, then the player owner's current
    /// enemy, and for enemies either a random player (random lock) or the first player in the list.
    /// </summary>
    public GameObject GetTargetObj() {
        GameObject obj=null;
    Bullet bullet=this.GetComponent<Bullet>();
    if (bullet != null) {
      obj = bullet.target;
    } else if (beBelongToPlayer) {
      if (parentObj!=null&&parentObj.GetComponent<PlayerBase>()!=null&&parentObj.GetComponent<PlayerBase>().curAttackEnemy != null)
        obj = parentObj.GetComponent<PlayerBase>().curAttackEnemy.gameObject;
    } else {
            if (PlayerControl.Instance.playerList.Count > 0) {
                if (bulletLockEnum == BulletLockEnum.随机) {
                    obj = PlayerControl.Instance.playerList[Random.Range(0, PlayerControl.Instance.playerList.Count)].gameObject;
                } else {
                    obj = PlayerControl.Instance.playerList[0].gameObject;
                }
            }
    }
        return obj;
  }

    /// <summary>
    /// For player bundles with no tracking target, picks a random enemy from the on-screen list;
    /// with an empty list trackObj stays null.
    /// </summary>
    public void GetTrackObjInScreen() {
        if (trackObj == null && beBelongToPlayer) {
            List<EnemyBase> enemyBaseList = EnemyManager.Instance.GetEnemyListInScreen();
            if (enemyBaseList.Count<1)
                return;           
            trackObj = enemyBaseList[Random.Range(0, enemyBaseList.Count)].gameObject;
        }
    }

}
