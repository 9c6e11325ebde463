/*
 * Panel that fills its text from UCommon.AboutText on start, and plays a sound and hides itself on
 * back.
 */
using UnityEngine;
using USDKUtils;
using UnityEngine.UI;

public class AboutPanel : UPanelBase<AboutPanel>, UiCommonInf
{
    public Text aboutText;

    void Start()
    {
        if (aboutText != null)
        {
            aboutText.text = UCommon.AboutText;
        }
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_购买");
        this.HidePanelSelf(true);
    }
}
