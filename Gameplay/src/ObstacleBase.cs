/*
 * Returns obstacles to the pool once they are ten units behind the player.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour
{

    protected virtual void Update()
    {
        if (transform.position.z < PlayerControl.Instance.transform.position.z - 10)
            PoolManager.Instance.Despawn(gameObject);
    }

}
