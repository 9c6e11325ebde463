/*
 * Puts UCommon.HelpText into the help text on start and closes the panel when back is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using USDKUtils;

public class HelpPanel : UPanelBase<HelpPanel>,UiCommonInf
{
    public Text helpText;
     
    void Start ()
    {
        if (helpText != null)
        {
            helpText.text = UCommon.HelpText;
        }
	}
    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(true);
    }
}
