/*
 * Drives the game through its menus with typed commands to check the retention features: gift
 * codes, login rewards, daily tasks, the online gift, timed red packets, stamina, tips, the
 * licence screen and missed SDK orders. Each test gets its own save folder, and the constructor
 * resets the shared runtime and menu state before anything boots. Earlier-run data is written into
 * PlayerPrefs with Saved before StartToMainMenu, because the managers read it while booting.
 * Results are then read back through Count, Shows and Tips. Some tests set manager fields such as
 * LoginInfo, lastRecoverStrengthTime or task progress between Type calls, which moves a clock or a
 * day without waiting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using USDKUtils;
using Xunit;

/// <summary>The menus' retention jobs, tips, the licence screen and missed orders.</summary>
public class RetentionTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own random folder and no
    /// save leaks from one test into another.
    /// </summary>
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public RetentionTests()
    {
        StandIn.Reset();
        // Set before any boot, so every save the run makes lands in this test's folder;
        // GameHost.Boot later receives the same path.
        Application.persistentDataPath = saveFolder;
        // A new run of the game: the main menu has not been shown yet.
        Menu.NewRunOfTheGame();
    }

    /// <summary>Types the commands as the start reads them; what the last one printed.</summary>
    private static string Type(params string[] commands) => Menu.TypeCleanly(commands);

    /// <summary>Starts the game on the save folder and plays the first start to the main menu, its first checks run.</summary>
    private void StartToMainMenu()
    {
        GameHost.Boot(saveFolder);
        // The waits give the splash, the SiGePanel step and the logo their time, and ending the
        // logo animation lets the main menu run its first checks, which open the login reward and
        // online gift panels the tests then click or close.
        Type("wait 3", "click SiGePanel.OnClickToGo", "wait 5", "click MainPanel.logoAni.EndAnimatorCall", "wait 3");
    }

    /// <summary>Today's date as the server sends it.</summary>
    private static string Today() => DateTime.Today.ToString("yyyy-MM-dd");

    /// <summary>
    /// The tests read item 2 as coins and 270 as stamina; item 1 is what the stamina test's diamond
    /// price is paid from.
    /// </summary>
    private static int Count(int itemId) => UDataSupport.Instance.GetItemCount(itemId);

    private static bool Shows<T>() where T : UPanelBase<T> => Menu.Shows<T>();

    /// <summary>
    /// Gathers the text of each tip panel under the tip root, in child order; an empty array means
    /// no tip is showing.
    /// </summary>
    private static string[] Tips() => UIScene.instance.tipRoot.GetComponentsInChildren<TipsPanel>().Select(t => t.tips.text).ToArray();

    /// <summary>Saved data as an earlier run of the game left it.</summary>
    private void Saved(params (string key, object value)[] values)
    {
        // An int goes through SetInt; anything else goes through ToString, so a DateTime is stored
        // in the current culture's default format and ticks, being a long, are stored as text.
        foreach ((string key, object value) in values)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, value.ToString());
        }
        // Written out before the boot, so the managers find these values when they start.
        PlayerPrefs.Save();
    }

    [Fact]
    public void GiftCodeAsksForTheNetworkAndAWrongCodeGivesNothing()
    {
        StartToMainMenu();
        // Confirming while offline must keep the exchange panel open and show only the network
        // tip.
        Type("click LoginRewardPanel.OnClickToGoBack", "click MainPanel.OnClickToExchangePanel", "click ExchangePanel.OnClickToConfirm", "wait 0.1");
        Assert.True(Shows<ExchangePanel>());
        Assert.Equal(new[] { "请保持网络连接" }, Tips());

        // Taking the online gift turns the network on, so the next confirm reaches the code check;
        // the coins are read after the gift, so only the exchange's effect is compared.
        Type("click OnlineRewardPanel.OnClickToGetReward", "wait 3");
        int coins = Count(2);
        Type("click ExchangePanel.cdKeyText.set_text WRONG", "click ExchangePanel.OnClickToConfirm", "wait 0.1");
        Assert.True(Shows<ExchangePanel>());
        Assert.Equal(coins, Count(2));
        // The 3-second wait has cleared the earlier tips, so an empty list shows that the wrong
        // code raised no tip.
        Assert.Empty(Tips());
    }

    [Fact]
    public void FirstDayLoginRewardGivesItsItemsAndClosesThePanel()
    {
        StartToMainMenu();
        // The \r characters are stripped so that the multi-line match does not depend on the
        // screen dump's line endings.
        Assert.Contains("LoginTipsPanel\n  rewardNum: x1000\n  rewardName: 懒羊羊\n  rewardNum: x2000\n  rewardNum: x5",
            Type("click LoginRewardPanel.OnClickToShowDetials", "wait 0.1", "screen").Replace("\r", ""));
        Type("click LoginTipsPanel.OnClickToGoBack");

        // The claim opens the item reminder, which is closed the way a player would close it
        // before the wait.
        Type("click LoginRewardPanel.OnClickToGetLoginRewardItem", "click GetItemRemindPanel.OnClickToGoBack", "wait 3");
        Assert.Equal(1000, Count(2));
        Assert.Equal(1, Count(1003));
        Assert.False(Shows<LoginRewardPanel>());
        Assert.True(LoginRewardManager.instance.IsTodayGetLoginReward());
    }

    [Fact]
    public void LoginRewardIsClaimedOnceADayAndTheNextDayGivesTheNextDaysReward()
    {
        StartToMainMenu();
        Type("click LoginRewardPanel.OnClickToGetLoginRewardItem", "click GetItemRemindPanel.OnClickToGoBack", "wait 3");
        // Reopening the panel directly skips the main menu's daily check, so this tests a second
        // claim on the same day.
        USingletonMono<UPanelManager>.Instance.OpenPanel<LoginRewardPanel>(null, true);
        Type("wait 0.1", "click LoginRewardPanel.OnClickToGetLoginRewardItem", "wait 0.1");
        // Still 1000: the second claim paid nothing and only raised the already-claimed tip.
        Assert.Equal(1000, Count(2));
        Assert.Contains("已领取", Tips());

        // The date is moved back a day while the day count stays at 1, so the next claim counts as
        // day two; the last assert expects the suffix to become _2.
        LoginRewardManager.instance.LoginInfo = DateTime.Now.AddDays(-1) + "_1";
        // Hiding the panel before reopening it gives it a fresh open with the back-dated LoginInfo
        // in place.
        USingletonMono<UPanelManager>.Instance.HidePanel<LoginRewardPanel>(true);
        USingletonMono<UPanelManager>.Instance.OpenPanel<LoginRewardPanel>(null, true);
        int stamina = Count(270);
        Type("wait 0.1", "click LoginRewardPanel.OnClickToGetLoginRewardItem", "wait 3");
        // 3000 = 1000 from day one + 2000 from day two; day two also adds 5 stamina.
        Assert.Equal(3000, Count(2));
        Assert.Equal(stamina + 5, Count(270));
        Assert.EndsWith("_2", LoginRewardManager.instance.LoginInfo);
    }

    [Fact]
    public void DailyTaskRewardIsClaimedWhenTheGoalIsMetAndTwiceAtMost()
    {
        // Today's tasks as drawn earlier: gain coins, pass levels, beat bosses.
        Saved(("DayTask_DateTime", Today()), ("CurDayTask_0_TaskType", 1), ("CurDayTask_1_TaskType", 0), ("CurDayTask_2_TaskType", 2));
        // Booting with today's date already saved makes the task manager keep these task types
        // instead of drawing new ones.
        StartToMainMenu();
        Type("click DayTaskPanel.Show");
        // The array is read only once, so the later asserts rely on Show refreshing these same row
        // objects.
        DayTaskPanel.TaskShow[] rows = DayTaskPanel.Instance.taskShowList;
        Assert.Equal(new[] { "累计获得金币1000个", "通过任意关卡1次", "击败任意首领1次" }, rows.Select(r => r.taskInfoText.text));
        Assert.Equal("0/1000", rows[0].taskProgressText.text);
        Assert.False(rows[0].btnGet.activeSelf);

        // The online gift's coins count toward the coin task.
        Type("click OnlineRewardPanel.OnClickToGetReward", "click DayTaskPanel.Show");
        Assert.Equal("1000/1000", rows[0].taskProgressText.text);
        Assert.True(rows[0].btnGet.activeSelf);

        // A second tap while the row slides away to the next goal pays nothing.
        Type("click DayTaskPanel.OnClickToGetDayTaskReward 0", "wait 2.2", "click DayTaskPanel.OnClickToGetDayTaskReward 0", "wait 2");
        // 1300 = 1000 from the online gift + 300 from the one claim that counted, and the row now
        // shows its next goal.
        Assert.Equal(1300, Count(2));
        Assert.Equal("累计获得金币3000个", rows[0].taskInfoText.text);
        Assert.False(rows[0].btnGet.activeSelf);

        DayTaskManager.instance.SetTaskProgerss(TaskType.获得金币, 2000);
        Type("click DayTaskPanel.Show", "click DayTaskPanel.OnClickToGetDayTaskReward 0", "wait 3");
        // 1900 = 1300 + 600 paid for the 3000-coin goal; after this last goal the row shows its
        // claimed mark instead of the button.
        Assert.Equal(1900, Count(2));
        Assert.True(rows[0].hasGet.activeSelf);
        Assert.False(rows[0].btnGet.activeSelf);
    }

    [Fact]
    public void DailyTasksAreDrawnAgainOnANewDay()
    {
        // Yesterday's tasks, the first one done and claimed.
        Saved(("DayTask_DateTime", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")), ("CurDayTask_0_TaskProgress", 1000), ("CurDayTask_0_BeFinish", 1));
        StartToMainMenu();
        // Booting with yesterday's saved date makes the manager draw new tasks: the date is
        // rewritten to today, and the first task's progress and finished flag are cleared.
        Assert.Equal(Today(), PlayerPrefs.GetString("DayTask_DateTime"));
        Assert.Equal(0, DayTaskManager.instance.GetCurDayTask(0).taskProgressNum);
        Assert.False(DayTaskManager.instance.GetCurDayTask(0).beFinish);
    }

    [Fact]
    public void OfflineStartOffersTheOnlineGiftWhichTurnsTheNetworkOn()
    {
        // Nothing in this test turns the network on, so the start is offline and the main menu
        // offers the online gift.
        StartToMainMenu();
        Assert.True(Shows<OnlineRewardPanel>());
        Type("click OnlineRewardPanel.OnClickToGetReward", "wait 0.1");
        Assert.Equal(1000, Count(2));
        Assert.True(UCommon.IsHaveInternet);
        Assert.False(Shows<OnlineRewardPanel>());
        Assert.Equal(new[] { "恭喜获得1000金币" }, Tips());
    }

    [Fact]
    public void OnlineGiftIsGivenOnceADay()
    {
        StartToMainMenu();
        Type("click OnlineRewardPanel.OnClickToGetReward", "wait 3");
        USingletonMono<UPanelManager>.Instance.OpenPanel<OnlineRewardPanel>(null, true);
        Type("click OnlineRewardPanel.OnClickToGetReward", "wait 0.1");
        Assert.Equal(1000, Count(2));
        Assert.Equal(new[] { "今日已领取" }, Tips());

        // The last claim is moved back to yesterday in the short date format, which makes the gift
        // due again; 2000 = 1000 on each of two days.
        Saved(("lastTimeGetOnlineReward", DateTime.Today.AddDays(-1).ToString("d")));
        USingletonMono<UPanelManager>.Instance.OpenPanel<OnlineRewardPanel>(null, true);
        Type("click OnlineRewardPanel.OnClickToGetReward");
        Assert.Equal(2000, Count(2));
    }

    [Fact]
    public void RedPacketPaysItsRewardOnceItsTimeOnlineIsUp()
    {
        // An earlier run turned the network on; the first packet's five minutes began six minutes ago
        // (a packet's day starts at midnight, so in the first minutes of a day none is due yet).
        UCommon.SetMobileNet(true);
        Saved(("ON_LINE_lastDateTime", DateTime.Now.AddMinutes(-6)));
        StartToMainMenu();
        Assert.True(RedPacketManager.instance.CanGetReward());

        // Show false opens the packet panel by hand, and the due packet offers 2000 with its claim
        // label.
        Assert.Contains("RedPacketPanel_30\n  rewardNum: x2000\n  freeText: 领 取", Type("click RedPacketPanel_30.Show false", "screen").Replace("\r", ""));
        int coins = Count(2);
        Type("click RedPacketPanel_30.OnClickToFreeReward", "wait 3");
        Assert.Equal(coins + 2000, Count(2));
        // Once the claim is paid, no packet is due, the button switches to its confirm label, and
        // the panel already shows the next packet's 1000.
        Assert.False(RedPacketManager.instance.CanGetReward());
        Assert.Equal("确 定", RedPacketPanel_30.Instance.freeText.text);
        Assert.Equal("x1000", RedPacketPanel_30.Instance.rewardItemList[0].rewardNum.text);

        // Before its time is up the next packet gives nothing.
        Type("click RedPacketPanel_30.OnClickToFreeReward");
        Assert.Equal(coins + 2000, Count(2));
        // Pressing the button when nothing is due closes the panel instead of paying.
        Assert.False(Shows<RedPacketPanel_30>());
    }

    [Fact]
    public void TheFourthTimedRedPacketEndsTheDayAndTheNextDayStartsAgain()
    {
        UCommon.SetMobileNet(true);
        // BeFirstOnLine 0 and time index 3 (counted from 0) place this run past the first-online
        // packet, at the fourth timed packet.
        Saved(("ON_LINE_BeFirstOnLine", 0), ("ON_LINE_CurOnLineTimeIndex", 3));
        StartToMainMenu();
        // The fourth timed packet is due (as the tutorial makes a packet due at once).
        RedPacketManager.instance.SetInitReward();
        Type("click RedPacketPanel_30.Show false", "click RedPacketPanel_30.OnClickToFreeReward", "wait 3");
        Assert.True(RedPacketManager.instance.beHasGetRewardMaxTime);
        Assert.Equal("在线奖励已领完，明天可重新领取", RedPacketPanel_30.Instance.tipDetialText.text);

        // The last online time is moved back a day, then a new run boots on the same folder; it
        // must reset the day's maximum flag and the packet index to 0.
        Saved(("ON_LINE_lastDateTime", DateTime.Now.AddDays(-1)));
        Menu.NewRunOfTheGame();
        GameHost.Boot(saveFolder);
        Type("wait 3");
        Assert.False(RedPacketManager.instance.beHasGetRewardMaxTime);
        Assert.Equal(0, RedPacketManager.instance.GetCurOnLineIndex());
    }

    [Fact]
    public void LackOfStaminaIsBoughtWithDiamonds()
    {
        // Keys are item ids as strings, holding 12 stamina and 40 of item 1; the recovery time is
        // set to now so that no stamina comes back during the test.
        Saved(("270", 12), ("1", 40), ("lastRecoverStrengthTime", DateTime.Now.Ticks));
        StartToMainMenu();
        // 8 is the gap from the saved 12 up to the 20 maximum.
        Assert.Contains("体力不足，是否花费40钻石购买8点体力？", Type("click LoginRewardPanel.OnClickToGoBack", "click MainPanel.OnClickToStartGame", "wait 2",
            "click SelectRolePanel.OnClickToStrengthPanel", "screen"));
        Type("click LackStrengthPanel.OnClickToBuy");
        Assert.Equal(20, StrengthManager.instance.StrengthNum);
        Assert.Equal(0, Count(1));
        Assert.False(Shows<LackStrengthPanel>());
    }

    [Fact]
    public void StaminaComesBackOneEveryTenMinutesUpToTwenty()
    {
        StartToMainMenu();
        StrengthManager strength = StrengthManager.instance;
        strength.StrengthNum = 5;
        // Setting the recovery time back moves the clock without waiting; at 9 minutes no point is
        // due yet.
        strength.lastRecoverStrengthTime = DateTime.Now.AddMinutes(-9);
        Type("wait 0.1");
        Assert.Equal(5, strength.StrengthNum);

        strength.lastRecoverStrengthTime = DateTime.Now.AddMinutes(-35);
        Type("wait 0.1");
        // 35 minutes hold three whole 10-minute steps, so 5 + 3 = 8. The leftover 5 minutes are
        // dropped: the recovery time resets to about now, so the next point is more than 9 minutes
        // away.
        Assert.Equal(8, strength.StrengthNum);
        Assert.True(DateTime.Now - strength.lastRecoverStrengthTime < TimeSpan.FromMinutes(1));
        Assert.True(strength.remainTime > TimeSpan.FromMinutes(9));

        strength.StrengthNum = 19;
        strength.lastRecoverStrengthTime = DateTime.Now.AddMinutes(-35);
        Type("wait 0.1");
        // From 19, three due steps would give 22, but the count stops at 20.
        Assert.Equal(20, strength.StrengthNum);
        Assert.True(strength.IsMaxStrength());
        strength.StrengthNum = 25;  // as a login reward can leave it
        Assert.True(strength.IsMaxStrength());
    }

    [Fact]
    public void TipsShowAndGoAway()
    {
        StartToMainMenu();
        GameTipsPanel.Show(GameTipType.提示字, "体力不满");
        // The text argument is looked up as a key, and the tip shows the looked-up text with {0}
        // and {1} left unfilled.
        Assert.Equal(new[] { "体力不足，是否花费{0}钻石购买{1}点体力？" }, Tips());
        Type("wait 2.5");
        Assert.Empty(Tips());

        GameTipsPanel.Show(GameTipType.关卡未解锁, "未解锁", false);
        // This tip type appears as a GameTipItem in the game tips panel, not under the tip root.
        GameTipItem tip = UIScene.instance.gameTipsPanel.GetComponentInChildren<GameTipItem>();
        Assert.Equal("未解锁", tip.tipText.text);
        Type("wait 1.1");
        Assert.False(tip.gameObject.activeSelf);
        GameTipsPanel.Show(GameTipType.关卡未解锁);
        // The same item object is shown again by a later Show of the same type, even without text.
        Assert.True(tip.gameObject.activeSelf);
    }

    [Fact]
    public void LicenceScreenShowsOnlyOnTheCUChannel()
    {
        StartToMainMenu();
        // Off the CU channel the licence panel is never created.
        Assert.True(BanHaoPanel.Instance == null);

        // IsCU is static, so the finally resets it even if the start throws, and it cannot leak
        // into other tests.
        UChannelID.IsCU = true;
        try
        {
            Menu.NewRunOfTheGame();
            StartToMainMenu();
        }
        finally
        {
            UChannelID.IsCU = false;
        }
        Assert.True(Shows<BanHaoPanel>());
        Type("click BanHaoPanel.OnClickToGoBack");
        // A back tap right after the start is ignored; after 3 seconds the same tap closes the
        // panel.
        Assert.True(Shows<BanHaoPanel>());
        Type("wait 3", "click BanHaoPanel.OnClickToGoBack");
        Assert.False(Shows<BanHaoPanel>());
    }

    [Fact]
    public void MissedOrdersAreGivenWhenTheSdkReportsThem()
    {
        StartToMainMenu();
        // The argument is a JSON object of order ids to counts, given as the SDK would report it.
        Type("click SDKBaseLink.MissionOrders {\"1\":1,\"12\":2,\"13\":0}");
        Assert.Equal(1, Count(500));
        Assert.Equal(120000, Count(2));
        Assert.Equal(0, Count(523));
    }
}
