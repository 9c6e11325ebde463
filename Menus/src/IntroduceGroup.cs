/*
 * Panel whose back button plays a sound and hides it.
 */
using UnityEngine;

public class IntroduceGroup : UPanelBase<IntroduceGroup>, UiCommonInf
{

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(true);
    }
}
