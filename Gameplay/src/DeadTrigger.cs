/*
 * Converts resurrectPosition from this trigger's rotated local frame into a world point, ignoring
 * scale.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    public Vector3 resurrectPosition;

    void OnTriggerEnter(Collider collider)
    {
       
    }

    public Vector3 GetResurrectPosition()
    {
        return transform.rotation * resurrectPosition + transform.position;

    }
}
