/*
 * Reuses TrackChunkBehavior objects. GetInstance reactivates a queued one or creates a new
 * GameObject under the pool. ReturnInstance clears it, deactivates it and queues it. The pool
 * resets itself to the identity transform, so a child's local placement equals its world
 * placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackChunkBehaviorPool : MonoBehaviour
{
    private static TrackChunkBehaviorPool instance;

    private Queue<TrackChunkBehavior> pool = new Queue<TrackChunkBehavior>();

    void Awake()
    {
        // A later pool's Awake leaves the first one as the instance and skips its own reset.
        if (instance == null)
        {
            instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    void OnDestroy()
    {
        // Clearing lets the next Instance call search the scene again.
        instance = null;
    }


    public static TrackChunkBehaviorPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TrackChunkBehaviorPool)) as TrackChunkBehaviorPool;
                instance.Initialize();
            }
            return instance;
        }
    }

    public TrackChunkBehavior GetInstance()
    {
        TrackChunkBehavior chunkBehavior;
        if (pool.Count > 0)
        {
            chunkBehavior = pool.Dequeue();
            chunkBehavior.gameObject.SetActive(true);
            return chunkBehavior;
        }

        GameObject go = new GameObject();
        // New objects are parented here, so the pool owns them.
        go.transform.parent = transform;
        chunkBehavior = go.AddComponent<TrackChunkBehavior>();
        return chunkBehavior;
    }

    public void ReturnInstance(TrackChunkBehavior behavior)
    {
        behavior.Clear();
        behavior.gameObject.SetActive(false);
        pool.Enqueue(behavior);
    }
}
