/*
 * Holds timed effect objects for a UI character and resets each one whenever this component is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPlayerEffectController : MonoBehaviour
{
    public List<ShowUIPlayerEffectConfig> comeEffectConfigList;

    void OnEnable()
    {
        for (int i = 0; i < comeEffectConfigList.Count; i++)
        {
            comeEffectConfigList[i].Init();
        }
    }
}

[System.Serializable]
public class ShowUIPlayerEffectConfig
{
    public GameObject showObj;
    public string effectAudio;
    public float aniTime;
    public bool beInitHide;
    public bool beExitHide;
    bool beShow;
    public void Init()
    {
        beShow = false;
        if (beInitHide)
        {
            showObj.SetActive(false);
        }
    }

    /// <summary>
    /// Call this with the elapsed animation time. With aniTime 0.8, a call with 0.5 returns false.
    /// A call with 0.9 shows the object, plays its sound and returns true. Later calls return false
    /// until Init runs.
    /// </summary>
    public bool Update(float _aniTime)
    {
        if (!beShow && _aniTime >= aniTime)
        {
            beShow = true;
            showObj.SetActive(true);
            USoundManager.Play(effectAudio);
            return true;
        }
        return false;
    }

    public void Exit()
    {
        if (beExitHide)
        {
            showObj.SetActive(false);
        }
    }
}
