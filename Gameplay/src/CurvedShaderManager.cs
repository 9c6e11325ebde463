/*
 * Eases four bend and bias values on a CurvedWorld_Controller from where they stand toward a
 * requested target, along an AnimationCurve. Awake records the controller's starting values as
 * defaults. SetCurved stores the target and snapshots the controller's current values as the start
 * of the blend. It then either writes the target at once or lets Update advance elapsed time and
 * lerp each value by the curve's output. RestoneCurved aims the same blend back at the recorded
 * defaults.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class CurvedShaderManager : MonoBehaviour
{
    public CurvedWorld_Controller curveWorld;
    public static CurvedShaderManager Instance;

    private bool isCurved = false;

    [HowinInspectorLabel("变化曲线")]
    public AnimationCurve animCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    private float curvedCurrTime = 0f;
    
    public float xBend;

    public float zBend;

    public float xBias;

    public float zBias;


    private void Awake()
    {
        // The last instance to run Awake becomes the shared one.
        Instance = this;
        InitCurved();
    }

    private void Update()
    {
        if (isCurved)
        {
            curvedCurrTime += Time.deltaTime;
            UpdateCurved(curvedCurrTime); 
        }
    }

    private float defaultXbend;
    private float defaultXbias;
    private float defaultZBend;
    private float defaultZBias;

    private void InitCurved()
    {
        // These defaults are read once, before any SetCurved call, so they hold the controller's
        // values as the scene set them.
        defaultXbend = curveWorld._V_CW_Bend_X;
        defaultXbias = curveWorld._V_CW_Bias_X;
        defaultZBend = curveWorld._V_CW_Bend_Z;
        defaultZBias = curveWorld._V_CW_Bias_Z;
    }

    [HowinInspectorButton("变换", "SetCurvedNormal")]
    public bool btn;

    [HowinInspectorButton("还原", "RestoneCurved")]
    public bool btn1;

    /// <summary>
    /// 设置成 0 0 0 0 参数
    /// </summary>
    public void SetCurvedNormal(bool direct = false)
    {
        SetCurved(0,0,0,0,direct); 
    }

    private float curXbend;
    private float curXbias;
    private float curZBend;
    private float curZBias;

    public void SetCurved(float mXbend,float mXBias,float mZbend,float mZBias,bool direct)
    {
        xBend = mXbend;
        xBias = mXBias;
        zBend = mZbend;
        zBias = mZBias;

        // The start values are taken from the controller, so a call made mid-blend continues from
        // the partly blended values rather than jumping back.
        curXbend = curveWorld._V_CW_Bend_X;
        curXbias = curveWorld._V_CW_Bias_X;
        curZBend = curveWorld._V_CW_Bend_Z;
        curZBias = curveWorld._V_CW_Bias_Z;

        // A direct call writes the values immediately and leaves Update idle; otherwise the timer
        // restarts at zero for a fresh blend.
        isCurved = !direct;
        curvedCurrTime = 0;
        if (direct)
        {
            curveWorld._V_CW_Bend_X = mXbend;
            curveWorld._V_CW_Bias_X = mXBias;
            curveWorld._V_CW_Bend_Z = mZbend;
            curveWorld._V_CW_Bias_Z = mZBias;
        }
    }

    public void RestoneCurved(bool direct = false)
    {
        SetCurved(defaultXbend, defaultXbias, defaultZBend, defaultZBias,direct);
    }

    private void UpdateCurved(float dt)
    {
        if (!isCurved)
            return;
        // With the default EaseInOut curve the last key time is 1. At an elapsed time of 1.2, dt
        // clamps to 1, the curve yields 1, each value lands exactly on its target, and the flag
        // clears so Update stops.
        if (dt > animCurve[animCurve.length - 1].time)
        {
            dt = animCurve[animCurve.length - 1].time;
            isCurved = false;
        }
        float lerp = 0f;
        lerp = animCurve.Evaluate(dt);
        curveWorld._V_CW_Bend_X = Mathf.Lerp(curXbend, xBend, lerp);
        curveWorld._V_CW_Bias_X = Mathf.Lerp(curXbias, xBias, lerp);
        curveWorld._V_CW_Bend_Z = Mathf.Lerp(curZBend, zBend, lerp);
        curveWorld._V_CW_Bias_Z = Mathf.Lerp(curZBias, zBias, lerp);
    }
}
