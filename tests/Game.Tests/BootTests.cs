using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public BootTests()
    {
        StandIn.Reset();
        Application.persistentDataPath = saveFolder;
        NewRunOfTheGame();
    }

    /// <summary>The main menu has not been shown yet in this run of the program.</summary>
    private static void NewRunOfTheGame()
    {
        typeof(MainPanel).GetField("beFirstShowMain", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
    }

    /// <summary>Types the commands as the start reads them; the panels the last of them shows.</summary>
    private static string[] Type(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            output.GetStringBuilder().Clear();
            Assert.True(GameHost.Execute(command, output));
        }
        Assert.True(StandIn.ExceptionCount == 0, string.Join("\n", StandIn.Exceptions));
        return output.ToString().Split('\n').Where(line => line.Length > 0 && !line.StartsWith(" ")).Select(line => line.Trim()).ToArray();
    }

    [Fact]
    public void FirstStartSkipsTheSplashToTheMainMenuWhichOpensTheFirstDayPopUps()
    {
        GameHost.Boot(saveFolder);
        Assert.Equal(new[] { "SiGePanel" }, Type("wait 1", "screen"));
        Assert.Equal(new[] { "MainPanel" }, Type("wait 2", "click SiGePanel.OnClickToGo", "wait 5", "screen"));

        // The logo animation's end event lets the menu run its first checks: offline, today's login reward unclaimed.
        Assert.Equal(new[] { "MainPanel", "OnlineRewardPanel", "LoginRewardPanel" },
            Type("click MainPanel.logoAni.EndAnimatorCall", "wait 1", "screen"));
    }

    [Fact]
    public void LaterStartsGoStraightToTheLoadingPanel()
    {
        GameHost.Boot(saveFolder);
        Type("wait 3", "click SiGePanel.OnClickToGo", "wait 5");
        NewRunOfTheGame();

        GameHost.Boot(saveFolder);
        Assert.Equal(new[] { "LoadingUIPanel" }, Type("wait 0.1", "screen"));
        Assert.Equal(new[] { "MainPanel" }, Type("wait 5", "screen"));
    }
}
