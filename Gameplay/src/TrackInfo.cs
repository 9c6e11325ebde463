/*
 * Serializable data holder for a track segment's start and end points, two directions, a percent
 * and an id.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


[Serializable]
public class TrackInfo
{
    public Vector3 start;
    public Vector3 end;
    public Vector3 direct;
    public Vector3 nextDirect;
    public float percent;
    public int id;
}
