/*
 * Keeps local positions for a group of pickups. In the editor, Serialize captures the children's
 * local positions into position and then deletes the children. At runtime, ShowPickup allocates
 * one empty slot per stored position and HidePickup returns a slot's object to PoolManager. In
 * spline mode, other components on the object are first asked through SendMessage to generate the
 * child objects.
 */
using UnityEngine;
using System;
public class PickupSpawnGroup : MonoBehaviour {
		//角色ID，用于七彩猫的进化
		public int containerId;
		public Vector3[] position;

		public SpawnType spawnType;
	public float fruitRate;
	public bool isAllFruit;
	public int minFruitIndex;
		public int maxFruitIndex;
		public bool isTriggerCreate;
		public Vector3[] splinePointsPos;

		public SpawnGroupType spawnGroupType = SpawnGroupType.曲线;
		public bool isSpawned = false;

		public int spawnID;
		public GameObject[] pickupArr;
		//父对象
		public Transform Self;
		private int boxPosId = -1;
		public bool isInvitation;
		public bool isTelephoneFare;
		public string money;

		private bool isDropBinggan; 

		private bool isDropBox;

		public void Awake ()
		{
				Self = transform;
		}

		public Vector3 StartPickupPosition ()
		{
				if (position.Length > 0) {
						// The first stored point is converted to world space; with no points the
						// group's own origin is used.
						return Self.TransformPoint (position [0]);
				} else {
						return Self.position;
				}
		}

		//金币出现及初始化
	public void ShowPickup ()
	{
		pickupArr = null;
		// A fresh array with one null slot per position, so earlier references are dropped.
		pickupArr = new GameObject[position.Length];
		boxPosId = -1;
        isDropBinggan = isDropBox = false;
	}

	//销毁
	public void HidePickup (int id)
	{
		// Only objects still parented to this group are despawned; the slot is cleared either way.
		if (pickupArr[id] != null && pickupArr[id].transform.parent == Self) {
			PoolManager.Instance.Despawn(pickupArr[id]);
		}
		pickupArr[id] = null;
	}
		
		[ContextMenu("Serialize")]
		public void Serialize ()
		{
				if (spawnGroupType == SpawnGroupType.曲线) {
						SplineSerialize ();
				} else if (spawnGroupType == SpawnGroupType.手动) {
						ManualSerialize ();
				}
		}

	void ManualSerialize ()
	{
		int child = transform.childCount;
		// With no children, position keeps its previous contents.
		if (child == 0)
			return;
		position = new Vector3[child];
		for (int i=0; i<child; i++) {
			Transform ts = transform.GetChild (i);
			position [i] = ts.localPosition;
		}
		// Deleting index 0 repeatedly works because DestroyImmediate removes the child at once and
		// shifts the rest down.
		while (transform.childCount>0) {
			DestroyImmediate (transform.GetChild (0).gameObject);
		}
	}

	void SplineSerialize ()
	{
		int child = transform.childCount;
		if (child == 0)
			return;
		// A first child whose name starts with "point" marks raw spline control points, which must
		// be turned into pickups before capture.
		if (transform.GetChild (0).name.StartsWith ("point", StringComparison.Ordinal)) {
			Debug.Log ("CreatePickUp");
			gameObject.SendMessage ("CreateGolds");
			gameObject.SendMessage ("HideSplineController");
			// Recounted because the messages above change the children.
			child = transform.childCount;
		}

		position = new Vector3[child];
		for (int i=0; i<child; i++) {
			Transform ts = transform.GetChild (i);
			position [i] = ts.localPosition;
		}
		while (transform.childCount>0) {
			DestroyImmediate (transform.GetChild (0).gameObject);
		}

	}

		public void Deserialize ()
		{

		}
}
