/*
 * Holds one role's fixed stats and sprite names, copied from a UDataRole record.
 * RoleDataManager.Awake builds one of these per record and reads the base, per-level and per-grade
 * fields when it computes HP, attack and fight value.
 */
using UnityEngine;

public class RoleAttr{

    public int itemId;//角色
    public string itemName;
    public string modelName;
    public string itemHeadIconSpriteName;
    public string itemIconSpriteName;
    public string itemDes;
    public bool isMesh;

    /// <summary>
    /// These two values are not read from the record; the constructor sets them to 8 and 15 for
    /// every role.
    /// </summary>
    public int firstGradeLevel,secondGradeLevel;

    public string itemNameSprite;

    //攻击力 = a + b  * 等级 + c + d * 阶级
    public float attack,attackInc,/*当前阶级的初始值*/attackAdvance,attackAdvanceInc;
    /// <summary>
    /// HP follows the same shape as attack but in int arithmetic: hp=100, hpInc=10, level 5,
    /// hpAdvance=20, hpAdvanceInc=30, grade 2 gives 100+50+20+60 = 230.
    /// </summary>
    public int hp,hpInc,hpAdvance,hpAdvanceInc;
 
    /// <summary>
    /// Set to 10, 20 and 30 for every role. RoleDataManager.IsRoleGradeing matches the item level
    /// against these, and the matching index is the expected upgrade grade.
    /// </summary>
    public int[] gradeLevelConig = new int[3];

    public RoleAttr(UDataRole uDataRole)
    {
        itemId = uDataRole.id;
        itemName = uDataRole.name;
        modelName = uDataRole.roleModel;
        // The head icon and the normal icon both take the record's single icon name.
        itemHeadIconSpriteName = uDataRole.icon;
        itemIconSpriteName = uDataRole.icon;
        itemDes = uDataRole.describe;
        isMesh = uDataRole.IsMech;
        firstGradeLevel = 8;
        secondGradeLevel = 15;
        attack = uDataRole.attack;
        attackInc = uDataRole.attackInc;
        attackAdvance = uDataRole.attackAdvance;
        attackAdvanceInc = uDataRole.attackAdvanceInc;
        hp = uDataRole.hp;
        hpInc = uDataRole.hpInc;
        hpAdvance = uDataRole.hpAdvance;
        hpAdvanceInc = uDataRole.hpAdvanceInc;
        itemNameSprite = uDataRole.nameSprite;
        gradeLevelConig[0] = 10;
        gradeLevelConig[1] = 20;
        gradeLevelConig[2] = 30;
    }
}
