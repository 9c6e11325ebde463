/*
 * Settings panel. On start it shows the more-games button only when the SDK reports more games,
 * and shows the voiceOff overlay when music is off, so an active overlay means sound is muted. The
 * voice buttons pause or resume all sounds, flip the overlay and store the flag in
 * UIScene.instance.IsMusicOn, which the next Start reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : UPanelBase<SettingPanel>, UiCommonInf
{
    public GameObject moreBtn;

    public GameObject voiceOff;

    public Text userIDText;

    private void Start()
    {
        if (USDKUtils.UCommon.HaveMoreGame)
        {
            moreBtn.SetActive(true);
        }
        else
        {
            moreBtn.SetActive(false);
        }

        if (UIScene.instance.IsMusicOn)
        {
            voiceOff.SetActive(false);
        }
        else
        {
            voiceOff.SetActive(true);
        }

        // The ID text is optional; a panel without it skips this line.
        if (userIDText) userIDText.text = "玩家编号：" + USDKUtils.UUser.UID;
    }

    public void OnClickToMore()
    {
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UCommon.StartMoreGame();
    }

    public void OnClickToTurnOnVoice()
    {
        USoundManager.Play("UI_按钮_购买");
        USoundManager.ResumeAll();
        voiceOff.SetActive(false);
        UIScene.instance.IsMusicOn = true;
    }

    public void OnClickToTurnOffVoice()
    {
        USoundManager.Play("UI_按钮_购买");
        USoundManager.PauseAll();
        voiceOff.SetActive(true);
        UIScene.instance.IsMusicOn = false;
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf(true);
    }

    public void OnClickToHelp()
    {
        USoundManager.Play("UI_按钮_购买");
        UPanelManager.Instance.OpenPanel<HelpPanel>();
    }

    public void OnClickToAbout()
    {
        USoundManager.Play("UI_按钮_购买");
        UPanelManager.Instance.OpenPanel<AboutPanel>();
    }
}
