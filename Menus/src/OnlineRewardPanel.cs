/*
 * Shows a fixed reward item and grants it at most once per calendar day, tracked by a date string
 * saved under lastTimeGetOnlineReward. Both buttons end by hiding the panel.
 */
using System;
using UnityEngine.UI;
public class OnlineRewardPanel : UPanelBase<OnlineRewardPanel>, UiCommonInf
{
    [HowinInspectorLabel("在线奖励物品id")]
    public int itemId;          //在线奖励物品id
    [HowinInspectorLabel("在线奖励物品数量")]
    public int itemNum;         //在线奖励物品数量
    [HowinInspectorLabel("在线奖励物品图片名")]
    public string itemIconName; //在线奖励物品图片名

    public Text itemNumText;   //在线奖励物品数量文本
    public Image itemIconImage; //在线奖励物品图片

    private void Start()
    {
        itemNumText.text = "x" + itemNum;
        ImageUtil.SetSprite(itemIconImage, itemIconName);
    }

    /// <summary>
    /// 是否领取在线奖励
    /// </summary>
    public bool IsCanGetOnlineReward 
    {
        get
        {
            // Reading this property has a side effect: when today is later than the saved date, it
            // saves today and returns true, so a second read on the same day returns false. With
            // nothing saved, the default is yesterday, so the first check passes. The save and the
            // parse both use the short "d" date format.
            DateTime today = System.DateTime.Today;
            if (today > System.DateTime.Parse(UPlayerUtils.GetString("lastTimeGetOnlineReward", System.DateTime.Today.AddDays(-1).ToString("d"))))  //今天还未领取则记录领取日期
            {
                UPlayerUtils.Save("lastTimeGetOnlineReward", System.DateTime.Today.ToString("d"));
                return true;
            }
            else
                return false;
        }
    }

    //领取奖励
    public void OnClickToGetReward()
    {
        USoundManager.Play("UI_按钮_购买");

        // The property is read once here because reading it records the claim.
        if (IsCanGetOnlineReward)
        {
            //添加物品
            UDataSupport.Instance.AddItemCount(itemId, itemNum);

            //设置网络用法为手机网
            USDKUtils.UCommon.SetMobileNet(true);
            UIScene.instance.InitOperatorThreeSecondsLater();

            //隐藏本界面
            HidePanelSelf(true);

            GameTipsPanel.Show(GameTipType.提示字, string.Format("恭喜获得{0}{1}", itemNum, UDataSupport.Instance.GetItemName(itemId)), false);
        }
        else
        {
            //刷新
            USDKUtils.UCommon.InitOperator();

            //隐藏本界面
            HidePanelSelf(true);
            GameTipsPanel.Show(GameTipType.提示字, "今日已领取", false);
        }
    }

    //返回
    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");

        //刷新
        USDKUtils.UCommon.InitOperator();

        //隐藏本界面
        HidePanelSelf(true);
    }
}
