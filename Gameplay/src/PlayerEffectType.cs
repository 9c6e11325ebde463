/// <summary>
/// Effects a player shows and hides through PlayerEffect; PlayerEffectVO pairs each with its object.
/// </summary>
public enum PlayerEffectType
{
    CaptainFlag,
    SpecialAttack,
    SkillAttack,
    Invincible,
    Relive,
    Buff_Hp,
    Buff_Defence,
    Buff_Attack,
    Buff_Coin,
}
