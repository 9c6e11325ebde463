/* This class allows a wrapper for Unity's PlayerPrefs. This allows
 * saving a variety of base data types with ease
 */
using UnityEngine;

public class PlayerPrefsWrapper
{
    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    /// <summary>
    /// Byte arrays are stored as strings through StringUtil.EncodeTo64, and GetByteArray reads them
    /// back with the matching decode.
    /// </summary>
    public static void SetByteArray(string key, byte [] val)
    {
        PlayerPrefs.SetString(key, StringUtil.EncodeTo64(val));
    }

	public static string GetString(string key, string defValue)
	{
		return PlayerPrefs.GetString(key,defValue);
	}

	public static int GetInt(string key, int defValue)
	{
		return PlayerPrefs.GetInt(key,defValue);
	}

	public static byte[] GetByteArray(string key, byte[] defValue)
	{
        string b64 = PlayerPrefs.GetString(key, "");
        // A missing key comes back as the empty string and yields defValue instead of a decode;
        // any other stored text is decoded as it is.
        if (b64 == "")
            return defValue;
        return StringUtil.DecodeFrom64ToByteArray(b64);
	}

	public static float GetFloat(string key, float defValue)
	{
		return (float)PlayerPrefs.GetFloat(key,defValue);
	}

    /// <summary>
    /// Clears every PlayerPrefs key, including keys written by other classes such as the "UseGore"
    /// setting.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

    /// <summary>
    /// PlayerPrefs.Save writes pending changes to disk; the setters above do not call it
    /// themselves.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
