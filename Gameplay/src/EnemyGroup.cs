/*
 * An enemy that spawns and manages a group of member enemies set up in enemyGroupMemberData. When
 * the PlayMaker bool "beCreateMemeber" turns true, Update spawns each member at its creatPoint
 * from the "Enemy" pool and registers it with EnemyManager and with this group. New members start
 * invincible and unable to attack. For the 传送门 type, the group itself can't be shot, the first
 * member becomes vulnerable and able to attack, and when that member dies the others and the group
 * die too.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using KV;

/// <summary>
/// 怪物群
/// </summary>
[System.Serializable]
public class EnemyGroupMember
{
    public string enemyName;
    public Transform creatPoint;
    public EnemyData enemyData;
    public bool isPlayCameraAnim = false;
    [VisibilityWithBool("isPlayCameraAnim", true)]
    public CameraAniType cameraAnimType;
    public bool isShowWarningUI = false;
}

public class EnemyGroup : EnemyBase
{
    public EnemyGroupType enemyGroupType;
    public List<EnemyGroupMember> enemyGroupMemberData;
    List<EnemyBase> enemyGroupMembers = new List<EnemyBase>();

    FsmBool beCreateMemeberFSM;
    bool beCreateMemeberOver = false;

    public override void Awake()
    {
        base.Awake();
        // Looked up once; if the FSM has no such variable this stays null and members are never
        // created.
        beCreateMemeberFSM = myPMF.FsmVariables.FindFsmBool("beCreateMemeber");
    }
    public override void OnDisable()
    {
        base.OnDisable();
        // Clearing the FSM flag here, together with SetData resetting beCreateMemeberOver, lets a
        // pooled group spawn its members again on reuse.
        if (beCreateMemeberFSM != null) beCreateMemeberFSM.Value = false;
    }
    public override void SetData(EnemyData data)
    {
        base.SetData(data);
        beCreateMemeberOver = false;

        if (enemyGroupType == EnemyGroupType.传送门)
        {
            canBeShoot = false;
        }
    }

    void CreatGroupMember()
    {
        enemyGroupMembers.Clear();
        for (int i = 0; i < enemyGroupMemberData.Count; i++)
        {
            CreateMember(enemyGroupMemberData[i]);
        }
        if (enemyGroupType == EnemyGroupType.传送门)
        {
            // Needs at least one configured member; only index 0 is made attackable.
            enemyGroupMembers[0].beSetInvincible = false;
            enemyGroupMembers[0].beCanAttack = true;
        }
    }

    //根据配置创建
    public void CreateMember(EnemyGroupMember member)
    {
        // The group's level is written into the configured EnemyData object before it is passed to
        // the member.
        member.enemyData.level = level;
        GameObject enemy = PoolManager.Instance.Spawn("Enemy", member.enemyName);
        Transform t = member.creatPoint;
        enemy.transform.position = t.position;
        enemy.transform.rotation = t.rotation;
        enemy.transform.localScale = t.localScale;
        enemy.SetActive(true);
        EnemyBase eb = enemy.GetComponent<EnemyBase>();
        eb.SetData(member.enemyData);
        eb.SetInGroup(this);
        EnemyManager.Instance.AddEnemy(eb);
        enemyGroupMembers.Add(eb);
        eb.beSetInvincible = true;
        eb.beCanAttack = false;
    }

    public override void Update()
    {
        base.Update();
        UpdateGroup();
        // beCreateMemeberOver makes this run once per SetData, even while the FSM flag stays true.
        if (beCreateMemeberFSM != null && beCreateMemeberFSM.Value && !beCreateMemeberOver)
        {
            CreatGroupMember();
            beCreateMemeberOver = true;
        }
    }

    void UpdateGroup()
    {
        switch (enemyGroupType)
        {
            case EnemyGroupType.传送门:
                int i;
                if (enemyGroupMembers.Count > 0 && enemyGroupMembers[0].beDead)
                {
                    // Starts at 1 because member 0 is the one already dead.
                    for (i = 1; i < enemyGroupMembers.Count; i++)
                    {
                        enemyGroupMembers[i].SetDead();
                    }
                    SetDead();
                }
                break;
            default:
                break;
        }
    }


    public override void SetDead()
    {
        base.SetDead();
        enemyGroupMembers.Clear();
    }
}
