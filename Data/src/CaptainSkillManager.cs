/*
 * Holds an inspector-assigned array of per-role captain skill entries, each an id with typed base
 * and increment values, and exposes the last awakened instance through a static field.
 */
using UnityEngine;

public class CaptainSkillManager : MonoBehaviour
{
    public RoleCaptainSkill[] captainSkillData;

    //单例类
    public static CaptainSkillManager Instance;

    public void Awake()
    {
        Instance = this;
    }
}

[System.Serializable]
public class RoleCaptainSkill
{
    public int id;
    public CaptainSkillData[] data;
}

[System.Serializable]
public class CaptainSkillData
{
    public CaptainSkillType type;
    public float baseValue;
    public float incValue;
}
