using UnityEngine;

/// <summary>
/// Settings of what an obstacle trigger does (TriggerResult): the bounce's start, target, speed,
/// gravity and the mechanisms it opens; the speed change's time; the pickup groups it makes.
/// </summary>
[System.Serializable]
public class TriggerResultData
{
    public Transform bounceStart;
    public Transform bounceTarget;
    public float flySpeed = 15f;
    public float gravity = 15f;
    public Transform openMechanism1;
    public Transform openMechanism2;
    public Transform openMechanism3;
    public Transform openMechanism4;
    public float accTime = 0.7f;
    public GameObject[] pickupTrigger;
}
