/*
 * Left-flank player. Awake registers it as the left instance, sets its origin target and moves its
 * own transform. Init widens its attack ranges and sets the left speed and move timing. Each
 * movement-phase override runs the base method first and then swaps in the matching delay, curve
 * and time. In auto-attack it picks a target, keeps within a window around PlayerMain and steps
 * toward the enemy; otherwise it targets the enemy with the smallest z and may use the full width.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLeft : PlayerBase
{
    /// <summary>
    /// Each subclass has its own static field that hides PlayerBase.Instance; the last left player
    /// to run Awake is the one returned.
    /// </summary>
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
        mInstance = this;
        // The left player moves its own transform, unlike PlayerMain, which moves the shared
        // playerNode.
        moveTarget = PlayerControl.Instance.playerOriginPosLeft;
        selfMoveTra = transform;
        Transform tr = transform.Find( "SkillAttack" );
        if ( tr != null )
            skillAttack = tr.gameObject;
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Init( int id , PlayerType type , bool isRelive )
    {
        base.Init( id , type , isRelive );
        // Added after base.Init, so the bonus sits on top of the data that base prepares.
        curData.attackDetectionDistance +=  PlayerControl.Instance.disInPlayer;
        curData.attackDistance += PlayerControl.Instance.disInPlayer;
        curData.speed = PlayerControl.Instance.leftSpeed;
        curMoveDelay = PlayerControl.Instance.CenterToLeftDelay;
        curMoveCurve = PlayerControl.Instance.CenterToLeftSpeedCurve;
        curMoveTime = PlayerControl.Instance.CenterToLeftTime;

    }

    public override void OnMoveToCenter( Transform tar , OnMoveFinished callBack )
    {
        // The base runs first, so these left-to-center values replace anything it sets.
        base.OnMoveToCenter( tar , callBack );
        curMoveDelay = PlayerControl.Instance.leftToCenterDelay;
        curMoveCurve = PlayerControl.Instance.leftToCenterSpeedCurve;
        curMoveTime = PlayerControl.Instance.leftToCenterTime;
    }

    public override void OnReplaceMoveData()
    {
        base.OnReplaceMoveData();
        curMoveDelay = PlayerControl.Instance.leftFlickDelay;
        curMoveCurve = PlayerControl.Instance.leftFlickSpeedCurve;
        curMoveTime = PlayerControl.Instance.leftFlickTime;
    }

    public override void OnMoveToOrigin( Transform tar , OnMoveFinished callBack )
    {
        base.OnMoveToOrigin( tar , callBack );
        // Uses the same values as Init, so returning to origin replays the center-to-left motion.
        curMoveDelay = PlayerControl.Instance.CenterToLeftDelay;
        curMoveCurve = PlayerControl.Instance.CenterToLeftSpeedCurve;
        curMoveTime = PlayerControl.Instance.CenterToLeftTime;
    }

    public override void OnMoveEndFunc()
    {
        base.OnMoveEndFunc();
        if ( moveType == PlayerSelfMoveType.散开 )
        {
        }
    }

    public override void CheckAttackEnemy( bool isForce = false )
    {
        base.CheckAttackEnemy( isForce );
        // A new search is made when the target is missing, dead, inactive, invincible, or when
        // forced; a still-valid target is kept and is only dropped once it leaves range.
        if ( curAttackEnemy == null || curAttackEnemy.beDead || !curAttackEnemy.gameObject.activeSelf || isForce  || curAttackEnemy.beSetInvincible )
        {
            List<EnemyBase> list = EnemyManager.Instance.TotalList;
            curAttackEnemy = null;
            if ( ! isAutoAttack )
            {
                // Manual mode keeps the in-range, shootable enemy with the smallest z.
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
                // In auto mode an enemy replaces the current one if its x is smaller, or else if
                // its z is smaller, so the result depends on list order. For example, a current
                // enemy at x=0, z=5 is replaced by one at x=1, z=2.
                for ( int i = 0 ; i < list.Count ; i++ )
                {
                    if ( list[i].beDead || list[i].IsInvincible() )
                        continue;
                    else if ( IsEnemyInRange( list[i].transform.position ) && list[i].CanBeShoot() ) //判断距离
                    {
                        if ( curAttackEnemy == null )//是否存储最相近的目标
                            curAttackEnemy = list[i];

                        if ( curAttackEnemy.transform.position.x > list[i].transform.position.x ) //sort
                            curAttackEnemy = list[i];
                        else if ( curAttackEnemy.transform.position.z > list[i].transform.position.z )
                            curAttackEnemy = list[i];
                    }
                }
            }
        }
        else if ( !IsEnemyInRange( curAttackEnemy.transform.position ) )
        {
            // The target is cleared but no new search is made until the next call.
            curAttackEnemy = null;
        }

    }

    public override void UpdateMoveRange()
    {
        base.UpdateMoveRange();
        // Manual mode allows the full width, and the forward limit is PlayerMain's z.
        if ( ! mIsAutoAttack )
        {
            limitLeft = - PlayerControl.Instance.horizontalLimitValue;
            limitRight = PlayerControl.Instance.horizontalLimitValue; ;
            limitForward = PlayerMain.Instance.myTF.position.z;
        }
        else
        {
            // When all players share one enemy, the left player gets the same full-width range as
            // in manual mode.
            if( PlayerControl.Instance.IsSameEnemy())
            {
                limitLeft = -PlayerControl.Instance.horizontalLimitValue;
                limitRight = PlayerControl.Instance.horizontalLimitValue;
                limitForward = PlayerMain.Instance.myTF.position.z;
            }
            else
            {
                // The window is PlayerMain's x plus or minus autoAttackhorizontalLimit, clamped to
                // plus or minus horizontalLimitValue. For example, with a limit of 5, main at x=4
                // and a window of 3, the range is 1 to 5, because 7 is clamped. The forward limit
                // is main z plus autoAttackVerticalLimit.
                if ( PlayerMain.Instance.myTF.position.x - PlayerControl.Instance.autoAttackhorizontalLimit < -PlayerControl.Instance.horizontalLimitValue )
                    limitLeft = -PlayerControl.Instance.horizontalLimitValue;
                else
                    limitLeft = PlayerMain.Instance.myTF.position.x - PlayerControl.Instance.autoAttackhorizontalLimit;
                if ( PlayerMain.Instance.myTF.position.x + PlayerControl.Instance.autoAttackhorizontalLimit > PlayerControl.Instance.horizontalLimitValue )
                    limitRight = PlayerControl.Instance.horizontalLimitValue;
                else
                    limitRight = PlayerMain.Instance.myTF.position.x + PlayerControl.Instance.autoAttackhorizontalLimit;
                limitForward = PlayerMain.Instance.myTF.position.z + PlayerControl.Instance.autoAttackVerticalLimit;
            }
        }
    }
    
    public override void ResetTarget( ref Vector3 pos )
    {
        base.ResetTarget( ref  pos );
        // Only the left edge is clamped here, in scatter or auto mode; the right edge is left to
        // the base method.
        if ( moveType == PlayerSelfMoveType.散开 && pos.x < - PlayerControl.Instance.horizontalLimitValue )
            pos.x = - PlayerControl.Instance.horizontalLimitValue;
   
        if( mIsAutoAttack  && pos.x < -PlayerControl.Instance.horizontalLimitValue )
            pos.x = - PlayerControl.Instance.horizontalLimitValue;
    }
    
    public override void AutoAttack()
    {
        base.AutoAttack();
        // With no target it stops attacking and falls back to its own movement.
        if ( curAttackEnemy == null )
        {
            EndAttack();
            SelfMove();
            return;
        }
        // If this player has drifted more than 1 unit right of PlayerMain, a new target search is
        // forced.
        if(myTF.position.x > PlayerMain.Instance.myTF.position.x + 1f)
            CheckAttackEnemy( true );
        UpdateAutoCondition();
        // When all players share one enemy, it holds formation and attacks without checking angle
        // or distance.
        if ( !PlayerControl.Instance.IsSameEnemy() )
            AttackMove();
        else
        {
            SelfMove();
            StartAttack();
            return;
        }
        // Attacks only while the angle is within freeAttackRange and the distance is under
        // attackDistance.
        if ( Mathf.Abs( angle ) <= curData.freeAttackRange && dis < curData.attackDistance )
        {
            StartAttack();
        }
        else
        {
            EndAttack();
        }

    }

    public override void AttackMove()
    {
        base.AttackMove();
        // Inside the dead zone or below it the player steps in -x; above it, in +x. An angle
        // exactly at plus or minus attackAdjustRange gives no step. The step is speed times
        // fixedDeltaTime; for example, 4 times 0.02 gives 0.08.
        if ( angle < attackAdjustRange && angle > -attackAdjustRange )
        {
            //移动
            moveVec -= new Vector3( curData.speed * Time.fixedDeltaTime , 0 , 0 );
        }
        else if ( angle > attackAdjustRange )
        {
            //移动
            moveVec += new Vector3( curData.speed * Time.fixedDeltaTime , 0 , 0 );
        }
        else if ( angle < -attackAdjustRange )
        {
            //移动
            moveVec -= new Vector3( curData.speed * Time.fixedDeltaTime , 0 , 0 );
        }

        // Steps forward only while more than attackAdjustDistance behind the target and still
        // behind main z plus autoAttackVerticalLimit.
        if ( curAttackEnemy != null && selfMoveTra.position.z < curAttackEnemy.transform.position.z - attackAdjustDistance)
            if (selfMoveTra.position.z < PlayerMain.Instance.myTF.position.z + PlayerControl.Instance.autoAttackVerticalLimit )
                moveVec += new Vector3( 0 , 0 , verticalSpeed * Time.fixedDeltaTime );
    }
}
