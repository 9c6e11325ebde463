/// <summary>
/// 装备数据库属性的注释
/// </summary>
public class UDataEquip : UDataBase
{
    /// <summary>
    /// InitValues uses these as keys, and each value is the property name alone; for example,
    /// attack_攻击力 gives "attack".
    /// </summary>
    public const string icon_装备Logo = "icon";
    public const string parts_parts = "parts";
    public const string quality_装备品质 = "quality";
    public const string level_装备等级 = "level";
    public const string describe_装备描述 = "describe";
    public const string attack_攻击力 = "attack";
    public const string attackInc_攻击力成长值 = "attackInc";
    public const string hp_血量 = "hp";
    public const string hpInc_血量成长值 = "hpInc";
    public const string defence_防御力 = "defence";
    public const string defenceInc_防御力成长值 = "defenceInc";
    public const string dodge_闪避能力 = "dodge";
    public const string dodgeInc_闪避能力成长值 = "dodgeInc";
    public const string critChance_暴击 = "critChance";
    public const string critChanceInc_暴击成长值 = "critChanceInc";
    /// <summary>
    /// Equipment spells this key "critDamage", unlike the bullet table's base "critDamge".
    /// </summary>
    public const string critDamage_暴伤 = "critDamage";
    public const string critDamageInc_暴伤成长值 = "critDamageInc";
    /// <summary>
    /// Equipment ids run from 4000 to 4999, right after the buff range ends at 3999.
    /// </summary>
    public const int MIN_ID = 4000;
    public const int MAX_ID = 4999;


    //装备Logo
    private string _icon;
    //部位
    private int _parts;
    //品质
    private int _quality;
    //装备等级
    private int _level;
    //装备描述
    private string _describe;
    //攻击力
    private float _attack;
    //攻击力成长值
    private float _attackInc;
    //血量
    private int _hp;
    //血量成长值
    private int _hpInc;
    //防御力
    private float _defence;
    //防御力成长值
    private float _defenceInc;
    //闪避能力
    private float _dodge;
    //闪避能力成长值
    private float _dodgeInc;
    //暴击
    private float _critChance;
    //暴击成长值
    private float _critChanceInc;
    //暴伤
    private float _critDamage;
    //暴伤成长值
    private float _critDamageInc;


    public string icon { get => _icon; set => _icon = value; }
    /// <summary>
    /// All properties are unchecked get/set pairs, so level, quality and parts accept any int.
    /// </summary>
    public int parts { get => _parts; set => _parts = value; }
    public int quality { get => _quality; set => _quality = value; }
    public int level { get => _level; set => _level = value; }
    public string describe { get => _describe; set => _describe = value; }
    public float attack { get => _attack; set => _attack = value; }
    public float attackInc { get => _attackInc; set => _attackInc = value; }
    /// <summary>
    /// hp and hpInc are ints while the other stat pairs are floats, so they are written without a
    /// fractional part; for example, an hp of 120 gives "120".
    /// </summary>
    public int hp { get => _hp; set => _hp = value; }
    public int hpInc { get => _hpInc; set => _hpInc = value; }
    public float defence { get => _defence; set => _defence = value; }
    public float defenceInc { get => _defenceInc; set => _defenceInc = value; }
    public float dodge { get => _dodge; set => _dodge = value; }
    public float dodgeInc { get => _dodgeInc; set => _dodgeInc = value; }
    public float critChance { get => _critChance; set => _critChance = value; }
    public float critChanceInc { get => _critChanceInc; set => _critChanceInc = value; }
    public float critDamage { get => _critDamage; set => _critDamage = value; }
    public float critDamageInc { get => _critDamageInc; set => _critDamageInc = value; }

    /// <summary>
    /// Passes "id", "name" and then the seventeen equipment columns to AddValue in declaration
    /// order, converting each value with ToString.
    /// </summary>
    public override void InitValues()
    {
        AddValue("id", id.ToString());
        AddValue("name", name.ToString());
        // icon and describe are strings, so ToString returns their text unchanged.
        AddValue(icon_装备Logo, icon.ToString());
        AddValue(parts_parts, parts.ToString());
        AddValue(quality_装备品质, quality.ToString());
        AddValue(level_装备等级, level.ToString());
        AddValue(describe_装备描述, describe.ToString());
        // Each stat is followed by its growth value: attack, hp, defence, dodge, critChance and
        // critDamage each sit next to their Inc column in the AddValue sequence.
        AddValue(attack_攻击力, attack.ToString());
        AddValue(attackInc_攻击力成长值, attackInc.ToString());
        AddValue(hp_血量, hp.ToString());
        AddValue(hpInc_血量成长值, hpInc.ToString());
        AddValue(defence_防御力, defence.ToString());
        AddValue(defenceInc_防御力成长值, defenceInc.ToString());
        AddValue(dodge_闪避能力, dodge.ToString());
        AddValue(dodgeInc_闪避能力成长值, dodgeInc.ToString());
        // Like every float here, the crit values are formatted with the current culture.
        AddValue(critChance_暴击, critChance.ToString());
        AddValue(critChanceInc_暴击成长值, critChanceInc.ToString());
        AddValue(critDamage_暴伤, critDamage.ToString());
        AddValue(critDamageInc_暴伤成长值, critDamageInc.ToString());
    }

}
