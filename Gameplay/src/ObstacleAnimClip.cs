using UnityEngine;

/// <summary>
/// An obstacle's animation clip by name, with its speed and wrap mode.
/// </summary>
[System.Serializable]
public class ObstacleAnimClip
{
    public string name = "";
    public float speed = 1f;
    public WrapMode wrapMode = WrapMode.Default;
}
