/*
 * Fills one reward slot with an icon, a count and an optional name, then reveals its object and
 * plays an appear sound. When delayShow is nonzero, Init hides rewardObj and a coroutine calls
 * SetShowItem after that many seconds; otherwise the reveal happens at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ObjRewardItem : MonoBehaviour
{
    public Image rewardIcon;
    public Text rewardNum;
    public Text rewardName;
    public GameObject rewardObj;

    public float delayShow;

    public string appearAudio;

    public void Init(string iconName, int num, string name = "")
    {
        if (rewardIcon)
        {
            ImageUtil.SetSprite(rewardIcon, iconName);
        }
        if (rewardNum)
        {
            if (rewardNum)
                rewardNum.gameObject.SetActive(num != 0);
            if (rewardNum)
                rewardNum.text = "x" + num.ToString();
        }
        if (rewardName)
        {
            // The default name argument leaves the name label hidden.
            rewardName.gameObject.SetActive(!name.Equals(""));
            rewardName.text = name;
        }

        if (delayShow != 0)
        {
            if (rewardObj)
                rewardObj.SetActive(false);
            StartCoroutine(DelayShow(delayShow));
        }
        else
        {
            SetShowItem();
        }
    }

    IEnumerator DelayShow(float delayTime)
    {
        // Real-time waiting keeps the reveal on schedule even while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delayTime);
        SetShowItem();
    }

    void SetShowItem()
    {
        if (rewardObj)
            rewardObj.SetActive(true);
        USoundManager.Play(appearAudio);
    }
}
