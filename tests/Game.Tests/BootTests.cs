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
        Menu.NewRunOfTheGame();
    }

    /// <summary>Types the commands as the start reads them; the panels the last of them shows.</summary>
    private static string[] Type(params string[] commands) => Menu.Panels(Menu.TypeCleanly(commands));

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
