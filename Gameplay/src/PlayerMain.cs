/*
 * Captain player. Awake points selfMoveTra at the shared playerNode, so captain movement carries
 * the node, while its own local offset from dodges is pulled back to zero in FixedUpdate. Manual
 * targeting keeps the enemy with the smallest z. Auto targeting keeps the nearest enemy and, when
 * none is in range, also tracks a fallback curDetectEnemy, the nearest living enemy anywhere, for
 * steering. AttackMove moves only along x toward whichever enemy applies.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMain : PlayerBase
{
    protected static PlayerBase mInstance;
    public static new PlayerBase Instance
    {
        get
        {
            return mInstance;
        }
    }

    public override void Awake()
    {
        base.Awake();
        Transform tr = transform.Find( "SkillAttack" );
        if ( tr != null )
            skillAttack = tr.gameObject;
        mInstance = this;

        // Role 1010 is scaled to 0.4; every other role uses unit scale.
        if ( roleId != 1010 )
            transform.localScale = Vector3.one;
        else transform.localScale = Vector3.one * 0.4f;
        moveTarget = PlayerControl.Instance.playerOriginPosMain;
        if ( roleId == 1010 )
        {
        }

        // Moving selfMoveTra moves the whole player node rather than just the captain.
        selfMoveTra = PlayerControl.Instance.playerNode;
    }

    public override void Start()
    {
        base.Start();
    }
    public override void Init( int id , PlayerType type , bool isRelive )
    {
        base.Init( id , type , isRelive );

        curData.speed = PlayerControl.Instance.mainSpeed;
    }

    public override void Update()
    {
        base.Update();
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if( isInterruptLogic )
            return;
        // Skipped while dodging, or when the player can neither move nor auto-attack. For example,
        // with dodgeBackSpeed 10 and fixedDeltaTime 0.02, an offset of (1,0,0) becomes (0.8,0,0),
        // and captainMoveVec is (-0.2,0,0).
        if ( transform.localPosition != Vector3.zero && !isDodge && ( isCanMove || isAutoAttack ) )
        {
            Vector3 moveVec = Vector3.MoveTowards( transform.localPosition , Vector3.zero , PlayerControl.Instance.dodgeBackSpeed * Time.fixedDeltaTime );
            captainMoveVec = moveVec - transform.localPosition;
            transform.localPosition = moveVec;
            
        }
        else
            captainMoveVec = Vector3.zero;
    }

    public override void SelfMove()
    {
        base.SelfMove();
        // After base.SelfMove, the real move target is set to the node's current position.
        realMoveTargetPos = selfMoveTra.position;
    }

    public override void AutoAttack()
    {
        base.AutoAttack();
        // Returns only when both enemies are null; with only a detected enemy it still steers, but
        // the attack check below also requires curAttackEnemy.
        if ( curAttackEnemy == null && curDetectEnemy == null )
        {
            EndAttack();
            SelfMove();
            return;
        }

        UpdateAutoCondition();
        AttackMove();
        if ( Mathf.Abs( angle ) <= curData.freeAttackRange && dis < curData.attackDistance && curAttackEnemy != null )
            StartAttack();
        else
            EndAttack();      
    }
    public override void ResetTarget( ref Vector3 pos )
    {
        base.ResetTarget( ref pos );
    }
    public override void UpdateMoveRange()
    {
        base.UpdateMoveRange();
        // Full width, with the forward limit at PlayerControl's z instead of another player's
        // position.
        limitLeft = - PlayerControl.Instance.horizontalLimitValue;
        limitRight = PlayerControl.Instance.horizontalLimitValue;
        limitForward = PlayerControl.Instance.transform.position.z;
    }

    public override void CheckAttackEnemy( bool isForce =false )
    {
        base.CheckAttackEnemy( isForce );
        if ( curAttackEnemy == null || curAttackEnemy.beDead || !curAttackEnemy.gameObject.activeSelf || isForce || curAttackEnemy.beSetInvincible )
        {
            List<EnemyBase> list = EnemyManager.Instance.TotalList;
            curAttackEnemy = null;
            if( ! isAutoAttack )
            {
                for ( int i = 0 ; i < list.Count ; i++ )
                {
                    if ( list[i].beDead || list[i].IsInvincible() )
                        continue;
                    else if ( IsEnemyInRange( list[i].transform.position ) && list[i].CanBeShoot() ) //判断距离
                    {
                        if ( curAttackEnemy == null )//是否存储最相近的目标
                            curAttackEnemy = list[i];

                        if ( curAttackEnemy != null && curAttackEnemy.transform.position.z > list[i].transform.position.z )
                        {
                            curAttackEnemy = list[i];
                        }
                    }
                }
            }
            else
            {
                // Auto mode keeps the in-range, shootable enemy with the smallest straight-line
                // distance to the captain.
                for ( int i = 0 ; i < list.Count ; i++ )
                {
                    if ( list[i].beDead || list[i].IsInvincible() )
                        continue;
                    else if ( IsEnemyInRange( list[i].transform.position ) && list[i].CanBeShoot() ) //判断距离
                    {
                        if ( curAttackEnemy == null )//是否存储最相近的目标
                        {
                            curAttackEnemy = list[i];
                        }else if( Vector3.Distance( curAttackEnemy.transform.position , transform.position ) > Vector3.Distance(list[i].transform.position , transform.position) )
                                curAttackEnemy = list[i];
                    }
                }
            }
            
        }
        else if ( !IsEnemyInRange( curAttackEnemy.transform.position ) )
        {
            curAttackEnemy = null;
        }
        // The fallback search runs only in auto mode, and only when no attack target was found.
        if ( ! mIsAutoAttack )
            return;
        if ( curAttackEnemy == null )
        {
            curDetectEnemy = null;
            List<EnemyBase> list = EnemyManager.Instance.TotalList;
            if ( list.Count != 0 )
            {
                for ( int i = 0 ; i < list.Count ; i++ )
                {
                    // The fallback skips only dead enemies, not invincible or out-of-range ones,
                    // so the captain can steer toward something it cannot shoot yet.
                    if ( list[i].beDead )
                        continue;
                    else 
                    {

                        if ( curDetectEnemy == null )//是否存储最相近的目标
                        {
                            curDetectEnemy = list[i];
                        }
                        else if ( Vector3.Distance( curDetectEnemy.transform.position , transform.position ) > Vector3.Distance( list[i].transform.position , transform.position ) )
                            curDetectEnemy = list[i];
                    }
                }
            }
        }
        
    }

    public override void Come()
    {
        // The animator object is enabled and PlayerType is set to 1 before the base Come runs.
        myAnimator.gameObject.SetActive( true );
        myAnimator.SetInteger( "PlayerType" , 1 );
        base.Come();
    }

    public override void AttackMove()
    {
        base.AttackMove();

        // Falls back to curDetectEnemy when there is no attack target; AutoAttack returns early
        // when both are null.
        Transform targetTransform = curAttackEnemy != null ? curAttackEnemy.transform : curDetectEnemy.transform;

        Vector3 pos = Vector3.MoveTowards( selfMoveTra.position , targetTransform.position , curData.speed * Time.fixedDeltaTime );
        // Keeps only the x difference, so this step changes neither height nor depth, and it
        // replaces the moveVec set by the base.
        moveVec = new Vector3( pos.x - selfMoveTra.position.x , 0 , 0 );
    }
}
