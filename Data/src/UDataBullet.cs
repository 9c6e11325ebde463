/// <summary>
/// 子弹数据库属性的注释
/// </summary>
public class UDataBullet : UDataBase
{
    /// <summary>
    /// InitValues uses these as keys, and each one equals its property name with the Chinese part
    /// of the constant name dropped; for example, critDamge_暴伤 maps to "critDamge". Changing a
    /// value changes the key that InitValues writes.
    /// </summary>
    public const string bulletName_子弹名称 = "bulletName";
    public const string speed_初始速度 = "speed";
    public const string time_存在时间 = "time";
    public const string collision_是否碰撞消失 = "collision";
    public const string damageType_伤害类型 = "damageType";
    public const string attack_攻击 = "attack";
    public const string attackInc_攻击成长值 = "attackInc";
    public const string attackVolatility_攻击波动 = "attackVolatility";
    public const string critChance_暴率 = "critChance";
    public const string critChanceInc_暴率成长值 = "critChanceInc";
    /// <summary>
    /// The base crit-damage keys keep the spelling "critDamge", while the advance keys below use
    /// "critDamage", so the two families are distinct strings.
    /// </summary>
    public const string critDamge_暴伤 = "critDamge";
    public const string critDamgeInc_暴伤成长值 = "critDamgeInc";
    public const string critDamgeVolatility_暴伤波动 = "critDamgeVolatility";
    public const string bulletType_子弹类型 = "bulletType";
    /// <summary>
    /// Each advance column pairs a value with a growth value, as the base attack, critChance and
    /// critDamge columns do, but has no volatility column.
    /// </summary>
    public const string attackAdvance_攻击_进阶 = "attackAdvance";
    public const string attackAdvanceInc_攻击_进阶成长值 = "attackAdvanceInc";
    public const string critChanceAdvance_暴击_进阶 = "critChanceAdvance";
    public const string critChanceAdvanceInc_暴击_进阶成长值 = "critChanceAdvanceInc";
    public const string critDamageAdvance_暴伤_进阶 = "critDamageAdvance";
    public const string critDamageAdvanceInc_暴伤_进阶成长值 = "critDamageAdvanceInc";

    /// <summary>
    /// Bullet ids run from 7000 to 7999, clear of the buff, equipment and item ranges.
    /// </summary>
    public const int MIN_ID = 7000;
    public const int MAX_ID = 7999;


    //子弹名称
    private string _bulletName;
    //初始速度
    private float _speed;
    //存在时间
    private float _time;
	//是否碰撞消失
	private bool _collision;
    //伤害类型
	private string _damageType;
    //攻击
	private float _attack;
    //攻击成长值
	private float _attackInc;
    //攻击波动
	private float _attackVolatility;
    //暴击概率
	private float _critChance;
    //暴击概率成长值
	private float _critChanceInc;
    //暴击伤害
	private float _critDamge;
    //暴击伤害成长值
	private float _critDamgeInc;
    //暴击伤害波动
	private float _critDamgeVolatility;
    //子弹类型
    private int _bulletType;

    //攻击_进阶
	private float _attackAdvance;
    //攻击_进阶成长值
	private float _attackAdvanceInc;
    //暴击_进阶
	private float _critChanceAdvance;
    //暴击_进阶成长值
	private float _critChanceAdvanceInc;
    //暴伤_进阶
	private float _critDamageAdvance;
    //暴伤_进阶成长值
	private float _critDamageAdvanceInc;
    

    /// <summary>
    /// Properties pass straight through to their backing fields with no clamping, so a negative
    /// speed or time is stored as given.
    /// </summary>
    public string bulletName { get => _bulletName; set => _bulletName = value; }
    public float speed { get => _speed; set => _speed = value; }
    public float time { get => _time; set => _time = value; }
    /// <summary>
    /// collision is the only bool here, and InitValues writes it as "True" or "False".
    /// </summary>
    public bool collision { get => _collision; set => _collision = value; }
    public string damageType { get => _damageType; set => _damageType = value; }
    public float attack { get => _attack; set => _attack = value; }
    public float attackInc { get => _attackInc; set => _attackInc = value; }
    public float attackVolatility { get => _attackVolatility; set => _attackVolatility = value; }
    public float critChance { get => _critChance; set => _critChance = value; }
    public float critChanceInc { get => _critChanceInc; set => _critChanceInc = value; }
    public float critDamge { get => _critDamge; set => _critDamge = value; }
    public float critDamgeInc { get => _critDamgeInc; set => _critDamgeInc = value; }
    public float critDamgeVolatility { get => _critDamgeVolatility; set => _critDamgeVolatility = value; }
    /// <summary>
    /// bulletType is an int while damageType is a string, so one is written as digits and the other
    /// as its own text.
    /// </summary>
    public int bulletType { get => _bulletType; set => _bulletType = value; }
    public float attackAdvance { get => _attackAdvance; set => _attackAdvance = value; }
    public float attackAdvanceInc { get => _attackAdvanceInc; set => _attackAdvanceInc = value; }
    public float critChanceAdvance { get => _critChanceAdvance; set => _critChanceAdvance = value; }
    public float critChanceAdvanceInc { get => _critChanceAdvanceInc; set => _critChanceAdvanceInc = value; }
    public float critDamageAdvance { get => _critDamageAdvance; set => _critDamageAdvance = value; }
    public float critDamageAdvanceInc { get => _critDamageAdvanceInc; set => _critDamageAdvanceInc = value; }

    /// <summary>
    /// Gives AddValue one string pair per column: "id" first, then the twenty bullet columns in the
    /// order their constants are declared. No "name" pair is added here.
    /// </summary>
    public override void InitValues()
    {
        AddValue("id", id.ToString());
        AddValue(bulletName_子弹名称, bulletName.ToString());
        // Floats go through float.ToString(), which uses the current culture; for example, a speed
        // of 12.5 gives "12.5" where the decimal separator is a period.
        AddValue(speed_初始速度, speed.ToString());
        AddValue(time_存在时间, time.ToString());
        AddValue(collision_是否碰撞消失, collision.ToString());
        AddValue(damageType_伤害类型, damageType.ToString());
        AddValue(attack_攻击, attack.ToString());
        AddValue(attackInc_攻击成长值, attackInc.ToString());
        AddValue(attackVolatility_攻击波动, attackVolatility.ToString());
        AddValue(critChance_暴率, critChance.ToString());
        AddValue(critChanceInc_暴率成长值, critChanceInc.ToString());
        AddValue(critDamge_暴伤, critDamge.ToString());
        AddValue(critDamgeInc_暴伤成长值, critDamgeInc.ToString());
        AddValue(critDamgeVolatility_暴伤波动, critDamgeVolatility.ToString());
        AddValue(bulletType_子弹类型, bulletType.ToString());
        // The six advance columns come last, after bulletType, in their declaration order.
        AddValue(attackAdvance_攻击_进阶, attackAdvance.ToString());
        AddValue(attackAdvanceInc_攻击_进阶成长值, attackAdvanceInc.ToString());
        AddValue(critChanceAdvance_暴击_进阶, critChanceAdvance.ToString());
        AddValue(critChanceAdvanceInc_暴击_进阶成长值, critChanceAdvanceInc.ToString());
        AddValue(critDamageAdvance_暴伤_进阶, critDamageAdvance.ToString());
        AddValue(critDamageAdvanceInc_暴伤_进阶成长值, critDamageAdvanceInc.ToString());
    }
}
