using UnityEngine;

/// <summary>
/// A building's moving part, as BuildComponent saves and restores it (its enums as int).
/// </summary>
[System.Serializable]
public class BuildComponentInfo
{
    public int moveType;
    public int rotateType;
    public Vector3 target;
    public float speed;
    public float acceration;
    public float activeDis;
    public AnimationClip animClip;
}
