/*
 * Drives the role menus through Menu's typed commands, starting each test from leader select with
 * its own temp save folder: the daily treasure hunt, exchanging a role and changing its look,
 * taking team members, paging squads, upgrades, grade steps and buy prompts. Items are given with
 * UDataSupport.AddItemCount and read back with Menu.Count. The test names take item 2 as coins and
 * item 1 as diamonds. Dispose ends the run each test started.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoleMenuTests : System.IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose() => Menu.EndRun();

    [Fact]
    public void FirstCoinHuntOfTheDayIsFreeTheNextCostsCoins()
    {
        Menu.BootToLeaderSelect(saveFolder);
        int coinsSpent = 0;
        // Only consumption of item 2 is counted, summed over every change event.
        OnEvent countCoins = (sender, e) =>
        {
            ItemCountChangeEvent change = (ItemCountChangeEvent)e;
            if (change.itemId == 2 && change.isConsume) coinsSpent += change.nums;
        };
        UGameEventDispatcher.addListener("ItemCountChangeEvent", countCoins);
        // The dispatcher is static, so the listener is removed in finally even when an assert
        // fails; otherwise it would stay registered into later tests.
        try
        {
            Assert.Contains("remainNumToNormal: 今日还可寻宝20次", Menu.Type("click SelectRolePanel.OnClickToFindTreasure", "wait 1", "screen"));
            string egg = Menu.Type("click FindTreasurePanel.OnClickToFindTreasureByCoin", "wait 1",
                "click TreasurePanel.egeAniEvent.EndAnimatorCall", "wait 1", "screen");
            Assert.Equal(0, coinsSpent);
            Assert.Equal(10, Menu.Count(200));  // the first hunt's fixed reward
            Assert.Contains("remainTimes: 今日还可寻宝19次", egg);

            Menu.Type("click TreasurePanel.OnClickToGoBack", "wait 1", "click FindTreasurePanel.OnClickToFindTreasureByCoin", "wait 1");
            // The second hunt of the day, not the first, takes 1000 coins.
            Assert.Equal(1000, coinsSpent);
            Assert.Equal(2, FindTreasureManager.instance.NumToNormalTreasure);
        }
        finally
        {
            UGameEventDispatcher.removeListener("ItemCountChangeEvent", countCoins);
        }
    }

    [Fact]
    public void LeaderSelectPagesToARoleExchangesItsBadgesAndChangesLook()
    {
        Menu.BootToLeaderSelect(saveFolder);
        // 30 of item 201 is exactly what the exchange uses, so the count ends at 0.
        UDataSupport.Instance.AddItemCount(201, 30);

        Menu.Type("click SelectRolePanel.OnClickToNextRole");
        // Paging starts a stage animation; it has to end before the panel answers the next click.
        Menu.StageAnimationEnds();
        Menu.Type("click SelectRolePanel.OnClickToExchangeRole", "wait 1");
        Assert.Equal(1, Menu.Count(1002));
        Assert.Equal(0, Menu.Count(201));

        Menu.Type("click SelectRolePanel.OnClickToPreviousRole");
        Menu.StageAnimationEnds();
        Menu.Type("click SelectRolePanel.OnClickToChangeLook");
        // Paging back brings the look change to role 1001; role 1002 keeps its own.
        Assert.True(RoleDataManager.instance.GetRoleWear(1001));
        Assert.False(RoleDataManager.instance.GetRoleWear(1002));
    }

    [Fact]
    public void TeamTakesAnOwnedRoleAsLeftMemberAndShowsMemberDetails()
    {
        Menu.BootToLeaderSelect(saveFolder);
        UIScene.instance.beIgnoreTeach = true;  // the team tutorial is a job of its own
        LevelDataManager.instance.SetCurFinishedMaxLevelId(1);
        Menu.Type("click SelectRolePanel.OnClickToStartGame", "wait 2");

        // Opens the quick member list for the left slot.
        Object.FindObjectsOfType<TeamPanelChangeMember>().Single(button => button.type == PlayerType.左).ChangeMember();
        Menu.Type("wait 1");
        // The list items keep their role id in a private field, read by reflection to find the
        // item for each role.
        FieldInfo roleOfItem = typeof(QuickSelectMemberItem).GetField("curItemId", BindingFlags.NonPublic | BindingFlags.Instance);
        // Going back from an unowned role's buy prompt takes no member, neither now nor at a later buy.
        Object.FindObjectsOfType<QuickSelectMemberItem>().Single(item => (int)roleOfItem.GetValue(item) == 1004).OnClickToSelectMember();
        Menu.Type("click RemindBuyRolePanel.OnClickToGoBack");
        Object.FindObjectsOfType<QuickSelectMemberItem>().Single(item => (int)roleOfItem.GetValue(item) == 1003).OnClickToSelectMember();
        Assert.Equal(1003, RoleDataManager.instance.LeftMemberId);
        Assert.Contains("teamName: 懒羊羊", Menu.Type("wait 1", "screen"));

        string detail = Menu.Type("click SelectTeamPanel.OnClickToMemberDetail", "wait 1", "screen");
        Assert.Contains("roleName: 喜羊羊", detail);
        Assert.Contains("num_qian: 1050", detail);  // the hp row
        Assert.Contains("roleName: 灰太狼", Menu.Type("click MemberDetailInfoPanel.OnClickToShowWolf", "wait 1", "screen"));

        // The start's prompt buys the unowned right member; the left member stays the one taken.
        UDataSupport.Instance.AddItemCount(201, 30);
        Menu.Type("click MemberDetailInfoPanel.OnClickToGoBack", "wait 2", "click SelectTeamPanel.OnClickToStartGame", "wait 1",
            "click RemindBuyRolePanel.OnClickToBuyRole", "wait 1");
        Assert.Equal(1, Menu.Count(1002));
        Assert.Equal(1003, RoleDataManager.instance.LeftMemberId);
    }

    [Fact]
    public void TheGameStartsWithTheSquadThatThePreviousButtonShows()
    {
        // The save already holds a finished level 1, the team tutorial marked done, and roles 1002
        // and 1005.
        Menu.Saved(saveFolder, ("CurFinishedMaxLevelId", 1), ("Save_Has_Teach" + (int)TeachType.战队开启, 1), ("1002", 1), ("1005", 1));
        Menu.BootToLeaderSelect(saveFolder);
        const string stage = "click UIModelSceneManager.smallStageController.";
        // The small stage's animation callbacks are called by hand, each where the stage would
        // fire it.
        Menu.Type("click SelectRolePanel.OnClickToStartGame", "wait 2", stage + "ExecuteModelAnimCallBack2",
            "click SelectTeamPanel.OnClickToNextTeam", stage + "ExecuteModelCallBack", stage + "ExecuteModelAnimCallBack");
        Assert.Equal(1003, RoleDataManager.instance.RightMemberId);  // the strongest squad: 1001, 1002, 1003

        Menu.Type("click SelectTeamPanel.OnClickToPreviousTeam", "click SelectTeamPanel.OnClickToStartGame");
        // Going back one squad and starting at once gives the squad the previous button shows.
        Assert.Equal(new[] { 1001, 1005, 1002 }, GameControl.Instance.CreatList);
    }

    [Fact]
    public void UpgradeTakesCoinsAndRaisesTheLevelWithTooFewCoinsItOnlyPrompts()
    {
        Menu.BootToLeaderSelect(saveFolder);
        int coins = Menu.Count(2);
        // Role 1001 goes from level 1 to level 2 for 200 coins.
        string rows = Menu.Type("click SelectRolePanel.OnClickToUpgrade", "wait 1", "click RoleUpgradePanel.OnClickToUpgrade", "wait 1", "screen");
        Assert.Equal(2, UDataSupport.Instance.GetItemLevel(1001));
        Assert.Contains("num_qian: 120\n  num_hou: 130", rows);  // the attack row, now and next level
        Assert.Equal(coins - 200, Menu.Count(2));

        // Leaves 10 coins, short of the 300 that level 3 costs.
        UDataSupport.Instance.UseItemCount(2, Menu.Count(2) - 10);  // level 3 costs 300
        string screen = Menu.Type("click RoleUpgradePanel.OnClickToUpgrade", "wait 1", "screen");
        Assert.Contains("desInlackCurrency: 是否花费0.29元购买290个金币", screen);
        Menu.Type("click LackItemPanel.OnClickToBuy", "wait 1");  // the coins' top-up is real money: unpaid
        Assert.Equal(2, UDataSupport.Instance.GetItemLevel(1001));
        // The level and the 10 coins are unchanged after the unpaid buy.
        Assert.Equal(10, Menu.Count(2));
    }

    [Fact]
    public void GradeStepSpendsTheRolesBadges()
    {
        Menu.BootToLeaderSelect(saveFolder);
        UDataSupport.Instance.AddItemCount(200, 10);
        // The grade step uses exactly the 10 of item 200 given, ending at 0.
        Menu.Type("click SelectRolePanel.OnClickToUpgrade", "wait 1", "click RoleUpgradePanel.OnClickToSteppingByBedge", "wait 1");
        Assert.Equal(1, RoleDataManager.instance.GetRoleUpGrade(1001));
        Assert.Equal(0, Menu.Count(200));
    }

    [Fact]
    public void BuyPromptsPriceARoleInBadgesAndPayArmourWithDiamonds()
    {
        Menu.BootToLeaderSelect(saveFolder);
        Assert.Contains("des: 是否花费30暖羊羊徽章购买？", Menu.Type("click RemindBuyRolePanel.Show 1004", "wait 1", "screen"));
        Menu.Type("click RemindBuyRolePanel.OnClickToBuyRole", "wait 1");
        // With no badges held, the buy gives no role.
        Assert.Equal(0, Menu.Count(1004));

        UDataSupport.Instance.AddItemCount(1, 20);
        // The 20 diamonds given pay for armour 4001 in full.
        Menu.Type("click RemindBuyRoleArmourPanel.Show 4001", "wait 1", "click RemindBuyRoleArmourPanel.OnClickToBuy", "wait 1");
        Assert.Equal(1, Menu.Count(4001));
        Assert.Equal(0, Menu.Count(1));
    }

    [Fact]
    public void MissingBadgesAreBoughtWithDiamondsBeforeTheExchange()
    {
        Menu.BootToLeaderSelect(saveFolder);
        // The exchange needs 30 badges, as in the exchange test. With 20 held, 10 are missing, and
        // the 10 diamonds pay for them: both counts end at 0.
        UDataSupport.Instance.AddItemCount(201, 20);
        UDataSupport.Instance.AddItemCount(1, 10);
        Menu.Type("click SelectRolePanel.OnClickToNextRole");
        Menu.StageAnimationEnds();
        Assert.Contains("LackBedgePanel", Menu.Type("click SelectRolePanel.OnClickToExchangeRole", "wait 1", "screen"));

        Menu.Type("click LackBedgePanel.OnClickToBuy", "wait 1");
        Assert.Equal(1, Menu.Count(1002));
        Assert.Equal(0, Menu.Count(201));
        Assert.Equal(0, Menu.Count(1));
    }
}
