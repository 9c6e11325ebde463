/*
 * Inspector-set wave parameters; GroundWave reads Curve1, Curve_H, speed_H, L, speed_W, W, Height
 * and IfVc from here to displace its mesh.
 */
using UnityEngine;

public class WaveCurve : MonoBehaviour
{
    public AnimationCurve Curve1;
    public AnimationCurve Curve2;
    public AnimationCurve Curve3;
    public AnimationCurve Curve_H;

    
    public bool IfVc;
    public float speed_H = 1.5f;
    public float L = 1f;
    /////////水波纹频率
    public float speed_W = .2f;
    public float W= 2f;
    //////////水波纹高度
    public float Height = 1f;
}
