/*
 * Holds one enemy's settings for placement, movement along tracks and curves, boss attack choices,
 * start logic, camera cues and drops, and passes them through a DataSerializer. Serialize hands
 * each field to the serializer by ref under a literal key string. Nested arrays go through a
 * factory instance for their element type, and enums go through the generic overload. Each key is
 * typed out as a string equal to the field name, so renaming a field leaves its stored key
 * unchanged unless the string is edited too.
 */
using UnityEngine;

public class EnemyControlData : IDataSerializable
{
	[DataSerializable]
	public Vector3 localPosition;

	[DataSerializable]
	public Quaternion localRotation;

	[DataSerializable]
	public Vector3 childLocalPos;

	[DataSerializable]
	public Quaternion childLocalRot;

	[DataSerializable]
	public int containerID;

	[DataSerializable]
	public int enemyType;

	[DataSerializable]
	public string enemyName;

	[DataSerializable]
	public float bornDelay;

	[DataSerializable]
	public int[] curveIds;

	[DataSerializable]
	public int level;

	[DataSerializable]
	public int createType;

	[DataSerializable]
	public int HP;

	[DataSerializable]
	public float distance;

	[DataSerializable]
	public float enterSpeed;

	[DataSerializable]
	public float runSpeed;

	[DataSerializable]
	public int trackType;

	[DataSerializable]
	public float height;

	[DataSerializable]
	public float shiftTarget;

	[DataSerializable]
	public float trackLength;

	[DataSerializable]
	public int curIndex;

	[DataSerializable]
	public float deltaDistance;

	[DataSerializable]
	public float track2Length;

	[DataSerializable]
	public int track2Index;

	[DataSerializable]
	public float track2DeltaDistance;

	[DataSerializable]
	public float shiftOffset;

	[DataSerializable]
	public float distaceOffset;

	[DataSerializable]
	public int dirType;

	/// <summary>
	/// This array and bossAngryRandom share an element type, but Serialize writes each under its
	/// own key. Both pass the same
	/// DefaultDataSerializableFactory&lt;BossAttackRandomData&gt;.Instance.
	/// </summary>
	[DataSerializable]
	public BossAttackRandomData[] bossAttackRandom;

	[DataSerializable]
	public BossAttackRandomData[] bossAngryRandom;

	[DataSerializable]
	public int npcPassType;

	[DataSerializable]
	public float controlValue;

	[DataSerializable]
	public float keepDuration;

	[DataSerializable]
	public float keepDistance;

	[DataSerializable]
	public float keepSpeed;

	[DataSerializable]
	public float moveSpeed;

	/// <summary>
	/// Nested path entries are serialized through the factory instance for PathConfigData.
	/// </summary>
	[DataSerializable]
	public PathConfigData[] pathConfigDatas;

	/// <summary>
	/// From here through offectPosV3, the fields carry no [DataSerializable] attribute. Serialize
	/// still passes each one under its field name.
	/// </summary>
	public StartLogicType startLogicType;

	public float startLogicTM;

	/// <summary>
	/// Starts at -1 rather than 0, and keeps that value unless the serializer or other code assigns
	/// the field.
	/// </summary>
	public float startLogicDisPlayer = -1f;

	public bool beMoveWithCamera;

	public bool isLock;

	public float lockDistance;

	public EnterAniType enterAniType;

	public Vector3 offectPosV3;

	[DataSerializable]
	public bool isPlayCameraAnim;

	[DataSerializable]
	public int cameraAnimType;

	[DataSerializable]
	public bool isShowWarningUI;

	[DataSerializable]
	public bool endGame;

	[DataSerializable]
	public bool isPlayDeadCameraAnim;

	[DataSerializable]
	public int deadCamAnimType;

	[DataSerializable]
	public bool isTryMech;

	[DataSerializable]
	public bool beInvincibleBeforeLogic;

	[DataSerializable]
	public bool isDrop;

	[DataSerializable]
	public int dropType;

	[DataSerializable]
	public float dropRate;

