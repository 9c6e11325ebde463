/// <summary>
/// Holds one monster row of six float stats: speed, hp, hp growth, attack, attack growth and attack
/// volatility. Each is a private field behind a plain get/set property with no checks. InitValues
/// writes the id and name, then every stat under its key constant in declaration order. Each float
/// is turned into text with ToString, which follows the current culture, so 2.5 may become "2,5".
/// MIN_ID and MAX_ID mark the band 6000 to 6999.
/// </summary>
public class UDataMonster : UDataBase
{
	public const string speed_速度 = "speed";
	public const string hp_生命 = "hp";
	public const string hpInc_生命成长值 = "hpInc";
	public const string attack_撞击 = "attack";
	public const string attackInc_撞击成长值 = "attackInc";
	public const string attackVolatility_撞击波动 = "attackVolatility";

	public const int MIN_ID = 6000;
	public const int MAX_ID = 6999;

	//################ DECIMAL速度 ################
	private float m_speed;
	public float speed{get{return m_speed;} set{m_speed = value;}}

	//################ DECIMAL生命 ################
	private float m_hp;
	public float hp{get{return m_hp;} set{m_hp = value;}}

	//################ DECIMAL生命成长值 ################
	private float m_hpInc;
	public float hpInc{get{return m_hpInc;} set{m_hpInc = value;}}

	//################ DECIMAL撞击 ################
	private float m_attack;
	public float attack{get{return m_attack;} set{m_attack = value;}}

	//################ DECIMAL撞击成长值 ################
	private float m_attackInc;
	public float attackInc{get{return m_attackInc;} set{m_attackInc = value;}}

	//################ DECIMAL撞击波动 ################
	private float m_attackVolatility;
	public float attackVolatility{get{return m_attackVolatility;} set{m_attackVolatility = value;}}


	public override void InitValues()
	{
		this.AddValue("id", id.ToString());
		this.AddValue("name", this.name);
		this.AddValue(UDataMonster.speed_速度, this.speed.ToString());
		this.AddValue(UDataMonster.hp_生命, this.hp.ToString());
		this.AddValue(UDataMonster.hpInc_生命成长值, this.hpInc.ToString());
		this.AddValue(UDataMonster.attack_撞击, this.attack.ToString());
		this.AddValue(UDataMonster.attackInc_撞击成长值, this.attackInc.ToString());
		this.AddValue(UDataMonster.attackVolatility_撞击波动, this.attackVolatility.ToString());
	}
}
