/*
 * Plays the siGeAni animations one at a time, then closes. Each animation's end callback advances
 * showIndex and shows the next one; after the last, the panel hides, destroys itself and opens
 * LoadingUIPanel. The go button does the same, but only after delayTime seconds. Show records in
 * PlayerPrefs that the panel has been shown.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 死格掉落物品界面
/// </summary>
public class SiGePanel : UPanelBase<SiGePanel>
{
    private const string panelName = "SiGePanel";

    public AnimatorEventController[] siGeAni;
    private int showIndex;

    public float delayTime = 2.0f;
    private bool beCanClick;

    public static bool beHasShowSiGe
    {
        // Stored as 1 for true and 0 for false; an unset key reads as false.
        get { return PlayerPrefs.GetInt("beHasShowSiGe",0)==0?false:true; }
        set { PlayerPrefs.SetInt("beHasShowSiGe",value==true?1:0); }
    }

    public static void Show()
    {
        UPanelManager.Instance.OpenPanel(panelName);
        UPanelBase<SiGePanel>.Instance.Init();
        beHasShowSiGe = true;
    }

    private void Init()
    {
        beCanClick = false;
        showIndex = 0;
        RefreshPanel();

        StartCoroutine(DelayCanClick());
    }

    private IEnumerator DelayCanClick()
    {
        yield return new WaitForSeconds(delayTime);
        beCanClick = true;
    }

    private void RefreshPanel()
    {
        ShowAni(showIndex);
    }

    private void ShowAni(int index)
    {
        for (int i = 0; i < siGeAni.Length; i++)
        {
            siGeAni[i].gameObject.SetActive(index==i);
            // Every pass re-registers the same callback on all entries. With three animations,
            // showIndex goes 0, 1, 2, and the third end raises it to 3, which closes the panel.
            siGeAni[i].SetEndAnimatorCall(() =>
            {
                showIndex++;
                if (showIndex >= siGeAni.Length)
                {
                    HidePanelSelf(true);
                    Destroy(gameObject);
                    UPanelManager.Instance.OpenPanel("LoadingUIPanel");
                }
                else {
                    ShowAni(showIndex);
                }
            });
        }
    }

    public void OnClickToGo()
    {
        if (!beCanClick) return;
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf(true);
        Destroy(gameObject);
        UPanelManager.Instance.OpenPanel("LoadingUIPanel");
    }
}
