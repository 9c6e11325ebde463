/*
 * Marks a spot that spawns one prop from the "Props" pool as its child once the player is within
 * creatDistance along z. Whether it spawns is rolled against showRate. Serialize and DeSerialize
 * copy the placement and settings to and from PropSpawnInfo.
 */
using UnityEngine;
using System;

public class PropSpawn : SpawnBase
{
	public PropSpawnType propType;
	void Start ()
	{
	}


	public float showRate =1;

	public float creatDistance = 50;

	private bool isCreated = false;

	public void OnEnable ()
	{
		// Reset so a reused marker can spawn again.
		isCreated = false;
	}

	[HowinInspectorButton("显示", "CreatInEditor")]
	public bool btn1;

	public void Update ()
	{
		if (PlayerControl.Instance != null && GameControl.Instance.isInGame && !isCreated) {
			// Also true once the player has passed the marker: player z 100 and marker z 140 give
			// -40, which is ≤ 50.
			if (PlayerControl.Instance.transform.position.z - transform.position.z <= creatDistance) {
				Creat ();
			}
		}
	}

	public void Creat ()
	{
		if (transform.childCount != 0) {

				// Only the first existing child is despawned.
				PoolManager.Instance.Despawn (transform.GetChild (0).gameObject);

		}
			

		// Marked before the roll, so a failed roll does not retry on later frames.
		isCreated = true;
		int randowNum = UnityEngine.Random.Range (0, 100);
		// Range gives 0–99; showRate 0.3 spawns on 0–30, which is 31 of 100 values.
		if (randowNum > showRate * 100) {
			return;
		}
		string name;
		if (propType == PropSpawnType.Random) {
			int index = UnityEngine.Random.Range (0, 4);
			// Indices 0–3 become the names Buff_Attack through Buff_Health, which are used as
			// prefab keys.
			name = ((PropSpawnType)index).ToString ();
		} else {
			name = propType.ToString ();
		}

		GameObject prop = PoolManager.Instance.Spawn ("Props", name);
		prop.transform.parent = transform;
		prop.transform.localPosition = Vector3.zero;
		prop.transform.localScale = Vector3.one;
	}
	public void CreatInEditor()
	{
		// The editor spawn only happens when the marker is empty.
		if (transform.childCount == 0) {
			GameObject prop = PoolManager.Instance.Spawn_Editor ("Props", propType.ToString ());
			prop.transform.parent = transform;
			prop.transform.localPosition = Vector3.zero;
			prop.transform.localScale = Vector3.one;
		}
	}

	public PropSpawnInfo Serialize ()
	{
		return new PropSpawnInfo () {
			localPosition = transform.localPosition,
			localRotation = transform.localRotation,
			localScale = transform.localScale,
			showRate = showRate,
			creatDistance = creatDistance,
			propType = (int)propType
		};
	}

	public void DeSerialize (PropSpawnInfo propSpawnInfo)
	{
		Transform ts = transform;
		ts.localPosition = propSpawnInfo.localPosition;
		ts.localRotation = propSpawnInfo.localRotation;
		ts.localScale = propSpawnInfo.localScale;
		showRate = propSpawnInfo.showRate;
		creatDistance = propSpawnInfo.creatDistance;
        // The enum is stored as an int and cast back here.
        propType = (PropSpawnType)propSpawnInfo.propType;
	}
}

/// <summary>
/// Plain serializable data whose defaults match PropSpawn's own.
/// </summary>
[Serializable]
public class PropSpawnInfo
{
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public float showRate = 1;
	public float creatDistance = 50;
	public int propType;
}
