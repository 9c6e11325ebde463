/*
 * Marks an enemy spawn point, where enemyName selects the pooled "Enemy" item to spawn.
 */
using UnityEngine;

public class RunModeEnemyCreat : MonoBehaviour
{
    public string enemyName;
}
