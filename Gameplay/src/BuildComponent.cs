/*
 * Drives a scene piece that stays idle until the player comes within activeDis of it along the
 * player's facing. It then either slides the piece along a fixed offset, with optional
 * acceleration, or spins it about one of its own axes, and it can play an animation clip once.
 * Enabling freezes the clip on its first frame, and disabling re-arms the activation flags.
 * Serialize and Deserialize copy the tuning values to and from a BuildComponentInfo.
 */
using UnityEngine;

public class BuildComponent : MonoBehaviour
{
    public enum MoveType
    {
        两点移动,
        旋转,
        静止
    }
    public enum RotateType
    {
        X轴,
        Y轴,
        Z轴
    }

    public enum AnimType
    {
        无,
        暂停后播放一次,
    }




    private Transform trans;
    private Transform playerTrans;




    public MoveType moveType;
    public RotateType rotateType;
    public AnimType animType;



    /// <summary>
    /// For 两点移动, this is the offset from the position at activation to the stop point, and its
    /// direction also sets the travel direction.
    /// </summary>
    public Vector3 target;
    public float speed;
    public float acceration;
    public float activeDis;

    public Animation anim;
    public AnimationClip animClip;

    private bool showEffect;
    private bool isMoveEnd;

    private bool isPlayAnim;

    private Vector3 direction;
    private float startSpeed;
    private Vector3 startPos;

    void Awake()
    {
        trans = transform;
        // PlayerControl.Instance must already exist when this Awake runs.
        playerTrans = PlayerControl.Instance.transform;

    }

    void OnEnable()
    {

        InitAnim();
    }

    void OnDisable()
    {
        // Clearing these lets activation and movement run again after the next enable.
        showEffect = false;
        isMoveEnd = false;
    }

    private void InitAnim()
    {
        // Speed 0 at time 0 holds the clip on its first frame until UpdateAnim restores its speed.
        if (animType == AnimType.暂停后播放一次)
        {
            if (anim != null && !animClip.name.Equals(""))
            {
                anim[animClip.name].time = 0f;
                anim[animClip.name].speed = 0f;
                anim.Play(animClip.name);
            }
        }
        isPlayAnim = false;
    }

    void Init()
    {
        if (moveType == MoveType.两点移动)
        {
            // startPos is the end point of the slide: the position at activation plus target.
            direction = target.normalized;
            startSpeed = speed;
            startPos = trans.position + target;
        }
        else if (moveType == MoveType.旋转)
        {
            // The axis is read once, at activation, in world space, so later spinning does not
            // change it.
            switch (rotateType)
            {
                case RotateType.X轴:
                    direction = trans.right;
                    break;
                case RotateType.Y轴:
                    direction = trans.up;
                    break;
                case RotateType.Z轴:
                    direction = trans.forward;
                    break;
            }
        }
    }

    void Update()
    {
        // The dot with the player's forward gives how far ahead of the player this object lies.
        // Once that is at most activeDis, or the object is behind, it activates and Init runs
        // once. For example, with activeDis 20 the object waits at 25 units ahead and starts at
        // 20.
        if (!showEffect)
        {

            // 判断是否到达 激活点
            //true 表示后面
            if (Vector3.Dot(playerTrans.forward, trans.position - playerTrans.position) <= activeDis)
            {
                showEffect = true;
                Init();
            }


        }
        else
        {
            // Only the slide sets isMoveEnd, so rotation keeps spinning. 静止 only runs UpdateAnim,
            // whose isPlayAnim guard plays the clip once.
            if (!isMoveEnd)
            {

                switch (moveType)
                {
                    case MoveType.两点移动:
                        UpdateMoveTowards();
                        break;
                    case MoveType.旋转:
                        UpdateRotation();
                        break;
                }

                UpdateAnim();
            }
        }
    }

    void UpdateAnim()
    {
        if (animType == AnimType.暂停后播放一次)
        {
            if (!isPlayAnim)
            {
                isPlayAnim = true;
                if (anim != null && !animClip.name.Equals(""))
                {
                    anim[animClip.name].speed = animClip.apparentSpeed;
                    anim[animClip.name].wrapMode = WrapMode.Once;
                    anim.Play(animClip.name);
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        if (moveType == MoveType.两点移动)
        {
            Color oldColor = Gizmos.color;
            Gizmos.color = Color.yellow;
            //正在显示的时候 要用终点画点
            //没有显示的时候，要用当前位置画出从普通位置到仪态位置的原点
            if (showEffect)
            {
                // After activation, startPos - target is the activation position, so the line
                // shows the whole slide even while the piece is moving.
                Gizmos.DrawLine(startPos - target, startPos);
            }
            else
            {
                Gizmos.DrawLine(transform.position, transform.position + target);
            }
            Gizmos.color = oldColor;
        }
    }

    void UpdateMoveTowards()
    {
        //线性速度  
        float offset = 0.0f;
        if (acceration == 0.0f)
        {
            offset = startSpeed * Time.deltaTime;
        }
        else
        {
            // Constant-acceleration step: s = v·dt + a·dt²/2, then v grows by a·dt. For example,
            // speed 5, acceleration 0 and dt 0.02 move 0.1 per frame, so a target of length 10
            // takes 100 frames.
            offset = startSpeed * Time.deltaTime + acceration * Mathf.Pow(Time.deltaTime, 2.0f) / 2.0f;
            startSpeed += acceration * Time.deltaTime;
        }
        Vector3 newPos = trans.position + direction * (offset);
        // A non-positive dot means this step would reach or pass the end point, so the piece snaps
        // there and stops instead of overshooting.
        if (Vector3.Dot(direction, startPos - newPos) <= 0)
        {
            trans.position = startPos;
            isMoveEnd = true;
        }
        else
        {
            trans.position = newPos;
        }
    }

    void UpdateRotation()
    {
        trans.RotateAroundLocal(direction, speed * Time.deltaTime);
    }

    public void Serialize(BuildComponentInfo info)
    {
        // Enums are written as ints and cast back in Deserialize, so the order of the enum members
        // must stay stable.
        info.moveType = (int)moveType;
        info.rotateType = (int)rotateType;
        info.target = target;
        info.speed = speed;
        info.acceration = acceration;
        info.activeDis = activeDis;
        info.animClip = animClip;
    }

    public void Deserialize(BuildComponentInfo info)
    {
        moveType = (MoveType)info.moveType;
        rotateType = (RotateType)info.rotateType;
        target = info.target;
        speed = info.speed;
        acceration = info.acceration;
        activeDis = info.activeDis;
        animClip = info.animClip;
    }
}
