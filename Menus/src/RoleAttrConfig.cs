/*
 * Holds per-role UI sprite names and fight-power coefficients edited in the Inspector.
 * RoleDataManager finds an entry by casting itemId to int.
 */
using UnityEngine;

[System.Serializable]
public class RoleAttrConfig{

    //ui 配置
    public ItemID itemId;
    [HowinInspectorLabel("流派")]public GenreType genreType;
    public string quickSelectMemberIconSprite;
    public string upgradeRoleIconSprite;
    public string teamNameSprite;
    /// <summary>
    /// RoleDataManager clamps any step past the end of the array to the last sprite.
    /// </summary>
    public string[] gameRunRoleHpIconSprite; //0：全部 1：45% 2:10%
    [HowinInspectorLabel("技能名称")]public string gameRunRoleSkillWordSprite;

    //战力数值化
    [HowinInspectorLabel("战力-攻击系数（a*v）")]public float fightByAttackValue;
    [HowinInspectorLabel("战力-生命系数（h*v）")]public float fightByHpValue;

    //进阶提供的额外战力
    public FightAddByOnther[] addByRoleGradeBaseFight;
    //装备提供的额外战力
    public FightAddByOnther addByRoleArmourBaseFight;
}

[System.Serializable]
public class FightAddByOnther
{
    /// <summary>
    /// The bonus is baseFight * addCoefficient + addValue. For example, 200 * 0.5 + 10 gives 110.
    /// </summary>
    public float addCoefficient;
    public float addValue;
}
