/*
 * Holds one role row: display assets, combat stats, per-level growth values, and a matching set of
 * advance values with their own growth. InitValues flattens all of them into string entries. Each
 * stat is a private field behind a plain get/set property with no checks, so zero, negative or any
 * other value passes through unchanged. InitValues writes id and name, then every field under its
 * key constant: numbers go through ToString, and strings are passed as they are, so a null icon or
 * describe reaches AddValue as null. Call InitValues after all fields are set, because it only
 * reads their current values.
 */
using UnityEngine;

public class UDataRole : UDataBase
{
	/// <summary>
	/// The key used by InitValues is each constant's string value, not its identifier. The part of
	/// the name after the underscore is a label that never appears in the key, so renaming an
	/// identifier is harmless, while editing a string changes the stored key.
	/// </summary>
	public const string icon_角色Logo = "icon";
	public const string roleModel_模型名称 = "roleModel";
	public const string speed_移动速度 = "speed";
	public const string skillBox_角色技能 = "skillBox";
	public const string describe_角色描述 = "describe";
	public const string attack_攻击 = "attack";
	public const string attackInc_攻击成长值 = "attackInc";
	public const string hp_生命 = "hp";
	public const string hpInc_生命成长值 = "hpInc";
	public const string defence_防御力 = "defence";
	public const string defenceInc_防御力成长值 = "defenceInc";
	public const string dodge_闪避冷却 = "dodge";
	public const string dodgeInc_闪避冷却成长值 = "dodgeInc";
	public const string critChance_暴击 = "critChance";
	public const string critChanceInc_暴击成长值 = "critChanceInc";
	public const string critDamage_暴伤 = "critDamage";
	public const string critDamageInc_暴伤成长值 = "critDamageInc";
	public const string manualAttackRange_手动攻击范围 = "manualAttackRange";
	public const string freeAttackRange_自由攻击范围 = "freeAttackRange";
	/// <summary>
	/// The two range-correction keys contain underscores themselves, for example
	/// "attackRangeCorrection_1", so the key cannot be read off the identifier by cutting at the
	/// first underscore.
	/// </summary>
	public const string attackRangeCorrection_1_攻击范围调整1 = "attackRangeCorrection_1";
	public const string attackRangeCorrection_2_攻击范围调整2 = "attackRangeCorrection_2";
	public const string attackDetectionDistance_攻击检测距离 = "attackDetectionDistance";
	public const string attackDistance_攻击距离 = "attackDistance";
	public const string attackHeight_攻击高度 = "attackHeight";
	public const string IsMech_是否机甲 = "IsMech";
	public const string nameSprite_角色名称图片名 = "nameSprite";
	public const string hpHeight_血条高度 = "hpHeight";
	public const string angryValue_怒气值 = "angryValue";
	
	public const string originAdvance_初始品级 = "originAdvance";

	/// <summary>
	/// There are six advance stats (attack, hp, defence, dodge, critChance, critDamage), each
	/// paired with an Inc growth value; speed and the range fields have no advance counterpart.
	/// </summary>
	public const string attackAdvance_攻击_进阶 = "attackAdvance";
	public const string attackAdvanceInc_攻击_进阶成长值 = "attackAdvanceInc";	
	public const string hpAdvance_生命_进阶 = "hpAdvance";
	public const string hpAdvanceInc_生命_进阶成长值 = "hpAdvanceInc";	
	public const string defenceAdvance_防御_进阶 = "defenceAdvance";
	public const string defenceAdvanceInc_防御_进阶成长值 = "defenceAdvanceInc";	
	public const string dodgeAdvance_闪避_进阶 = "dodgeAdvance";
	public const string dodgeAdvanceInc_闪避_进阶成长值 = "dodgeAdvanceInc";	
	public const string critChanceAdvance_暴击_进阶 = "critChanceAdvance";
	public const string critChanceAdvanceInc_暴击_进阶成长值 = "critChanceAdvanceInc";	
	public const string critDamageAdvance_暴伤_进阶 = "critDamageAdvance";
	public const string critDamageAdvanceInc_暴伤_进阶成长值 = "critDamageAdvanceInc";

	/// <summary>
	/// Role id band is 1000 to 1999, below the shop, monster and level bands, with no overlap.
	/// </summary>
	public const int MIN_ID = 1000;
	public const int MAX_ID = 1999;

	//################ STRING角色Logo ################
	private string m_icon;
	public string icon{get{return m_icon;} set{m_icon = value;}}

