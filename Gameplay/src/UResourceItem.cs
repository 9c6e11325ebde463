using UnityEngine;

/// <summary>
/// One kind of pooled object: its group (pool name) and key (prefab name), the asset itself or the
/// Resources path it loads from (group/key when empty), how many to keep ready, and whether
/// ReleaseGroup leaves it loaded.
/// </summary>
[System.Serializable]
public class UResourceItem
{
    public string group;
    public string key;
    public Object asset;
    public string path;
    public int count;
    public bool keepOnRelease;

    public UResourceItem(string group, string key, Object asset, string path, int count, bool keepOnRelease)
    {
        this.group = group;
        this.key = key;
        this.asset = asset;
        this.path = path;
        this.count = count;
        this.keepOnRelease = keepOnRelease;
    }

    public string ResourcePath
    {
        get { return string.IsNullOrEmpty(path) ? group + "/" + key : path; }
    }
}
