/*
 * Pools prefab instances in lists keyed by prefab name, parked inactive under this object.
 * Initialize creates the dictionary and preloads scene 1's counts. LoadSceneObject destroys the
 * current children, clears the pool and preloads the counts for the given scene. GetSpawnObject
 * takes the first pooled instance or instantiates a new one, and PutbackSpawnObject strips the
 * name suffix, deactivates the object and files it under its prefab name. Initialize must run
 * first because it creates objectDicPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManagerA : MonoBehaviour
{
    public delegate void LoadSceneAssetCallback();
    public static SpawnManagerA instance;
    public GameObject[] prefabs;
    /// <summary>
    /// Entry i is how many instances of prefabs[i] to preload, so each array is index-aligned with
    /// prefabs and with SpawnType values.
    /// </summary>
    public int[] prefabsNum1 = { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum2 = { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum3 = { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };

    public Dictionary<string, List<GameObject>> objectDicPool;
    private LoadSceneAssetCallback callback;
    private int[] curPrefabNumArr;
    List<GameObject> tmpList;
    GameObject obj;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    public void Initialize(LoadSceneAssetCallback _callback)
    {
        objectDicPool = new Dictionary<string, List<GameObject>>();

        callback = _callback;
        // The initial preload always uses scene 1's counts.
        StartCoroutine("LoadAsset", 1);
    }

    public void LoadSceneObject(int sceneID, LoadSceneAssetCallback _callback)
    {
        callback = _callback;
        StartCoroutine("LoadObjectAsset", sceneID);
    }
    IEnumerator LoadObjectAsset(int sceneId)
    {
        // Destroy is deferred to the end of the frame, so the yield lets childCount drop before
        // the loop checks it again; one child goes per frame.
        while (transform.childCount > 0)
        {
            Destroy(transform.GetChild(0).gameObject);
            yield return 1;
        }

        objectDicPool.Clear();
        System.GC.Collect();


        // A sceneId other than 1 to 3 keeps the previously chosen count array.
        if (sceneId == 1) curPrefabNumArr = prefabsNum1;
        else if (sceneId == 2) curPrefabNumArr = prefabsNum2;
        else if (sceneId == 3) curPrefabNumArr = prefabsNum3;

        for (int i = 0; i < curPrefabNumArr.Length; i++)
        {
            for (int j = 0; j < curPrefabNumArr[i]; j++)
            {
                GameObject obj = Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
                // Yields after each instance, spreading the load one object per frame.
                yield return 1;
            }
        }
        if (callback != null) callback();
    }

    IEnumerator LoadAsset(int sceneId)
    {
        Debug.Log("SpawnManager LoadAsset");
        {

            if (sceneId == 1) curPrefabNumArr = prefabsNum1;
            else if (sceneId == 2) curPrefabNumArr = prefabsNum2;
            else if (sceneId == 3) curPrefabNumArr = prefabsNum3;

            for (int i = 0; i < curPrefabNumArr.Length; i++)
            {
                for (int j = 0; j < curPrefabNumArr[i]; j++)
                {
                    GameObject obj = Instantiate(prefabs[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                    PutbackSpawnObject(obj);
                }
                // Yields once per prefab type; each step adds 0.1/Length to loadedPercent, so with
                // 17 types each adds about 0.0059 and the full load adds 0.1.
                yield return 1;
                GameControl.Instance.loadedPercent += 0.1f / curPrefabNumArr.Length;
            }
            if (callback != null) callback();
            Debug.Log("SpawnManager LoadAsset Finish");
        }
    }

    void Update()
    {
    }

    public GameObject GetSpawnObject(SpawnType type)
    {
        // The lookup key is the prefab name, which matches the names PutbackSpawnObject stores
        // after stripping the suffix.
        if (objectDicPool.TryGetValue(prefabs[(int)type].name,out tmpList))
        {
            if (tmpList.Count>0)
            {
                obj = tmpList[0];
                tmpList.RemoveAt(0);
                // Detaching removes the instance from under the manager, so LoadSceneObject's
                // child cleanup no longer destroys it.
                obj.transform.parent = null;

                return obj;
            }
        }
        // When the pool is empty or has no entry, a new instance is made at height 1000; it joins
        // the pool only when it is put back.
        obj = Instantiate(prefabs[(int)type], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
        Debug.Log("Instantiate : " + obj);
        
        return obj;
    }

    public void PutbackSpawnObject(GameObject obj)
    {
        if (transform == null)
            Destroy(obj);

        // "Rock(Clone)" becomes "Rock"; a name starting with "(" gives index 0 and is left
        // unchanged.
        if (obj.name.IndexOf("(") > 0)
        {
            obj.name = obj.name.Substring(0, obj.name.IndexOf("("));
        }
        obj.SetActive(false);
        obj.transform.parent = transform;
        if (objectDicPool.TryGetValue(obj.name, out tmpList))
        {
            // An object returned twice is logged and not added again, so each list holds each
            // instance only once.
            if (tmpList.Contains(obj))
            {
                Debug.Log(obj + " already exist");
            }
            else
                tmpList.Add(obj);
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(obj);
            objectDicPool.Add(obj.name, tmpList);
        }
    }

    private SpawnType GetObjectSpawnType(string objName)
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name == objName)
            {
                return (SpawnType)i;
            }
        }
        // A name matching no prefab falls back to SpawnType.Shikuai1.
        return SpawnType.Shikuai1;
    }
}
