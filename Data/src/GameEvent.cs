/*
 * Builds event payloads for a UGameEvent-based system: each event class passes a fixed name string
 * to the base constructor and copies its constructor arguments into public fields, covering boss
 * and enemy health, enemy death, player state, role data, finger input and hit counts.
 * PlayerChangeLook is a Unity component that takes an advancement value and a helmet state and
 * first sets every plug part active or inactive. It then switches on the objects, materials and
 * animator controller of one matching PlayerFaceLiftData entry. PlayerFaceLiftData and
 * ObjAndMaterialClass are serializable holders for that configuration.
 */
using System;

#region boss血量

public class BossHp : UGameEvent
{
    /// <summary>
    /// Event name passed to the base constructor; each event class here uses its own distinct
    /// string.
    /// </summary>
    public const string Name = "BOSS_HP";

    public string bossName;
    public float hpPercent;
    public int hpBarNum;
    public BossHp(string bossName, float hpPercent, int hpBarNum)
        : base(Name)
    {
        this.bossName = bossName;
        this.hpPercent = hpPercent;
        this.hpBarNum = hpBarNum;

    }
}
#endregion

#region 敌人血量的事件

/// <summary>
/// 敌人血量的事件
/// </summary>
public class EnemyHurt : UGameEvent
{
    public const string Name = "ENEMY_HURT";

    public UnityEngine.Transform enemyTransform;
    public float damage;
    //血量剩余比例
    public float hpPercent;
    //飘血的高度
    public float effectHeight;

    //是否是爆击
    public bool isCritical;
    public UnityEngine.Vector3 HurtNumVec;

    public bool isBoss;

    /// <summary>
    /// isCritical and isBoss default to false, so ordinary hits can leave them out.
    /// </summary>
    public EnemyHurt(UnityEngine.Transform tra, float damage, float hpPercent, float effectHeight,
        UnityEngine.Vector3 HurtNumVec, bool isCritical = false, bool isBoss = false)
        : base(Name)
    {
        this.enemyTransform = tra;
        this.damage = damage;
        this.hpPercent = hpPercent;
        this.effectHeight = effectHeight;
        this.isCritical = isCritical;
        this.HurtNumVec = HurtNumVec;
        this.isBoss = isBoss;

    }
}

#endregion
#region 敌人死亡事件
/// <summary>
/// 敌人死亡事件
/// </summary>
public class EnemyDaed : UGameEvent
{
    public const string Name = "ENEMY_DEAD";
    public bool isBoss;
    public EnemyDaed(bool mIsBoss)
        : base(Name)
    {
        // Besides the event name, only the boss flag is carried.
        isBoss = mIsBoss;
    }
}
#endregion

#region 玩家状态改变的事件

/// <summary>
/// 玩家状态改变的事件
/// </summary>
public class PlayerStateChangedEvent : UGameEvent
{
    public const string Name = "PLAYER_STATE_CHANGED";
    //玩家类型
    public PlayerType playerType;
    //事件类型
    public PlayerStateType eventType;
    //可以使用来设置时间 使用时间来判断使用哪种效果
    public float value;

    public UnityEngine.Vector3 worldPositon;

    public bool isCritical;

    //血量剩余比例
    public float hpPercent;

    //飘血的高度
    public float hpHeight;
    //初始化
    public PlayerStateChangedEvent(
        PlayerType playerType, 
        PlayerStateType eventType,
        float value,
        float hpPercent, 
        UnityEngine.Vector3 worldPositon,
        bool isCritical = false, 
        float hpHeight = 0)
        : base(Name)
    {
        // When omitted, isCritical defaults to false and hpHeight to 0; in the parameter list
        // hpPercent comes before worldPositon.
        this.playerType = playerType;
        this.eventType = eventType;
        this.value = value;
        this.isCritical = isCritical;
        this.hpPercent = hpPercent;
        this.worldPositon = worldPositon;
        this.hpHeight = hpHeight;
            

    }
}


#endregion

#region 角色相关事件
/// <summary>
/// 角色相关事件
/// </summary>
public class RoleDataChangedEvent : UGameEvent
{
    public const string Name = "ROLE_DATA_CHANGED";
    public RoleInfoType roleInfoType;
    public int level;
    public int grade;

    public int roleId;

    /// <summary>
    /// roleId is the second parameter, ahead of level and grade.
    /// </summary>
    public RoleDataChangedEvent(RoleInfoType type, int roleId, int lv ,int grade)
        : base(Name)
    {
        this.roleInfoType = type;
        this.level = lv;
        this.grade = grade;
        this.roleId = roleId;

    }
}

