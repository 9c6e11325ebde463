/*
 * Keeps queues of ready pooled objects, keyed by "group/key". Callers register wanted counts with
 * AddItemCount, then StartLoad runs a coroutine on a temporary object that instantiates the
 * missing objects over several frames. DynamicSpawn takes an object from the queue, or
 * instantiates one on demand, and records it as spawned. ReSpawn deactivates an object and queues
 * it again under the group and key it came from. ReleaseGroup drops a group's queued objects and
 * its entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools by group and key. AddItemCount asks for objects to be made ready; StartLoad makes
/// them, maxCountPerFrame a frame, reporting progress; DynamicSpawn hands out a ready object (or
/// makes one); ReSpawn takes it back.
/// </summary>
public static class UResourceManager
{
    /// <summary>
    /// How many objects the loader makes per frame; values below 1 are treated as 1.
    /// </summary>
    public static int maxCountPerFrame = 1;

    private class PoolEntry
    {
        public UResourceItem item;
        public int wanted;
        public int made;
        public Queue<GameObject> ready = new Queue<GameObject>();
    }

    private static Dictionary<string, PoolEntry> entries = new Dictionary<string, PoolEntry>();
    private static List<GameObject> spawned = new List<GameObject>();
    private static UResourcePool pool;

    internal static void SetPool(UResourcePool resourcePool)
    {
        pool = resourcePool;
    }

    private static PoolEntry GetEntry(UResourceItem item)
    {
        // The first item seen for an id stays in the entry; later items with the same group and
        // key do not replace its asset or path.
        string id = item.group + "/" + item.key;
        PoolEntry entry;
        if (!entries.TryGetValue(id, out entry))
        {
            entry = new PoolEntry();
            entry.item = item;
            entries[id] = entry;
        }
        return entry;
    }

    public static void AddItemCount(string group, string key, int count)
    {
        // The item made here has no asset and no path, so the objects load from Resources at
        // group/key unless the entry already existed with its own item.
        GetEntry(new UResourceItem(group, key, null, "", count, false)).wanted += count;
    }

    /// <summary>
    /// Makes the asked-for objects over the next frames, then calls over (both callbacks may be
    /// null).
    /// </summary>
    public static void StartLoad(OnResourceLoadingEventHandle loading, OnResourceLoadOverEventHandle over, bool hideLoaded)
    {
        GameObject runner = new GameObject("UResourceLoader");
        runner.AddComponent<Loader>().StartCoroutine(Load(runner, loading, over, hideLoaded));
    }

    private static IEnumerator Load(GameObject runner, OnResourceLoadingEventHandle loading, OnResourceLoadOverEventHandle over, bool hideLoaded)
    {
        List<PoolEntry> todo = new List<PoolEntry>();
        int total = 0;
        foreach (PoolEntry entry in entries.Values)
        {
            if (entry.made < entry.wanted)
            {
                todo.Add(entry);
                // total is fixed before anything is made, so the progress value is done/total; for
                // example, wanted 5 with made 2 adds 3 to total.
                total += entry.wanted - entry.made;
            }
        }

        int done = 0;
        int thisFrame = 0;
        foreach (PoolEntry entry in todo)
        {
            while (entry.made < entry.wanted)
            {
                GameObject go = Make(entry);
                // An object counts as made even when Make fails, so a missing prefab still ends
                // this loop and is not tried again by a later StartLoad.
                entry.made++;
                if (go != null)
                {
                    if (hideLoaded) go.SetActive(false);
                    entry.ready.Enqueue(go);
                }
                done++;
                if (loading != null) loading((float)done / total);
                // With maxCountPerFrame 2 and 3 objects to make, two are made this frame and the
                // third is made next frame.
                if (++thisFrame >= Mathf.Max(1, maxCountPerFrame))
                {
                    thisFrame = 0;
                    yield return null;
                }
            }
        }

        if (loading != null) loading(1f);
        if (over != null) over();
        // The runner is destroyed only after both callbacks have run, and this removes the
        // coroutine's host.
        Object.Destroy(runner);
    }

    private static GameObject Make(PoolEntry entry)
    {
        Object asset = entry.item.asset != null ? entry.item.asset : Resources.Load(entry.item.ResourcePath);
        if (asset == null) return null;
        GameObject go = Object.Instantiate(asset) as GameObject;
        if (go == null) return null;
        // The object is named after the key so that ReSpawn(GameObject) can find the entry again
        // from go.name and the PoolComponent's group.
        go.name = entry.item.key;
        if (pool != null) go.transform.SetParent(pool.transform);
        PoolComponent poolComponent = go.GetComponent<PoolComponent>();
        if (poolComponent == null) poolComponent = go.AddComponent<PoolComponent>();
        poolComponent.pool = entry.item.group;
        return go;
    }

    /// <summary>
    /// A ready object of the item's kind, active; a new one when none is ready. Null when the
    /// prefab does not exist.
    /// </summary>
    public static GameObject DynamicSpawn(UResourceItem item)
    {
        PoolEntry entry = GetEntry(item);
        GameObject go = null;
        while (go == null && entry.ready.Count > 0)
            go = entry.ready.Dequeue();
        if (go == null)
        {
            go = Make(entry);
            if (go == null) return null;
            entry.made++;
        }
        go.SetActive(true);
        spawned.Add(go);
        return go;
    }

    public static void ReSpawn(GameObject go)
    {
        PoolComponent poolComponent = go.GetComponent<PoolComponent>();
        ReSpawn(go, poolComponent != null ? poolComponent.pool : "", go.name);
    }

    public static void ReSpawn(GameObject go, string group, string key)
    {
        spawned.Remove(go);
        go.SetActive(false);
        // This creates the entry if the group and key were never seen before, so the object waits
        // there for the next DynamicSpawn of that kind.
        GetEntry(new UResourceItem(group, key, null, "", 0, false)).ready.Enqueue(go);
    }

    public static GameObject[] GetSpawnedObjects()
    {
        // Destroyed objects are removed from the list here, not at the time they are destroyed.
        spawned.RemoveAll(go => go == null);
        return spawned.ToArray();
    }

    /// <summary>
    /// Destroys the waiting objects of a group and forgets its counts, but for items kept on release.
    /// </summary>
    public static void ReleaseGroup(string group)
    {
        List<string> released = new List<string>();
        foreach (KeyValuePair<string, PoolEntry> pair in entries)
        {
            if (pair.Value.item.group != group || pair.Value.item.keepOnRelease) continue;
            while (pair.Value.ready.Count > 0)
            {
                GameObject go = pair.Value.ready.Dequeue();
                if (go != null) Object.Destroy(go);
            }
            released.Add(pair.Key);
        }
        // Entries are removed after the loop because a dictionary cannot change while it is being
        // enumerated.
        foreach (string id in released)
            entries.Remove(id);
    }

    /// <summary>
    /// Runs the loading coroutine.
    /// </summary>
    private class Loader : MonoBehaviour
    {
    }
}
