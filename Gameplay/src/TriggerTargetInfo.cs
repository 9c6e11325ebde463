using UnityEngine;

/// <summary>
/// The trigger box that activates an obstacle: its placement and box.
/// </summary>
[System.Serializable]
public class TriggerTargetInfo
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Vector3 center;
    public Vector3 size = Vector3.one;
}
