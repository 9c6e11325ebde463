/*
 * Lists the rewards of all seven days of the login cycle. Show opens the panel by name and stores
 * the claim count on the instance. Start then runs RefreshPanel, which fills each day row from
 * LoginRewardManager. While the count is below 7, a row shows its first-time item in its special
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class LoginTipsPanel:UPanelBase<LoginTipsPanel>,UiCommonInf
{
    public List<LoginTipDayItem> loginTipDayItems;


    private static string panelName = "LoginTipsPanel";
    private int totalDay;

    public static void Show(int totalLoginDay)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName, null, true);
        // Assigned after OpenPanel so that Instance exists; RefreshPanel runs only from Start and
        // reads this value there.
        Instance.totalDay = totalLoginDay;
    }

    void Start()
    {
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        
        for (int i = 0; i < loginTipDayItems.Count; i++)
        {
            // Row i shows day i + 1, since day attributes are indexed from 0.
            LoginRewardDayAttr loginRewardDayAttr = LoginRewardManager.instance.GetRewardDaysAttr(i);
            if (loginTipDayItems[i].specialRewardItem != null)
            {
                loginTipDayItems[i].specialRewardItem.gameObject.SetActive(false);
            }

            for (int j = 0; j < loginTipDayItems[i].rewardItems.Count; j++)
            {
                // Slots beyond the day's item count keep whatever state they already have.
                if (j < loginRewardDayAttr.rewardItemAttrs.Count)
                {
                    LoginRewardDayAttr.LoginRewardItemAttr rewardItemAttr = loginRewardDayAttr.rewardItemAttrs[j];
                    int iconId = (int)rewardItemAttr.itemId;
                    // A row without a special slot always shows the ordinary item.
                    if (loginTipDayItems[i].specialRewardItem != null && totalDay / 7 <= 0 && rewardItemAttr.firstItemId != ItemID.无)
                    {
                        loginTipDayItems[i].specialRewardItem.gameObject.SetActive(true);
                        loginTipDayItems[i].specialRewardItem.Init(UDataSupportExternal.GetIcon((int)rewardItemAttr.firstItemId), 0, UDataSupport.Instance.GetItemName((int)rewardItemAttr.firstItemId));
                        loginTipDayItems[i].rewardItems[j].gameObject.SetActive(false);
                    }
                    else
                    {
                        loginTipDayItems[i].rewardItems[j].gameObject.SetActive(true);
                        loginTipDayItems[i].rewardItems[j].Init(UDataSupportExternal.GetIcon(iconId), rewardItemAttr.itemNum, "");
                    }
                }
            }
        }

    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf(true);
    }
}

[Serializable]
public class LoginTipDayItem
{
    public List<ObjRewardItem> rewardItems;
    public ObjRewardItem specialRewardItem;
}
