/*
 * A scene object that spawns a set group of enemies once the player is within disCreateMember
 * along z. As in EnemyGroup, each member comes from the "Enemy" pool at its creatPoint, is
 * registered with EnemyManager, and starts invincible and unable to attack. For the 传送门 type, the
 * first member becomes attackable and its death kills the rest. Enabling restarts the "Close"
 * animation, and disabling lets the group spawn again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneDoor : MonoBehaviour
{
    public EnemyGroupType enemyGroupType;
    public float disCreateMember;
    public List<EnemyGroupMember> enemyGroupMemberData;

    List<EnemyBase> enemyGroupMembers = new List<EnemyBase>();

    Animator thisAnimator;
    bool beCreateMemeberOver = false;

    void OnEnable()
    {
        if (thisAnimator == null) thisAnimator = GetComponentInChildren<Animator>();
        // Layer -1 plays the first state named Close found in any layer, from normalized time 0.
        if (thisAnimator != null) thisAnimator.Play("Close", -1, 0);
    }
    void OnDisable()
    {
        beCreateMemeberOver = false;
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
            enemyGroupMembers[0].beSetInvincible = false;
            enemyGroupMembers[0].beCanAttack = true;
        }
    }
    /// <summary>
    /// Unlike EnemyGroup.CreateMember, members get no level and no group link.
    /// </summary>
    void CreateMember(EnemyGroupMember member)
    {
        GameObject enemy = PoolManager.Instance.Spawn("Enemy", member.enemyName);
        Transform t = member.creatPoint;
        enemy.transform.position = t.position;
        enemy.transform.rotation = t.rotation;
        enemy.transform.localScale = t.localScale;
        enemy.SetActive(true);
        EnemyBase eb = enemy.GetComponent<EnemyBase>();
        eb.SetData(member.enemyData);
        EnemyManager.Instance.AddEnemy(eb);
        enemyGroupMembers.Add(eb);
        eb.beSetInvincible = true;
        eb.beCanAttack = false;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateGroup();
        // Example: door at z 120, player at z 95 and disCreateMember 30 give 25 ≤ 30, so members
        // spawn; a door already behind the player also qualifies.
        if (!beCreateMemeberOver && (transform.position.z - PlayerControl.Instance.transform.position.z) <= disCreateMember)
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
                // Unlike EnemyGroup, the door does not die itself; it clears its list once the members are killed.
                if (enemyGroupMembers.Count > 0 && enemyGroupMembers[0].beDead)
                {
                    for (i = 1; i < enemyGroupMembers.Count; i++)
                    {
                        enemyGroupMembers[i].SetDead();
                    }
                    enemyGroupMembers.Clear();
                }
                break;
            default:
                break;
        }
    }
}