	//################ STRING模型名称 ################
	private string m_roleModel;
	public string roleModel{get{return m_roleModel;} set{m_roleModel = value;}}

	//################ FLOAT移动速度 ################
	private float m_speed;
	public float speed{get{return m_speed;} set{m_speed = value;}}

	//################ STRING角色技能 ################
	private string m_skillBox;
	/// <summary>
	/// skillBox is kept as one string; nothing here splits it into separate skills.
	/// </summary>
	public string skillBox{get{return m_skillBox;} set{m_skillBox = value;}}

	//################ STRING角色描述 ################
	private string m_describe;
	public string describe{get{return m_describe;} set{m_describe = value;}}

	//################ FLOAT攻击 ################
	private float m_attack;
	public float attack{get{return m_attack;} set{m_attack = value;}}

	//################ FLOAT攻击成长值 ################
	private float m_attackInc;
	public float attackInc{get{return m_attackInc;} set{m_attackInc = value;}}

	//################ INT生命 ################
	private int m_hp;
	/// <summary>
	/// hp and hpInc are ints while attack and defence are floats, so hp values are whole numbers
	/// and are written without a decimal part, for example "120".
	/// </summary>
	public int hp{get{return m_hp;} set{m_hp = value;}}

	//################ INT生命成长值 ################
	private int m_hpInc;
	public int hpInc{get{return m_hpInc;} set{m_hpInc = value;}}

	//################ FLOAT防御力 ################
	private float m_defence;
	public float defence{get{return m_defence;} set{m_defence = value;}}

	//################ FLOAT防御力成长值 ################
	private float m_defenceInc;
	public float defenceInc{get{return m_defenceInc;} set{m_defenceInc = value;}}

	//################ FLOAT闪避冷却 ################
	private float m_dodge;
	/// <summary>
	/// dodge and dodgeInc are floats, so fractional values such as 0.5 are kept.
	/// </summary>
	public float dodge{get{return m_dodge;} set{m_dodge = value;}}

	//################ FLOAT闪避冷却成长值 ################
	private float m_dodgeInc;
	public float dodgeInc{get{return m_dodgeInc;} set{m_dodgeInc = value;}}

	//################ FLOAT暴击 ################
	private float m_critChance;
	public float critChance{get{return m_critChance;} set{m_critChance = value;}}

	//################ FLOAT暴击成长值 ################
	private float m_critChanceInc;
	public float critChanceInc{get{return m_critChanceInc;} set{m_critChanceInc = value;}}

	//################ INT暴伤 ################
	private int m_critDamage;
	/// <summary>
	/// critDamage and critDamageInc are ints, unlike critChance, so fractional values cannot be
	/// stored here.
	/// </summary>
	public int critDamage{get{return m_critDamage;} set{m_critDamage = value;}}

	//################ INT暴伤成长值 ################
	private int m_critDamageInc;
	public int critDamageInc{get{return m_critDamageInc;} set{m_critDamageInc = value;}}

	//################ FLOAT手动攻击范围 ################
	private float m_manualAttackRange;
	/// <summary>
	/// The four range values and the two distances are all floats. InitValues writes them in this
	/// order: manual range, free range, correction 1, correction 2, detection distance, attack
	/// distance.
	/// </summary>
	public float manualAttackRange{get{return m_manualAttackRange;} set{m_manualAttackRange = value;}}

	//################ FLOAT自由攻击范围 ################
	private float m_freeAttackRange;
	public float freeAttackRange{get{return m_freeAttackRange;} set{m_freeAttackRange = value;}}

	//################ FLOAT攻击范围调整1 ################
	private float m_attackRangeCorrection_1;
	public float attackRangeCorrection_1{get{return m_attackRangeCorrection_1;} set{m_attackRangeCorrection_1 = value;}}

	//################ FLOAT攻击范围调整2 ################
	private float m_attackRangeCorrection_2;
	public float attackRangeCorrection_2{get{return m_attackRangeCorrection_2;} set{m_attackRangeCorrection_2 = value;}}

	//################ FLOAT攻击检测距离 ################
	private float m_attackDetectionDistance;
	public float attackDetectionDistance{get{return m_attackDetectionDistance;} set{m_attackDetectionDistance = value;}}

	//################ FLOAT攻击距离 ################
	private float m_attackDistance;
	public float attackDistance{get{return m_attackDistance;} set{m_attackDistance = value;}}

