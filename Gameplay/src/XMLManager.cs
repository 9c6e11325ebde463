/*
 * Loads two data tables from text assets in Resources when the lazily created singleton is first
 * used, and answers lookups on them. Instance builds the object and runs Initalize, which parses
 * data/enemyCount into EnemyXMLPrefab records and data/PlayerBullet into PlayerBulletXMLPrefab
 * records through LanbeRa.XmlReader. The lookups scan a list and return the first match or null.
 * DestoryInstance drops the singleton, so the next Instance access reads both assets again.
 */
using System.Collections.Generic;
using UnityEngine;

public class XMLManager
{
    public static XMLManager Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new XMLManager();
                mInstance.Initalize();
            }

            return mInstance;
        }
    }

    public static void DestoryInstance()
    {
        if (null != mInstance)
        {
            mInstance.enemyPrefabList.Clear();
            mInstance = null;
        }
    }

	private XMLManager ()
	{
	}
	
	private void Initalize()
	{
		enemyPrefabList.Clear();
		
        ReadXmlData<EnemyXMLPrefab>("data/enemyCount", enemyPrefabList);

        playerBulletList.Clear();
        ReadXmlData<PlayerBulletXMLPrefab>("data/PlayerBullet", playerBulletList);
	}

	private List<EnemyXMLPrefab> enemyPrefabList = new List<EnemyXMLPrefab>();
	
	public List<EnemyXMLPrefab> GetPrefabList()
	{
		// A new list lets callers add or remove entries without touching the cache; the records
		// themselves are shared.
		return new List<EnemyXMLPrefab>(enemyPrefabList);
	}

	public EnemyXMLPrefab GetEnemyXMLPrefab(string pool, string name)
	{
		foreach(EnemyXMLPrefab data in enemyPrefabList)
		{
			if(data.pool == pool && data.name == name)
			{
				return data;
			}
		}
		return null;
	}

	private List<PlayerBulletXMLPrefab> playerBulletList = new List<PlayerBulletXMLPrefab>();

	public PlayerBulletXMLPrefab GetPlayerBulletData( int id )
	{
		foreach(PlayerBulletXMLPrefab data in playerBulletList)
		{
			if( data.id == id )
			{
				return data;
			}
		}
		return null;
	}

    public static void ReadXmlData<TKEY, TRECORD>(string filename, string keyName, Dictionary<TKEY, TRECORD> dictRecord) where TRECORD : new()
    {
        // Resources.Load returns null when no TextAsset exists at that path, and txt.text then
        // throws, so each path must name an asset in a Resources folder.
        TextAsset txt = Resources.Load(filename, typeof(TextAsset)) as TextAsset;

        LanbeRa.XmlReader.ReadXmlData<TKEY, TRECORD>(txt.text, keyName, dictRecord);
    }

    public static void ReadXmlData<TRECORD>(string filename, List<TRECORD> listRecord) where TRECORD : new()
    {
        TextAsset txt = Resources.Load(filename, typeof(TextAsset)) as TextAsset;

        LanbeRa.XmlReader.ReadXmlData<TRECORD>(txt.text, listRecord); 
    }



    static XMLManager mInstance = null;
}

public class EnemyXMLPrefab
{
	public string pool;
	public string name;
	public int count;
    public int level;
}


public class PlayerBulletXMLPrefab
{
    public int id;
    public string bulletName;
    /// <summary>
    /// Splits on first read and caches the result: "a,b" gives ["a","b"]. As a property it is never
    /// filled by the reader, which only sets public fields.
    /// </summary>
    public string[] bulletList
    {
        get
        {
            if (null == mBulletList || mBulletList.Length == 0)
            {
                mBulletList = bulletName.Split(',');
            }
            return mBulletList;
        }
    }
    private string[] mBulletList;

    public string countString;
    /// <summary>
    /// Parses countString on first read, e.g. "3,5" gives [3,5]. int.Parse throws on any
    /// non-integer piece, including the empty one a trailing comma leaves.
    /// </summary>
    public int[] count
    {
        get
        {
            if (null == mCount || mCount.Length == 0)
            {
                string[] strs = countString.Split(',');
                mCount = new int[strs.Length];
                for (int i = 0; i < strs.Length; ++i)
                {
                    mCount[i] = int.Parse(strs[i]);
                }
            }
            
            return mCount;
        }
    }
    private int[] mCount;
}
