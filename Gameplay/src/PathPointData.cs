/*
 * Serializable control point on a path, where param is its position as a fraction of sampled
 * length. SetDirection hands it to PathTrackInfo when a unit passes that param, and CheckStopMove
 * reads its stop fields.
 */
using UnityEngine;

/// <summary>
/// 路径点控制数据
/// </summary>
[System.Serializable]
public class PathPointData {
    public float param;//路径位置百分比
    public string pathLine;
    public float stopTime;//停止时间
    public bool beStopTimeOnAnimation;
    public bool beStopAttackIntervalTM;
    public bool beSetStopMoveWithGround;
    public bool beStopMoveWithGround;
    public bool beChangeSpeed;//是否改变速度
    public float speed;
    public float aSpeed;
    public float aSpeedTime;
    public bool beInvincible;
    public string aniStateName;
    public int animationIndex;
    public bool beChangeMoveIndex;
    public MoveType changeMoveType;
    public PathOrientation pathOri;
}