	//################ INT怒气值 ################
	private int m_angryValue;
	/// <summary>
	/// angryValue is written in InitValues between attackDistance and attackHeight, though its key
	/// constant is listed after hpHeight; the order of written keys follows InitValues, not the
	/// constants.
	/// </summary>
	public int angryValue{get{return m_angryValue;} set{m_angryValue = value;}}

	//################ FLOAT攻击高度 ################
	private float m_attackHeight;
	public float attackHeight{get{return m_attackHeight;} set{m_attackHeight = value;}}

	//################ BOOL是否机甲 ################
	private bool m_IsMech;
	/// <summary>
	/// As a bool, IsMech is written by ToString as "True" or "False", with a capital first letter.
	/// </summary>
	public bool IsMech{get{return m_IsMech;} set{m_IsMech = value;}}

	//################ STRING角色名称图片名 ################
	private string m_nameSprite;
	public string nameSprite{get{return m_nameSprite;} set{m_nameSprite = value;}}

	//################ FLOAT血条高度 ################
	private float m_hpHeight;
	public float hpHeight{get{return m_hpHeight;} set{m_hpHeight = value;}}

	//################ INT初始品级 ################
	private int m_originAdvance;
	/// <summary>
	/// An int starting grade; nothing here limits it to a range, and InitValues writes it just
	/// before the advance block.
	/// </summary>
	public int originAdvance{get{return m_originAdvance;} set{m_originAdvance = value;}}

	//################ FLOAT攻击_进阶 ################
	private float m_attackAdvance;
	public float attackAdvance{get{return m_attackAdvance;} set{m_attackAdvance = value;}}
	
	//################ FLOAT攻击_进阶成长值 ################
	private float m_attackAdvanceInc;
	public float attackAdvanceInc{get{return m_attackAdvanceInc;} set{m_attackAdvanceInc = value;}}
		
	//################ INT生命_进阶 ################
	private int m_hpAdvance;
	/// <summary>
	/// hpAdvance and hpAdvanceInc are ints, matching hp, and the critDamageAdvance pair matches
	/// critDamage the same way; the other advance values are floats like their base stats.
	/// </summary>
	public int hpAdvance{get{return m_hpAdvance;} set{m_hpAdvance = value;}}
	
	//################ INT生命_进阶成长值 ################
	private int m_hpAdvanceInc;
	public int hpAdvanceInc{get{return m_hpAdvanceInc;} set{m_hpAdvanceInc = value;}}
		
	//################ FLOAT防御_进阶 ################
	private float m_defenceAdvance;
	public float defenceAdvance{get{return m_defenceAdvance;} set{m_defenceAdvance = value;}}
	
	//################ FLOAT防御_进阶成长值 ################
	private float m_defenceAdvanceInc;
	public float defenceAdvanceInc{get{return m_defenceAdvanceInc;} set{m_defenceAdvanceInc = value;}}
		
	//################ FLOAT闪避_进阶 ################
	private float m_dodgeAdvance;
	public float dodgeAdvance{get{return m_dodgeAdvance;} set{m_dodgeAdvance = value;}}
	
	//################ FLOAT闪避_进阶成长值 ################
	private float m_dodgeAdvanceInc;
	public float dodgeAdvanceInc{get{return m_dodgeAdvanceInc;} set{m_dodgeAdvanceInc = value;}}
		
	//################ FLOAT暴击_进阶 ################
	private float m_critChanceAdvance;
	public float critChanceAdvance{get{return m_critChanceAdvance;} set{m_critChanceAdvance = value;}}
	
	//################ FLOAT暴击_进阶成长值 ################
	private float m_critChanceAdvanceInc;
	public float critChanceAdvanceInc{get{return m_critChanceAdvanceInc;} set{m_critChanceAdvanceInc = value;}}
		
	//################ INT暴伤_进阶 ################
	private int m_critDamageAdvance;
	public int critDamageAdvance{get{return m_critDamageAdvance;} set{m_critDamageAdvance = value;}}
	
