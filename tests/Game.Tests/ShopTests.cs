/*
 * Drives the shop, backpack, item detail, VIP and gift panels from the leader-select screen. Each
 * test boots on its own save folder, and the run is ended in Dispose. Purchases go through typed
 * clicks or direct calls on components found in the scene, and the results are checked with
 * Menu.Count.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests : System.IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    /// <summary>
    /// xUnit calls Dispose after each test, so the next test boots with no run left over.
    /// </summary>
    public void Dispose() => Menu.EndRun();

    [Fact]
    public void ShopSellsStaminaForDiamondsAndLeavesARealMoneyCoinPackUnbought()
    {
        Menu.BootToLeaderSelect(saveFolder);
        UDataSupport.Instance.AddItemCount(1, 30);
        int stamina = Menu.Count(270), coins = Menu.Count(2);
        Menu.Type("click SelectRolePanel.OnClickToShopPanel 1", "wait 1");
        ShopItem[] goods = Object.FindObjectsOfType<ShopItem>();

        // Single throws unless exactly one shown good has this id.
        goods.Single(item => item.itemId == 5008).OnClickToBuyItem();
        Assert.Equal(stamina + 5, Menu.Count(270));
        Assert.Equal(5, Menu.Count(1));

        goods.Single(item => item.itemId == 5001).OnClickToBuyItem();
        // Good 5001 is paid with real money, and with no payment made the coin count does not
        // change.
        Assert.Equal(coins, Menu.Count(2));
    }

    [Fact]
    public void BackpackShowsWhatIsHeldAndTheItemDetailBuysOne()
    {
        Menu.BootToLeaderSelect(saveFolder);
        int coins = Menu.Count(2);
        Assert.Contains("num: " + coins, Menu.Type("click BackPackPanel.Show", "wait 1", "screen"));
        // Only the item slots show, the template not among them: the first slot is the diamonds'.
        Assert.Equal(BackPackPanel.Instance.backPackItemAttrs.Length, Object.FindObjectsOfType<BackPackItem>().Length);
        Assert.Contains("name: 钻石", Menu.TypeCleanly("click BackPackItem[0].OnClickToShowDetail", "wait 1", "screen"));
        Menu.Type("click ItemDetailPanel.OnClickToGoBack");

        // attr is private, so it is read by reflection to find the slot that holds a given item.
        FieldInfo attrOfItem = typeof(BackPackItem).GetField("attr", BindingFlags.NonPublic | BindingFlags.Instance);
        Object.FindObjectsOfType<BackPackItem>().Single(item => (attrOfItem.GetValue(item) as BackPackItemAttr)?.ItemId == ItemID.普通寻宝).OnClickToShowDetail();
        Assert.Contains("name: 普通寻宝", Menu.Type("wait 1", "screen"));
        Menu.Type("click ItemDetailPanel.OnClickToBuy", "wait 1");
        Assert.Equal(1, Menu.Count(252));
        // One of item 252 costs 1000 coins.
        Assert.Equal(coins - 1000, Menu.Count(2));

        GetItemRemindPanel.Show(new List<S_DataItem> { new S_DataItem { itemEnum = ItemID.钻石, itemNum = 20 } });
        Assert.Contains("rewardNum: x20", Menu.Type("wait 0.5", "screen"));
    }

    [Fact]
    public void VipAndGiftsGoToCarrierBillingWhichAnswersUnpaid()
    {
        Menu.BootToLeaderSelect(saveFolder);
        Menu.Type("click SelectRolePanel.OnClickToOneKeyUpgrade", "click SelectRolePanel.OnClickToOpenVipPanel", "wait 1",
            "click GiftVipPanel.OnClickToBuyGoldVIP", "click GiftXyyThreePanel_10.Show", "wait 1", "click GiftXyyThreePanel_10.OnClickToBuyGift");
        // Carrier billing answers unpaid, so none of the purchases changes anything: the role
        // stays at level 1, there is no VIP, and there is none of item 510.
        Assert.Equal(1, UDataSupport.Instance.GetItemLevel(1001));
        Assert.False(VipManager.instance.IsVip);
        Assert.Equal(0, Menu.Count(510));
        // A typed command reaches the game's own types, not the billing stand-in's switch.
        Assert.Equal("no type UPay", Menu.Type("click UPay.set_CarrierBillingPaid True").Trim());

        // Setting the static switch in code lets the next VIP purchase go through.
        USDKUtils.UPay.CarrierBillingPaid = true;
        Menu.Type("click GiftVipPanel.OnClickToBuyGoldVIP");
        Assert.True(VipManager.instance.IsGoldVip);
    }
}
