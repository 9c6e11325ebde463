/*
 * A plain enemy whose overrides only forward to EnemyBase. Lifecycle, data, damage, buffs, death
 * and shoot position all behave exactly as the base class defines them.
 */
using UnityEngine;

/// <summary>
/// 普通敌人（不可改变行进路径）
/// </summary>
public class Enemy : EnemyBase
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Init(EnemyData data)
    {
        base.Init(data);
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Passes the base class's result straight back to the caller.
    /// </summary>
    public override bool SetActionEvent(string acEvent, bool beForce)
    {
        return base.SetActionEvent(acEvent, beForce);
    }

    public override void SetData(EnemyData data)
    {
        base.SetData(data);
    }

    public override void SetReceiveAttack(ReceiveAttackData receiveAttackData,bool isCritical)
    {
        base.SetReceiveAttack(receiveAttackData,isCritical);
    }

    public override void SetHurtBuff(ReceiveAttackData receiveAttackData)
    {
        base.SetHurtBuff(receiveAttackData);
    }

    public override void SetDead()
    {
        base.SetDead();
    }

    public override void OnDead()
    {
        base.OnDead();

    }

    public override Vector3 GetShootCenterPos()
    {
        return base.GetShootCenterPos();
    }

    
}
