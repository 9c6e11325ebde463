/*
 * Casts a 100-unit ray along forward each frame, masked to layer bit 8, and keeps the result for
 * GetHitInfo.
 */
using UnityEngine;
//单帧射线，激光专用
public class PerFrameRaycast : MonoBehaviour
{
    RaycastHit hitInfo;
    Transform tr;
    void Awake()
    {
        tr = transform;
    }

    void Update()
    {
        // Resetting the hit first means a miss returns a default hit rather than last frame's.
        hitInfo = new RaycastHit();
        //射线
        Physics.Raycast(tr.position, tr.forward, out hitInfo, 100, 1 << 8);
    }

    public RaycastHit GetHitInfo()
    {
        return hitInfo;
    }
}
