/*
 * Component that only carries a public distance value and has no behaviour of its own.
 */
using UnityEngine;

public class ObstacleRecycle : MonoBehaviour
{
    public float distance;
}
