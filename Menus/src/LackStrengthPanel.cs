/*
 * Offers to refill strength to its maximum. Init works out the missing amount each time the panel
 * opens, and RefreshPanel prices it at diamondPerStrength diamonds per point. OnClickToBuy hands
 * the purchase of that amount to PayManager and closes the panel only when PayManager reports
 * success.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 体力不足时弹出
/// </summary>
public class LackStrengthPanel : UPanelBase<LackStrengthPanel>, UiCommonInf
{
    private const string panelName = "LackStrengthPanel";

    public Text left;
    public Text right;
    public int diamondPerStrength = 5;
    public Text desInlackStrength;
    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<LackStrengthPanel>.Instance.Init();
    }

    private int lackItemId;
    private int lackItemNum;
    void Init()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -500f);
        // Fixed item id passed to PayManager for this purchase.
        lackItemId = 270;
        // The missing points: with a maximum of 30 and 12 left this is 18, which costs 90 diamonds
        // at the default rate of 5.
        lackItemNum = StrengthManager.instance.maxStrength - StrengthManager.instance.StrengthNum;
        RefreshPanel();
    }

    void RefreshPanel()
    {
        left.text = lackItemNum.ToString();
        right.text = (lackItemNum * diamondPerStrength).ToString();

		desInlackStrength.text = string.Format(ULanguageManager.GetString("体力不满") , lackItemNum * diamondPerStrength , lackItemNum);
    }

    public void OnClickToBuy()
    {
        USoundManager.Play ("UI_按钮_购买");
        PayManager.instance.Buy(null, lackItemId, lackItemNum, true, true, (bool result) =>
        {
            if (result)
            {
                // On failure the panel stays open, so the player can retry or go back.
                UPanelBase<LackStrengthPanel>.Instance.HidePanelSelf();
            }
        });
    }

    public void OnClickToGoBack()
    {
		USoundManager.Play ("UI_按钮_返回");
        UPanelBase<LackStrengthPanel>.Instance.HidePanelSelf();
    }
}
