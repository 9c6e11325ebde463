/*
 * Provides a singleton front for the UResourceManager pool. It schedules preload batches for the
 * splash screen, the first load and each level, writes progress into GameControl.loadedPercent,
 * and either returns objects to the pool or destroys them. A first load reports progress from 0 to
 * 1. A level load via Initalize sets 0.5, rises to 0.6 through UpdatePoolProcess, and in
 * LoadSuccess invokes the stored callback.
 */
using DG.Tweening;
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

		private static PoolManager mInstance = null;
		/// <summary>
		/// Before Awake has run, the instance is looked up on a GameObject named "UToolsManager";
		/// this returns null if that object or component is absent.
		/// </summary>
		public static PoolManager Instance {
				get {
						if (mInstance == null) {
								GameObject go = GameObject.Find ("UToolsManager");
								if (go != null) {
										mInstance = go.GetComponent<PoolManager> ();
								}
						}
						return mInstance;
				}
		}

		//碰撞箱“飞走”后的位置.设在空气墙外部
		static Vector3 inactivePosition = new Vector3 (0f, -100f, -100f);
		private LoadedCallBack mCallback;
		/// <summary>
		/// Used to find an "enabled" property by reflection, public or not.
		/// </summary>
		private const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField | BindingFlags.SetField;
		public UResourcePool pool;
		/// <summary>
		/// IDs already queued, so repeated first loads do not add their bullet counts twice.
		/// </summary>
		public List<int> playerBulletLoadList = new List<int> ();
		/// <summary>
		/// Filled once by InitEnemyList; AddEnemy removes each name as it queues it, so an enemy
		/// type's count is added at most once across levels.
		/// </summary>
		List<string> enemyList = new List<string> ();
		public GameObject[] testlist;
		public int count;

		void Awake ()
		{
				mInstance = this;
				// Splash assets start loading as soon as the manager exists.
				SplashLoad ();
		}

		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.T)) {
						SplashLoad ();
				}
		}

		//进入游戏加载
		public void Initalize (LoadedCallBack call)
		{
				mCallback = call;
				EnemyManager.Instance.RemoveAll ();
				// Map export only runs in the Windows editor.
				if (Application.platform == RuntimePlatform.WindowsEditor) {
						ExportMapUtils.ExportAll (false);
				}
				GameControl.Instance.loadedPercent = 0.5f;
				AddEnemy ();
		}

		void LoadSuccess ()
		{
				GameControl.Instance.loadedPercent = 0.6f;
				if (mCallback != null)
						mCallback ();
				Resources.UnloadUnusedAssets ();
				// Cleanup runs after the callback, once loading has finished.
				System.GC.Collect ();
		}

		void FirstLoadSuccess ()
		{
				GameControl.Instance.loadedPercent = 1;
		}

		public GameObject Spawn (string poolName, string prefabName)
		{
				return UResourceManager.DynamicSpawn (new UResourceItem (poolName, prefabName, null, "", 1, false));
		}

		public void Despawn (GameObject go)
		{
				// Objects lacking PoolComponent are destroyed rather than pooled.
				PoolComponent poolComponent = go.GetComponent<PoolComponent> ();
				if (poolComponent != null) {
						go.transform.parent = pool.transform;
						go.transform.position = Vector3.zero;    //先放置在原点位置，防止又初始化的位置占用
						UResourceManager.ReSpawn (go);
				} else {
						GameObject.Destroy (go);
				}
		}

		public void Despawn(GameObject go,string group,string key)
		{
			PoolComponent poolComponent = go.GetComponent<PoolComponent> ();
			if (poolComponent != null) {
				go.transform.parent = pool.transform;
				// Unlike the other overload, this one deactivates the object before handing it
				// back with an explicit group and key.
				go.SetActive(false);
				go.transform.position = Vector3.zero;  
				UResourceManager.ReSpawn(go,group,key);
			}else{
				HowinLog.Error(string.Format("this gameObject is not in Pool" + go.name));
				GameObject.Destroy (go);
			}
		}

		public GameObject Spawn_Editor (string poolName, string prefabName)
		{
				// Editor path that loads "poolName/prefabName" from Resources and instantiates it
				// outside the pool.
				return Instantiate (Resources.Load (poolName + "/" + prefabName)) as GameObject;
		}

		//需要预加载关卡
		private void AddEnemy ()
		{
			
				int level = GameControl.Instance.levelId;
			ExportMapData exportData = DataSerializeManager.LoadFromFile<ExportMapData> ("PreloadingData/Level" + level) as ExportMapData;
				if (null != exportData) {
						for (int i = 0; i < exportData.DataList.Count; i++) {
								ExportData data = exportData.DataList [i];
								if (data.poolName == "Enemy") {
										if (XMLManager.Instance.GetEnemyXMLPrefab (data.poolName, data.name) != null) {
												// The count from the enemy XML replaces the exported
												// count.
												data.count = XMLManager.Instance.GetEnemyXMLPrefab (data.poolName, data.name).count;
											if(enemyList.Contains(data.name)){
												UResourceManager.AddItemCount (data.poolName, data.name, data.count);
												enemyList.Remove(data.name);//加载过的从列表中移除，每次加载同种类型敌人
											}
										}
								}
						}
				}
				UResourceManager.StartLoad (new OnResourceLoadingEventHandle (UpdatePoolProcess), new OnResourceLoadOverEventHandle (LoadSuccess), true);
		}

		//第一次加载
		public void FirstLoad ()
		{
				// Allows ten items per frame here, against one during the splash load.
				UResourceManager.maxCountPerFrame = 10;
				AddPlayerBullet ();
				// isFirstLoad must be read before InitEnemyList, which clears it.
				if (GameControl.Instance.isFirstLoad) {
						AddToPool ("PlayerBuff", 1);
						AddToPool ("EnemyBullet", 1);
						AddToPool ("Props", 1);
				}
				InitEnemyList ();
				UResourceManager.StartLoad (new OnResourceLoadingEventHandle (UpdateFirstLoadProcess), new OnResourceLoadOverEventHandle (FirstLoadSuccess), true);
		}

		//加载动画预加载
		public void SplashLoad ()
		{	
				UResourceManager.maxCountPerFrame = 1;
				AddToPool ("EnemyBullet", 1);
				AddToPool ("Obstacle", 1);
				AddToPool ("Particle", 1);
				UResourceManager.StartLoad (null, null, true);
		}


		void AddPlayerBullet ()
		{
				for (int i=0; i<GameControl.Instance.CreatList.Length; i++) {
						if (!playerBulletLoadList.Contains (GameControl.Instance.CreatList [i])) {
								PlayerBulletXMLPrefab prefab = XMLManager.Instance.GetPlayerBulletData (GameControl.Instance.CreatList [i]);
								if (prefab != null) {
										for (int j=0; j<prefab.bulletList.Length; j++) {
												UResourceManager.AddItemCount ("Bullet", prefab.bulletList [j], prefab.count [j]);
										}
								}
								// The ID is recorded even when no prefab data exists, so it is not
								// looked up again.
								playerBulletLoadList.Add (GameControl.Instance.CreatList [i]);
						}
				}
			//小三菲和狐妖预加载
			if (GameControl.Instance.isFirstLoad) {
				// These two IDs are preloaded on the first load whether or not they are in
				// CreatList.
				int[] specialIDList = new int[] { 1009, 1010 };
					for (int i = 0; i< specialIDList.Length; i++) {
						if (!playerBulletLoadList.Contains (specialIDList [i])) {
								PlayerBulletXMLPrefab prefab = XMLManager.Instance.GetPlayerBulletData (specialIDList [i]);
								if (prefab != null) {
										for (int j=0; j<prefab.bulletList.Length; j++) {
												UResourceManager.AddItemCount ("Bullet", prefab.bulletList [j], prefab.count [j]);
										}
								}
								playerBulletLoadList.Add (specialIDList [i]);
						}
				}
				}
		}

		void InitEnemyList ()
		{
			
				if (GameControl.Instance.isFirstLoad) {
						List<EnemyXMLPrefab> xmlList = XMLManager.Instance.GetPrefabList ();
						for (int i = 0; i < xmlList.Count; i++) {
								enemyList.Add (xmlList [i].name);
						}
						GameControl.Instance.isFirstLoad = false;
				}
		}

		void UpdatePoolProcess (float progress)
		{
				// Maps 0–1 onto 0.5–0.6; progress 0.5 gives 0.55.
				GameControl.Instance.loadedPercent = 0.5f + progress * 0.1f;
		}

		void UpdateFirstLoadProcess (float progress)
		{
				GameControl.Instance.loadedPercent = progress;
		}

		void AddToPool (string poolName, int initCnt)
		{
				// Every inspector item in the group gets initCnt copies, and count totals them;
				// for example, three items with initCnt 1 add 3.
				UResourceItem[] items = pool.GetInspectorItemsByGroup (poolName);
				for (int i = 0; i < items.Length; i++) {
						UResourceItem item = items [i];
						UResourceManager.AddItemCount (poolName, item.key, initCnt);
						count += initCnt;
				}
		}

		public void ReleaseAll ()
		{
				GameObject[] lst = UResourceManager.GetSpawnedObjects ();
				for (int i = 0; i < lst.Length; i++) {
						if (lst [i] != null)
								Despawn (lst [i]);
				}
				// Spawned objects are returned first, then these two groups are released.
				UResourceManager.ReleaseGroup ("Build");
				UResourceManager.ReleaseGroup ("Obstacle");
		}

		//碰撞箱“飞走”
		internal void DespawnInstance (Transform xform)
		{
				SetTransformActiveRecursively (xform, false);
				// Parks the object far below, outside the play area, instead of deactivating the
				// GameObject.
				xform.position = inactivePosition;
		}

		void SetTransformActiveRecursively (Transform transform, bool active)
		{
				SetTransformActive (transform, active);

				// Recurse through children
				if (transform.childCount > 0) {
						for (int n = 0; n < transform.childCount; ++n)
								SetTransformActiveRecursively (transform.GetChild (n), active);
				}
		}

		void SetTransformActive (Transform transform, bool active)
		{

				// Support old Animation component
				var anims = transform.GetComponents<Animation> ();
				// Components are switched only on objects that have at least one Animation; on
				// other objects this does nothing.
				if (anims.Length > 0) {
						foreach (Animation anim in anims) {
								if (active)
										anim.Sample ();
								else
										anim.Stop ();
						}

						// Disable all other components with bool "enabled" property
						var comps = transform.GetComponents<Component> ();
						foreach (Component comp in comps) {
								var type = comp.GetType ();
								if (type == typeof(Animation))
										continue;
								// Any non-Animation component with an enabled property, such as a
								// Renderer or Collider, is set through reflection.
								var prop = type.GetProperty ("enabled", flags);
								if (prop != null)
										prop.SetValue (comp, active, null);
						}
				}
		}

		public delegate void LoadedCallBack ();

}
