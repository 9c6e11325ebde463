using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理
/// Each sound plays on an AudioSource of its own, under one object kept across scenes. A sound's
/// settings come from its UDataSoundProp record (matched on sndName): loop, volume (0-100) and its
/// group, a UDataSoundGroup whose name ("FX", "Music") SetVolume scales and whose path is the sound's
/// folder under Resources. A sound with no record plays once, at full volume, in group "FX".
/// </summary>
public static class USoundManager
{
    private const string DefaultGroup = "FX";

    private static GameObject root;
    private static Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
    private static Dictionary<string, float> groupVolumes = new Dictionary<string, float>();
    private static bool paused;


    private static UDataSoundProp GetProp(string name)
    {
        List<UDataSoundProp> props = UDataManager.Find<UDataSoundProp>(UDataSoundProp.sndName_sndName, name);
        return props.Count > 0 ? props[0] : null;
    }

    private static UDataSoundGroup GetGroup(UDataSoundProp prop)
    {
        int groupId;
        if (prop == null || !int.TryParse(prop.group, out groupId))
            return null;
        return UDataManager.GetValueById<UDataSoundGroup>(groupId);
    }

    private static string GroupName(UDataSoundProp prop)
    {
        UDataSoundGroup group = GetGroup(prop);
        return group != null && !string.IsNullOrEmpty(group.name) ? group.name : DefaultGroup;
    }

    private static AudioSource GetSource(string name)
    {
        AudioSource source;
        if (sources.TryGetValue(name, out source) && source != null)
            return source;
        if (root == null)
        {
            root = new GameObject("USoundManager");
            Object.DontDestroyOnLoad(root);
        }
        UDataSoundProp prop = GetProp(name);
        UDataSoundGroup group = GetGroup(prop);
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(root.transform, false);
        source = obj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = Resources.Load<AudioClip>((group != null && !string.IsNullOrEmpty(group.path) ? group.path + "/" : "") + name);
        source.loop = prop != null && prop.loop == 1;
        sources[name] = source;
        ApplyVolume(name, source);
        return source;
    }

    private static void ApplyVolume(string name, AudioSource source)
    {
        UDataSoundProp prop = GetProp(name);
        float volume = prop != null ? prop.volume / 100f : 1f;
        float groupVolume;
        if (groupVolumes.TryGetValue(GroupName(prop), out groupVolume))
            volume *= groupVolume;
        source.volume = volume;
    }

    /// <summary>
    /// 载入一个场景的音效：预载这个场景中标记为预载的音效
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        foreach (UDataSoundProp prop in UDataManager.Find<UDataSoundProp>())
        {
            if (prop.preload == 1 && (string.IsNullOrEmpty(prop.scene) || prop.scene == sceneName))
                GetSource(prop.sndName);
        }
    }

    public static void Play(string name)
    {
        if (string.IsNullOrEmpty(name))
            return;
        AudioSource source = GetSource(name);
        source.Play();
        if (paused)
            source.Pause();
    }

    public static void Play(string[] names)
    {
        if (names == null || names.Length == 0)
            return;
        Play(names[Random.Range(0, names.Length)]);
    }

    /// <summary>
    /// 播放一个场景中的音效
    /// </summary>
    public static void Play(string sceneName, string name)
    {
        Play(name);
    }

    public static bool IsPlaying(string name)
    {
        AudioSource source;
        return !string.IsNullOrEmpty(name) && sources.TryGetValue(name, out source) && source != null && source.isPlaying;
    }

    public static void Stop(string name)
    {
        AudioSource source;
        if (!string.IsNullOrEmpty(name) && sources.TryGetValue(name, out source) && source != null)
            source.Stop();
    }

    /// <summary>
    /// 设置一组音效的音量，0到1
    /// </summary>
    public static void SetVolume(string groupName, float volume)
    {
        groupVolumes[groupName] = volume;
        foreach (KeyValuePair<string, AudioSource> pair in sources)
        {
            if (pair.Value != null && GroupName(GetProp(pair.Key)) == groupName)
                ApplyVolume(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// 暂停所有音效，之后播放的音效也暂停，直到ResumeAll
    /// </summary>
    public static void PauseAll()
    {
        paused = true;
        foreach (AudioSource source in sources.Values)
        {
            if (source != null)
                source.Pause();
        }
    }

    public static void ResumeAll()
    {
        paused = false;
        foreach (AudioSource source in sources.Values)
        {
            if (source != null)
                source.UnPause();
        }
    }
}
