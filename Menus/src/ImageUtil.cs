/*
 * Lazily loads every AtlasMap under the Resources folder and indexes all their sprites by sprite
 * name in a static cache. A lookup that misses triggers LoadAll, which returns early once a load
 * has finished with a non-empty cache, so later misses just return null. Sprite names are global
 * keys: a name repeated across atlases keeps the sprite loaded last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

internal class __ImageCache { 
	public Sprite sprite;
	public string spriteName;
}

public static class ImageUtil
{
	static List<AtlasMap> atlasMapCache = new List<AtlasMap>();
	static bool HasLoaded = false;
	static Dictionary<string, __ImageCache> imageCache = new Dictionary<string, __ImageCache>();

	public static Sprite GetSprite(string imageName)
	{
		__ImageCache image;
		if (!imageCache.TryGetValue(imageName, out image))
		{
			LoadAll();
			imageCache.TryGetValue(imageName, out image);
		}
		if (image != null)
			return image.sprite;
		return null;
	}
	
	/// <summary>
	/// Returns the matching atlas's own sprite list rather than a copy, or null when no atlas has
	/// that name.
	/// </summary>
	public static List<Sprite> GetSpritesAt(string folderName)
	{
		LoadAll();
		foreach (AtlasMap am in atlasMapCache)
		{
			if (am.mAtalsName == folderName)
			{
				return am.Sprites;
			}
		}
		return null;
	}

	/// <summary>
	/// Scans every cached name, so it sees sprites from all atlases.
	/// </summary>
	public static List<Sprite> GetSpriteWithPrefix(string prefix)
	{
		List<Sprite> sprites = new List<Sprite>();
		LoadAll();
		var iter = imageCache.Keys.GetEnumerator();
		while (iter.MoveNext())
		{
			if (iter.Current.StartsWith(prefix))
			{
				sprites.Add(imageCache[iter.Current].sprite);
			}
		}
		return sprites;
	}

	/// <summary>
	/// 判断图片是否存在
	/// </summary>
	public static bool HasImage(string imageName)
	{
		return GetSprite(imageName) != null;
	}
	
	internal static void LoadAll()
	{
		if (HasLoaded && imageCache.Count > 0)
			return;
		//加载图片资源
		float t = Time.realtimeSinceStartup;
		AtlasMap[] map = Resources.LoadAll<AtlasMap>("UIPrefabs/Atals/");
		// When no atlases are found, HasLoaded stays false, so the next lookup miss retries the
		// load.
		if (map == null || map.Length == 0)
		{
			HowinLog.Error("没有找到图片资源");
			return;
		}
		else
			if(map.Length > 0)
				atlasMapCache.Clear();
		// Only the atlas list is cleared before a reload; imageCache entries are overwritten by
		// name but never removed.
		foreach (AtlasMap am in map)
		{
			atlasMapCache.Add(am);
			foreach (Sprite sp in am.Sprites)
			{
				if (sp != null)
				{
					__ImageCache ic = new __ImageCache();
					ic.spriteName = sp.name;
					ic.sprite = sp;
					imageCache[sp.name] = ic;
				}
			}
		}
		float over = Time.realtimeSinceStartup;
		HowinLog.Error("加载图片资源，使用了 " + (over - t) + "s");
		HasLoaded = true;
	}
	
	/// <summary>
	/// Coroutine form of LoadAll that yields after the resource load and after each atlas,
	/// spreading the work over frames. HasLoaded is set only at the end, so a lookup miss before
	/// then runs LoadAll synchronously.
	/// </summary>
	internal static IEnumerator LoadAllAync()
	{
		if (HasLoaded && imageCache.Count > 0)
			yield break;
		//加载图片资源
		float t = Time.realtimeSinceStartup;
		AtlasMap[] map = Resources.LoadAll<AtlasMap>("UIPrefabs/Atals/");
		yield return 1;
		if (map == null || map.Length == 0)
		{
			HowinLog.Error("没有找到图片资源");
			yield break;
		}
		else
			if (map.Length > 0)
				atlasMapCache.Clear();
		foreach (AtlasMap am in map)
		{
			atlasMapCache.Add(am);
			foreach (Sprite sp in am.Sprites)
			{
				if (sp != null)
				{
					__ImageCache ic = new __ImageCache();
					ic.spriteName = sp.name;
					ic.sprite = sp;
					imageCache[sp.name] = ic;
				}
			}
			yield return 1;
		}
		float over = Time.realtimeSinceStartup;
		HowinLog.Error("加载图片资源，使用了 " + (over - t) + "s");
		HasLoaded = true;
		yield return 1;
	}

	/// <summary>
	/// On a miss after reloading, logs the name and clears the image's sprite rather than leaving
	/// the old one shown.
	/// </summary>
	public static void SetSprite(this Image image, string spriteName)
	{
		
		__ImageCache cache;
		if (!imageCache.TryGetValue(spriteName, out cache))
		{
			LoadAll();
			imageCache.TryGetValue(spriteName, out cache);
		}
		if (cache == null)
		{
			HowinLog.Error("没有找到:" + spriteName + "的图片资源,尝试更新图片资源或者检查是否资源丢失");
			image.sprite = null;
		}
		else
			image.sprite = cache.sprite;
	}
}
