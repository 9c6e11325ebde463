/*
 * Checks the menus around the levels: the level map and its lock, the star chest and chapter box,
 * the armour offer, the stamina check, the team and online-reward tutorials, and the story dialog.
 * Each test uses its own save folder, may write saved values with Menu.Saved, boots through Menu's
 * helpers and then types commands. FirstStartToLevelMap and ToLevelMapHavingFinished are the two
 * ways onto the map. Tips reads the shown tip texts, and Teaching names the open lesson.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level map and its rewards, the level briefing, the menus' tutorials and the story dialogs.</summary>
public class LevelMenuTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own random save folder.
    /// </summary>
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose() => Menu.EndRun();

    /// <summary>Types the commands; what the last printed. The menus log no exception on the way.</summary>
    private static string Type(params string[] commands) => Menu.TypeCleanly(commands);

    private static bool Shows<T>() where T : UPanelBase<T> => Menu.Shows<T>();

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so only tips that are showing are
    /// read.
    /// </summary>
    private static string[] Tips() => UIScene.instance.tipRoot.GetComponentsInChildren<TipsPanel>().Select(t => t.tips.text).ToArray();

    /// <summary>
    /// Null when TeachPanel is not shown, so a test can assert that no lesson is open.
    /// </summary>
    private static TeachType? Teaching() => Shows<TeachPanel>() ? TeachPanel.Instance.teachType : (TeachType?)null;

    /// <summary>A first start to the level map: no level finished yet, so the leader goes straight to the map.</summary>
    private void FirstStartToLevelMap()
    {
        // With nothing saved, the leader's start button leads straight to the map within 1.5
        // seconds, with no team panel in between.
        Menu.BootToLeaderSelect(saveFolder);
        Type("click SelectRolePanel.OnClickToStartGame", "wait 1.5");
    }

    /// <summary>A start with levels finished, the team tutorial done: leader, team, then the map.</summary>
    private void ToLevelMapHavingFinished(int level)
    {
        // Writes the finished level and the team tutorial's key before booting, so the team panel
        // is passed without its tutorial.
        Menu.Saved(saveFolder, ("CurFinishedMaxLevelId", level), ("Save_Has_Teach" + (int)TeachType.战队开启, 1));
        Menu.BootToLeaderSelect(saveFolder);
        Type("click SelectRolePanel.OnClickToStartGame", "wait 2", "click SelectTeamPanel.OnClickToStartGame", "wait 1.5");
    }

    [Fact]
    public void LevelMapOpensTheBriefingOfTheNextLevel()
    {
        FirstStartToLevelMap();
        // A first start shows the first chapter's label on the map.
        Assert.Contains("levelControlTX: 1-5关", Type("screen"));

        // LevelItem[0] opens level 1's briefing.
        string briefing = Type("click LevelItem[0].OnClickToChooseLevel", "wait 1", "screen");
        Assert.Contains("level: 第1关", briefing);
        Assert.Contains("levelTargetDes: 击败爆爆博士", briefing);
    }

    [Fact]
    public void WithThreeLevelsWonTheMapTurnsToTheNextLevel()
    {
        ToLevelMapHavingFinished(3);
        Assert.Equal(72, UIModelSceneManager.instance.levelModelTF.eulerAngles.x, 1);  // by level 4's 108° round the map, less levelCurFinishAngleV3's 36°
        Assert.Contains("level: 第4关", Type("click LevelItem[3].OnClickToChooseLevel", "wait 1", "screen"));
    }

    [Fact]
    public void ALevelPastTheNextOneIsLocked()
    {
        FirstStartToLevelMap();
        // LevelItem[2] is level 3, two past the next level, so no briefing opens.
        Type("click LevelItem[2].OnClickToChooseLevel", "wait 1");
        Assert.False(Shows<LevelTargetPanel>());
    }

    [Fact]
    public void StarChestPaysOnceTheChaptersStarsAreEnough()
    {
        // Level 1 at 3 stars and level 2 at 1 makes 4 stars in all, and the first chest refuses
        // them with a tip and no coins.
        ToLevelMapHavingFinished(2);
        LevelDataManager.instance.SetLevelStarNum(1, 3);
        LevelDataManager.instance.SetLevelStarNum(2, 1);
        int coins = Menu.Count(2);

        Type("click LevelStarRewardInfo.OnClickToGetReward 0");
        Assert.Contains("获得星星数不够哦！", Tips());
        Assert.Equal(coins, Menu.Count(2));

        // Raising level 2 to 2 stars, 5 in all, lets the same chest pay 1000 coins.
        LevelDataManager.instance.SetLevelStarNum(2, 2);
        Type("click LevelStarRewardInfo.OnClickToGetReward 0", "wait 1");
        Assert.Equal(coins + 1000, Menu.Count(2));

        // A second claim shows the already-claimed tip and pays nothing.
        Type("click LevelStarRewardInfo.OnClickToGetReward 0", "wait 1");
        Assert.Contains("奖励已领取", Tips());
        Assert.Equal(coins + 1000, Menu.Count(2));
    }

    [Fact]
    public void ChapterBoxShowsItsRewardsAndPaysThem()
    {
        ToLevelMapHavingFinished(5);
        // All five levels at 3 stars. Chest index 2 opens the chapter box panel instead of paying
        // at once.
        for (int level = 1; level <= 5; level++) LevelDataManager.instance.SetLevelStarNum(level, 3);
        int coins = Menu.Count(2);

        string box = Type("click LevelStarRewardInfo.OnClickToGetReward 2", "wait 1", "screen");
        Assert.Contains("titleText: 第1-5关奖励", box);
        // The rewards print in order, 2000 and then 20, each on its own line.
        Assert.Contains("rewardNum: 2000\n  rewardNum: 20\n", box);
        Assert.Contains("btnText: 领取", box);
        Type("click RewardItemPanel.OnClickToGetReward", "wait 1");
        Assert.Equal(coins + 2000, Menu.Count(2));
        Assert.Equal(20, Menu.Count(1));
        // The claim is recorded, as HasGetStarReward(0, 2) reports.
        Assert.True(LevelDataManager.instance.HasGetStarReward(0, 2));

        // The box stays open behind the rewards' pop-up; its button pays no second time.
        Type("click RewardItemPanel.OnClickToGetReward", "wait 1");
        Assert.Equal(coins + 2000, Menu.Count(2));
        Assert.Equal(20, Menu.Count(1));
    }

    [Fact]
    public void MapOffersTheChaptersArmourOnceItsLevelIsFinished()
    {
        // With level 2 finished, the map shows the armour offer for level 2. Claiming it gives one
        // armour item and closes the offer panel.
        ToLevelMapHavingFinished(2);
        string offer = Type("screen");
        Assert.Contains("levelNum: 2", offer);
        Assert.Contains("btnText: 领取", offer);

        Type("click LevelAppointPanel.OnClickToGetReward", "wait 1");
        Assert.Equal(1, Menu.Count((int)ItemID.美羊羊铠甲装));
        Assert.False(Shows<LevelAppointPanel>());
    }

    [Fact]
    public void WithoutStaminaTheBriefingOffersStaminaAndStartsNothing()
    {
        FirstStartToLevelMap();
        Type("click LevelItem[0].OnClickToChooseLevel", "wait 1");
        // Stamina is set to 0 only after the briefing is open.
        StrengthManager.instance.StrengthNum = 0;

        // No stamina is taken, no level is recorded as challenged and no loading starts. The map
        // stays up under the lack-of-stamina panel.
        Type("click LevelTargetPanel.OnClickToStartGame", "wait 1");
        Assert.True(Shows<LackStrengthPanel>());
        Assert.Equal(0, StrengthManager.instance.StrengthNum);
        Assert.Equal(0, LevelDataManager.instance.GetCurChallengedLevelId());
        Assert.False(Shows<LoadingGamePanel>());
        Assert.True(Shows<SelectLevelPanel>());
    }

    [Fact]
    public void TeamTutorialWalksThroughBothMembersAndOpensTheStart()
    {
        // Only level 1 is saved as finished, without the team tutorial's key, so the team panel
        // opens with its tutorial.
        Menu.Saved(saveFolder, ("CurFinishedMaxLevelId", 1));
        Menu.BootToLeaderSelect(saveFolder);
        Type("click SelectRolePanel.OnClickToStartGame", "wait 1");
        // The small stage's animation events are fired by hand through this click prefix.
        const string stage = "click UIModelSceneManager.smallStageController.";

        Type(stage + "ExecuteModelCallBack", stage + "ExecuteModelAnimCallBack", stage + "SetTeachLeftMember", "wait 0.5");
        Assert.Equal(TeachType.切换左队员蓝色指引, Teaching());
        // Each change button is found by its PlayerType and pressed by calling ChangeMember
        // directly.
        UnityEngine.Object.FindObjectsOfType<TeamPanelChangeMember>().Single(button => button.type == PlayerType.左).ChangeMember();
        Type("wait 1");
        Assert.Equal(TeachType.快速切换左队员, Teaching());
        Type("click QuickSelectMemberItem.OnClickToSelectMember", "wait 0.5",
            stage + "ExecuteModelCallBack2", stage + "SetTeachRightMember", "wait 0.5");
        Assert.Equal(TeachType.切换右队员蓝色指引, Teaching());
        UnityEngine.Object.FindObjectsOfType<TeamPanelChangeMember>().Single(button => button.type == PlayerType.右).ChangeMember();
        Type("wait 1");
        Assert.Equal(TeachType.快速切换右队员, Teaching());
        Type("click QuickSelectMemberItem.OnClickToSelectMember", "wait 0.5", stage + "ExecuteModelAnimCallBack2");

        Assert.Contains("dialogText: 有了战队，小伙伴们就能一起出战了！点开始游戏，出发吧！", Type("wait 1", "screen"));
        Type("wait 4");
        Assert.Null(Teaching());
        Assert.True(SelectTeamPanel.Instance.startBtnTF.gameObject.activeSelf);
        // Finishing saves the team tutorial's key as 1, the same key that ToLevelMapHavingFinished
        // writes.
        Assert.Equal(1, UPlayerUtils.GetInt("Save_Has_Teach" + (int)TeachType.战队开启, 0));
    }

    [Fact]
    public void OnlineRewardTutorialShowsOnceAndIsSaved()
    {
        ToLevelMapHavingFinished(1);
        // The online-reward lesson must be open two seconds after the map appears.
        Type("wait 2");  // the map's first second, the red packet's tip, its slide back
        Assert.Equal(TeachType.在线奖励, Teaching());
        // The packet animation's end is clicked by hand. The lesson then closes and the packet
        // panel opens.
        Type("click RedPacketController.OnClickToRedPacket", "wait 1", "click SelectLevelPanel.redPacketControl.redPacketAni.EndAnimatorCall", "wait 1");
        Assert.Null(Teaching());
        Assert.True(Shows<RedPacketPanel_30>());

        // The next run of the game opens the map with the tutorial done.
        Menu.EndRun();
        // A fresh boot into the same folder reads the saved flag, so no lesson opens on the map
        // this time.
        Menu.BootToLeaderSelect(saveFolder);
        Type("click SelectRolePanel.OnClickToStartGame", "wait 2", "click SelectTeamPanel.OnClickToStartGame", "wait 3.5");
        Assert.True(Shows<SelectLevelPanel>());
        Assert.Null(Teaching());
    }

    [Fact]
    public void LevelStoryPlaysItsLinesOnceAndIsSaved()
    {
        Menu.BootToLeaderSelect(saveFolder);
        int ended = 0;
        // Show returns true when the lines play. The end callback runs once, when the dialog
        // closes within 7 seconds.
        Assert.True(StoryDialogPanel.Show(1, ItemID.Role1, DialogPath.关卡开始, Vector3.zero, true, () => ended++));
        Type("wait 1");
        Assert.True(Shows<StoryDialogPanel>());
        Type("wait 6");
        Assert.False(Shows<StoryDialogPanel>());
        Assert.Equal(1, ended);

        // For the same level and path a second time, Show returns false, calls the end callback at
        // once and shows nothing.
        Assert.False(StoryDialogPanel.Show(1, ItemID.Role1, DialogPath.关卡开始, Vector3.zero, true, () => ended++));
        Assert.Equal(2, ended);
        Assert.False(Shows<StoryDialogPanel>());
    }
}
