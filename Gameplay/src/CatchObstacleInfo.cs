using UnityEngine;

/// <summary>
/// Where a broken-line obstacle holds what it catches (rotation as Euler angles).
/// </summary>
[System.Serializable]
public class CatchObstacleInfo
{
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale = Vector3.one;
}
