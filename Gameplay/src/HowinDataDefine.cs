/// <summary>
/// Shared gameplay definitions: value enums for weather, bullets, obstacles, pickups, spawning,
/// cameras and track, shoulder and sidewall mesh generators, plus a small serialization contract.
/// IDataSerializable objects write themselves through a DataSerializer. An IDataSerializableFactory
/// maps them to and from int type codes, and the two info structs bundle such an object with its
/// factory and a reflected field. Members without an explicit value take the previous value plus
/// one, so inserting or reordering members renumbers those after them.
/// </summary>
public enum weatherType
{
    Null = 0,   //无
    Snow = 1,   //雪
    Rain = 2,   //雨
    Leaf = 3,   //叶子
};
/// <summary>
/// GetSerializableType yields an object's int type code and GetInstance creates an object for a
/// code, so a stored code can be turned back into an instance; GetTypes lists each code with a
/// string.
/// </summary>
public interface IDataSerializableFactory
{
	int GetSerializableType(IDataSerializable data);
	IDataSerializable GetInstance(int type);
	System.Collections.Generic.Dictionary<int, string> GetTypes();
}

public interface IDataSerializable
{
	void Serialize(DataSerializer dataSerializer);
}

/// <summary>
/// Holds what handling one array field needs: the owning object, its factory, the reflected field,
/// the element type, the niceFieldName label, and flags for editing, visibility and whether
/// elements implement IDataSerializable.
/// </summary>
public struct DataSerializableArrayInfo
{
	public IDataSerializable data;
	public IDataSerializableFactory factory;
	public System.Reflection.FieldInfo field;
	public System.Type elementType;
	public string niceFieldName;
	public bool editable, visible, isIDataSerializable;
}

/// <summary>
/// Same grouping for a single field, without the editable and visible flags.
/// </summary>
public struct DataSerializableNonInlineInfo
{
	public IDataSerializable data;
	public IDataSerializableFactory factory;
	public System.Reflection.FieldInfo field;
	public System.Type elementType;
	public string niceFieldName;
	public bool isIDataSerializable;
}

public delegate void OnAssetLoaded();

/// <summary>
/// Here EXPLICIT is 1 and AUTOCLOSED is 2, the reverse of SpawnEndPointsMode and
/// ObstacleEndPointsMode, so an integer cast between these enums turns one of those modes into the
/// other.
/// </summary>
[System.SerializableAttribute]
public enum eEndPointsMode
{
	// End points are computed automatically, taking into account the waypoints.
	AUTO,
	// Waypoints as end points. The equation will be closed. You'll have to use the Spawn Modifier to select the interval.
	EXPLICIT,
	// Same as auto but the equation of movement will close between first and last waypoints.
	AUTOCLOSED,
}
[System.Serializable]
public enum BulletMoveType
{
    普通,
    抛物线, //抛物线：此类型的子弹敌机发射出去，会带一定的弧度和抛物线，并且会3次弹跳才消灭
    追踪, //追踪：此类型的子弹敌机发射出去，会追踪我方角色的位置，如果我方角色移动，那么子弹将追踪我方角色的新位置
    螺旋,
    路径,
}
[System.Serializable]
public enum BulletAttackType
{
    普通,
    持续攻击, //持续：此类型的子弹敌机发射出去，会对我方角色持续伤害a点血，持续时间为ts
    间隔攻击, //间隔：此类型的子弹敌机发射出去，会对我方角色间隔伤害a点血，第一次伤害到
}
[System.Serializable]
public enum BulletBundleType
{
    普通,
    圆形,
    锁定, //此类型子弹发射出去，会带有一个绕道路的圆周运动
}

public enum BulletLockEnum
{
	无,
	随机,
    锁定角度偏移,
}
public enum ActiveType
{
	距离激活,
	触发器激活,
	关键帧激活,
}
public enum ExtraSidewallMeshGeneratorType
{
    None,
    BigCave,
}