	//################ INT暴伤_进阶成长值 ################
	private int m_critDamageAdvanceInc;
	public int critDamageAdvanceInc{get{return m_critDamageAdvanceInc;} set{m_critDamageAdvanceInc = value;}}
	
	
	/// <summary>
	/// Writes entries in a fixed order: id, name, assets and base stats with growth, range and
	/// distance values, then the advance block. Each call hands AddValue the fields' current
	/// values.
	/// </summary>
	public override void InitValues()
	{
		this.AddValue("id", id.ToString());
		this.AddValue("name", this.name);
		this.AddValue(UDataRole.icon_角色Logo, this.icon);
		this.AddValue(UDataRole.roleModel_模型名称, this.roleModel);
		// Floats use the default ToString, which follows the current culture, so 1.5 can be
		// written as "1,5" where the decimal mark is a comma.
		this.AddValue(UDataRole.speed_移动速度, this.speed.ToString());
		this.AddValue(UDataRole.skillBox_角色技能, this.skillBox);
		this.AddValue(UDataRole.describe_角色描述, this.describe);
		this.AddValue(UDataRole.attack_攻击, this.attack.ToString());
		this.AddValue(UDataRole.attackInc_攻击成长值, this.attackInc.ToString());
		this.AddValue(UDataRole.hp_生命, this.hp.ToString());
		this.AddValue(UDataRole.hpInc_生命成长值, this.hpInc.ToString());
		this.AddValue(UDataRole.defence_防御力, this.defence.ToString());
		this.AddValue(UDataRole.defenceInc_防御力成长值, this.defenceInc.ToString());
		this.AddValue(UDataRole.dodge_闪避冷却, this.dodge.ToString());
		this.AddValue(UDataRole.dodgeInc_闪避冷却成长值, this.dodgeInc.ToString());
		this.AddValue(UDataRole.critChance_暴击, this.critChance.ToString());
		this.AddValue(UDataRole.critChanceInc_暴击成长值, this.critChanceInc.ToString());
		this.AddValue(UDataRole.critDamage_暴伤, this.critDamage.ToString());
		this.AddValue(UDataRole.critDamageInc_暴伤成长值, this.critDamageInc.ToString());
		this.AddValue(UDataRole.manualAttackRange_手动攻击范围, this.manualAttackRange.ToString());
		this.AddValue(UDataRole.freeAttackRange_自由攻击范围, this.freeAttackRange.ToString());
		this.AddValue(UDataRole.attackRangeCorrection_1_攻击范围调整1, this.attackRangeCorrection_1.ToString());
		this.AddValue(UDataRole.attackRangeCorrection_2_攻击范围调整2, this.attackRangeCorrection_2.ToString());
		this.AddValue(UDataRole.attackDetectionDistance_攻击检测距离, this.attackDetectionDistance.ToString());
		this.AddValue(UDataRole.attackDistance_攻击距离, this.attackDistance.ToString());
		this.AddValue(UDataRole.angryValue_怒气值, this.angryValue.ToString());
		this.AddValue(UDataRole.attackHeight_攻击高度, this.attackHeight.ToString());
		this.AddValue(UDataRole.IsMech_是否机甲, this.IsMech.ToString());
		this.AddValue(UDataRole.nameSprite_角色名称图片名, this.nameSprite);
		this.AddValue(UDataRole.hpHeight_血条高度, this.hpHeight.ToString());
		this.AddValue(UDataRole.originAdvance_初始品级, this.originAdvance.ToString());

		// Advance entries follow the same base/Inc pairing as the growth entries above, with one
		// key per field.
		this.AddValue(UDataRole.attackAdvance_攻击_进阶, this.attackAdvance.ToString());
		this.AddValue(UDataRole.attackAdvanceInc_攻击_进阶成长值, this.attackAdvanceInc.ToString());		
		this.AddValue(UDataRole.hpAdvance_生命_进阶, this.hpAdvance.ToString());
		this.AddValue(UDataRole.hpAdvanceInc_生命_进阶成长值, this.hpAdvanceInc.ToString());		
		this.AddValue(UDataRole.defenceAdvance_防御_进阶, this.defenceAdvance.ToString());
		this.AddValue(UDataRole.defenceAdvanceInc_防御_进阶成长值, this.defenceAdvanceInc.ToString());		
		this.AddValue(UDataRole.dodgeAdvance_闪避_进阶, this.dodgeAdvance.ToString());
		this.AddValue(UDataRole.dodgeAdvanceInc_闪避_进阶成长值, this.dodgeAdvanceInc.ToString());		
		this.AddValue(UDataRole.critChanceAdvance_暴击_进阶, this.critChanceAdvance.ToString());
		this.AddValue(UDataRole.critChanceAdvanceInc_暴击_进阶成长值, this.critChanceAdvanceInc.ToString());	
		this.AddValue(UDataRole.critDamageAdvance_暴伤_进阶, this.critDamageAdvance.ToString());
		this.AddValue(UDataRole.critDamageAdvanceInc_暴伤_进阶成长值, this.critDamageAdvanceInc.ToString());		

	}
}
