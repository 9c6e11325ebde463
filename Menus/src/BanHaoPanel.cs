/*
 * Each time the panel is enabled it shows zhongGao with the OK button hidden, then waits three
 * seconds and swaps to banHao with the button shown. Back clicks are ignored until that swap sets
 * beShowBanHao.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BanHaoPanel : UPanelBase<BanHaoPanel>, UiCommonInf
{
    public static string panelName = "BanHaoPanel";

    public GameObject banHao;
    public GameObject zhongGao;

    public GameObject btnOK;

    private bool beShowBanHao = false;

    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
    }

    public override void _OnEnable()
    {
        banHao.SetActive(false);
        zhongGao.SetActive(true);

        beShowBanHao = false;
        btnOK.SetActive(false);

        StartCoroutine(DelayShowBanHao());
    }

    IEnumerator DelayShowBanHao()
    {
        // This is a real-time wait, so it still elapses while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(3);

        banHao.SetActive(true);
        zhongGao.SetActive(false);

        beShowBanHao = true;
        btnOK.SetActive(true);
    }

    public void OnClickToGoBack()
    {
        if (!beShowBanHao) return;

        USoundManager.Play("UI_按钮_点击");
        this.HidePanelSelf(false);
    }
}
