/// <summary>
/// Player animation states; SetAnimState turns each into the animator parameters it drives.
/// </summary>
public enum PlayerAnimState
{
    Idle,
    Run,
    Come,
    Attack,
    SpecialAttack,
    SkillAttack,
    SpecialIdleMove,
    Hurt,
    Dead,
    Relive,
    Win,
    Jump,
    JumpEnd,
    Dodge,
    Change,
    CombineReady,
    Fit,
}
