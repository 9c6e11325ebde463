#region Code Information
/*
 文件名称：UDataSound
 描述    ：音效数据类
 */
#endregion


#region 音效配置属性

/// <summary>
/// 音效配置属性
/// </summary>
public class UDataSoundProp : UDataBase
{
    #region Attribute键的定义                           数据类型   数据描述

    /// <summary>
    /// The type column gives the meaning of the config value; the properties below are typed to
    /// match it.
    /// </summary>
    public const string group_group = "group";         //   string    所属组id
    public const string scene_scene = "scene";         //   string    2d/3d
    public const string sndName_sndName = "sndName";    //   string    音效名称
    /// <summary>
    /// loop and preload are ints used as flags rather than bools, so any reader must compare
    /// against a number.
    /// </summary>
    public const string loop_loop = "loop";            //   int       是否循环
    public const string preload_preload = "preload";   //   int       是否预载
    public const string priority_priority = "priority"; //  int       优先级
    public const string volume_volume = "volume";       //  int       音量
    /// <summary>
    /// minDistance and maxDistance are kept as whole numbers; a config with a fractional distance
    /// does not fit these properties.
    /// </summary>
    public const string minDistance_minDistance = "minDistance";   //    int   音效衰减最小距离
    public const string maxDistance_maxDistance = "maxDistance";    //   int    音效衰减最大距离
    /// <summary>
    /// 音效ID的最小值
    /// </summary>
    public const int MIN_ID = 8000;
    /// <summary>
    /// 音效ID的最大值
    /// </summary>
    public const int MAX_ID = 8999;

    #endregion

    #region 数据类的自动属性
    /// <summary>
    /// 所属组id
    /// </summary>
    public string group { get; set; }
    /// <summary>
    /// 2d/3d
    /// </summary>
    public string scene { get; set; }
    /// <summary>
    /// 音效名称
    /// </summary>
    public string sndName { get; set; }
    /// <summary>
    /// 是否循环
    /// </summary>
    public int loop { get; set; }
    /// <summary>
    /// 是否预载
    /// </summary>
    public int preload { get; set; }
    /// <summary>
    /// 优先级
    /// </summary>
    public int priority { get; set; }
    /// <summary>
    /// 音量
    /// </summary>
    public int volume { get; set; }
    /// <summary>
    /// 音效衰减最小距离
    /// </summary>
    public int minDistance { get; set; }
    /// <summary>
    /// 音效衰减最大距离
    /// </summary>
    public int maxDistance { get; set; }
    #endregion

    /// <summary>
    /// Same string registration pattern as UDataSkill, with the shared "id" and "name" keys written
    /// first.
    /// </summary>
    public override void InitValues()
    {
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(group_group, this.group);
        AddValue(scene_scene, this.scene);
        AddValue(sndName_sndName, this.sndName);
        // Int flags are stored as their digits, so a loop of 1 is stored as "1", not "True".
        AddValue(loop_loop, this.loop.ToString());
        AddValue(preload_preload, this.preload.ToString());
        AddValue(priority_priority, this.priority.ToString());
        AddValue(volume_volume, this.volume.ToString());
        AddValue(minDistance_minDistance, this.minDistance.ToString());
        AddValue(maxDistance_maxDistance, this.maxDistance.ToString());
    }
}

#endregion

#region 音效组属性

/// <summary>
/// 音效组配置属性
/// </summary>
public class UDataSoundGroup : UDataBase
{
    #region Attribute键的定义  数据类型   数据描述

    public const string count_count = "count";          //   int          音效数
    public const string path_path = "path";            //   string       音效目录
    /// <summary>
    /// info is declared float although its description calls it text, so only numeric values fit.
    /// </summary>
    public const string info_info = "info";            //   float        描述
  
    /// <summary>
    /// 音效组ID的最小值
    /// </summary>
    public const int MIN_ID = 9000;
    /// <summary>
    /// 音效组ID的最大值
    /// </summary>
    public const int MAX_ID = 9999;

    #endregion

    #region 数据类的自动属性
    /// <summary>
    /// 音效数
    /// </summary>
    public int count { get; set; }
    /// <summary>
    /// 音效目录
    /// </summary>
    public string path { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public float info { get; set; }
    #endregion

    /// <summary>
    /// Registers the group's count, path and info; path is passed as is and may be null.
    /// </summary>
    public override void InitValues()
    {
        AddValue("id", this.id.ToString());
        AddValue("name", this.name);
        AddValue(count_count, this.count.ToString());
        AddValue(path_path, this.path);
        // float.ToString() depends on the current culture in the same way as the skill cd.
        AddValue(info_info, this.info.ToString());
    }
}

#endregion
