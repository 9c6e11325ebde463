/*
 * Shows the star-collection rewards for one grade, fills one ObjRewardItem per reward, and titles
 * the panel with the grade's level range. The button label reflects the claim state. Claiming adds
 * each reward to inventory, shows GetItemRemindPanel and marks the grade as claimed. Every
 * LevelDataManager call here passes 2 as its second argument.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemPanel : UPanelBase<RewardItemPanel>
{
    private const string panelName = "RewardItemPanel";
    private List<S_DataItem> rewardItems = new List<S_DataItem>();
    private int gradeId = 0;

    public ObjRewardItem[] objRewardItems;

    public Text btnText;
    public Text titleText;

    public static void Show(int index)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.gradeId = index;
        Instance.Init();
    }
    void Init()
    {
        // Only z changes to -500; x and y keep their current values.
        transform.localPosition = new Vector3(
            transform.localPosition.x,
            transform.localPosition.y,
            -500f);
        RefreshPanel();
    }
    void RefreshPanel()
    {
        rewardItems = LevelDataManager.instance.GetCollectStarsRewardData(gradeId, 2);
        int rewardItemNumber = rewardItems.Count;
        // Example: five slots and three rewards show slots 0–2 and hide slots 3 and 4.
        for (int index = 0; index < objRewardItems.Length; index++)
        {
            if (index >= rewardItemNumber)
            {
                objRewardItems[index].gameObject.SetActive(false);
            }
            else
            {
                objRewardItems[index].gameObject.SetActive(true);
                ImageUtil.SetSprite(objRewardItems[index].rewardIcon, UDataSupportExternal.GetIcon(rewardItems[index].GetItemId()));
                objRewardItems[index].rewardNum.text = rewardItems[index].itemNum.ToString();
            }
        }

        int min = LevelDataManager.instance.GetCollectStarsMinLevel(gradeId);
        int max = LevelDataManager.instance.GetCollectStarsMaxLevel(gradeId);
        titleText.text = string.Format("第{0}-{1}关奖励", min, max);

        // Three states give three labels: not yet claimable, already claimed, or ready to claim.
        if (!LevelDataManager.instance.CheckCollectStarsCanReward(gradeId, 2))
        {
            btnText.text = ULanguageManager.GetString(ULanguageManager.GetString("好的"));
        }
        else
        {
            if (LevelDataManager.instance.HasGetStarReward(gradeId, 2))
            {
                btnText.text = ULanguageManager.GetString(ULanguageManager.GetString("已领取"));
            }
            else
            {
                btnText.text = ULanguageManager.GetString(ULanguageManager.GetString("领取"));
            }
        }

    }
    public void OnClickToGetReward()
    {
        USoundManager.Play("UI_按钮_购买");
        // This checks that the reward can be claimed and that it was not already claimed.
        if (!LevelDataManager.instance.CheckCollectStarsCanReward(gradeId, 2) || LevelDataManager.instance.HasGetStarReward(gradeId, 2))
        {
            // When nothing can be claimed, the button only closes the panel and grants nothing.
            HidePanelSelf();
            return;
        }
        // The reward list is read again here, and a null result skips granting but still opens the
        // remind panel.
        List<S_DataItem> items = LevelDataManager.instance.GetCollectStarsRewardData(gradeId, 2);
        if (items != null)
        {
            for (int j = 0; j < items.Count; ++j)
            {
                UDataSupport.Instance.AddItemCount((int)items[j].itemEnum, items[j].itemNum);
            }
        }
        List<S_DataItem> getItems = items;
        GetItemRemindPanel.Show(getItems, false, null, () =>
        {
            // The panel hides itself only when the remind panel calls back.
            HidePanelSelf();
        });
        // The claim is marked right after the remind panel opens, without waiting for it to close.
        LevelDataManager.instance.SetGetRewardStarReward(gradeId, 2);
    }
    public void OnClickToClose()
    {
        // Closing grants nothing and leaves the claim state unchanged.
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf();
    }
}
