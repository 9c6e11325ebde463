using UnityEngine;

/// <summary>
/// Keyframe activation of a moving obstacle: after time seconds it plays keyframeAnimName, then its
/// run clip; the frame, player speed and road place it was set up for are kept with it.
/// </summary>
[System.Serializable]
public class KeyframeAnimAttribute
{
    public KeyframeAnimType keyframeAnimType;
    public int keyframe;
    public int totalFrame;
    public float time;
    public string runAnimName = "";
    public string keyframeAnimName = "";
    public float playerSpeed;
    public int wayPointIndex;
    public float deltaDistance;
    public Vector3 position;
}
