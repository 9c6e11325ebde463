/*
 * Streams a level segment's obstacles and pickups in and out around the player at run time. In the
 * editor it also turns authored child objects into serialized records and back again.
 * ShowObstacles allocates the per-obstacle slots and arms Update. Each frame, Update marks records
 * within ShowDistance as spawned, rolling their random chance, and despawns live obstacles that
 * fall far enough behind the player; pickup groups are shown once when they come into range.
 * PutbackObstacles stops that loop, clears dropped items and obstacles, returns pooled objects and
 * notifies the parent. SerializeObstacles bakes children into the record arrays and copies them
 * into an ObstacleGroupData through TransObstacleGroupData, and CreateObstacleGroup rebuilds the
 * arrays and child objects from such data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// With this attribute Awake, OnEnable and Update also run in the editor; Update stays idle there
/// until playerTrans is assigned.
/// </summary>
[ExecuteInEditMode]
public class ObstacleGroup : MonoBehaviour 
{
    /// <summary>
    /// Serialized obstacle records; index i here matches index i in obstacleObjs and obstacleComps.
    /// </summary>
    public ObstacleComponentFieldInfo[] obstacleInfoList;
    /// <summary>
    /// Container records kept index-aligned with obstacleContainers: Update deserializes
    /// obstacleContainers[i] from entry i, so both arrays must keep the same order and length.
    /// </summary>
    public ObstacleContainerFieldInfo[] obstacleContainerList;
    /// <summary>
    /// Live pooled object for each obstacle record, reallocated by ShowObstacles; Update sets a
    /// slot back to null when it despawns that object.
    /// </summary>
    private GameObject[] obstacleObjs;
    /// <summary>
    /// Components of the live obstacles, read by Update for the recycle, pause and position checks;
    /// null slots are skipped.
    /// </summary>
    private ObstacleComponent[] obstacleComps;
    public PropSpawnInfo[] propSpawnInfos;
    /// <summary>
    /// Props owned by this group; PutbackObstaclesCoroutine despawns only those still parented to
    /// Self.
    /// </summary>
    private GameObject[] props;
    private GameObject[] buffProps;
    /// <summary>
    /// Pickup groups that Update shows by distance, except those marked isTriggerCreate.
    /// </summary>
    public PickupSpawnGroup[] pickupGroups;
    public CameraParameterReplace[] cameraParmRecord;
    public ObstacleContainer[] obstacleContainers;
    public EnemyCreat[] enemys;
    public EnemyContainer[] enemyContainer;
    public BounceTrigger[] bounceTrigger;
    public SprintTrigger[] sprintTrigger;
    /// <summary>
    /// Saved into and loaded from ObstacleGroupData along with the rest of the group.
    /// </summary>
    public bool canUseDriver = true;
    /// <summary>
    /// Obstacles dropped into this group at run time. Each one registers ClearDropObs so it can
    /// take itself off the list, and RemoveObstacles despawns whatever is still listed.
    /// </summary>
    public List<ObstacleComponent> dropObsList = new List<ObstacleComponent>();
    /// <summary>
    /// Pickups dropped at run time; RemoveObstacles calls DestroySelf on each entry that is still
    /// listed.
    /// </summary>
    public List<PickupSpawn> dropItemList = new List<PickupSpawn>();
    /// <summary>
    /// Raised only while RemoveObstacles walks the drop lists, so the removal callbacks cannot
    /// shrink a list underneath its running loop.
    /// </summary>
    private bool isClear = false;
    /// <summary>
    /// Spawn objects registered through addPickupSpawnToList; each must carry a PickupSpawn,
    /// because PutbackObstaclesCoroutine destroys them through it.
    /// </summary>
    private List<GameObject> addPickupSpawnList = new List<GameObject>();

    /// <summary>
    /// Shared by every group: a record or pickup group is shown once it is closer than this. The
    /// check compares squared values, so 180 becomes 32400.
    /// </summary>
    public static float ShowDistance = 180f;
    /// <summary>
    /// Shared default distance behind the player beyond which a live obstacle without an
    /// ObstacleRecycle is despawned.
    /// </summary>
    public static float HideDistance = 30f;
    public Transform playerTrans;
    public Transform Self;
    /// <summary>
    /// Gate for Update: ShowObstacles raises it when there is something to stream, and
    /// PutbackObstacles clears it.
    /// </summary>
    private bool startShow = false;
    /// <summary>
    /// One-shot flag: the first Update after ShowObstacles deserializes and initializes every
    /// container, then clears this flag.
    /// </summary>
    private bool showAllContainer = false;
    public bool showGizmos = false;

	public void Awake()
	{
		// Caches the transform that Update uses to turn each record's localPosition into a world
		// point.
		Self = transform;
	}
    public void OnEnable()
    {
        // Both drop lists start empty every time the group is enabled, so entries from an earlier
        // use are forgotten without being destroyed.
        dropObsList.Clear();
        dropItemList.Clear();
    }
    /// <summary>
    /// 根据随机率启用对象
    /// </summary>
    public void Update()
    {
        // Without a player there are no distance tests, which also keeps the edit-mode Update
        // idle.
        if (playerTrans == null) return;
        if (startShow)
        {
            if (showAllContainer)
            {
                // Cleared first so the container setup runs only once for each ShowObstacles call.
                showAllContainer = false;
                if (obstacleContainers != null)
                {
                    for (int i = 0; i < obstacleContainers.Length; i++)
                    {
                        if (obstacleContainers[i] != null)
                        {
                            // Relies on obstacleContainerList having an entry at the same index as
                            // each non-null container.
                            obstacleContainers[i].Deserialize(obstacleContainerList[i]);
                            obstacleContainers[i].Init();
                        }
                    }
                }
            }

            Vector3 pos;
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                // Record positions are stored local to the group, so moving the group moves every
                // spawn point with it.
                pos = Self.TransformPoint(obstacleInfoList[i].localPosition);
                if (!obstacleInfoList[i].isSpawned)
                {
                    // Squared distances avoid a square root. With ShowDistance 180, the record
                    // spawns once the player is less than 180 units away, that is, less than 32400
                    // squared.
                    if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
                    {
                        // isSpawned stays true after a later hide, so each record is rolled and
                        // shown at most once until PutbackObstacles resets it.
                        obstacleInfoList[i].isSpawned = true;
                        obstacleInfoList[i].isHide = false;
                        // Random.Range with ints excludes the upper bound, so the roll runs from 0
                        // to 1.00 in steps of 0.01. With randomRate 0.7, rolls from 0.71 to 1.00
                        // hide the record, which is 30 of 101 outcomes. A randomRate of 1 never
                        // hides the record.
                        if (obstacleInfoList[i].random && Random.Range(0, 101) / 100f > obstacleInfoList[i].randomRate)
                        {
                            obstacleInfoList[i].isHide = true;
                        }
                    }
                        
                    
                }
                else if (!obstacleInfoList[i].isHide)
                {
                    // Only visible, spawned records whose slot holds a component are checked for
                    // removal.
                    if (obstacleComps[i] != null)
                    {
                        // An obstacle that flagged itself for recycling goes back to the pool at
                        // once, wherever it is.
                        if (obstacleComps[i].isRecycle)
                        {
                            obstacleInfoList[i].isHide = true;
                            PoolManager.Instance.Despawn(obstacleObjs[i]);
                            obstacleObjs[i] = null;
                        }
                        else if (!obstacleComps[i].isPause)
                        {
                            Vector3 pos2 = obstacleComps[i].ObstacleTrans.position;
                            // A negative dot product with the player's forward means the obstacle
                            // is behind the player; obstacles ahead are never despawned by
                            // distance.
                            if (Vector3.Dot(pos2 - playerTrans.position, playerTrans.forward) < 0)
                            {
                                // An ObstacleRecycle on the obstacle overrides the shared
                                // HideDistance.
                                ObstacleRecycle recycle = obstacleComps[i].GetComponent<ObstacleRecycle>();
                                if (recycle != null)
                                {
                                    // Example: recycle.distance 50 gives 2500. An obstacle 40
                                    // units behind (1600) stays, while one 51 units behind (2601)
                                    // is despawned and hidden.
                                    if (Vector3.SqrMagnitude(pos2 - playerTrans.position) > recycle.distance * recycle.distance)
                                    {
                                        obstacleInfoList[i].isHide = true;
                                        PoolManager.Instance.Despawn(obstacleObjs[i]);
                                        obstacleObjs[i] = null;
                                    }
                                }
                                else
                                {
                                    // With HideDistance 30 the threshold is 900, so an obstacle 31
                                    // units behind (961) is despawned.
                                    if (Vector3.SqrMagnitude(pos2 - playerTrans.position) > HideDistance * HideDistance)
                                    {
                                        obstacleInfoList[i].isHide = true;
                                        PoolManager.Instance.Despawn(obstacleObjs[i]);
                                        obstacleObjs[i] = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (pickupGroups != null)
            {
                for (int i = 0; i < pickupGroups.Length; i++)
                {
					// Trigger-created groups are never shown by distance here. Every other group
					// is shown once, until PutbackObstaclesCoroutine clears isSpawned.
					if(!pickupGroups[i].isSpawned && !pickupGroups[i].isTriggerCreate)
					{
						// Distance is measured from the group's start pickup position, not from
						// the group transform.
						pos = pickupGroups[i].StartPickupPosition();
						if(Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
						{
							pickupGroups[i].ShowPickup();
							pickupGroups[i].isSpawned = true;
                        }   
					}
                }
            }
        }
    }

    /// <summary>
    /// The item stays listed until RemoveObstacles destroys it, or until ClearTelephoneFare removes
    /// it outside a clear.
    /// </summary>
    public void AddDropItem(PickupSpawn spawn)
    {
        dropItemList.Add(spawn);
    }
    public void AddDropObstacles(ObstacleComponent obj)
    {
        dropObsList.Add(obj);
        // The callback lets the obstacle remove itself from dropObsList; ClearDropObs ignores the
        // call while RemoveObstacles is clearing.
        obj.SetClearFare(ClearDropObs);
    }

    /// <summary>
    /// Removes one dropped pickup from dropItemList, unless RemoveObstacles is in the middle of
    /// clearing.
    /// </summary>
    private void ClearTelephoneFare(PickupSpawn pickupSpawn)
    {
        if (isClear) return;
        dropItemList.Remove(pickupSpawn);
    }

    private void ClearDropObs(ObstacleComponent obj)
    {
        if (isClear) return;
        dropObsList.Remove(obj);
    }

    /// <summary>
    /// Destroys every still-listed dropped pickup and returns every dropped obstacle to the pool,
    /// skipping null entries, then empties both lists. isClear is raised around the loops so
    /// callbacks fired during them cannot remove entries and shift indices mid-walk.
    /// </summary>
    private void RemoveObstacles()
    {
        isClear = true;
        for (int i = 0; i < dropItemList.Count; i++)
        {
            if (dropItemList[i] != null)
            {
                dropItemList[i].DestroySelf();
            }
        }
        dropItemList.Clear();
        for (int i = 0; i < dropObsList.Count; i++)
        {
            if (dropObsList[i] != null)
            {
                PoolManager.Instance.Despawn(dropObsList[i].gameObject);
            }
        }
        dropObsList.Clear();
        isClear = false;
    }

    /// <summary>
    /// Arms streaming for a new pass. The obstacle slot arrays are reallocated to the record count,
    /// so objects from an earlier pass are no longer referenced here. startShow is raised only when
    /// there are obstacle records or pickup groups; a group with neither leaves Update idle.
    /// </summary>
    public void ShowObstacles()
    {
        // Set even without records, but it only takes effect once startShow is true.
        showAllContainer = true;
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            obstacleObjs = new GameObject[obstacleInfoList.Length];
            obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
            startShow = true;
        }
        
        if (propSpawnInfos != null)
        {
            props = new GameObject[propSpawnInfos.Length];
        }
        if (enemyContainer != null)
        {
            for (int i = 0; i < enemyContainer.Length; i++)
            {
                // Every entry in enemyContainer must be non-null here.
                enemyContainer[i].Reset();
            }
        }

        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            startShow = true;
            List<PickupSpawnGroup> tempGroups = new List<PickupSpawnGroup>();
            for(int i = 0;i < pickupGroups.Length;i++)
            {
				if(!pickupGroups[i].isTriggerCreate)
				{
    				tempGroups.Add(pickupGroups[i]);
				}
                // Both flags are cleared on every group, whether trigger-created or not.
                pickupGroups[i].isInvitation = false;
                pickupGroups[i].isTelephoneFare = false;
            }
        }
    }

    /// <summary>
    /// Ends a pass. It stops Update and resets the spawn flags so the next ShowObstacles rolls
    /// random records again, then clears drops and returns pooled content. obstacleInfoList must
    /// not be null here; CreateObstacleGroup sets it to an empty array when the data has none.
    /// </summary>
    public void PutbackObstacles()
    {
        startShow = false;
        for (int i = 0; i < obstacleInfoList.Length; i++)
        {
            obstacleInfoList[i].isSpawned = false;
        }
        RemoveObstacles();
        PutbackObstaclesCoroutine();
    }

    /// <summary>
    /// Returns this pass's pooled and spawned content, then notifies the parent; it runs straight
    /// through when called.
    /// </summary>
    private void PutbackObstaclesCoroutine()
    {
        if (obstacleObjs != null && obstacleObjs.Length > 0)
        {
            for (int i = obstacleObjs.Length - 1; i >= 0; i--)
            {
                // Slots already nulled by Update were despawned there and are skipped. Slots are
                // not cleared here; ShowObstacles replaces the whole array.
                if (obstacleObjs[i] != null)
                {
                    PoolManager.Instance.Despawn(obstacleObjs[i]);
                }
            }
        }
        if (props != null)
        {
            for(int i = 0;i < props.Length;i++)
            {
                // Props whose parent is no longer Self are not despawned here.
                if(props[i] != null && props[i].transform.parent == Self)
                {
                    PoolManager.Instance.Despawn(props[i]);
                }
            }
        }
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                // Only spawned groups had their pickups shown; isSpawned is then cleared on every
                // group so it can be shown again.
                if (pickupGroups[i].isSpawned)
                {
                    for (int j = 0; j < pickupGroups[i].pickupArr.Length; j++)
                    {
                        pickupGroups[i].HidePickup(j);
                    }
                }
                pickupGroups[i].isSpawned = false;
            }
        }
        if (buffProps != null)
        {
            for (int i = 0; i < buffProps.Length; i++)
            {
                if (buffProps[i] != null && buffProps[i].transform.parent == Self)
                {
                    PoolManager.Instance.Despawn(buffProps[i]);
                }
            }
        }
        if (addPickupSpawnList.Count > 0)
        {
            int count = addPickupSpawnList.Count;
            for (int i = 0; i < count; i++)
            {
                // Each listed object must still exist and carry a PickupSpawn, or this line
                // throws.
                addPickupSpawnList[i].GetComponent<PickupSpawn>().DestroySelf();
            }
            addPickupSpawnList.Clear();
        }
        // Requires a parent transform. SendMessage calls a method of that name on the parent's
        // components and, by default, logs an error if none has one.
        transform.parent.SendMessage("OnPutbackObstaclesObstacleOver");
    }
    /// <summary>
    /// Registers a spawn for destruction at putback; with isSetParent false the object keeps its
    /// current parent.
    /// </summary>
    public void addPickupSpawnToList(GameObject spawn, bool isSetParent = true)
    {
        if (isSetParent) spawn.transform.parent = transform;
        addPickupSpawnList.Add(spawn);
    }

    /// <summary>
    /// Editor action that bakes children into data. Obstacles are gathered direct children first,
    /// in hierarchy order, then any other descendants not yet listed, including inactive ones. Any
    /// obstacleID of 0 logs an error and returns before anything is destroyed or written. Otherwise
    /// each obstacle and PropSpawn becomes a record at the same index and its GameObject is
    /// destroyed immediately. After that, container records are rebuilt, the enemy and camera lists
    /// are refreshed, and the result is copied to the proxy's data.
    /// </summary>
    [ContextMenu("SerializeObstacles")]
    public void SerializeObstacles()
    {
        List<ObstacleComponent> list = new List<ObstacleComponent>();
        ObstacleComponent[] arrOC = GetComponentsInChildren<ObstacleComponent>();
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).GetComponent<ObstacleComponent>() != null)
			{
				if(transform.GetChild(i).GetComponent<ObstacleComponent>().obstacleID == 0)
				{
				    HowinLog.Error(transform.GetChild(i).name + " 的 ObstacleID == 0");
				    return;
				}
				list.Add(transform.GetChild(i).GetComponent<ObstacleComponent>());
			}
		}
        // Passing true includes inactive objects, and the Contains check keeps direct children
        // from being listed twice.
        ObstacleComponent[] others = transform.GetComponentsInChildren<ObstacleComponent>(true);
        if (others != null)
        {
            for (int i = 0; i < others.Length; i++)
            {
                if (list.Contains(others[i])) continue;
                if (others[i].obstacleID == 0)
                {
                    HowinLog.Error(others[i].name + " 的 ObstacleID == 0");
                    return;
                }
                list.Add(others[i]);
            }
        }
        // With no obstacles found, obstacleInfoList keeps its previous contents.
        if (list != null && list.Count > 0)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[list.Count];
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Record i comes from list[i], so record order is the gathering order.
                obstacleInfoList[i] = list[i].Serialized();
                Object.DestroyImmediate(list[i].gameObject);
            }
        }

        PropSpawn[] spawns = GetComponentsInChildren<PropSpawn>(true);
        if (spawns != null && spawns.Length > 0)
        {
            propSpawnInfos = new PropSpawnInfo[spawns.Length];
            for (int i = spawns.Length - 1; i >= 0; i--)
            {
                propSpawnInfos[i] = spawns[i].Serialize();
                Object.DestroyImmediate(spawns[i].gameObject);
            }
        }

        if (obstacleContainers != null)
        {
            obstacleContainerList = new ObstacleContainerFieldInfo[obstacleContainers.Length];
            for (int i = 0; i < obstacleContainers.Length; i++)
            {
                if (obstacleContainers[i] != null)
                {
                    // A null container leaves a null record, keeping indices aligned for Update
                    // and TransObstacleGroupData.
                    obstacleContainerList[i] = obstacleContainers[i].Serialized();
                }
            }
        }
        enemyContainer = GetComponentsInChildren<EnemyContainer>(true);
        if (enemyContainer != null)
        {
            for (int i = 0; i < enemyContainer.Length; i++)
            {
                // Container IDs are rewritten as 1..n in hierarchy order and copied to the enemies
                // beneath each one; CreateObstacleGroup later uses these IDs to reparent enemies.
                enemyContainer[i].containerID = i + 1;
				// Without the true flag only active enemies are found, so inactive ones keep their
				// old containerId.
				EnemyCreat[] enemys = enemyContainer[i].GetComponentsInChildren<EnemyCreat>();
                foreach(EnemyCreat enemy in enemys)
                {
                    enemy.containerId = i+1;
                }
            }
        }
        cameraParmRecord = GetComponentsInChildren<CameraParameterReplace>(true);
        if (cameraParmRecord != null && cameraParmRecord.Length > 0)
        {
            List<CameraParameterReplace> cameraParm = new List<CameraParameterReplace>();
            cameraParm.AddRange(cameraParmRecord);
            for (int i = 0; i < cameraParm.Count; i++)
            {
                // Camera replacements that sit on obstacle objects are dropped. i-- undoes the
                // loop's increment after RemoveAt: removing b at index 1 of [a,b,c] moves c to
                // index 1, and c is tested next.
                if (cameraParm[i].GetComponent<ObstacleComponent>()) cameraParm.RemoveAt(i--);
            }
            cameraParmRecord = cameraParm.ToArray();
        }
        enemys = GetComponentsInChildren<EnemyCreat>(true);
        bounceTrigger = GetComponentsInChildren<BounceTrigger>(true);
        sprintTrigger = GetComponentsInChildren<SprintTrigger>(true);

        // Does nothing if the object has no DataSerializableProxyBehavior.
        TransObstacleGroupData(GetComponent<DataSerializableProxyBehavior>());
    }

    [ContextMenu("DeserializeObstacles")]
    public void DeserializeObstacles()
    {
    }

    /// <summary>
    /// Returns the first container whose id matches, or null when none matches or the array is
    /// null. For a 两点移动 container, or outside play, it returns the container's own transform.
    /// Otherwise it calls AddChildInSplineMode and returns Child, and it does so again on every
    /// call during play.
    /// </summary>
    public Transform GetObstacleContainerTrans(int id,bool isPlaying)
    {
        if (obstacleContainers != null)
        {
            for (int i = 0; i < obstacleContainers.Length ; i++ )
            {
                if (obstacleContainers[i] != null && obstacleContainers[i].containerId == id)
                {
                    if (obstacleContainers[i].type == ObstacleContainerType.两点移动 || !isPlaying) return obstacleContainers[i].transform;
                    obstacleContainers[i].AddChildInSplineMode();
                    return obstacleContainers[i].Child;
                    
                }
            }
        } return null;
    }

    /// <summary>
    /// Adds a new pickup group child at the group origin and appends it to pickupGroups, rebuilding
    /// the array through a list. SpawnCreater is resolved by type name at run time.
    /// </summary>
    public void CreateCoinSpline()
    {
        GameObject spawn = new GameObject("金币");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        PickupSpawnGroup group = spawn.AddComponent<PickupSpawnGroup>();
        spawn.AddComponent(System.Type.GetType("SpawnCreater"));
        List<PickupSpawnGroup> pickupSpawns = new List<PickupSpawnGroup>();
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            pickupSpawns.AddRange(pickupGroups);
        }
        pickupSpawns.Add(group);
        pickupGroups = pickupSpawns.ToArray();
    }

    public void CreateCameraParameterRecored()
    {
        // The SphereCollider added here is the one TransObstacleGroupData reads for trigger
        // records.
        GameObject spawn = new GameObject("替换相机参数");
        spawn.transform.parent = transform;
        spawn.layer = LayerMask.NameToLayer("Obstacle");
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        CameraParameterReplace cpr = spawn.AddComponent<CameraParameterReplace>();
        SphereCollider sc = spawn.AddComponent<SphereCollider>();
        sc.isTrigger = true;

        List<CameraParameterReplace> cprs = new List<CameraParameterReplace>();
        if (cameraParmRecord != null && cameraParmRecord.Length > 0)
        {
            cprs.AddRange(cameraParmRecord);
        }
        cprs.Add(cpr);
        cameraParmRecord = cprs.ToArray();
    }

    /// <summary>
    /// Adds a trigger-box container and renumbers every container: names and containerId become
    /// 1..n in array order. The ids stay consecutive, but an existing container can receive a new
    /// id.
    /// </summary>
    public void CreateObstacleContainer()
    {
		GameObject spawn = new GameObject();
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        BoxCollider box = spawn.AddComponent<BoxCollider>();
        spawn.layer = LayerMask.NameToLayer("Obstacle");
        box.isTrigger = true;

		ObstacleContainer container = spawn.AddComponent<ObstacleContainer>();
		List<ObstacleContainer> containers = new List<ObstacleContainer>();
		if(obstacleContainers != null && obstacleContainers.Length > 0)
		{
			containers.AddRange(obstacleContainers);
		}
		containers.Add(container);
		obstacleContainers = containers.ToArray();
        for (int i = 0; i < obstacleContainers.Length; i++)
        {
            // containers holds the same elements, in the same order, as obstacleContainers.
            containers[i].name = "障碍组容器" + (i + 1);
            containers[i].containerId = i + 1;
        }
	}

    /// <summary>
    /// Like the other simple Create helpers, this adds an empty child at the group origin with
    /// identity rotation and unit scale; nothing is added to the group's arrays.
    /// </summary>
    public void CreateEnemy()
    {
        GameObject spawn = new GameObject("怪物");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
    }

    public void CreatRunModeContainer()
    {
        // Takes the prefab from the editor pool instead of creating an empty object.
        GameObject spawn = PoolManager.Instance.Spawn_Editor("Obstacle", "Sprint_Start");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// A trigger box on the Obstacle layer; it is not added to any of the group's arrays.
    /// </summary>
    public void CreateRoadMode()
    {
        GameObject spawn = new GameObject("道路切换");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        spawn.layer = LayerMask.NameToLayer("Obstacle");
        BoxCollider collision = spawn.AddComponent<BoxCollider>();
        collision.isTrigger = true;
    }

    public void CreateStoryControl()
    {
        GameObject spawn = new GameObject("剧情");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        spawn.layer = LayerMask.NameToLayer("Obstacle");
        BoxCollider collision = spawn.AddComponent<BoxCollider>();
        collision.isTrigger = true;
    }

    /// <summary>
    /// Uses the Item layer and a sphere trigger, unlike the Obstacle-layer helpers above.
    /// </summary>
    public void CreateTutorialShow()
    {
        GameObject spawn = new GameObject("新手教学");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
        spawn.layer = LayerMask.NameToLayer("Item");
        SphereCollider collision = spawn.AddComponent<SphereCollider>();
        collision.isTrigger = true;
    }

    public void CreatBoss()
    {
        GameObject spawn = new GameObject("Boss");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
    }

    public void CreatNPC()
    {
        GameObject spawn = new GameObject("NPC");
        spawn.transform.parent = transform;
        spawn.transform.localPosition = Vector3.zero;
        spawn.transform.localRotation = Quaternion.identity;
        spawn.transform.localScale = Vector3.one;
    }

	/// <summary>
	/// Renumbers the existing containers under the group, including inactive ones, closing gaps
	/// while keeping their order: IDs 2 and 5 become 1 and 2, and the new container gets 3.
	/// enemyContainer is replaced by the sorted list plus the new container. Enemies keep their
	/// containerId until SerializeObstacles rewrites it.
	/// </summary>
	public void CreateEnemyContainer()
	{
        List<EnemyContainer> temp = new List<EnemyContainer>();
        EnemyContainer[] conts = transform.GetComponentsInChildren<EnemyContainer>(true);
        if(conts != null && conts.Length > 0)
        {
            temp.AddRange(conts);
            temp.Sort(ComparisonEnemyID);
            for(int i = 0;i < temp.Count;i++)
            {
                temp[i].containerID = i + 1;
            }
        }
        GameObject spawn = new GameObject("怪物组容器");
		spawn.transform.parent = transform;
		spawn.transform.localPosition = Vector3.zero;
		spawn.transform.localRotation = Quaternion.identity;
		spawn.transform.localScale = Vector3.one;
        EnemyContainer ec = spawn.AddComponent<EnemyContainer>();
        ec.containerID = temp.Count + 1;
        temp.Add(ec);
        enemyContainer = temp.ToArray();
	}

    public void CreatDropProp()
    {
        // The nested initializer sets properties on the new object's existing Transform before
        // AddComponent runs.
        PropSpawn spawn = new GameObject("道具"){transform = {parent = transform,localPosition = Vector3.zero,localRotation = Quaternion.identity,localScale = Vector3.one}}.AddComponent<PropSpawn>();
    }

    public void CreatBoundTrigger()
    {
        // Spawns the Mogu prefab from the editor pool; if it carries a BounceTrigger, it joins
        // bounceTrigger at the next SerializeObstacles.
        GameObject go = PoolManager.Instance.Spawn_Editor("Obstacle", "Mogu");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Sorts containers in ascending containerID order for List.Sort.
    /// </summary>
    private int ComparisonEnemyID(EnemyContainer a, EnemyContainer b)
    {
        if (a.containerID > b.containerID) return 1;
        else if (a.containerID < b.containerID) return -1;
        else return 0;
    }

    #region 保存数据到 DataSerializable（HowinLevelEditor）

    /// <summary>
    /// Copies the baked arrays into the proxy's data, and the cast assumes that data is an
    /// ObstacleGroupData. A null source array leaves the matching data field unchanged; each
    /// non-null one replaces it with a fresh array of the same length.
    /// </summary>
    public void TransObstacleGroupData(DataSerializableProxyBehavior target)
    {
        if (target == null) return;
        ObstacleGroupData data = (ObstacleGroupData)target.GetDataSerializable();

        data.canUseDriver = canUseDriver;

        if (obstacleInfoList != null)
        {
            data.obstacleInfoList = new ObstacleComponentFieldInfoData[obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                // Null records stay null in the data, keeping indices aligned.
                if (obstacleInfoList[i] != null)
                {
                    data.obstacleInfoList[i] = new ObstacleComponentFieldInfoData();
                    ObstacleGroupTransition.TransObstacleComponentFiledInfoData(data.obstacleInfoList[i], obstacleInfoList[i]);
                }
            }
        }
        if (obstacleContainerList != null)
        {
            data.obstacleContainerList = new ObstacleContainerFieldInfoData[obstacleContainerList.Length];
            for (int i = 0; i < obstacleContainerList.Length; i++)
            {
                if (obstacleContainerList[i] != null)
                {
                    data.obstacleContainerList[i] = new ObstacleContainerFieldInfoData();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfoData(data.obstacleContainerList[i], obstacleContainerList[i]);
                }
            }
        }
        if (propSpawnInfos != null)
        {
            data.propSpawnInfos = new PropSpawnInfoData[propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                data.propSpawnInfos[i] = new PropSpawnInfoData();
                ObstacleGroupTransition.TransPropSpawnInfoData(data.propSpawnInfos[i], propSpawnInfos[i]);
            }
        }
        if (cameraParmRecord != null)
        {
            data.cameraParameterRecord = new CameraParameterRecorderData[cameraParmRecord.Length];
            for (int i = 0; i < cameraParmRecord.Length; i++)
            {
                data.cameraParameterRecord[i] = new CameraParameterRecorderData();
                ObstacleGroupTransition.TransCameraParamRecordData(data.cameraParameterRecord[i], cameraParmRecord[i]);
                // Trigger records need a SphereCollider on the same object; its center and radius
                // are saved with the record.
                if (data.cameraParameterRecord[i].isTrigger)
                {
                    SphereCollider sc = cameraParmRecord[i].GetComponent<SphereCollider>();
                    data.cameraParameterRecord[i].colliderCenter = sc.center;
                    data.cameraParameterRecord[i].colliderRadius = sc.radius;
                }
            }
        }
        if (enemys != null)
        {
            data.enemys = new EnemyControlData[enemys.Length];
            for (int i = 0; i < enemys.Length; i++)
            {
                data.enemys[i] = new EnemyControlData();
                ObstacleGroupTransition.TransEnemyControlData(data.enemys[i], enemys[i]);
            }
        }
        if (enemyContainer != null)
        {
            data.enemyContainer = new EnemyContainerData[enemyContainer.Length];
            for (int i = 0; i < enemyContainer.Length; i++)
            {
                data.enemyContainer[i] = new EnemyContainerData();
                ObstacleGroupTransition.TransEnemyContainerData(data.enemyContainer[i], enemyContainer[i]);
            }
        }
        if (bounceTrigger != null)
        {
            data.bounceTrigger = new BounceTriggerData[bounceTrigger.Length];
            for (int i = 0; i < bounceTrigger.Length; i++)
            {
                data.bounceTrigger[i] = new BounceTriggerData();
                ObstacleGroupTransition.TransObstacleBaseData(data.bounceTrigger[i], bounceTrigger[i]);
            }
        }
        if (sprintTrigger != null)
        {
            data.sprintTrigger = new SprintTriggerData[sprintTrigger.Length];
            for (int i = 0; i < sprintTrigger.Length; i++)
            {
                data.sprintTrigger[i] = new SprintTriggerData();
                ObstacleGroupTransition.TransSprintTriggerData(data.sprintTrigger[i], sprintTrigger[i]);
            }
        }
    }

    #endregion

    #region 从 DataSerializable 创建障碍（HowinLevelEditor）

    /// <summary>
    /// Editor-side load that rebuilds the group from its own proxy's data as not playing; it does
    /// nothing without a proxy.
    /// </summary>
    public void TransObstacleGroup()
    {
        DataSerializableProxyBehavior behavior = GetComponent<DataSerializableProxyBehavior>();
        if (behavior == null) return;
        ObstacleGroupData data = (ObstacleGroupData)behavior.GetDataSerializable();
        CreateObstacleGroup(data, false);
    }

    /// <summary>
    /// Rebuilds fields and child objects from data. Enemy containers are created before enemies so
    /// GetEnemyContainer can find them. Most missing arrays become empty arrays, so Update and
    /// PutbackObstacles can loop over them, but bounce and sprint triggers keep their previous
    /// arrays. Null data returns without changing anything.
    /// </summary>
    public void CreateObstacleGroup(ObstacleGroupData data, bool isPlaying)
    {
        if (data == null) return;

        canUseDriver = data.canUseDriver;

        if (data.obstacleInfoList != null)
        { 
            obstacleInfoList = new ObstacleComponentFieldInfo[data.obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                obstacleInfoList[i] = new ObstacleComponentFieldInfo();
                ObstacleGroupTransition.TransObstacleComponentFiledInfo(obstacleInfoList[i], data.obstacleInfoList[i]);
            }
        }
        else obstacleInfoList = new ObstacleComponentFieldInfo[0];
        if (data.obstacleContainerList != null)
        {
            obstacleContainerList = new ObstacleContainerFieldInfo[data.obstacleContainerList.Length];
            List<ObstacleContainer> containers = new List<ObstacleContainer>();
            for (int i = 0; i < obstacleContainerList.Length; i++)
            {
                ObstacleContainer container = null;
                // A null record still adds a null container, so obstacleContainers stays
                // index-aligned with obstacleContainerList.
                if (data.obstacleContainerList[i] != null)
                {
                    obstacleContainerList[i] = new ObstacleContainerFieldInfo();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfo(obstacleContainerList[i], data.obstacleContainerList[i]);

                    GameObject cgo = new GameObject();
                    cgo.transform.parent = transform;
                    BoxCollider box = cgo.AddComponent<BoxCollider>();
                    cgo.layer = LayerMask.NameToLayer("Obstacle");
                    box.isTrigger = true;
                    container = cgo.AddComponent<ObstacleContainer>();
                    container.name = "障碍组容器" + (i + 1);
                    // The id comes from the data rather than from the container's position, unlike
                    // CreateObstacleContainer.
                    container.containerId = data.obstacleContainerList[i].containerId;
                    container.moveObstacleAttribute = new MoveObstacleAttribute();
                    container.splineObstacleAttribute = new SplineObstacleAttribute();
                    // Fresh attribute objects are in place before Deserialize fills the container,
                    // and Update deserializes it again when the group is shown.
                    container.Deserialize(obstacleContainerList[i]);
                }
                containers.Add(container);
            }
            obstacleContainers = containers.ToArray();
        }
        else obstacleContainerList = new ObstacleContainerFieldInfo[0];
        if (data.propSpawnInfos != null)
        {
            propSpawnInfos = new PropSpawnInfo[data.propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                PropSpawn spawn = null;
                propSpawnInfos[i] = new PropSpawnInfo();
                ObstacleGroupTransition.TransPropSpawnInfo(propSpawnInfos[i], data.propSpawnInfos[i]);
                GameObject pgo = new GameObject();
                pgo.transform.parent = transform;
                pgo.layer = LayerMask.NameToLayer("Obstacle");
                spawn = pgo.AddComponent<PropSpawn>();
                pgo.name = "道具" + (i + 1);
                spawn.DeSerialize(propSpawnInfos[i]);
            }
        }
        else propSpawnInfos = new PropSpawnInfo[0];
        if (data.cameraParameterRecord != null)
        {
            cameraParmRecord = new CameraParameterReplace[data.cameraParameterRecord.Length];
            for (int i = 0; i < cameraParmRecord.Length; i++)
            {
                GameObject cgo = new GameObject(data.cameraParameterRecord[i].name);
                cameraParmRecord[i] = cgo.AddComponent<CameraParameterReplace>();
                ObstacleGroupTransition.TransCameraParamRecord(cameraParmRecord[i], data.cameraParameterRecord[i]);
                // The collider is added only for trigger records, using the saved center and
                // radius.
                if (cameraParmRecord[i].isTrigger)
                {
                    SphereCollider sc = cgo.AddComponent<SphereCollider>();
                    sc.center = data.cameraParameterRecord[i].colliderCenter;
                    sc.radius = data.cameraParameterRecord[i].colliderRadius;
                    sc.isTrigger = true;
                }
                // Position, rotation and scale are applied after parenting, so they are relative
                // to this group.
                cgo.transform.parent = this.transform;
                cgo.layer = LayerMask.NameToLayer("Obstacle");
                cgo.transform.localPosition = data.cameraParameterRecord[i].localPosition;
                cgo.transform.localRotation = data.cameraParameterRecord[i].localRotation;
                cgo.transform.localScale = data.cameraParameterRecord[i].localScale;
            }
        } 
        else cameraParmRecord = new CameraParameterReplace[0];
        if (data.enemyContainer != null)
        {
            enemyContainer = new EnemyContainer[data.enemyContainer.Length];
            for (int i = 0; i < enemyContainer.Length; i++)
            {
                GameObject ogo = new GameObject("怪物组容器");
                ogo.transform.parent = transform;
                enemyContainer[i] = ogo.AddComponent<EnemyContainer>();
                ObstacleGroupTransition.TransEnemyContainer(enemyContainer[i], data.enemyContainer[i]);
            }
        }
        else enemyContainer = new EnemyContainer[0];
        if (data.enemys != null)
        {
            enemys = new EnemyCreat[data.enemys.Length];
            for (int i = 0; i < enemys.Length; i++)
            {
                GameObject ogo = new GameObject("怪物");
                // Enemies whose containerID matches no container are parented to the group itself.
                EnemyContainer parent = GetEnemyContainer(data.enemys[i].containerID);
                ogo.transform.parent = parent == null ? transform : parent.transform;
                EnemyCreat ec = ogo.AddComponent<EnemyCreat>();
                ObstacleGroupTransition.TransEnemyControl(ec, data.enemys[i]);
                enemys[i] = ec;
            }
        }
        else enemys = new EnemyCreat[0];
        if (data.bounceTrigger != null)
        {
            bounceTrigger = new BounceTrigger[data.bounceTrigger.Length];
            for (int i = 0; i < bounceTrigger.Length; i++)
            {
                GameObject ogo;
                // Play mode takes the object from the runtime pool and edit mode from the editor
                // pool. The saved name picks the prefab, which must carry a BounceTrigger.
                if (Application.isPlaying)ogo = PoolManager.Instance.Spawn("Obstacle", data.bounceTrigger[i].name);
                else ogo = PoolManager.Instance.Spawn_Editor("Obstacle", data.bounceTrigger[i].name);
                ogo.transform.parent = transform;
                ogo.layer = LayerMask.NameToLayer("Obstacle");
                bounceTrigger[i] = ogo.GetComponent<BounceTrigger>();
                ObstacleGroupTransition.TransObstacleBase(bounceTrigger[i], data.bounceTrigger[i]);
            }
        }
        if (data.sprintTrigger != null)
        {
            sprintTrigger = new SprintTrigger[data.sprintTrigger.Length];
            for (int i = 0; i < sprintTrigger.Length; i++)
            {
                GameObject ogo;
                // Follows the same pooling rule as the bounce triggers; the prefab must carry a
                // SprintTrigger.
                if (Application.isPlaying) ogo = PoolManager.Instance.Spawn("Obstacle", data.sprintTrigger[i].name);
                else ogo = PoolManager.Instance.Spawn_Editor("Obstacle", data.sprintTrigger[i].name);
                ogo.transform.parent = transform;
                ogo.layer = LayerMask.NameToLayer("Obstacle");
                sprintTrigger[i] = ogo.GetComponent<SprintTrigger>();
                ObstacleGroupTransition.TransSprintTrigger(sprintTrigger[i], data.sprintTrigger[i]);
            }
        }
    }

    /// <summary>
    /// A linear search that returns the first container with that id, or null. enemyContainer must
    /// already be non-null, which CreateObstacleGroup ensures before calling it.
    /// </summary>
    private EnemyContainer GetEnemyContainer(int containerId)
    {
        for (int i = 0; i < enemyContainer.Length; i++)
        {
            if (enemyContainer[i].containerID == containerId)
            {
                return enemyContainer[i];
            }
        }
        return null;
    }

    #endregion
}
