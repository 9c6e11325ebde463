/*
 * Shows a list of UI objects in a timed sequence. SetInit resets each entry and either hides all
 * or shows all in their end state, and SetStart arms the sequence. Update then activates each
 * entry once its appearTime has passed in unscaled time, starting its UIAniBase tween if it has
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIAniControllerManager : MonoBehaviour
{
    public List<UiAniItem> uiAniList;

    private bool beAniOver;
    private bool beStartAni;
    private Action aniBack;

    public void SetInit(bool beInitShow)
    {
        for (int i = 0; i < uiAniList.Count; i++)
        {
            uiAniList[i].curTime = 0f;
            uiAniList[i].uiAniObj.SetActive(beInitShow);
            uiAniList[i].hasAni = false;

            if (beInitShow && uiAniList[i].uiAniObj.GetComponent<UIAniBase>() != null)
            {
                uiAniList[i].hasAni = true;

                uiAniList[i].uiAniObj.GetComponent<UIAniBase>().SetAniOver();
            }
        }
        beAniOver = beInitShow;
        beStartAni = false;
    }

	public void SetStart(Action call = null)
    {
        beStartAni = true;
        aniBack = call;
    }

    void Update()
    {
        // After SetInit(true) nothing runs even after SetStart, until SetInit(false) clears
        // beAniOver.
        if (beAniOver) return;
        if (!beStartAni) return;

        for (int i = 0; i < uiAniList.Count; i++)
        {
            uiAniList[i].curTime += Time.unscaledDeltaTime;
            //到达时间并且讣没有播放触发
            if (uiAniList[i].curTime >= uiAniList[i].appearTime && !uiAniList[i].hasAni)
            {
                uiAniList[i].hasAni = true;

                uiAniList[i].uiAniObj.SetActive(true);

                if (uiAniList[i].uiAniObj.GetComponent<UIAniBase>() != null)
                {
                    uiAniList[i].uiAniObj.GetComponent<UIAniBase>().SetAniStart();
                }
            }
        }
    }
}

[Serializable]
public class UiAniItem
{
    public float appearTime;
    public GameObject uiAniObj;
    /// <summary>
    /// Runtime-only state. hasAni marks an entry as already shown, so it fires once per SetInit.
    /// </summary>
    [NonSerialized]
    public float curTime;
    [NonSerialized]
    public bool hasAni;
}
