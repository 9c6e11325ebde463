/*
 * Shows a boss name banner for a fixed time. Refresh looks up the config entry whose bossName
 * matches and applies its three sprite names to the blood, name and tip images. Update adds
 * unscaled frame time and, after showNameTime seconds, deactivates the object and invokes the
 * callback given to SetShowBossName. SetShowBossName is what resets the timer, so it should be
 * called each time the banner is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossNameController : MonoBehaviour
{
    public Image bossNameBloodImage;
    public Image bossNameImage;
    public Image bossTipImage;

    public List<BossNameConfig> bossNameList;

    public float showNameTime = 3;

    private string curBossName = "Boss";
    private float showTime;

    private Action showCallBack;

    public void SetShowBossName(Action callBack)
    {
        curBossName = "Boss";
        showTime = 0;

        showCallBack = callBack;
    }

    void Update()
    {
        // Unscaled time keeps the countdown running while Time.timeScale is 0.
        showTime += Time.unscaledDeltaTime;
        if (showTime>=showNameTime)
        {
            gameObject.SetActive(false);

            if (showCallBack!=null)
            {
                showCallBack();
            }
            // Cleared so the callback runs only once; showTime is not reset here, so re-enabling
            // without SetShowBossName hides the banner again on the next frame.
            showCallBack = null;
        }
    }

    public void Refresh(string bossName)
    {
        if (curBossName.Equals(bossName)) return;
        if (!bossNameBloodImage.gameObject.activeSelf)
        {
            bossNameBloodImage.gameObject.SetActive(true);
        }
        
        ImageUtil.SetSprite(bossNameBloodImage, GetBossNameSprite(bossName).bossNameBloodSprite);
        ImageUtil.SetSprite(bossNameImage, GetBossNameSprite(bossName).bossNameSprite);
        ImageUtil.SetSprite(bossTipImage, GetBossNameSprite(bossName).bossTipSprite);
    }

    /// <summary>
    /// Linear search by exact, case-sensitive name; the first matching entry wins and null is
    /// returned when none matches.
    /// </summary>
    private BossNameConfig GetBossNameSprite(string name)
    {
        var totalNum = bossNameList.Count;
        for (int i = 0; i < totalNum; i++)
        {
            if (bossNameList[i].bossName.Equals(name))
            {
                return bossNameList[i];
            }
        }

        return null;
    }

    [Serializable]
    public class BossNameConfig
    {
        public string bossName;
        public string bossNameBloodSprite;
        public string bossNameSprite;
        public string bossTipSprite;
    }
}
