/*
 * An EnemyBase subtype with no behaviour of its own.
 */
using UnityEngine;

public class EnemySky : EnemyBase
{
}
