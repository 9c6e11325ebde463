using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The menus as the start drives them: a new save, typed commands.</summary>
internal static class Menu
{
    /// <summary>
    /// A first start to the leader select panel, with the first day's gifts claimed (the online
    /// gift's coins, the login reward's coins and role 1003).
    /// </summary>
    public static void BootToLeaderSelect(string saveFolder)
    {
        NewRunOfTheGame();
        EndRun();
        GameHost.Boot(saveFolder);
        Type("wait 3", "click SiGePanel.OnClickToGo", "wait 5", "click MainPanel.logoAni.EndAnimatorCall", "wait 3",
            "click OnlineRewardPanel.OnClickToGetReward", "click LoginRewardPanel.OnClickToGetLoginRewardItem", "wait 1",
            "click GetItemRemindPanel.OnClickToGoBack", "click LoginRewardPanel.OnClickToGoBack", "wait 1",
            "click MainPanel.OnClickToStartGame", "wait 1.5");
    }

    /// <summary>Saved values as an earlier run of the game left them.</summary>
    public static void Saved(string saveFolder, params (string key, int value)[] values)
    {
        StandIn.Reset();
        Application.persistentDataPath = saveFolder;
        foreach ((string key, int value) in values) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A start with the levels before it finished and the team tutorial done (and what the save holds besides): leader,
    /// team, the level map's next level and its briefing's start, till the squad runs.
    /// </summary>
    public static void EnterLevel(int level, string saveFolder, params (string key, int value)[] saved)
    {
        Saved(saveFolder, new[] { ("CurFinishedMaxLevelId", level - 1), ("Save_Has_Teach" + (int)TeachType.战队开启, 1) }.Concat(saved).ToArray());
        BootToLeaderSelect(saveFolder);
        Type("click SelectRolePanel.OnClickToStartGame", "wait 2", "click SelectTeamPanel.OnClickToStartGame", "wait 2",
            "click SelectLevelPanel.OnClickToStartGame", "wait 1", "click LevelTargetPanel.OnClickToStartGame");
        WaitFor(() => GameControl.Instance.isInGame && PlayerControl.Instance.speed > 0, 10);
        Assert.Equal(level, GameControl.Instance.levelId);
    }

    /// <summary>A first start (the first day's gifts left) through the menus' buttons to level 1's briefing.</summary>
    public static void ToLevelOnesBriefing(string saveFolder, params (string key, int value)[] saved)
    {
        Saved(saveFolder, saved);
        NewRunOfTheGame();
        GameHost.Boot(saveFolder);
        Type("wait 3", "click SiGePanel.OnClickToGo", "wait 5", "click MainPanel.logoAni.EndAnimatorCall", "wait 3",
            "click OnlineRewardPanel.OnClickToGoBack", "click LoginRewardPanel.OnClickToGoBack", "wait 1",
            "click MainPanel.OnClickToStartGame", "wait 2", "click SelectRolePanel.OnClickToStartGame", "wait 5",
            "click SelectLevelPanel.OnClickToStartGame", "wait 1");
    }

    /// <summary>Level 1 from a first start loads, plays its story dialog and starts its entrance shot.</summary>
    public static void EnterLevelOne(string saveFolder, params (string key, int value)[] saved)
    {
        ToLevelOnesBriefing(saveFolder, saved);
        Type("click LevelTargetPanel.OnClickToStartGame");
        WaitFor(() => Shows<StoryDialogPanel>(), 10);
        WaitFor(() => !Shows<StoryDialogPanel>(), 15);
        WaitFor(() => CameraAnimation.Instance && CameraAnimation.Instance.gameObject.activeSelf, 10);
    }

    /// <summary>The entrance shot's events bring the three in; then a finger ends the move lesson and the squad runs.</summary>
    public static void RunLevelOne(string saveFolder, params (string key, int value)[] saved)
    {
        EnterLevelOne(saveFolder, saved);
        Type("click CameraAnimFunc.ShowRoleDialog 0", "click CameraAnimFunc.ShowRoleDialog 1", "click CameraAnimFunc.ShowRoleDialog 2",
            "wait 3", "touch 640 360", "wait 1");
    }

    /// <summary>Types the commands; what the last of them printed.</summary>
    public static string Type(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            output.GetStringBuilder().Clear();
            Assert.True(GameHost.Execute(command, output));
        }
        return output.ToString();
    }

    /// <summary>Types the commands, none of which may throw in the game; what the last of them printed.</summary>
    public static string TypeCleanly(params string[] commands)
    {
        string printed = Type(commands);
        Assert.True(StandIn.ExceptionCount == 0, string.Join("\n", StandIn.Exceptions));
        return printed;
    }

    /// <summary>The panels a screen command printed, without their texts.</summary>
    public static string[] Panels(string printed) =>
        printed.Split('\n').Where(line => line.Length > 0 && !line.StartsWith(" ")).Select(line => line.Trim()).ToArray();

    public static bool Shows<T>() where T : UPanelBase<T> => UPanelBase<T>.Instance != null && UPanelBase<T>.Instance.gameObject.activeInHierarchy;

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static void WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Type("wait 0.1");
        Assert.True(done());
    }

    /// <summary>A new run of the game: the main menu has not been shown yet.</summary>
    public static void NewRunOfTheGame()
    {
        typeof(MainPanel).GetField("beFirstShowMain", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
    }

    /// <summary>The animation events of the stage that lowers one role and raises the next.</summary>
    public static void StageAnimationEnds()
    {
        Type("click UIModelSceneManager.stageController.ExecuteModelCallBack",
            "click UIModelSceneManager.stageController.ExecuteModelAnimCallBack", "wait 0.5");
    }

    public static int Count(int itemId) => UDataSupport.Instance.GetItemCount(itemId);

    /// <summary>The SDK's state lasts as long as the program: the next run starts offline and unpaid.</summary>
    public static void EndRun()
    {
        USDKUtils.UCommon.SetMobileNet(false);
        USDKUtils.UPay.CarrierBillingPaid = false;
    }
}