	/// <summary>
	/// The key order here differs from the declaration order. createType is written after
	/// controlValue, and bornDelay after isShowWarningUI. When reordering or adding fields, keep
	/// the existing key strings as they are.
	/// </summary>
	public void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("localPosition", ref localPosition);
		dataSerializer.Serialize("localRotation", ref localRotation);
		dataSerializer.Serialize("childLocalPos", ref childLocalPos);
		dataSerializer.Serialize("childLocalRot", ref childLocalRot);
		dataSerializer.Serialize("containerID", ref containerID);
		dataSerializer.Serialize("enemyType", ref enemyType);
		dataSerializer.Serialize("enemyName", ref enemyName);
		// A plain int[] uses the simple ref overload, while the arrays of IDataSerializable
		// elements below also take a factory instance to build their elements.
		dataSerializer.Serialize("curveIds", ref curveIds);
		dataSerializer.Serialize("level", ref level);
		dataSerializer.Serialize("HP", ref HP);
		dataSerializer.Serialize("distance", ref distance);
		dataSerializer.Serialize("enterSpeed", ref enterSpeed);
		dataSerializer.Serialize("runSpeed", ref runSpeed);
		dataSerializer.Serialize("trackType", ref trackType);
		dataSerializer.Serialize("height", ref height);
		dataSerializer.Serialize("shiftTarget", ref shiftTarget);
		dataSerializer.Serialize("trackLength", ref trackLength);
		dataSerializer.Serialize("curIndex", ref curIndex);
		dataSerializer.Serialize("deltaDistance", ref deltaDistance);
		dataSerializer.Serialize("track2Length", ref track2Length);
		dataSerializer.Serialize("track2Index", ref track2Index);
		dataSerializer.Serialize("track2DeltaDistance", ref track2DeltaDistance);
		dataSerializer.Serialize("shiftOffset", ref shiftOffset);
		dataSerializer.Serialize("distaceOffset", ref distaceOffset);
		dataSerializer.Serialize("dirType", ref dirType);
		dataSerializer.Serialize<BossAttackRandomData>("bossAttackRandom", ref bossAttackRandom, DefaultDataSerializableFactory<BossAttackRandomData>.Instance);
		dataSerializer.Serialize<BossAttackRandomData>("bossAngryRandom", ref bossAngryRandom, DefaultDataSerializableFactory<BossAttackRandomData>.Instance);
		dataSerializer.Serialize("npcPassType", ref npcPassType);
		dataSerializer.Serialize("controlValue", ref controlValue);
		dataSerializer.Serialize("createType", ref createType);
		dataSerializer.Serialize("keepDuration", ref keepDuration);
		dataSerializer.Serialize("keepDistance", ref keepDistance);
		dataSerializer.Serialize("keepSpeed", ref keepSpeed);
		dataSerializer.Serialize("moveSpeed", ref moveSpeed);
		dataSerializer.Serialize<PathConfigData>("pathConfigDatas", ref pathConfigDatas, DefaultDataSerializableFactory<PathConfigData>.Instance);
		// Enum fields use the generic overload with the enum type named explicitly, as
		// enterAniType does further down.
		dataSerializer.Serialize<StartLogicType>("startLogicType", ref startLogicType);
		dataSerializer.Serialize("startLogicTM", ref startLogicTM);
		dataSerializer.Serialize("startLogicDisPlayer", ref startLogicDisPlayer);
		dataSerializer.Serialize("beMoveWithCamera", ref beMoveWithCamera);
		dataSerializer.Serialize("isLock", ref isLock);
		dataSerializer.Serialize("lockDistance", ref lockDistance);
		dataSerializer.Serialize<EnterAniType>("enterAniType", ref enterAniType);
		dataSerializer.Serialize("offectPosV3", ref offectPosV3);
		dataSerializer.Serialize("isPlayCameraAnim", ref isPlayCameraAnim);
		dataSerializer.Serialize("cameraAnimType", ref cameraAnimType);
		dataSerializer.Serialize("isShowWarningUI", ref isShowWarningUI);
		dataSerializer.Serialize("bornDelay", ref bornDelay);
		dataSerializer.Serialize("endGame", ref endGame);
		dataSerializer.Serialize("isPlayDeadCameraAnim", ref isPlayDeadCameraAnim);
		dataSerializer.Serialize("deadCamAnimType", ref deadCamAnimType);
		dataSerializer.Serialize("isTryMech", ref isTryMech);
		dataSerializer.Serialize("beInvincibleBeforeLogic", ref beInvincibleBeforeLogic);
		dataSerializer.Serialize("isDrop", ref isDrop);
		dataSerializer.Serialize("dropType", ref dropType);
		// dropRate is the last key written. Fields appended after it leave the existing key
		// sequence unchanged.
		dataSerializer.Serialize("dropRate", ref dropRate);
	}
}
