/*
 * Serializable data types for enemies and attacks. EnemyData holds a spawned enemy's starting
 * stats, when its logic starts, how it enters, its paths, and its death and drop options.
 * ReceiveAttackData carries the values of one hit, and CriticalDamageData and AttackDamageConfig
 * configure damage. Inspector attributes show fields such as startLogicTM or offectPosV3 only for
 * the matching enum or bool value. AttackDamageConfig computes normal damage as a base plus a
 * per-level increase with random spread, and critical damage as a roll against the crit rate that
 * scales normal damage.
 */
using UnityEngine;
using KV;



/// <summary>
/// 生成的怪物的基础数据
/// </summary>
[System.Serializable]
public class EnemyData
{
    public int hp;                                      //初始血量
    public int attack;                                  //初始攻击力
    public int level;
    [HowinInspectorLabel("开始执行逻辑前无敌")]
    public bool beInvincibleBeforeLogic;
    [HowinInspectorLabel("开始执行逻辑")]
    public StartLogicType startLogicType;
    [VisibilityWithEnum("startLogicType", true, (int)StartLogicType.定时)]
    public float startLogicTM;
    [VisibilityWithEnum("startLogicType", true, (int)StartLogicType.与主角距离)]
    public float startLogicDisPlayer = -1;//出现与主角距离
    public bool beMoveWithCamera;
    [HowinInspectorLabel("出场方式")]
    public EnterAniType enterAniType;                   //进场方式
    [VisibilityWithEnum("enterAniType", true, (int)EnterAniType.瞬间传送, (int)EnterAniType.跳入场地, (int)EnterAniType.自定义偏移进入位置)]
    public Vector3 offectPosV3;                         //进场位置偏移
    public float moveSpeed;                             //移动速度
    public bool isLock = false;                         //能否被近战锁定
    public float lockDistance = 0f;                     //锁定距离范围
    public PathConfigData[] pathConfigDatas;            //路径配置数据
    [CNName("死亡时结束游戏", false)]
    public bool endGame = false;
    [CNName("死亡时播放镜头动画", false)]
    public bool isPlayDeadCameraAnim = false;
    [VisibilityWithBool("isPlayDeadCameraAnim", true)]
    public CameraAniType deadCamAnimType;

    public bool isTryMech;//做试用武器

    /// <summary>
    /// 是否掉道具
    /// </summary>
    public bool isDrop = false;

    /// <summary>
    /// 掉落概率
    /// </summary>
    [VisibilityWithBool("isDrop", true)]
    public float dropRate = 0f;
    [VisibilityWithBool("isDrop", true)]
    public PropSpawnType dropType;

}



/// <summary>
/// 受到的攻击额外数据
/// </summary>
public class ReceiveAttackData
{
    public float attack;//受到的攻击力
    public HurtType hurtType;//受伤类型
    [VisibilityWithEnum("hurtType", true, (int)HurtType.GetBuff)]
    public float stunTime;//眩晕时间
    [VisibilityWithEnum("hurtType", true, (int)HurtType.Beat)]
    public Vector3 addForce;//击退力
    public int bulletType;
}

[System.Serializable]
public class CriticalDamageData
{
    /// <summary>
    /// GetCriticalDamage compares this value with a roll from 0.00 to 0.99, so 0.25 gives a 25%
    /// chance and 1 or more always crits.
    /// </summary>
    [HowinInspectorLabel("暴击率(100%)")]
    public float critRandom;            //暴击率
    [HowinInspectorLabel("暴击伤害(0-1)")]
    public float critDamage;            //暴击伤害
    [HowinInspectorLabel("暴击伤害波动(0-1)")]
    public float critDamageVolatility;  //暴击伤害上下浮动系数
}


[System.Serializable]
public class AttackDamageConfig
{
    [CNName("攻击等级", false)]
    public int attackLV;                                                                                    //攻击等级

    [CNName("基础攻击力", false)]
    public float attack;                                                                                        //攻击力
    [CNName("攻击随等级增加量", false)]
    public float attackAddWithLevel;                                                                                    //攻击力随等级增加量
    [CNName("攻击波动", false)]
    public float attackVolatility;                                                                          //攻击力上下浮动系数

    [CNName("暴击", false)]
    public CriticalDamageData critDamageData = new CriticalDamageData();                           //暴击

    public HurtType hurtType;
    [VisibilityWithEnum("hurtType", true, (int)HurtType.GetBuff)]
    public float stunTime;//眩晕时间
    [VisibilityWithEnum("hurtType", true, (int)HurtType.Beat)]
    public Vector3 addForce;//击退力

    public float GetAttackDamage(int level)
    {
        // Example: attack 10, attackAddWithLevel 2 and level 3 give 16; attackVolatility 0.1 then
        // scales this by a random factor from 0.9 to 1.1, giving 14.4 to 17.6.
        float count = attack + attackAddWithLevel * level;
        // Zero volatility returns the exact value without drawing a random number.
        if (attackVolatility == 0) { return count; }
        return count * Random.Range(1 - attackVolatility, 1 + attackVolatility);
    }

    public float GetCriticalDamage(int level)
    {
        float damageCount = 0f;
        // The integer overload of Random.Range excludes its max, so randomSeg is one of 0.00 to
        // 0.99 in steps of 0.01.
        float randomSeg = Random.Range(0, 100) / 100.0f;
        // The extra check means a crit rate of 0 never crits, even on a 0.00 roll. When no crit
        // happens the method returns 0, not normal damage.
        if (randomSeg <= critDamageData.critRandom && critDamageData.critRandom != 0)
        {
            damageCount = GetAttackDamage(level) * critDamageData.critDamage;//暴击伤害系数
            // Example: normal damage 16, critDamage 1.5 and volatility 0.2 give 24, scaled to
            // between 19.2 and 28.8.
            damageCount *= Random.Range(1 - critDamageData.critDamageVolatility, 1 + critDamageData.critDamageVolatility);//暴击伤害增加浮动值
        }
        return damageCount;
    }
}
