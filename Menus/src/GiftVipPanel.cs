/*
 * Shows the VIP purchase panel for one VipType and handles its buy and back buttons. Show opens
 * the panel, stores the type and runs Init, which starts the UI animation and refreshes the offer
 * states and both role models. Each buy handler starts a purchase only when that VIP is not yet
 * held, refreshes the offers on success and logs the message on failure. When the VIP is already
 * held, it shows a tip that names the item.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GiftVipPanel : UPanelBase<GiftVipPanel>, UiCommonInf
{
    private const string panelName = "GiftVipPanel";

    private VipType vipType;
    public GiftVipItem goldVipShow;
    public GiftVipItem diamondVipShow;
    public UIAniControllerManager uiAniMgr;
    public GameObject btnBack;


    /// <summary>
    /// vipType has to be set before Init runs, because RefreshPanel in Init switches on it.
    /// </summary>
    public static void Show(VipType type)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.vipType = type;
        Instance.Init();
    }

    private void Init()
    {
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart();

        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// A vipType outside the three listed cases refreshes nothing.
    /// </summary>
    private void RefreshPanel()
    {
        // Each type refreshes the item states it shows; the double-VIP view refreshes both.
        switch (vipType)
        {
            case VipType.黄金VIP:
                goldVipShow.RefreshPanel();
                break;
            case VipType.钻石VIP:
                diamondVipShow.RefreshPanel();
                break;
            case VipType.双VIP:
                goldVipShow.RefreshPanel();
                diamondVipShow.RefreshPanel();
                break;
        }
    }

    /// <summary>
    /// Both models are refreshed whatever vipType is, unlike the offer states.
    /// </summary>
    private void RefreshModel()
    {
        goldVipShow.RefreshModel();
        diamondVipShow.RefreshModel();
    }

    public void OnClickToBuyGoldVIP()
    {
        USoundManager.Play("UI_按钮_购买");
        //判断条件如果没有买就购买
        if (!VipManager.instance.IsGoldVip)
        {
            // This callback runs when the purchase completes. On success it refreshes only the
            // offer states, not the models.
            USDKUtils.UPay.Buy(null, (int)ItemID.VIP1, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
                if (result.code == UPayResultCode.Success)
                {
                    RefreshPanel();
                    GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                }
                else
                {
                    HowinLog.Error(result.message);
                }
            });
        }
        else
        {
            GameTipsPanel.Show(GameTipType.提示字, "已购买" + UDataSupport.Instance.GetItemName((int)ItemID.VIP1) + "！");
        }

    }

    public void OnClickToBuyDiamondVIP()
    {
        USoundManager.Play("UI_按钮_购买");
        if (!VipManager.instance.IsDiamondVip)
        {
            USDKUtils.UPay.Buy(null, (int)ItemID.VIP2, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) => {
                if (result.code == UPayResultCode.Success)
                {
                    RefreshPanel();
                    GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                    
                }
                else
                {
                    HowinLog.Error(result.message);
                }
            });
        }
        else
        {
            GameTipsPanel.Show(GameTipType.提示字, "已购买" + UDataSupport.Instance.GetItemName((int)ItemID.VIP2) + "！");
        }
    }

    /// <summary>
    /// Clicks are ignored while the back button is inactive in the hierarchy, so the back action
    /// cannot run while that button is hidden.
    /// </summary>
    public void OnClickToGoBack()
    {
        if (!btnBack.activeInHierarchy)
            return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf();
    }
}
