/*
 * Each frame, takes the laser's angle from straight down and places the effect at the ground reach
 * that angle implies. The effect is then moved to just above the point that PerFrameRaycast hit.
 */
using UnityEngine;

//激光，射线检测，与特效的调整
public class Laser : MonoBehaviour
{
    //转向射线
    public Transform laser;
    //特效transform
    public Transform laserEffect;
    //射线角度偏移
    public float angle;
    //特效移动 
    public Vector3 pos;
    public PerFrameRaycast ray;
    void Update()
    {
        angle = Vector3.Angle(laser.forward, Vector3.down);

        pos = Vector3.zero;
        pos.x = laserEffect.localPosition.x;
        pos.y = -transform.position.y + 0.2f;
        // Horizontal reach is tan(angle) × height. Example: 45° at height 3 gives 3.
        pos.z = Mathf.Tan(angle * Mathf.Deg2Rad) * laser.position.y;
        laserEffect.transform.localPosition = pos;
        laserEffect.transform.rotation = Quaternion.Euler(new Vector3(90, 90, 0));

        //特效位置
        laserEffect.transform.position = ray.GetHitInfo().point + new Vector3(0, 0.1f, 0);

    }
}
