/*
 * SetParticleScale passes the parent's world x scale to every MyParticleScaler in
 * particleScalerCon. With no parent, nothing is passed and beSetParticleScale stays unset.
 */
using UnityEngine;

public class MyParticleControl : MonoBehaviour
{
    #region variable

    public MyParticleScaler[] particleScalerCon;
    private Transform thisTF;

    private bool beSetParticleScale;
    private bool beUpdate;
    #endregion

    #region 系统函数

    private void Awake()
    {
        this.thisTF = transform;
    }

    private void OnEnable()
    {
    }

    #endregion

    #region 自定义函数

    public void SetParticleScale()
    {
        for (int i = 0; i < particleScalerCon.Length; i++)
        {
            if (thisTF.parent)
            {
                particleScalerCon[i].SetParticleScale(thisTF.parent.lossyScale.x);
                beSetParticleScale = true;
            }
        }
    }

    #endregion
}
