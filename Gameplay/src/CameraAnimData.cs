/*
 * Declares the serialized tables CameraAnimation reads for scripted camera shots: each
 * CameraAnimData ties a shot type to timed moves of the camera rig and to layers hidden from the
 * shot camera. Unity saves enum fields as integers, so reordering members remaps stored entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 不要轻易更改 CameraPointType 中摄像机动画的类型顺序
/// </summary>
public enum CameraPointType
{
    点1_1 = 0,
    点1_2,
    点2_1,
    点2_2,
}

/// <summary>
/// 不要轻易更改 GameCameraAniType 中摄像机状态的类型序列
/// </summary>
public enum CameraAniType
{
    PRESET = 0,
    PlayerCome,
    PlayerAutoAttack,
    PlayerCritAttack1,
    PlayerCritAttack2,
    PlayerCritAttack3,
    PlayerCritAttack4,
    PlayerSkill,
    PlayerTry,
	PlayerJump,
	PlayerAttack4,

	BossCome1,
    BossBomb1_Attack4,
    BossBomb2_Attack5,
    BossCome2,
    PlayerDown,
    PlayerWinRight,
    PlayerWin,
    PlayerWinHeTi,
    None,
    螃蟹怪死亡,
    泰迪熊出场,
    泰迪熊死亡,
    舞台狼死亡,
    舞台狼出场,
    普通胜利_无boss,
    PlayerFail,
    // Shots that GameControl and Cage start by name.
    PlayerRelive,
    第一次出现笼子,
}

[System.Serializable]
public class CameraAnimData
{
    public CameraAniType type;
    public List<AnimData> data = new List<AnimData>();
    public List<CameraLayer> shieldLayer = new List<CameraLayer>();
}

[System.Serializable]
public class AnimData
{
    /// <summary>
    /// Start and end are fractions of the shot's clip length, not seconds; e.g. 0.25 on a 2 s clip
    /// starts the move at 0.5 s.
    /// </summary>
    public float startTimePoint;
    public float endTimePoint;
    public CameraPointType type;
    public AnimationCurve speedCurve = new AnimationCurve();
}
