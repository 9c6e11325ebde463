/*
 * Toggles an EnemyBase's path movement for testing. The first start initializes path control with
 * the inspector configs and speed. Later starts only restore moveSpeed, and stopping sets the
 * speed to zero.
 */
using UnityEngine;
using System;

public class PathTest : MonoBehaviour
{
    public float moveSpeed;
    public PathConfigData[] pathConfigData;
    public EnemyBase enemyBase;
    [NonSerialized]
    public bool beMoveTest;
    bool beInitPath;
    public void SetMove(bool beMove)
    {
        if (enemyBase == null) enemyBase = GetComponent<EnemyBase>();
        if (enemyBase == null) return;
        beMoveTest = beMove;
        if (!beMove)
        {
            enemyBase.SetMoveSpeed(0);
        }
        else
        {
            // Initialization happens once, so restarting resumes the same route instead of
            // resetting it.
            if (!beInitPath)
            {
                beInitPath = true;
                enemyBase.InitPathControl(pathConfigData, moveSpeed);
            }
            else enemyBase.SetMoveSpeed(moveSpeed);
        }
    }
}
