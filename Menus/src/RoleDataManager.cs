/*
 * Singleton that keeps the role list and answers role queries for menus and teams. Awake turns
 * every UDataRole record into a RoleAttr. Lookups scan by id, and the sprite getters fall back to
 * the id as text when nothing matches. Grade, upgrade grade and wear flags persist through
 * DataUtil, and team slots persist through UPlayerUtils keys. Fight value combines RoleAttr stats
 * with RoleAttrConfig coefficients, and the team builders rank owned roles by it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RoleDataManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so instance is null until this component has woken.
    /// </summary>
    static RoleDataManager _instance;
    public static RoleDataManager instance { get { return _instance; } }

    //角色id在上面
    public int[] leaderIds = new int[] { 1001, 1002, 1003, 1004, 1005 };

    /// <summary>
    /// Edited in the Inspector. When ids repeat, the first matching entry wins.
    /// </summary>
    public RoleAttrConfig[] roleAttrCongs;

    
    private List<RoleAttr> roleAttrLst = new List<RoleAttr>();

    /// <summary>
    /// Starts at 1, so the first GetWhichSide call returns 0.
    /// </summary>
    private int whichSide=1;

    void Awake()
    {
        _instance = this;
        // Clearing first keeps a repeated Awake from adding each role twice.
        roleAttrLst.Clear();
        List<UDataRole> list = UDataManager.Find<UDataRole>();
        for (int i = 0, count = list.Count; i < count; ++i)
        {
            RoleAttr roleAttr = new RoleAttr(list[i]);
            roleAttrLst.Add(roleAttr);
        }

        // On every Awake, this writes wear = true for id 1010 through DataUtil.
        SetRoleWear(1010, true);
    }


    //get from list
    public RoleAttrConfig GetRoleAttrConfig(int roleId)
    {
        // Linear scan. Returns null when no entry's itemId matches, and the sprite getters then
        // return the id as text.
        for (int i = roleAttrCongs.Length, j = 0; j < i; ++j)
        {
            if ((int)roleAttrCongs[j].itemId == roleId)
            {
                return roleAttrCongs[j];
            }
        }
        return null;
    }

    public RoleAttr GetRoleAttrByItemId(int itemId)
    {
        
        // Logs an error and returns null when no role has this id.
        for (int i = GetRoleCount(), j = 0; j < i;++j)
        {
            if (roleAttrLst[j].itemId==itemId)
            {
                return roleAttrLst[j];
            }
        }
        HowinLog.Error("没有itemId为"+itemId+"的角色信息");
        return null;
    }

    public string GetRoleIconSprite(int itemId)
    {
        RoleAttr roleAttr = GetRoleAttrByItemId(itemId);
        if (roleAttr!=null)
        {
            return roleAttr.itemIconSpriteName;
        }
        return itemId.ToString();
    }

    public string GetGameRunRoleHpIconSprite(int roleId, int step)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig!=null)
        {
            // Steps at or past the array length use the last sprite. With 3 sprites, step 5
            // returns index 2.
            if (step >= roleAttrConfig.gameRunRoleHpIconSprite.Length)
            {
                return roleAttrConfig.gameRunRoleHpIconSprite[roleAttrConfig.gameRunRoleHpIconSprite.Length-1];
            }
            return roleAttrConfig.gameRunRoleHpIconSprite[step];
        }
        return roleId.ToString();
    }

    public string GetGameRunRoleSkillNameSprite(int roleId)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig!=null)
        {
            return roleAttrConfig.gameRunRoleSkillWordSprite;
        }
        return roleId.ToString();
    }

    public string GetRoleNameSprite(int itemId)
    {
        RoleAttr roleAttr = GetRoleAttrByItemId(itemId);
        if (roleAttr != null)
        {
            return roleAttr.itemNameSprite;
        }
        return itemId.ToString();
    }

    public string GetRoleTeamNameSprite(int roleId)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig != null)
        {
            return roleAttrConfig.teamNameSprite;
        }
        return roleId.ToString();
    }

    public string GetQuickSelectMemberIconSprite(int roleId)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig != null)
        {
            return roleAttrConfig.quickSelectMemberIconSprite;
        }
        return roleId.ToString();
    }

    public string GetUpgradeRoleIconSprite(int roleId)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig != null)
        {
            return roleAttrConfig.upgradeRoleIconSprite;
        }
        return roleId.ToString();
    }

    public int GetRoleCount()
    {
        return roleAttrLst.Count;
    }

    public void SetRoleUpGrade(int roleId, int grade)
    {
        // The key is "Role_{id}_UpGrade". GetRoleUpGrade reads this value, and it is stored apart
        // from the DataUtil grade.
        UPlayerUtils.Save(string.Format("Role_{0}_UpGrade", roleId), grade);
    }

    //最小是0，不进阶
    public int GetRoleUpGrade(int roleId)
    {
        return UPlayerUtils.GetInt(string.Format("Role_{0}_UpGrade", roleId),0);
    }

    /// <summary>
    /// This can only raise the DataUtil grade up to the stored upgrade value, never lower it. For
    /// example, grade 1 with upgrade 2 becomes grade 2, and grade 3 with upgrade 2 stays at 3.
    /// </summary>
    public void AdjustRoleUpGrade(int roleId)
    {
        int upgradeLevel = GetRoleUpGrade(roleId);
        if (GetRoleGrade(roleId)<upgradeLevel)
        {
            SetRoleGrade(roleId,upgradeLevel);
        }
    }

    /// <summary>
    /// The base is attack * fightByAttackValue + hp * fightByHpValue at the given level and current
    /// grade. An upgrade-step bonus and an armour bonus are added to it. For example, attack 100
    /// and hp 1000 with coefficients 1 and 0.1 give 200. With no upgrade and no wear the result is
    /// 200, and with armour coefficient 0.5 and value 10 it is 310.
    /// </summary>
    public int GetRoleFightValue(int roleId, int level, bool armour = false)
    {
        float attack = GetRoleAttackValue(roleId, level);
        float hp = GetRoleHpValue(roleId, level);
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        float fightValue = 0;
        float baseFightValue = attack * roleAttrConfig.fightByAttackValue + hp * roleAttrConfig.fightByHpValue;
        fightValue += baseFightValue;
        // The bonus step comes from the separately stored upgrade value, while the stats above use
        // GetRoleGrade.
        int grade = GetRoleUpGrade(roleId);

        if (grade != 0)
        { 
            // Only the loop pass that matches the upgrade value adds a bonus, so a value above
            // MaxStep adds nothing. Steps 1, 2 and 3 take their stats at levels 10, 20 and 30.
            for (int i = 1; i <= MaxStep; ++i)
            {
                if (grade == i)
                {
                    int calRoleLevel = 10;
                    if (i == 2) calRoleLevel = 20;
                    else if (i == 3) calRoleLevel = 30;
                    float attack1 = GetRoleAttackValue(roleId, calRoleLevel);
                    float hp1 = GetRoleHpValue(roleId, calRoleLevel);
                    float  baseFightValue1 = attack1 * roleAttrConfig.fightByAttackValue + hp1 * roleAttrConfig.fightByHpValue;
                    // addByRoleGradeBaseFight needs at least as many entries as the upgrade step,
                    // because it is indexed at step-1.
                    fightValue += baseFightValue1 * roleAttrConfig.addByRoleGradeBaseFight[i - 1].addCoefficient + roleAttrConfig.addByRoleGradeBaseFight[i - 1].addValue;
					break;
                }
            }
        }
        if (armour || GetRoleWear(roleId))
		{
            // The armour bonus scales only the base value, not the upgrade bonus. The armour
            // argument forces it even when no wear flag is stored.
            fightValue += baseFightValue * roleAttrConfig.addByRoleArmourBaseFight.addCoefficient + roleAttrConfig.addByRoleArmourBaseFight.addValue;
        }
		// The int cast truncates, so 310.9 becomes 310.
		return (int)fightValue;
    }

    public int GetRoleHpValue(int roleId, int level, bool beMax = false)
    {
        RoleAttr attr = GetRoleAttrByItemId(roleId);
        return GetRoleHpValue(attr,level,beMax);
    }

    /// <summary>
    /// When beMax is set, MaxStep (3) replaces the stored grade. For example, hp 500, hpInc 20,
    /// level 10, hpAdvance 0, hpAdvanceInc 50 and grade 2 give 500+200+0+100 = 800.
    /// </summary>
    public int GetRoleHpValue(RoleAttr attr, int level, bool beMax = false)
    {
        int grade = beMax ? MaxStep : GetRoleGrade(attr.itemId);
        return attr.hp + attr.hpInc * level + attr.hpAdvance + attr.hpAdvanceInc * grade;
    }
    public float GetRoleAttackValue(int roleId, int level, bool beMax = false)
    {
        RoleAttr attr = GetRoleAttrByItemId(roleId);
        return GetRoleAttackValue(attr,level,beMax);
    }

    /// <summary>
    /// Same formula as the HP overload, in floats, which matches the formula in the RoleAttr field
    /// comment.
    /// </summary>
    public float GetRoleAttackValue(RoleAttr attr, int level, bool beMax = false)
    {
        int grade = beMax ? MaxStep : GetRoleGrade(attr.itemId);
        return attr.attack + attr.attackInc * level + attr.attackAdvance + attr.attackAdvanceInc * grade;
    }

    /// <summary>
    /// Id 1010 reads the grade stored for 1009, so the two ids share one grade.
    /// </summary>
    public int GetRoleGrade(int itemId)
    {
        if(itemId == 1010)
        {
            itemId = 1009;
        }
        return DataUtil.GetRoleGrade(itemId);
    }

    /// <summary>
    /// Grade 0 and grade 1 each have their own text. Every other grade, including negative values,
    /// uses the third localized string.
    /// </summary>
    public string GetRoleGradeString(int itemId)
    {
        if (itemId == 1010)
        {
            itemId = 1009;
        }
        int grade = GetRoleGrade(itemId);
        if (grade == 0)
        {
            return ULanguageManager.GetString("青铜");
        }
        else if (grade == 1)
        {
            return ULanguageManager.GetString("黄金");
        }
        else
        {
            return ULanguageManager.GetString("钻石");
        }
    }

    /// <summary>
    /// The top grade. The beMax options, OneKeyMaxGrade and the fight bonus loop all use it.
    /// </summary>
    public int MaxStep
    {
        get { return 3; }
    }

    /// <summary>
    /// Steps 0 to 2 each map to their own sprite, and any other step, 3 or negative, maps to the
    /// last one.
    /// </summary>
    public string GetGradeSprite(int step)
    {
        if (step == 0)
        {
            return "ui_step_silver";
        }
        else if (step == 1)
        {
            return "ui_step_gold";
        }
        else if (step == 2)
        {
            return "ui_step_diamonds";
        }
        else
        {
            return "ui_step_king";
        }
    }

    /// <summary>
    /// Same mapping as GetGradeSprite, using the "_s" sprite names.
    /// </summary>
    public string GetGradeLittleSprite(int step)
    {
        if (step == 0)
        {
            return "ui_step_silver_s";
        }
        else if (step == 1)
        {
            return "ui_step_gold_s";
        }
        else if (step == 2)
        {
            return "ui_step_diamonds_s";
        }
        else
        {
            return "ui_step_king_s";
        }
    }

    public GenreType GetRoleGenreType(int roleId)
    {
        RoleAttrConfig roleAttrConfig = GetRoleAttrConfig(roleId);
        if (roleAttrConfig != null)
        {
            return roleAttrConfig.genreType;
        }
        // Roles with no config get this fixed default genre.
        return GenreType.防御;
    }

    //更新玩家数据      设置进阶
    public void SetRoleGrade(int itemId, int toStep)
    {
        // Writes the id as given. Unlike GetRoleGrade, 1010 is not redirected to 1009 here.
        DataUtil.SetRoleGrade(itemId, toStep);
        int step = GetRoleGrade(itemId);
    }

    public void OneKeyMaxGrade(int itemId)
    {
        DataUtil.SetRoleGrade(itemId, MaxStep);
    }

    /// <summary>
    /// True only when the item level equals one of 10, 20 or 30 and the stored upgrade value equals
    /// that slot's index. For example, level 20 with upgrade 1 gives true, and level 20 with
    /// upgrade 2 or level 15 gives false.
    /// </summary>
    public bool IsRoleGradeing(int itemId)
    {
        RoleAttr attr = GetRoleAttrByItemId(itemId);
        int level = UDataSupport.Instance.GetItemLevel(itemId);
        for (int i = 0; i < attr.gradeLevelConig.Length; ++i)
        {
            if (level == attr.gradeLevelConig[i])
            {
                if (GetRoleUpGrade(itemId) == i)
                    return true;
            }
        }
        return false;
    }

    public bool IsMaxGrade(int itemId)
    {
        // The literal 3 matches MaxStep.
        return GetRoleGrade(itemId) >= 3;
    }

    /// <summary>
    /// Falls back to LeaderId when nothing is saved. The LeaderId setter writes this on every
    /// assignment, even when the value does not change.
    /// </summary>
    public int sLeaderId
    {
        get
        {
            return UPlayerUtils.GetInt("S_LeaderId", RoleDataManager.instance.LeaderId);
        }
        set
        {
            UPlayerUtils.Save("S_LeaderId", value);
        }
    }
    /// <summary>
    /// Defaults to 1001. The setter saves the new leader first, so when the old slot's setter runs,
    /// its compare against LeaderId sees the new value and only saves. For example, leader 1001 and
    /// left 1005, after LeaderId=1005, become leader 1005 and left 1001.
    /// </summary>
    public int LeaderId
    {
        get 
        {
            return UPlayerUtils.GetInt("LeaderId", 1001);
        }
        set
        {
            int otherId = LeaderId;
            if (value != otherId)
            {
                UPlayerUtils.Save("LeaderId", value);
                if (LeftMemberId == value)
                {
                    LeftMemberId = otherId;
                }
                else if (RightMemberId == value)
                {
                    RightMemberId = otherId;
                }
            }

            sLeaderId = value;
        }
    }
    /// <summary>
    /// Defaults to 1005. Assigning the current leader rotates all three slots. For example, leader
    /// 1001, left 1005, right 1002, after LeftMemberId=1001, become leader 1002, left 1001, right
    /// 1005: LeaderId=1002 first moves 1001 into the right slot, then right takes 1005.
    /// </summary>
    public int LeftMemberId
    {
        get
        {
            return UPlayerUtils.GetInt("LeftMemberId", 1005);
        }
        set
        {
            if (value == LeaderId)
            {
                LeaderId = RightMemberId;
                RightMemberId = LeftMemberId;
                LeftMemberId = value;
            }
            else
                UPlayerUtils.Save("LeftMemberId", value);
        }
    }
    /// <summary>
    /// Defaults to 1002. Mirrors LeftMemberId: assigning the current leader makes the left member
    /// leader and moves the old left member into the right slot.
    /// </summary>
    public int RightMemberId
    {
        get
        {
            return UPlayerUtils.GetInt("RightMemberId", 1002);
        }
        set
        {
            if (value == LeaderId)
            {
                LeaderId = LeftMemberId;
                LeftMemberId = RightMemberId;
                RightMemberId = value;
            }
            else
                UPlayerUtils.Save("RightMemberId", value);
        }
    }

    public int GetLeaderIndex(int roleId)
    {
        for (int i = 0; i < leaderIds.Length; ++i)
        {
            if (roleId == leaderIds[i])
            {
                return i;
            }
        }
        // An id not in leaderIds also returns 0, the same as the first id.
        return 0;
    }

    public int GetWhichSide()
    {
        // Alternates 0 and 1 on each call.
        whichSide = (whichSide+1)%2;
        return whichSide;
    }

    /// <summary>
    /// The first team is always the saved slots. The second is the three strongest owned roles, and
    /// it is added only when all three exist, so the list has one or two teams.
    /// </summary>
    public List<Team> GetTeam()
    {
        List<Team> teams = new List<Team>();

        for (int i = 0; i < 2; ++i)
        {
            Team team = new Team(LeaderId, LeftMemberId, RightMemberId, UDataSupport.Instance.GetItemName(LeaderId)+ULanguageManager.GetString("战队"));
            if (i==0) //当前设定队伍
            {
                teams.Add(team);
            }
            else
            {
                team.leaderId = GetRoleIdByFightValueLevel(0);
                team.leftMemberId = GetRoleIdByFightValueLevel(1);
                team.rightMemberId = GetRoleIdByFightValueLevel(2);
                // GetRoleIdByFightValueLevel returns -1 when fewer than three roles are owned, so
                // the strongest team is left out then.
                if (team.leaderId>0&&team.leftMemberId>0&&team.rightMemberId>0) //战力最强的队伍
                {
                    team.teamName = UDataSupport.Instance.GetItemName(team.leaderId) + ULanguageManager.GetString("战队");
                    teams.Add(team);
                }
            }
        }

        return teams;
    }

    /// <summary>
    /// Keeps only leaderIds with an item count above 0 and sorts them by fight value at their item
    /// level, highest first. It returns the entry at the given rank, or -1 when too few are owned.
    /// Fight values are recomputed on every comparison.
    /// </summary>
    public int GetRoleIdByFightValueLevel(int level) //战力第几的角色
    {
        int count = leaderIds.Length;
        List<int> roleIds = new List<int>();
        for (int i = 0; i < count; ++i)
        {
            if (UDataSupport.Instance.GetItemCount(leaderIds[i])>0)
            {
                roleIds.Add(leaderIds[i]);
            }
        }
        if (roleIds.Count <= level) return -1;
        for (int i = 0; i < roleIds.Count;++i)
        {
            for (int j = i + 1; j < roleIds.Count; ++j)
            {
                if (GetRoleFightValue(roleIds[i], UDataSupport.Instance.GetItemLevel(roleIds[i]))<GetRoleFightValue(roleIds[j], UDataSupport.Instance.GetItemLevel(roleIds[j])))
                {
                    int temp = roleIds[i];
                    roleIds[i] = roleIds[j];
                    roleIds[j] = temp;
                }
            }
        }
        return roleIds[level];
    }

    public int GetTeamFightValue()
    {
        // The sum of the three slot roles' fight values, each at its own item level.
        return GetRoleFightValue(LeaderId, UDataSupport.Instance.GetItemLevel(LeaderId)) + GetRoleFightValue(LeftMemberId, UDataSupport.Instance.GetItemLevel(LeftMemberId)) + GetRoleFightValue(RightMemberId, UDataSupport.Instance.GetItemLevel(RightMemberId));
    }

    public void SetRoleWear(int itemId, bool wear)
    {
        DataUtil.SetRoleWear(itemId, wear);
    }

    /// <summary>
    /// Reads 1009's flag for 1010, as GetRoleGrade does for grade.
    /// </summary>
    public bool GetRoleWear(int itemId)
    {
        if (itemId == 1010)
        {
            itemId = 1009;
        }
        return DataUtil.GetRoleWear(itemId);
    }

    public int GetJiJiaRole(int roleId)
    {
        // Only 1009 with its wear flag set becomes 1010. Every other id comes back unchanged.
        if (roleId == 1009 && GetRoleWear(roleId))
        {
            roleId = 1010;
        }
        return roleId;
    }

    public RoleCaptainSkill GetRoleCaptainSkillData(int roleId)
    {
        // Linear scan of CaptainSkillManager's data. Returns null when no id matches.
        for (int i = CaptainSkillManager.Instance.captainSkillData.Length, j = 0; j < i; ++j)
        {
            if (roleId == CaptainSkillManager.Instance.captainSkillData[j].id)
            {
                return CaptainSkillManager.Instance.captainSkillData[j];
            }
        }
        return null;
    }

    public float GetRoleCaptainSkillData(CaptainSkillData captainSkillData, int roleId, int level)
    {
        // For example, baseValue 5, incValue 0.5 and level 4 give 7.
        return captainSkillData.baseValue + captainSkillData.incValue * level;
    }
}

/// <summary>
/// Mutable holder for three slot ids and a display name. GetTeam overwrites the fields of its
/// second team.
/// </summary>
public class Team
{
    public int leftMemberId;
    public int rightMemberId;
    public int leaderId;
    public string teamName;

    public Team(int leaderId, int leftId, int rightId, string teamName)
    {
        this.leaderId = leaderId;
        leftMemberId = leftId;
        rightMemberId = rightId;
        this.teamName = teamName;
    }

    public override string ToString()
    {
        return string.Format("LeaderId: {0}, LeftMemberId: {1}, RightMemberId: {2}, TeamName: {3}", leaderId, leftMemberId, rightMemberId, teamName);
    }

    public bool BeGamePlayTeamHasJiJiaXYY()
    {
        if (leaderId == 1009 || leftMemberId == 1009 || rightMemberId == 1009)
        {
            return true;
        }
        return false;
    }
}