#endregion

#region 玩家换装的事件

/// <summary>
/// 玩家换装的事件
/// </summary>
public class PlayerChangeLook : UnityEngine.MonoBehaviour 
{

    public UnityEngine.GameObject[] AllPlugParts;      //进阶饰品，分四类放在不同的地方

    public PlayerFaceLiftData[] data;          //用于放置大件衣服

    /// <summary>
    /// 切换外观方法
    /// </summary>
    /// <param name="advance">进阶的值种类</param>
    /// <param name="id">该入参数已经根据加盔和进阶情况处理好</param>
    /// <param name="mWear">是否为加盔</param>
    public void Show(int advance, int id, bool mWear = false)
    {
        //advance 用来控制隐藏显示操作
        bool mCom = DataUtil.GetRoleWear(id) ? true : mWear;
        //加盔或者盖头条件
        if (mCom)
        {
            //advace区分是隐藏还是显示
            advance = (advance == (int)PlayerAdvancedType.裸装 || advance == (int)PlayerAdvancedType.铠甲 || advance == (int)PlayerAdvancedType.铠甲进阶)
                ? (int)PlayerAdvancedType.铠甲 : (int)PlayerAdvancedType.铠甲进阶;
        }
        else  //正常处理
        {
            // This branch runs when neither DataUtil.GetRoleWear(id) nor mWear is true, so the
            // incoming advance is dropped and only the 裸装 entry (0) can match. In the helmet
            // branch above, 0, 1 and 2 all become 铠甲 (1) and any other value becomes 铠甲进阶 (2); for
            // example advance 2 with mWear true selects entry 1.
            advance = 0;
        }

        bool mIsActive = false;
        // Plug parts are shown only when no outfit entries are configured; otherwise every one is
        // hidden before the matching entry switches on its own objects.
        if (data.Length == 0)  mIsActive = true;

        for (int i = 0; i < AllPlugParts.Length; i++)
        {
            AllPlugParts[i].SetActive(mIsActive);
        }

        for (int j = 0; j < data.Length; j++)
        {
            // Compares the entry's enum type, as an int, with the remapped advance; entries of
            // other types are not touched.
            if ((int)data[j].type == advance)
            {
                if (data[j].ani != null)
                {
                    // Replaces the controller on the first Animator found on this object or its
                    // children, and only when the entry supplies one.
                    gameObject.GetComponentInChildren<UnityEngine.Animator>().runtimeAnimatorController = data[j].ani;
                }
                for (int k = 0; k < data[j].list.Length; k++)
                {
                    data[j].list[k].obj.SetActive(true);  
                    // Materials are applied only if the entry lists some and the object has a
                    // Renderer; otherwise the object is only activated.
                    if (data[j].list[k].mat.Length > 0 && data[j].list[k].obj.GetComponent<UnityEngine.Renderer>() != null)
                    {
                        // Assigning sharedMaterials sets the renderer's material array without
                        // creating per-instance material copies.
                        data[j].list[k].obj.GetComponent<UnityEngine.Renderer>().sharedMaterials = data[j].list[k].mat;
                    }
                }
                // Stops at the first matching entry, so later entries of the same type are
                // ignored; if none match, only the plug-part step has run.
                return;
            }
        }


    }
}

#endregion

#region 玩家换装大类

/// <summary>
/// 玩家换装大类
/// </summary>
[System.Serializable]
public class PlayerFaceLiftData
{
    public PlayerAdvancedType type;   
    public ObjAndMaterialClass[] list;   
    public UnityEngine.RuntimeAnimatorController ani;  //动画切换

}

#endregion

#region 玩家换装显示物体和材质类

/// <summary>
/// 玩家换装显示物体和材质类
/// </summary>
[System.Serializable]
public class ObjAndMaterialClass
{
    public UnityEngine.GameObject obj;
    public UnityEngine.Material[] mat;
}

#endregion

#region  手指的事件

/// <summary>
/// 手指的事件
/// </summary>
public class FingerEffect : UGameEvent
{
    public const string Name = "FINGER_EFFECT";


    public  UnityEngine.Vector3 mousePosition;
    public FingerEffect(UnityEngine.Vector3 mousePosition)
        : base(Name)
    {
        this.mousePosition = mousePosition;
    }
}
#endregion

#region 连击的事件

/// <summary>
/// 连击的事件
/// </summary>
public class HitNumEvent : UGameEvent
{
    public const string Name = "HIT_NUM_EVENT";

    public int hitNum;

    public HitNumEvent(int hitNum)
        : base(Name)
    {

        this.hitNum = hitNum;
    }
}

#endregion