public enum PlebRunState
{
    正常行走,
    逆向行走,
}

/// <summary>
/// 相机参数类型
/// </summary>
public enum CameraParamType
{
    无,
    替换相机参数加自动恢复,
}

public enum BrokenLineType
{
    动画播放完触发, // 所有，目前是普通掉落物使用
    折点触发,// 折线掉落物必须使用
}
public enum BrokenLineOpenType
{
    扔物品,
    抓物品,
}
public enum BrokenLineSpawnType
{
    /// <summary>
    /// Starts at 54, so 收集物 is 55; BossDataDropItemObsType gives the same two names the values 0
    /// and 1.
    /// </summary>
    障碍物 = 54,
    收集物,
}
public enum TriggerType
{
    普通 = 0,
    上跳,
    下滑,
}
public enum AIType
{
    忽略 = 0,
    普通 = 1,
    道具 = 2,
}
public enum KeyframeAnimType
{
    行走循环,
    行走循环加关键帧动画,
}

public enum BossDataDropItemObsType
{
    障碍物 = 0,
    收集物 = 1,

    Boss属性 = 2,
}

public enum ObstacleType
{
    静态障碍 = 0,
    两点移动 = 1,
    原地漂浮 = 2,
    曲线移动 = 3,
    积木动画 = 4,
    折线移动 = 5,//测试
    多功能 = 6,
}

public enum ObstacleDebuffType
{
    NPC = 0,
    自己 = 1,
}
public enum ObstacleDebuffIcon
{
    炸弹 = 0,
    毒药 = 1,
}
public enum ObstacleMoreItemType
{
    显示 = 0,
    隐藏 = 1,
    移动 = 2,
    旋转 = 3,
    动画 = 4,
    抛物线移动 = 5,
}
public enum ObstacleMoreState
{
    初始化 = 0,
    激活 = 1,
}


public enum TrackMeshGeneratorType
{
    None,
    Default,
    Empty,
    Water,
}
public enum RoadShoulderMeshGeneratorType
{
    None,
    Default,
}
public enum SpawnGroupType
{
    曲线,
    手动,
}
public enum SpawnEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT,
}
public enum SpawnOrientationMode
{
	NODE,
	TANGENT,
}
public enum SpawnWrapMode
{
	ONCE,
	LOOP,
}
public enum TrackPointGeneratorType
{
    None,
    Default,
}
public enum WaypointModifierType
{
    None,
    CaveLighting,
}
public enum SegmentType
{
    None,
    Sequence,
}
public enum SidewallMeshGeneratorType
{
	None,
	Wall,
	Cave,	
    Empty,
    Hill,
}
public enum MoveSpaceType
{
	相对世界位置移动,
	相对局部位置移动,
}
public enum ObstacleContainerType
{
	两点移动,
	曲线移动,
}

public enum ObstacleEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT,
}

public enum ObstacleOrientationMode
{
	NODE,
	TANGENT,
}
public enum ObstacleWrapMode
{
	ONCE,
	LOOP,
}

public enum PlebDataPickupType
{
    积分 = 0,
    金币 = 1,
    桃子 = 2,
    西瓜 = 3,
    圣诞袜 = 4,
    肉腿 = 5,
    骨头 = 6,
    鲜鱼 = 7,
    蓝宝石 = 8,
    黄宝石 = 9,
    紫宝石 = 10,
    草莓 = 11,
    葡萄 = 12,
    苹果 = 13,
    桑果 = 14,
    空 = 15,
    石榴 = 16,
    胡萝卜 = 17,
    香蕉 = 18,
    杏子 = 19,
    山竹 = 20,
    樱桃 = 21,
    番茄 = 22,
    菠萝 = 23,
    橙子 = 24,
    梨子 = 25,
    蜂蜜 = 26,
    松子 = 27,
    弹弓 = 28,
    /// <summary>
    /// Count is 29, one above the highest value 28, so it equals the number of members before it, 空
    /// included.
    /// </summary>
    Count = 29,
}
