/// <summary>
/// buff数据库
/// </summary>
public class UDataBuff : UDataBase
{
    #region 数据库的标记
    /// <summary>
    /// 备忘说明
    /// </summary>
    public const string memo_闪避增加能力 = "memo";
    /// <summary>
    /// 动画名称
    /// </summary>
    public const string ani_ani = "ani";
    /// <summary>
    /// 状态类型
    /// </summary>
    public const string status_status = "status";
    /// <summary>
    /// 触发概率
    /// </summary>
    public const string triggerRate_触发概率 = "triggerRate";
    /// <summary>
    /// 攻击加成
    /// </summary>
    public const string attackAdd_攻击加成 = "attackAdd";
    /// <summary>
    /// 防御加成
    /// </summary>
    public const string defenceAdd_防御加成 = "defenceAdd";
    /// <summary>
    /// 速度加成
    /// </summary>
    public const string speedAdd_速度加成 = "speedAdd";
    /// <summary>
    /// 闪避加成
    /// </summary>
    public const string dodgeAdd_闪避加成 = "dodgeAdd";
    /// <summary>
    /// 必杀概率
    /// </summary>
    public const string critRate_必杀概率 = "critRate";
    /// <summary>
    /// 状态是否可以解除
    /// </summary>
    public const string isRemove_isRemove = "isRemove";
    /// <summary>
    /// CD时间
    /// </summary>
    public const string cdTime_CD时间 = "cdTime";
    #endregion

    #region 存储的id范围
    /// <summary>
    /// Buff ids occupy 3000 to 3999, and the shown tables' ranges don't overlap: items are -100 to
    /// 999, equipment 4000 to 4999 and bullets 7000 to 7999.
    /// </summary>
    public const int MIN_ID = 3000;
    public const int MAX_ID = 3999;
    #endregion

    //备忘说明
    private int _memo;
    //动画名称
    private int _ani;
    //状态类型
    private int _status;
    //触发概率
    private int _triggerRate;
    //攻击加成
    private int _attackAdd;
    //防御加成
    private int _defenceAdd;
    //速度加成
    private int _speedAdd;
    //闪避加成
    private int _dodgeAdd;
    //必杀概率
    private int _critRate;
    /// <summary>
    /// This is a bool, so InitValues writes it as "True" or "False" rather than as digits.
    /// </summary>
    private bool _isRemove;
    private int _cdTime;

    /// <summary>
    /// Each property is a plain get/set over its backing field with no range checks, so any int,
    /// negative ones included, is stored for triggerRate or critRate as given.
    /// </summary>
    public int memo { get => _memo; set => _memo = value; }
    public int ani { get => _ani; set => _ani = value; }
    public int status { get => _status; set => _status = value; }
    public int triggerRate { get => _triggerRate; set => _triggerRate = value; }
    public int attackAdd { get => _attackAdd; set => _attackAdd = value; }
    public int defenceAdd { get => _defenceAdd; set => _defenceAdd = value; }
    public int speedAdd { get => _speedAdd; set => _speedAdd = value; }
    public int dodgeAdd { get => _dodgeAdd; set => _dodgeAdd = value; }
    public int critRate { get => _critRate; set => _critRate = value; }
    public bool isRemove { get => _isRemove; set => _isRemove = value; }
    public int cdTime { get => _cdTime; set => _cdTime = value; }


    /// <summary>
    /// Passes each column to AddValue as a key/value string pair. "id" and "name" go first as
    /// literals, then the eleven buff columns follow in declaration order. Those columns use the
    /// key constants above, whose values are the bare property names without the Chinese part.
    /// </summary>
    public override void InitValues()
    {
        // id and name come from UDataBase, and every value is turned into text with ToString; an
        // int column such as a triggerRate of 30 becomes "30".
        AddValue("id", id.ToString());
        AddValue("name", name.ToString());
        AddValue(memo_闪避增加能力, memo.ToString());
        AddValue(ani_ani, ani.ToString());
        AddValue(status_status, status.ToString());
        AddValue(triggerRate_触发概率, triggerRate.ToString());
        AddValue(attackAdd_攻击加成, attackAdd.ToString());
        AddValue(defenceAdd_防御加成, defenceAdd.ToString());
        AddValue(speedAdd_速度加成, speedAdd.ToString());
        AddValue(dodgeAdd_闪避加成, dodgeAdd.ToString());
        AddValue(critRate_必杀概率, critRate.ToString());
        AddValue(isRemove_isRemove, isRemove.ToString());
        AddValue(cdTime_CD时间, cdTime.ToString());
    }
}
