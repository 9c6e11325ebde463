using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenusTests
{
    public MenusTests()
    {
        StandIn.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Application.persistentDataPath);
        // A new run of the game: the main menu has not been shown yet.
        Menu.NewRunOfTheGame();
    }

    /// <summary>
    /// The menu scene as the start builds it (the UI root and the managers the main menu reads),
    /// then the main menu as the loading panel opens it, for a player who has claimed today's login
    /// reward, with its logo animation ended and its checks run.
    /// </summary>
    private static void OpenMainMenu()
    {
        StandIn.DefineScene("Main", typeof(UIScene), typeof(LevelDataManager), typeof(LoadingWordManager), typeof(LoginRewardManager));
        SceneManager.LoadScene("Main");
        StandIn.Run(0.1f);
        LoginRewardManager.instance.LoginInfo = System.DateTime.Now + "_1";
        UDataSupport.Instance = new UDataSupportImpl();
        MainPanel.Show();
        MainPanel.Instance.logoAni.EndAnimatorCall();
        StandIn.Run(3f);
    }

    [Fact]
    public void SettingsTurnTheSoundOffAndOnAndShowHelp()
    {
        OpenMainMenu();

        MainPanel.Instance.OnClickToSetting();
        Assert.True(SettingPanel.Instance != null && SettingPanel.Instance.gameObject.activeInHierarchy);
        Assert.True(USoundManager.IsPlaying("UI_按钮_购买"));

        SettingPanel.Instance.OnClickToTurnOffVoice();
        StandIn.Run(0.5f);
        Assert.False(USoundManager.IsPlaying("UI_按钮_购买"));
        Assert.False(UIScene.instance.IsMusicOn);

        SettingPanel.Instance.OnClickToTurnOnVoice();
        Assert.True(USoundManager.IsPlaying("UI_按钮_购买"));
        Assert.True(UIScene.instance.IsMusicOn);

        SettingPanel.Instance.OnClickToHelp();
        StandIn.Step(0.1f);
        Assert.StartsWith("游戏帮助", HelpPanel.Instance.helpText.text);
        Assert.True(StandIn.ExceptionCount == 0, string.Join("\n", StandIn.Exceptions));
    }
}
