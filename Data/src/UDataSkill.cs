#region Code Information
/*
 文件名称：UDataSkill
 描述    ：技能数据类（UDataSkill）
 */
#endregion

/// <summary>
/// 技能数据类（UDataSkill）
/// </summary>
public class UDataSkill : UDataBase
{
    /*技能属性*/
    //技能名称图
    public const string namePic_技能名称图 = "namePic";
    //技能描述
    public const string describe_技能描述 = "describe";
    //技能Logo
    public const string icon_技能Logo = "icon";
    //技能CD
    public const string cd_技能CD = "cd";
    //技能CD成长值
    public const string cdInc_技能CD成长值 = "cdInc";
    //技能触发概率
    public const string triggerRatio_triggerRatio = "triggerRatio";
    //伤害系数
    public const string hurtRate_hurtRate = "hurtRate";
    //每秒添加的血量
    public const string addHp_添加血量 = "addHp";
    //BuffID
    public const string buffId_BuffID = "buffId";
    //buff目标
    public const string buffTarget_buffTarget = "buffTarget";
    //持续回合数
    public const string bufferRound_bufferRound = "bufferRound";
    //施放概率
    public const string buffRatio_buffRatio = "buffRatio";
    //是否跟随玩家
    public const string followRole_跟随主角 = "followRole";

   
    /// <summary>
    /// 技能ID的最小值
    /// </summary>
    public const int MIN_ID = 2000;
    /// <summary>
    /// 技能ID的最大值
    /// </summary>
    public const int MAX_ID = 2999;

    #region 数据类的自动属性

    /*技能属性*/
    public string namePic { get; set; } //技能名称图
    public string describe { get; set; }    //技能描述
    /// <summary>
    /// icon is a float, so unlike namePic it reaches the value table only as text through ToString.
    /// </summary>
    public float icon { get; set; } //技能Logo
    public float cd { get; set; }   //技能CD
    public float cdInc { get; set; }    //技能CD成长值
    public int triggerRatio { get; set; } //技能触发概率
    public int hurtRate { get; set; } //伤害系数
    public int addHp { get; set; } //每秒添加的血量
    public int buffId { get; set; } //BuffID
    public int buffTarget { get; set; } //buff目标
    public int bufferRound { get; set; } //持续回合数
    public int buffRatio { get; set; }  //施放概率
    public bool followRole { get; set; } //是否跟随玩家
    #endregion 数据类的自动属性

    /// <summary>
    /// Registers each skill property through AddValue under its key constant. String properties are
    /// passed in as they are, and numbers and the bool are passed through ToString.
    /// </summary>
    public override void InitValues()
    {
        // id and name are not declared in this class and are stored under literal keys rather than
        // constants defined here.
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(namePic_技能名称图, this.namePic);
        AddValue(describe_技能描述, this.describe);
        AddValue(icon_技能Logo, this.icon.ToString());
        // float.ToString follows the current culture, so a cd of 1.5 is stored as "1.5" or "1,5"
        // depending on it.
        AddValue(cd_技能CD, this.cd.ToString());
        AddValue(cdInc_技能CD成长值, this.cdInc.ToString());
        AddValue(triggerRatio_triggerRatio, this.triggerRatio.ToString());
        AddValue(hurtRate_hurtRate, this.hurtRate.ToString());
        AddValue(addHp_添加血量, this.addHp.ToString());
        AddValue(buffId_BuffID, this.buffId.ToString());
        AddValue(buffTarget_buffTarget, this.buffTarget.ToString());
        AddValue(bufferRound_bufferRound, this.bufferRound.ToString());
        AddValue(buffRatio_buffRatio, this.buffRatio.ToString());
        // bool.ToString yields "True" or "False", so followRole is stored with that
        // capitalization.
        AddValue(followRole_跟随主角, this.followRole.ToString());
    }
}
