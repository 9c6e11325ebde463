/*
 * Scales the start size and start speed of each particle system under this object, including its
 * own and inactive ones. The scale is applied to the values cached on the first call.
 */
using UnityEngine;

/// <summary>
/// 按缩放调整粒子：自己和子节点上粒子的初始大小和速度乘以缩放值，以第一次调整前的值为准
/// </summary>
public class MyParticleScaler : MonoBehaviour
{
    private ParticleSystem[] particles;
    private float[] startSizes;
    private float[] startSpeeds;

    public void SetParticleScale(float scale)
    {
        if (particles == null)
        {
            particles = GetComponentsInChildren<ParticleSystem>(true);
            startSizes = new float[particles.Length];
            startSpeeds = new float[particles.Length];
            for (int i = 0; i < particles.Length; i++)
            {
                startSizes[i] = particles[i].main.startSize.constant;
                startSpeeds[i] = particles[i].main.startSpeed.constant;
            }
        }
        // The scale is always applied to the cached base values, so calling with 2 and then 0.5
        // leaves half the base size, not the base size.
        for (int i = 0; i < particles.Length; i++)
        {
            ParticleSystem.MainModule main = particles[i].main;
            main.startSize = startSizes[i] * scale;
            main.startSpeed = startSpeeds[i] * scale;
        }
    }
}
