/*
 * Water track material whose texture drifts: DynamicMaterial turns elapsed real time into a UV
 * offset for the shader.
 */
using UnityEngine;

public class TrackMaterialWater : TrackMaterial
{
    public override void DynamicMaterial()
    {
        //水面动态控制 偏移贴图
        Vector4 waveOffset = (Vector4)(WaterSpeed * Time.realtimeSinceStartup);
        // PingPong keeps each part in [0,1], sweeping back and forth. With speed x 0.1, 13 s gives
        // 1.3, which maps to 0.7; z and w stay 0.
        Vector4 waveValue = new Vector4(Mathf.PingPong(waveOffset.x, 1.0f), Mathf.PingPong(waveOffset.y, 1.0f), 0f, 0f);

        material.SetVector("_WaveOffset", waveValue);
    }

    public float WaterTextureLen = 64;
    public float WaterTextureWidth = 64;
    public Vector2 WaterSpeed = new Vector2(0.1f, 0.05f);
}
