/*
 * Flies one fragment toward a target in two straight legs: rising at height/t1 for t1 seconds,
 * then falling at height/t2 for t2 seconds, with horizontal speed dis/(t1+t2). Its trigger
 * collider is off during flight and turns on once it lands. A hit on a Player-layer collider, or
 * delayDestory seconds after enable, calls SelfDestory, which deactivates it.
 */
using UnityEngine;

public class DiLeiMove : MonoBehaviour
{
    //移动时间
    private float dTime = 0;
    //时间
    public float t1, t2;
    //第一段抛物线顶点
    public Vector3 parabolaTopV3;

    //目标抛物线终点
    public Transform targetTF;
    //最终物体抛物线终点
    public Vector3 parabolaEndV3;
    //是否开始移动
    bool isMove = false;
    //y方向的速度
    private float vY1, vY2;
    //x方向的速度
    private float vX;
    //起始位置与目标位置距离
    private float dis;
    //方向
    private Vector3 diretion;
    //移动方向
    private Vector3 moveVec;
    //起始位置
    private Vector3 oriPos;
    //飞行器飞行高度
    public float height;
    //碰撞类 
    public BoxCollider thisCollider;
    //碎片造成的伤害
    public int damage;
    //地裂死亡特效
    public GameObject deadEffect;
    //爆炸音效
    public AudioClip deadAudio;
    public float delayDestory = 0;
    float mTime = 0;
    public void Awake()
    {
        // The starting local position is captured once, so every pooled reuse starts from it.
        oriPos = transform.localPosition;
    }
    public void OnEnable()
    {
        // Resets pooled state: back to the start, collider off, lifetime clock at zero.
        transform.localPosition = oriPos;
        thisCollider.enabled = false;
        mTime = 0;
    }
    public void Update()
    {
        if (isMove)
            DoMove();
        else
        {
            // The collider turns on only when the flight is not running, so the piece can hurt the
            // player only after landing.
            if (!thisCollider.enabled)
            {
                thisCollider.enabled = true;
            }
        }
        mTime += Time.deltaTime;
        if (mTime > delayDestory)
            SelfDestory();

    }
    /// <summary>
    /// 初始化移动需要的属性
    /// </summary>
    /// <param name="tar"></param>
    public void Init(Transform tar)
    {
        dis = Vector3.Distance(transform.position, tar.position);
        diretion = (tar.position - transform.position).normalized;

        // Example: height 2, t1 0.5, t2 1 and dis 6 give vY1 4, vY2 2 and vX 4. The piece climbs 2
        // units, comes back down 2, and covers 6 horizontally in 1.5 s.
        vY1 = height / t1;
        vY2 = height / t2;
        vX = dis / (t1 + t2);
        isMove = true;
        dTime = 0;
    }
    /// <summary>
    /// 移动
    /// </summary>
    void DoMove()
    {
        if (dTime < t1)
        {
            moveVec = diretion * vX * Time.deltaTime;
            moveVec += new Vector3(0, vY1 * Time.deltaTime, 0);
        }
        else if (dTime < t1 + t2)
        {
            moveVec = diretion * vX * Time.deltaTime;
            moveVec += new Vector3(0, -vY2 * Time.deltaTime, 0);
        }
        transform.localPosition += moveVec;
        if (dTime >= t1 + t2)
            isMove = false;
        dTime += Time.deltaTime;
    }
    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // Damage is applied only if the collider has a PlayerBase. The piece is removed on any
        // Player-layer contact.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (other.GetComponent<PlayerBase>() != null)
                other.GetComponent<PlayerBase>().OnHurt(damage, false);
            SelfDestory();
        }
    }

    public void OnDisable()
    {
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    void SelfDestory()
    {
        // Unity's overloaded null check returns early for a destroyed component.
        if (this == null)
            return;
        // The effect and sound play only when the piece is no more than 10 units behind the
        // player. Farther back, it is simply deactivated.
        if (transform.position.z > PlayerControl.Instance.transform.position.z - 10)
        {
            if (deadEffect)
            {
                Transform tr = PoolManager.Instance.Spawn("Particle", deadEffect.name).transform;
                tr.position = transform.position;
            }

            if (deadAudio != null)
                USoundManager.Play(deadAudio.name);
        }


        gameObject.SetActive(false);
    }
}
