#region 玩家类型

/// <summary>
/// 玩家类型
/// </summary>
public enum PlayerType
{
    /// <summary>
    /// Order gives the values 0, 1, 2 for captain, left and right; reordering shifts every stored
    /// value.
    /// </summary>
    队长,
    左,
    右,
    //没有指定
    NONE

}
#endregion

#region 奇才技能类型

/// <summary>
/// 奇才技能类型
/// </summary>
public enum CaptainSkillType
{
    None,
    变形,
    提升攻击_百分比,
    减少技能冷却_百分比,
    提升技能伤害_百分比,
    减免伤害_百分比,
    免疫伤害_次数,
    提升闪避_百分比,
    /// <summary>
    /// The names carry the unit; the percent members take a percentage and 免疫伤害_次数 takes a count.
    /// </summary>
    每30s回复血量_百分比,
    提升生命_百分比,
}

#endregion

#region 角色信息变化类型

/// <summary>
/// 角色信息变化类型
/// </summary>
public enum RoleInfoType
{
    levelUp,
    GradeUp
}
#endregion

#region 玩家state的类型

/// <summary>
/// 玩家state的类型
/// </summary>
public enum PlayerStateType
{
    //死亡
    Dead,
    //被攻击
    Hurt,
    //复活
    Relive,
    //治疗
    AddHp
}

#endregion

#region 换装的状态类型

/// <summary>
/// 进阶的类型
/// </summary>
public enum PlayerAdvancedType
{
    /// <summary>
    /// PlayerChangeLook casts these to int and compares them with advance ids, so 裸装 must stay 0.
    /// </summary>
    裸装,
    铠甲,
    铠甲进阶
}

#endregion
