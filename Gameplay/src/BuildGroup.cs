/*
 * Converts the building children of a street group to and from stored records, and spawns them
 * again at runtime. In the editor, SerializeBuilds records each child's trimmed name, local
 * transform and per-renderer lightmap index and offset into buildList, records the road model's
 * lightmaps, destroys the children and copies everything into a BuildGroupData; DeserializeBulids
 * and CreateBuildGroup go the other way. At runtime ShowBuild spawns the records from PoolManager
 * over several frames, groups them under one container per name, reapplies lightmaps and
 * static-batches buildings and road, while DestroyBuild restores meshes and despawns them. Objects
 * in boxCollider are never treated as buildings, and BuildGroupTransition copies fields between
 * runtime and stored forms.
 */
using System;
using DG.Tweening;
using System.Collections;
using VacuumShaders.CurvedWorld;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class BuildGroup : MonoBehaviour
{
    /// <summary>
    /// One record per building, filled by SerializeBuilds or CreateBuildGroup and read by
    /// DeserializeBulids and ShowBuild.
    /// </summary>
    public BuildInfo[] buildList;
    /// <summary>
    /// Children that act as colliders rather than buildings; CheckBuild skips them by reference,
    /// and CreateBuildGroup recreates them as new children carrying a BoxCollider.
    /// </summary>
    [HideInInspector]
    public GameObject[] boxCollider;
    public RoadBakingData roadBakingData;
    public LightmapBakingArrayData[] buildLightmapData;
    /// <summary>
    /// One entry per MeshRenderer under the road "model" object, matched purely by the order
    /// GetComponentsInChildren returns, so the road hierarchy must keep the same renderer order
    /// between saving and applying.
    /// </summary>
    public LightmapBakingData[] roadLightmapData;
    /// <summary>
    /// Share of load progress added per spawned building: 0.2 divided by the record count, e.g. 40
    /// records give 0.005 each, 0.2 in total.
    /// </summary>
    float loadingStep;

    [ContextMenu("SerializeBuilds")]
    public void SerializeBuilds()
    {
        // Cached because matching children are destroyed inside the loop and the count is kept in
        // step by hand.
        int cnt = transform.childCount;
        if (cnt > 0)
        {
            List<BuildInfo> list = new List<BuildInfo>();
            for (int i = 0; i < cnt; ++i)
            {
                var obj = transform.GetChild(i);
                if (CheckBuild(obj.gameObject))
                {
                    var t = new BuildInfo();
                    var strs = obj.name;
                    // Drops everything from the first "(" on, e.g. "House_A (3)" becomes
                    // "House_A"; the > 0 test leaves a name that starts with "(" unchanged.
                    if (strs.IndexOf("(") > 0) strs = strs.Substring(0, strs.IndexOf("(")).Trim();
                    t.buildName = strs;
                    t.localPosition = obj.localPosition;
                    t.localRotation = obj.localRotation.eulerAngles;
                    t.localScale = obj.localScale;

                    // One lightmap record per MeshRenderer in hierarchy order; the restore paths
                    // read them back by the same index.
                    var ms = obj.GetComponentsInChildren<MeshRenderer>();
                    if (ms != null)
                    {
                        t.buildLightmapData = new LightmapBakingData[ms.Length];

                        for (int j = 0; j < ms.Length; ++j)
                        {

                            t.buildLightmapData[j] = new LightmapBakingData();
                            t.buildLightmapData[j].lightmapIndex = ms[j].lightmapIndex;
                            t.buildLightmapData[j].lightmapTilingOffset = ms[j].lightmapScaleOffset;
                        }
                    }
                    list.Add(t);
                    // Destroying the child shifts later children down one slot, so i and cnt are
                    // both reduced to visit the same index again.
                    DestroyImmediate(obj.gameObject);
                    --i;
                    --cnt;
                }
            }

            // Assumes this group sits two levels below the object that owns the "model" road
            // child.
            var model = transform.parent.parent.Find("model");
            if (model)
            {
                var ms = model.GetComponentsInChildren<MeshRenderer>();
                if (ms != null)
                {
                    roadLightmapData = new LightmapBakingData[ms.Length];

                    for (int j = 0; j < ms.Length; ++j)
                    {

                        roadLightmapData[j] = new LightmapBakingData();
                        roadLightmapData[j].lightmapIndex = ms[j].lightmapIndex;
                        roadLightmapData[j].lightmapTilingOffset = ms[j].lightmapScaleOffset;
                    }
                }
            }

            // The list is only replaced when at least one building was found, so a group holding
            // only collider children keeps its previous records.
            if (list.Count > 0) buildList = list.ToArray();
            // Writes the freshly captured data into the proxy's BuildGroupData; without that
            // component nothing is written.
            TransBuildGroupData(GetComponent<DataSerializableProxyBehavior>());
        }
    }

    /// <summary>
    /// Returns false only for objects listed in boxCollider; with a null or empty list every child
    /// counts as a building.
    /// </summary>
    bool CheckBuild(GameObject obj)
    {
        if (boxCollider != null)
        {
            for (int i = 0; i < boxCollider.Length; i++)
            {
                if (obj == boxCollider[i]) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True as soon as any child is a building; DeserializeBulids uses it to avoid spawning a
    /// second copy over existing buildings.
    /// </summary>
    bool CheckBuilds()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (CheckBuild(transform.GetChild(i).gameObject))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Instances spawned by ShowBuild; they are static-batched together and later restored and
    /// despawned by DestroyBuildCor.
    /// </summary>
    List<GameObject> builds = new List<GameObject>();
    List<GameObject> combines = new List<GameObject>();

    /// <summary>
    /// 建筑静态数据备份
    /// </summary>
    Dictionary<string, bool[]> buildStaticList = new Dictionary<string, bool[]>();

    /// <summary>
    /// Makes the road lightmap setup and road batching in DelayShowBuild happen once per component,
    /// even when ShowBuild runs again.
    /// </summary>
    bool roadLightMapSeted = false;

    /// <summary>
    /// One container object per building name under this group; it outlives DestroyBuild, so later
    /// spawns reuse it, and DestroyBuildCor reads its name to find the prefab.
    /// </summary>
    Dictionary<string, GameObject> combineList = new Dictionary<string, GameObject>();

    /// <summary>
    /// 还原建筑
    /// </summary>
    [ContextMenu("DeserializeBulids")]
    public void DeserializeBulids()
    {
        // Runs only when records exist and no building children remain, i.e. after SerializeBuilds
        // has removed them.
        if (buildList != null && buildList.Length > 0 && !CheckBuilds())
        {
            Transform parent = this.transform.parent.parent;
            // The road model is looked up under the grandparent, or under the parent when there is
            // no grandparent.
            if (parent == null) parent = transform.parent;
            // The object name must start with an integer followed by '-' (e.g. "3-Street"),
            // otherwise int.Parse throws a FormatException.
            int rankd = int.Parse(name.Split('-')[0]);
            for (int i = 0; i < buildList.Length; i++)
            {
                GameObject go = PoolManager.Instance.Spawn_Editor("Build", buildList[i].buildName);
                if (go != null)
                {
                    go.transform.SetParent(transform);
                    go.transform.localPosition = buildList[i].localPosition;
                    go.transform.localRotation = Quaternion.Euler(buildList[i].localRotation);
                    go.transform.localScale = buildList[i].localScale;
                    go.SetActive(true);
                    go.layer = LayerMask.NameToLayer("Build");

                    var rs = go.GetComponentsInChildren<Renderer>();
                    if (rs != null && rs.Length > 0)
                    {
                        for (int j = 0; j < rs.Length; ++j)
                        {
                            // When the record has lightmap data, renderers past its length get -1;
                            // e.g. 3 records and 4 renderers leave the fourth unlit by lightmaps.
                            // With no data at all the renderer's index is left as spawned.
                            if (buildList[i].buildLightmapData != null)
                            {
                                if (j < buildList[i].buildLightmapData.Length)
                                {
                                    rs[j].lightmapIndex = buildList[i].buildLightmapData[j].lightmapIndex;
                                    rs[j].lightmapScaleOffset = buildList[i].buildLightmapData[j].lightmapTilingOffset;
                                }
                                else
                                {
                                    rs[j].lightmapIndex = -1;
                                }
                            }
                            // Every renderer is marked static whether or not it received a
                            // lightmap.
                            rs[j].gameObject.isStatic = true;
                        }
                    }
                }
            }
            //生成道路光照信息
            var model = parent.Find("model");
            if (model)
            {
                var ms = model.GetComponentsInChildren<MeshRenderer>();
                if (ms != null)
                {
                    for (int j = 0; j < ms.Length; ++j)
                    {
                        // Same rule for the road: renderers beyond the stored entries, or all of
                        // them when nothing is stored, get lightmap index -1.
                        if (roadLightmapData != null && j < roadLightmapData.Length)
                        {
                            ms[j].lightmapIndex = roadLightmapData[j].lightmapIndex;
                            ms[j].lightmapScaleOffset = roadLightmapData[j].lightmapTilingOffset;
                        }
                        else
                        {
                            ms[j].lightmapIndex = -1;
                        }
                        ms[j].gameObject.isStatic = true;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 还原建筑
    /// </summary>
    public void ShowBuild()
    {
        // Runs as a coroutine so spawning is spread over frames; OnDisable stops it part-way.
        StartCoroutine(DelayShowBuild());
    }
    private IEnumerator DelayShowBuild()
    {
        builds.Clear();
        buildStaticList.Clear();
        // Works on a copy so buildList stays intact; entries are removed from the copy as they are
        // spawned or fail.
        List<BuildInfo> _buildList = new List<BuildInfo>(buildList);
        // With an empty list this float division yields infinity, but the loop below never runs,
        // so it is never added to progress.
        loadingStep = 0.2f / _buildList.Count;

        while (_buildList.Count > 0)
        {
            // Each call handles every remaining record sharing the first record's name, so the
            // copy shrinks by at least one per pass and the loop ends.
            InstantiatePrefab(_buildList[0].buildName, ref _buildList, buildList.Length - _buildList.Count);
            // Yields when the remaining count is a multiple of 10 after a pass; because a pass can
            // remove several records, e.g. 25 to 20, the pause is not exactly every 10 buildings.
            if (_buildList.Count % 10 == 0) yield return new WaitForEndOfFrame();
        }
        // Static-batches all spawned buildings with this object as the batching root.
        StaticBatchingUtility.Combine(builds.ToArray(), gameObject);

        // Unlike the editor paths, the road model is found under the direct parent here.
        Transform model = transform.parent.Find("model");
        if (model && !roadLightMapSeted)
        {
            var ms = model.GetComponentsInChildren<MeshRenderer>();
            if (ms != null)
            {
                for (int j = 0; j < ms.Length; ++j)
                {
                    if (roadLightmapData != null && j < roadLightmapData.Length)
                    {
                        ms[j].lightmapIndex = roadLightmapData[j].lightmapIndex;
                        ms[j].lightmapScaleOffset = roadLightmapData[j].lightmapTilingOffset;
                        // Only road renderers with a stored index of 0 or more are made static
                        // before the road is batched.
                        if (ms[j].lightmapIndex >= 0) ms[j].gameObject.isStatic = true;
                    }
                    else
                    {
                        ms[j].lightmapIndex = -1;
                    }
                }
            }
            StaticBatchingUtility.Combine(model.gameObject);
            roadLightMapSeted = true;
        }
        // During the initial load, spawning counts up to 0.8 progress and then the player load
        // starts.
        if (!GameControl.Instance.isInGame)
        {
            GameControl.Instance.loadedPercent = 0.8f;
            GameControl.Instance.LoadPlayer();
        }
    }

    /// <summary>
    /// Spawns every record in pList named buildName, walking backwards so RemoveAt does not shift
    /// entries still to be visited.
    /// </summary>
    void InstantiatePrefab(string buildName, ref List<BuildInfo> pList, int index)
    {
        for (int i = pList.Count - 1; i >= 0; i--)
        {
            BuildInfo bi = pList[i];
            if (bi.buildName != buildName) continue;
            GameObject go = PoolManager.Instance.Spawn("Build", buildName);
            if (go != null)
            {
                go.layer = LayerMask.NameToLayer("Build");
                var t = go.transform;
                t.SetParent(transform);
                t.localPosition = bi.localPosition;
                t.localRotation = Quaternion.Euler(bi.localRotation);
                t.localScale = bi.localScale;
                go.SetActive(true);
                // Each spawned building ends up under the container for its name, created on first
                // use and parked at the group's origin.
                if (combineList.ContainsKey(buildName))
                {
                    t.SetParent(combineList[buildName].transform);
                }
                else
                {
                    GameObject comboGo = new GameObject();
                    comboGo.name = buildName;
                    comboGo.transform.SetParent(transform);
                    comboGo.transform.localPosition = Vector3.zero;
                    combineList.Add(buildName, comboGo);
                    t.SetParent(combineList[buildName].transform);
                }

                var rs = go.GetComponentsInChildren<Renderer>();
                if (rs != null && rs.Length > 0)
                {
                    for (int j = 0; j < rs.Length; ++j)
                    {
                        if (bi != null && bi.buildLightmapData != null)
                        {
                            if (j < bi.buildLightmapData.Length)
                            {
                                rs[j].lightmapIndex = bi.buildLightmapData[j].lightmapIndex;
                                rs[j].lightmapScaleOffset = bi.buildLightmapData[j].lightmapTilingOffset;
                            }
                            else
                            {
                                rs[j].lightmapIndex = -1;
                            }
                        }
                        // Spawned renderers are made static so the later
                        // StaticBatchingUtility.Combine can include them.
                        rs[j].gameObject.isStatic = true;
                    }
                }

                pList.RemoveAt(i);
                builds.Add(go);
                if (!GameControl.Instance.isInGame)
                {
                    // Progress grows only while loading, one loadingStep per successful spawn.
                    GameControl.Instance.loadedPercent += loadingStep;
                }
            }
            else
            {
                // A missing prefab is logged and its record dropped, so DelayShowBuild's loop
                // still ends.
                HowinLog.Error("建筑对象\"" + buildName + "\"不存在!");
                pList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// For each container with more than one child, adds a CombineBuildMaterial and calls
    /// CombineWithLightMap, waiting a frame between containers.
    /// </summary>
    IEnumerator CombineMaterial()
    {
        for (int i = 0; i < combines.Count; i++)
        {
            if (combines[i].transform.childCount > 1)
            {
                combines[i].isStatic = true;
                combines[i].AddComponent<CombineBuildMaterial>().CombineWithLightMap();
                yield return 1;
            }
        }
    }


    /// <summary>
    /// Stops ShowBuild and DestroyBuild coroutines when the object is disabled, which can leave
    /// builds only partly spawned or restored.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void SetRoadBakingData(RoadBakingData data)
    {
        roadBakingData = data;
    }

    /// <summary>
    /// Returns the first entry whose name contains the given text, e.g. "House" matches "House_A";
    /// null when none match.
    /// </summary>
    public GameObject GetGameObjectInList(List<GameObject> list, string name)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].name.Contains(name))
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 清理掉静态合批内容
    /// </summary>
    public void DestroyBuild()
    {
        StartCoroutine(DestroyBuildCor());
        StopCoroutine("CombineMaterial");
    }
    /// <summary>
    /// Static batching replaces the buildings' meshes, so each building gets its original meshes
    /// back from a freshly spawned instance of the same prefab, found through its container's name,
    /// before both go back to the pool.
    /// </summary>
    private IEnumerator DestroyBuildCor()
    {
        // Walks backwards so RemoveAt leaves unvisited entries in place, pausing a frame whenever
        // the index is a multiple of 5.
        for (int i = builds.Count - 1; i >= 0; --i)
        {
            GameObject go = builds[i];
            GameObject shareMeshObj = PoolManager.Instance.Spawn("Build", go.transform.parent.name);

            if (go.transform.childCount > 0)
            {
                // Buildings with children are restored by walking both hierarchies in parallel by
                // child index.
                ResetBuild(go.transform, shareMeshObj.transform);
            }
            else
            {
                go.GetComponent<MeshFilter>().mesh = shareMeshObj.GetComponent<MeshFilter>().sharedMesh;
            }

            PoolManager.Instance.Despawn(shareMeshObj);
            go.isStatic = false;
            builds.RemoveAt(i);
            PoolManager.Instance.Despawn(go);
            if (i % 5 == 0) yield return new WaitForEndOfFrame();
        }

        while (combines.Count > 0)
        {
            Destroy(combines[0]);
            combines.RemoveAt(0);
        }


        // Clears the static flag on road renderers that DelayShowBuild set.
        Transform model = transform.parent.Find("model");
        if (model)
        {
            var mss = model.GetComponentsInChildren<MeshRenderer>();
            if (mss != null)
            {
                for (int i = 0; i < mss.Length; ++i)
                {
                    mss[i].gameObject.isStatic = false;
                }
            }
        }
    }

    /// <summary>
    /// Restores per-renderer static flags saved under the object's name; the saved array must be at
    /// least as long as the renderer list or indexing throws.
    /// </summary>
    void ResetStaticMode(GameObject gameObject)
    {
        if (!buildStaticList.ContainsKey(gameObject.name)) return;
        Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
        bool[] staticArr = buildStaticList[gameObject.name];
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].gameObject.isStatic = staticArr[i];
        } 
    }

    /// <summary>
    /// 将场景建筑实体物件里的数据信息转移赋值给BuildGroupData
    /// </summary>
    /// <param name="target"></param>
    public void TransBuildGroupData(DataSerializableProxyBehavior target)
    {
        if (target == null) return;
        // The proxy must hold a BuildGroupData, or this cast throws.
        var data = (BuildGroupData)target.GetDataSerializable();
        if (buildList != null)
        {
            data.buildList = new BuildInfoData[buildList.Length];
            for (int i = 0; i < buildList.Length; ++i)
            {
                data.buildList[i] = new BuildInfoData();
                BuildGroupTransition.TransBuildInfoData(data.buildList[i], buildList[i]);
            }
        }
        // Each listed collider object must carry a BoxCollider, since TransBoxColliderData reads
        // its center and size.
        if (boxCollider != null)
        {
            data.boxCollider = new BoxColliderData[boxCollider.Length];
            for (int i = 0; i < boxCollider.Length; ++i)
            {
                data.boxCollider[i] = new BoxColliderData();
                BuildGroupTransition.TransBoxColliderData(data.boxCollider[i], boxCollider[i]);
            }
        }
        if (roadLightmapData != null)
        {
            // Road lightmaps are copied record by record, so later edits to either side do not
            // affect the other.
            data.roadLightmapData = new LightmapBakingData[roadLightmapData.Length];
            for (int i = 0; i < data.roadLightmapData.Length; ++i)
            {
                data.roadLightmapData[i] = new LightmapBakingData();
                data.roadLightmapData[i].lightmapIndex = roadLightmapData[i].lightmapIndex;
                data.roadLightmapData[i].lightmapTilingOffset = roadLightmapData[i].lightmapTilingOffset;
            }
        }
    }

    /// <summary>
    /// 为每个建筑设置MeshFilter
    /// </summary>
    /// <param name="go"></param>
    public void ResetBuild(Transform go, Transform obj)
    {
        // Recurses over obj's children by index, so go must have at least as many children in the
        // same order; only leaf nodes get their mesh and static flag changed.
        if (go.childCount > 0)
        {
            for (int i = 0; i < obj.childCount; ++i)
            {
                ResetBuild(go.GetChild(i), obj.GetChild(i));
            }
        }
        else
        {
            if (go.GetComponent<MeshFilter>() != null) go.GetComponent<MeshFilter>().mesh = obj.GetComponent<MeshFilter>().sharedMesh;
            go.gameObject.isStatic = false;
        }
    }

    /// <summary>
    /// 将DataSerializableProxyBehavior里的BuildGroupData数据读取并加载建筑信息
    /// </summary>
    public void TransBuildGroup()
    {
        // Rebuilds buildList, colliders and road lightmaps from the BuildGroupData held by the
        // proxy; nothing happens without the component.
        var target = GetComponent<DataSerializableProxyBehavior>();
        if (target == null) return;
        var data = (BuildGroupData)target.GetDataSerializable();
        CreateBuildGroup(data);
    }

    /// <summary>
    /// 将BuildGroupData数据转换成buildList等建筑物件并加到组件上
    /// </summary>
    /// <param name="data"></param>
    public void CreateBuildGroup(BuildGroupData data)
    {
        // A null data object leaves all fields untouched.
        if (data != null)
        {
            if (data.buildList != null)
            {
                buildList = new BuildInfo[data.buildList.Length];
                for (int i = 0; i < buildList.Length; ++i)
                {
                    buildList[i] = new BuildInfo();
                    BuildGroupTransition.TransBuildInfo(buildList[i], data.buildList[i]);
                }
            }
            else
                buildList = new BuildInfo[0];

            if (data.boxCollider != null)
            {
                // New collider objects are created and parented on every call.
                boxCollider = new GameObject[data.boxCollider.Length];
                for (int i = 0; i < boxCollider.Length; ++i)
                {
                    boxCollider[i] = new GameObject();
                    boxCollider[i].transform.SetParent(transform);
                    BuildGroupTransition.TransBoxColliderInfo(boxCollider[i], data.boxCollider[i]);
                }
            }
            else
                boxCollider = new GameObject[0];

            // When the data has no road lightmaps the current roadLightmapData is kept.
            if (data.roadLightmapData != null)
            {
                roadLightmapData = new LightmapBakingData[data.roadLightmapData.Length];
                for (int i = 0; i < roadLightmapData.Length; ++i)
                {
                    roadLightmapData[i] = new LightmapBakingData();
                    roadLightmapData[i].lightmapIndex = data.roadLightmapData[i].lightmapIndex;
                    roadLightmapData[i].lightmapTilingOffset = data.roadLightmapData[i].lightmapTilingOffset;
                }
            }
        }
    }
}


#region StructData
/// <summary>
/// Static helpers that copy fields between the runtime BuildInfo and collider objects and their
/// stored data classes.
/// </summary>
public class BuildGroupTransition
{
    public static void TransBuildInfoData(BuildInfoData data, BuildInfo info)
    {
        data.buildName = info.buildName;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        // The lightmap array is assigned by reference, so both records share the same array after
        // the copy.
        data.buildLightmapData = info.buildLightmapData;
        if (info.buildCompInfo != null)
        {
            data.buildCompInfo = new BuildComponentInfoData();
            data.buildCompInfo.moveType = info.buildCompInfo.moveType;
            data.buildCompInfo.rotateType = info.buildCompInfo.rotateType;
            data.buildCompInfo.target = info.buildCompInfo.target;
            data.buildCompInfo.speed = info.buildCompInfo.speed;
            data.buildCompInfo.acceration = info.buildCompInfo.acceration;
            data.buildCompInfo.activeDis = info.buildCompInfo.activeDis;

            if (info.buildCompInfo.animClip != null)
            {
                data.buildCompInfo.animClip = new ObstacleAnimClipData();
                data.buildCompInfo.animClip.name = info.buildCompInfo.animClip.name;
                // The clip's wrap mode is stored as an int and cast back to WrapMode in
                // TransBuildInfo.
                data.buildCompInfo.animClip.wrapMode = (int)info.buildCompInfo.animClip.wrapMode;
            }
        }
    }

    public static void TransBuildInfo(BuildInfo info, BuildInfoData data)
    {
        info.buildName = data.buildName;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.buildLightmapData = data.buildLightmapData;
        // A component info is always created, so a record stored without one comes back with a
        // default object rather than null.
        info.buildCompInfo = new BuildComponentInfo();

        if (data.buildCompInfo != null)
        {
            info.buildCompInfo.moveType = data.buildCompInfo.moveType;
            info.buildCompInfo.rotateType = data.buildCompInfo.rotateType;
            info.buildCompInfo.target = data.buildCompInfo.target;
            info.buildCompInfo.speed = data.buildCompInfo.speed;
            info.buildCompInfo.acceration = data.buildCompInfo.acceration;
            info.buildCompInfo.activeDis = data.buildCompInfo.activeDis;

            if (data.buildCompInfo.animClip != null)
            {
                info.buildCompInfo.animClip.name = data.buildCompInfo.animClip.name;
                info.buildCompInfo.animClip.wrapMode = (WrapMode)data.buildCompInfo.animClip.wrapMode;
            }
        }
    }

    public static void TransBoxColliderData(BoxColliderData data, GameObject info)
    {
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;

        var boxCollider = info.GetComponent<BoxCollider>();
        data.colliderCenter = boxCollider.center;
        data.colliderSize = boxCollider.size;
    }

    public static void TransBoxColliderInfo(GameObject info, BoxColliderData data)
    {
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        // Restored colliders are placed on the "Ground" layer with the stored center and size.
        BoxCollider bc = info.AddComponent<BoxCollider>();
        bc.gameObject.layer = LayerMask.NameToLayer("Ground");
        bc.center = data.colliderCenter;
        bc.size = data.colliderSize;
    }
}
#endregion
