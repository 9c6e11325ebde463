/*
 * A one-shot trigger: the first Player-layer collider to enter it starts the player's sprint with
 * this speed and distance, despawns the trigger to the pool and plays its sound. OnEnable rearms
 * it when the pool reuses it.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
public class SprintTrigger : ObstacleBase
{
    //音效
    [CNName("音效")]
    public string deadAudio;
    [HideInInspector]
    public bool isTriggered = false;
    void OnEnable()
    {
        isTriggered = false;
    }
    [CNName("冲刺速度")]
    public float speed = 30f;
    [CNName("冲刺距离")]
    public float dis = 200f;
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTriggered)
        {
            PlayerControl.Instance.StartSprint(speed,dis);
            isTriggered = true;

            PoolManager.Instance.Despawn(gameObject);
            USoundManager.Play (deadAudio);
        }
    }
    public void OnDrawGizmos()
    {
        // Marks where the sprint ends, assuming it runs along world +z.
        Gizmos.DrawSphere(transform.position + new Vector3(0,0, dis),3);
    }
}
