/// <summary>
/// Holds the player's state parameter names as string constants, so code that reads or sets these
/// states can use one shared name instead of repeating the literal; the class has no state or
/// behaviour of its own.
/// </summary>
public class PlayerStateParameters
{
    /// <summary>
    /// Const values are copied into referencing code at compile time, so changing any value here
    /// needs every assembly using it rebuilt.
    /// </summary>
    public const string PLAYER_IS_MOVE = "IsMove";
    public const string PLAYER_IS_RIGHT = "IsRight";
    public const string PLAYER_IS_LEFT = "IsLeft";
    public const string PLAYER_IS_ATTACK = "IsAttack";
    /// <summary>
    /// Only the constant's name has the TRIGGER suffix; other code receives the value, which has no
    /// suffix.
    /// </summary>
    public const string PLAYER_IS_HURT_TRIGGER = "IsHurt";
    public const string PLAYER_IS_DEAD = "IsDead";
    public const string PLAYER_IS_SPECIALATTACK = "IsSpecialAttack";
    public const string PLAYER_IS_COME_TRIGGER = "IsCome";
    public const string PLAYER_IS_WIN_TRIGGER = "IsWin";
    public const string PLAYER_IS_DODGE = "IsDodge";
    public const string PLAYER_DODGE_TYPE = "DodgeType";
    public const string PLAYER_IS_SKILLATTACK = "IsSkillAttack";
    public const string PLAYER_IS_CHANGE = "IsChange";
    public const string PLAYER_IS_FIT = "IsFit";
    public const string PLAYER_SPECIAL_IDLE = "SpecialIdle";
    public const string PLAYER_SPECIAL_MOVE = "SpecialMove";
    public const string PLAYER_SPECIAL_TYPE = "SpecialType";
    public const string PLAYER_TYPE = "PlayerType";
    public const string DEAD_TYPE = "DeadType";
    public const string COMBINE_READY = "CombineReady";
    public const string PLAYER_RELIVE = "IsRelive";
    public const string PLAYER_JUMP = "IsJump";
    public const string PLAYER_JUMP_SPECIAL = "IsSpecialJump";
    public const string PLAYER_JUMP_END = "IsJumpEnd";
}
