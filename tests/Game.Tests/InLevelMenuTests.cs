/*
 * Drives level 1 through commands typed into the game host and checks the panels seen inside it:
 * the loading panel, the HUD, pause and quit, the lessons and story, the revive, the result with
 * its treasure box, and the UIInterface calls. Each test starts from its own temporary save folder
 * and reaches the level through Menu's boot helpers. It then types click, wait, touch and screen
 * commands and reads either the printed screen text or the panels' fields. Every command goes
 * through Menu.TypeCleanly, so any exception counted by StandIn fails the test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The panels inside level 1 from a first start: the loading panel, the HUD, pause and quit,
/// the level's lessons and story, the revive, the result and the game's calls to the HUD.
/// </summary>
public class InLevelMenuTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own random folder under the
    /// temp path and no save carries over from one test to the next.
    /// </summary>
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    // The level's scripts let go of the game events they listen to.
    public void Dispose()
    {
        // StandIn is reset first, then Menu.EndRun turns the mobile network off and clears
        // CarrierBillingPaid, so the next test's run starts offline and unpaid.
        StandIn.Reset();
        Menu.EndRun();
    }

    /// <summary>Types the commands; what the last printed. No exception on the way.</summary>
    private static string Type(params string[] commands) => Menu.TypeCleanly(commands);

    /// <summary>
    /// True only while the panel's singleton exists and its GameObject is active in the hierarchy,
    /// so a panel that was built but then hidden counts as not shown.
    /// </summary>
    private static bool Shows<T>() where T : UPanelBase<T> => Menu.Shows<T>();

    /// <summary>
    /// Polls in steps of 0.1 game seconds for at most 150 steps, which is 15 seconds. Unlike
    /// Menu.WaitFor it asserts nothing afterwards, so a timeout is reported by the caller's next
    /// assertion.
    /// </summary>
    private static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 150 && !done(); i++) Type("wait 0.1");
    }

    /// <summary>
    /// Passes this test's save folder on, so the given keys are written with PlayerPrefs.SetInt by
    /// Menu.Saved before the game boots.
    /// </summary>
    private void RunLevelOne(params (string key, int value)[] saved) => Menu.RunLevelOne(saveFolder, saved);

    /// <summary>The HUD slides in once the lesson is over and the level's target has shown.</summary>
    private GameRunPanel RunLevelOneToTheHud(params (string key, int value)[] saved)
    {
        RunLevelOne(saved);
        // Waits in 0.5-second steps, up to 40 of them (20 seconds), for the HP bars' object to
        // become active. It returns the panel even when the wait runs out, and leaves that case to
        // the caller's assertions.
        for (int i = 0; i < 40 && !GameRunPanel.Instance.roleHPController.gameObject.activeInHierarchy; i++) Type("wait 0.5");
        return GameRunPanel.Instance;
    }

    /// <summary>Hits that kill the squad, as the enemies' bullets deal them.</summary>
    private static void KillTheSquad()
    {
        // ToArray walks a snapshot, so the loop does not depend on whether OnHurt changes
        // playerList. A 100-damage hit lands half a second before the 99999 one.
        foreach (PlayerBase player in PlayerControl.Instance.playerList.ToArray()) player.OnHurt(100, false);
        Type("wait 0.5");
        foreach (PlayerBase player in PlayerControl.Instance.playerList.ToArray()) player.OnHurt(99999, false);
        // Three seconds let the deaths play out before callers read the revive panel.
        Type("wait 3");
    }

    /// <summary>The win as the level's boss or door sets it off, through the win shot's event and the closing story to the result.</summary>
    private static void WinLevelOne()
    {
        // The two animation events are clicked by hand one second apart, then the result panel is
        // awaited for up to 15 seconds without an assertion.
        Type("click GameControl.PlayGameWinCamera", "wait 1", "click CameraAnimFunc.ShowPlayerWinAnim");
        WaitFor(() => Shows<GameResultPanel>());
    }

    [Fact]
    public void TheBriefingsStartShowsTheLoadingPanelsWordAndProgressThenTheHud()
    {
        Menu.ToLevelOnesBriefing(saveFolder);
        // The screen printed right after the click must already show the loading word and 0%.
        string loading = Type("click LevelTargetPanel.OnClickToStartGame", "screen");
        Assert.Contains("loadingWord: 第一次加载需要较长时间，请耐心等待", loading);
        Assert.Contains("progressText: 0%", loading);

        loading = Type("wait 0.1", "screen");
        float progress = LoadingGamePanel.Instance.progressRatController.GetPercent();
        // After 0.1 seconds the loading must be under way but not finished.
        Assert.InRange(progress, 0.1f, 0.98f);
        // The percent text is the progress truncated, not rounded: a progress of 0.457 prints as
        // 45%.
        Assert.Contains("progressText: " + (int)(progress * 100) + "%", loading);
        // Three more seconds are enough for the loading panel to give way to the HUD.
        Type("wait 3");
        Assert.True(Shows<GameRunPanel>());
        Assert.False(Shows<LoadingGamePanel>());
    }

    [Fact]
    public void TheHudFollowsTheSquadsHpCombosTheBossAndItsSkills()
    {
        // The mech skill lesson of level 1's boss is over, so the skill buttons come in with the HUD.
        GameRunPanel hud = RunLevelOneToTheHud(("Save_Has_Teach" + (int)TeachType.合体机甲技能, 1));
        // A 300-damage hit to the left member. Its bar is hpController[1].
        PlayerLeft.Instance.OnHurt(300, false);
        Type("wait 0.5");
        HpController leftHp = hud.roleHPController.hpController[1];
        // The real bar follows hp/maxHp to 3 decimal places at once, while the reduce bar still
        // lags above it.
        Assert.Equal(PlayerLeft.Instance.hp / PlayerLeft.Instance.maxHp, leftHp.hpGreenReal.fillAmount, 3);
        Assert.True(leftHp.hpGreenReduce.fillAmount > leftHp.hpGreenReal.fillAmount);
        // A heal while the trail still moves: the trail settles on the healed hp.
        PlayerLeft.Instance.AddHp(0.1f, false);
        Type("wait 5");
        Assert.Equal(PlayerLeft.Instance.hp / PlayerLeft.Instance.maxHp, leftHp.hpGreenReduce.fillAmount, 3);

        // A landed hit counts up the combo.
        PlayerControl.Instance.hitNum += 1;
        // Raising hitNum alone must bring up the combo display with its first icon.
        Assert.True(hud.combController.lianji.activeSelf);
        Assert.True(hud.combController.lianjiIcons[0].gameObject.activeSelf);

        // A BossHp event with a ratio of 0.5 shows the boss bar and fills its green part to half.
        UGameEventDispatcher.dispatcherEvent(null, new BossHp("爆爆博士", 0.5f, 2));
        Assert.True(hud.bossBloodController.gameObject.activeSelf);
        Assert.Equal(0.5f, hud.bossBloodController.greenBlood.fillAmount);
        // A hit worth two of a boss's four bars empties both, the top middle bar too.
        UGameEventDispatcher.dispatcherEvent(null, new BossHp("舞台狼", 1f, 4));
        UGameEventDispatcher.dispatcherEvent(null, new BossHp("舞台狼", 0.5f, 2));
        Assert.Equal(0f, hud.bossBloodController.midTiaoParent.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount);
        // The top task bar stays hidden until an EnemyDaed event with true arrives.
        Assert.False(hud.topTaskController.gameObject.activeSelf);
        UGameEventDispatcher.dispatcherEvent(null, new EnemyDaed(true));
        Assert.True(hud.topTaskController.gameObject.activeSelf);

        // The skill button's click puts the leader into its skill and shows the cooldown mask on
        // the first skill button.
        Type("click SkillCDController.OnClickToSkillBtn", "wait 0.5");
        Assert.True(PlayerMain.Instance.isInSkill);
        Assert.True(hud.skillController.skillCDControllers[0].CDMask.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTheLevelUntilItGoesOnAndQuitUnloadsIt()
    {
        RunLevelOne();
        Assert.Contains("PauseGamePanel", Type("click GameRunPanel.OnClickToPauseGame", "screen"));
        // The squad's z is recorded while paused. With timeScale at 0, a second of waiting must
        // leave it unchanged.
        float z = PlayerControl.Instance.transform.position.z;
        Type("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(z, PlayerControl.Instance.transform.position.z);

        Type("click PauseGamePanel.OnClickToGoBack", "wait 1");
        // Going back restores time, so z grows again.
        Assert.True(PlayerControl.Instance.transform.position.z > z);

        // Quitting takes two clicks, pause and then the pause panel's quit, which opens the
        // confirm panel.
        Assert.Contains("QuitGamePanel", Type("click GameRunPanel.OnClickToPauseGame", "click PauseGamePanel.OnClickToQuitGame", "screen"));
        // Confirming returns to the leader select panel, puts timeScale back to 1 and unloads the
        // Game scene.
        Assert.Contains("SelectRolePanel", Type("click QuitGamePanel.OnClickToConfirmQuit", "wait 5", "screen"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(SceneManager.GetSceneByName("Game").isLoaded);
        Assert.False(Shows<GameRunPanel>());
    }

    [Fact]
    public void AFingerHeldThroughThePauseMayBeLiftedAsTheGameGoesOn()
    {
        RunLevelOne();
        // The finger's last frame (its end) falls in the pause; the game goes on the frame after.
        Type("click GameRunPanel.OnClickToPauseGame", "wait 0.5", "touch up", "wait 0.03", "click PauseGamePanel.OnClickToGoBack", "wait 0.5");
        // isTouch must end up cleared even though the lift came while time was stopped.
        Assert.False(FingerControl.Instance.isTouch);
    }

    [Fact]
    public void LevelOnesStoryHoldsTheGameALineAtATimeAndTheSquadGreetsOnEntering()
    {
        Menu.ToLevelOnesBriefing(saveFolder);
        Type("click LevelTargetPanel.OnClickToStartGame");
        WaitFor(() => Shows<StoryDialogPanel>());
        Assert.Contains("dialogText: 爆爆博士又来捣乱了，大家跟我来！", Type("wait 1", "screen"));
        // The story holds the game: timeScale is 0 while a line is shown.
        Assert.Equal(0, Time.timeScale);
        // Three seconds later the next line has replaced the first rather than being added to it.
        string next = Type("wait 3", "screen");
        Assert.Contains("dialogText: 看我们把他打跑！", next);
        Assert.DoesNotContain("大家跟我来", next);

        WaitFor(() => !Shows<StoryDialogPanel>());
        // Time runs again once the dialog closes, and the entrance shot's camera object then
        // becomes active.
        Assert.Equal(1, Time.timeScale);
        WaitFor(() => CameraAnimation.Instance && CameraAnimation.Instance.gameObject.activeSelf);
        // The ShowRoleDialog event with index 0 shows a tip. Indexes 1 and 2, followed by 3
        // seconds, lead to the move lesson's dialog.
        Assert.Contains("tipText: 出发！", Type("click CameraAnimFunc.ShowRoleDialog 0", "screen"));
        Assert.Contains("dialogText: 按住屏幕左右滑动，移动队伍", Type("click CameraAnimFunc.ShowRoleDialog 1",
            "click CameraAnimFunc.ShowRoleDialog 2", "wait 3", "screen"));
    }

    [Fact]
    public void LessonsThatHoldTheGameShowAndTheAttackLessonLetsItGoOn()
    {
        RunLevelOne();
        // Level 3's lesson, as GameControl starts it there: time stops until it is over.
        GameControl.Instance.StartAttackTeach();
        Assert.Contains("dialogText: 敌人靠近时，队伍会自动攻击", Type("wait 1", "screen"));
        // While the lesson is shown, timeScale is 0. After 3 seconds the panel closes and time is
        // back at 1.
        Assert.Equal(0, Time.timeScale);
        Type("wait 3");
        Assert.False(Shows<TeachPanel>());
        Assert.Equal(1, Time.timeScale);
        // Finishing the lesson stores 1 under the AttackTeach key in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("AttackTeach"));

        // Level 1's boss holds the game for the mech lesson, whose finger points at the merge button.
        Assert.True(TSingleton<Global>.Instance.uiIns.ShowHeTiUI());
        Assert.Equal(TeachType.机甲集气, TeachPanel.Instance.teachType);
        Assert.Equal(TeachPanel.Instance.targetParent, GameRunPanel.Instance.heTiController.hetiBtn.parent);
    }

    [Fact]
    public void TheFirstReviveIsFreeAndPutsTheSquadBackOnTheRoad()
    {
        RunLevelOne();
        KillTheSquad();
        Assert.True(PlayerControl.Instance.IsAllDead());
        // The first offer's button text is the free one.
        Assert.Contains("resurrectBtnText: 免费复活", Type("wait 1", "screen"));

        Type("click GameResurrectionPanel.OnClickToResurrection", "wait 2");
        Assert.True(Shows<GameRunPanel>());
        Assert.False(PlayerControl.Instance.IsAllDead());
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
        // After the free revive, the HUD is back, the squad is alive, speed equals forwarSpeed,
        // and coin item 2 is still 0, so nothing was charged.
        Assert.Equal(0, Menu.Count(2));
    }

    [Fact]
    public void AfterTheFreeReviveEachReviveCostsMoreCoins()
    {
        RunLevelOne();
        KillTheSquad();
        // Seven seconds pass after the free revive so the squad is running again before it dies a
        // second time.
        Type("wait 1", "click GameResurrectionPanel.OnClickToResurrection", "wait 7");
        // Adds 3000 coins. The second revive's price of 1000 leaves 2000.
        UDataSupport.Instance.AddItemCount(2, 3000);

        KillTheSquad();
        string offer = Type("wait 1", "screen");
        Assert.Contains("resurrectBtnText: 复活", offer);
        Assert.Contains("resurrectText: 需消耗1000金币", offer);
        Type("click GameResurrectionPanel.OnClickToResurrection", "wait 1");
        Assert.Equal(2000, Menu.Count(2));
        Assert.False(PlayerControl.Instance.IsAllDead());
    }

    [Fact]
    public void AWinShowsItsStarsAndTheBoxsRewardsThenGoesBackToTheMenu()
    {
        RunLevelOne();
        WinLevelOne();
        string result = Type("wait 1.5", "screen");
        Assert.Contains("passCondition: 120秒内通关", result);
        Assert.Contains("passCondition: 被攻击不超过5次", result);
        // Three stars show and are saved for level 1, which becomes the highest finished level.
        // The bend X is 0 here, after the entrance shot had it at 1.
        Assert.Equal(3, GameResultPanel.Instance.starController.starList.Count(star => star.activeSelf));
        Assert.Equal(3, LevelDataManager.instance.GetLevelStarNum(1));
        Assert.Equal(1, LevelDataManager.instance.GetCurFinishedMaxLevelId());
        Assert.Equal(0, CurvedShaderManager.Instance.curveWorld._V_CW_Bend_X);

        // EndAnimatorCall is clicked by hand to finish the box's opening animation, and the
        // rewards are counted after it.
        string box = Type("wait 1", "click GameResultPanel.OnClickToGetTreasureBox", "wait 1",
            "click GameResultPanel.treasureBoxController.boxAniEvent.EndAnimatorCall", "screen");
        // The coins land between 500 and 510. The printed reward follows Menu.Count(2) rather than
        // a fixed number.
        Assert.InRange(Menu.Count(2), 500, 510);
        Assert.Equal(5, Menu.Count(200));
        Assert.Equal(10, Menu.Count(1));
        Assert.Contains("rewardNum: x" + Menu.Count(2), box);
        Assert.Contains("backBtnText: 下一关", box);

        // Going back returns to the leader select panel and unloads the Game scene.
        Assert.Contains("SelectRolePanel", Type("click GameResultPanel.OnClickToGoBack", "wait 5", "screen"));
        Assert.False(SceneManager.GetSceneByName("Game").isLoaded);
    }

    [Fact]
    public void StarsFollowTheLevelsStarConditions()
    {
        RunLevelOne();
        // Level 1's second and third stars: within 120 seconds, hit no more than 5 times.
        for (int i = 0; i < 6; i++) PlayerLeft.Instance.OnHurt(10, false);
        WinLevelOne();
        string result = Type("wait 1.5", "screen");
        Assert.Contains("passCondition: 120秒内通关", result);
        Assert.Contains("notPassCondition: 被攻击不超过5次", result);
        Assert.Equal(2, GameResultPanel.Instance.starController.starList.Count(star => star.activeSelf));
        Assert.Equal(2, LevelDataManager.instance.GetLevelStarNum(1));
    }

    [Fact]
    public void TheTreasureBoxOpensOnlyOnceItHasLandedAndOnlyOnce()
    {
        RunLevelOne();
        WinLevelOne();
        ResultTreasureBoxController box = GameResultPanel.Instance.treasureBoxController;
        // Clicked before the box has landed, the click only shows the tip.
        Type("click GameResultPanel.OnClickToGetTreasureBox");
        Assert.True(box.treasureTips.activeSelf);

        // After landing, two clicks half a second apart: the tip is gone and the open animation is
        // past halfway.
        Type("wait 2.5", "click GameResultPanel.OnClickToGetTreasureBox", "wait 0.5", "click GameResultPanel.OnClickToGetTreasureBox");
        Assert.False(box.treasureTips.activeSelf);
        Assert.True(box.boxAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.5f);
        Type("click GameResultPanel.treasureBoxController.boxAniEvent.EndAnimatorCall");
        // The counts match a single payout, so the second click added nothing.
        Assert.InRange(Menu.Count(2), 500, 510);
        Assert.Equal(5, Menu.Count(200));
    }

    [Fact]
    public void TheGamesCallsReachTheHudAndAHitShowsOverTheHead()
    {
        GameRunPanel hud = RunLevelOneToTheHud(("Save_Has_Teach" + (int)TeachType.合体机甲技能, 1));
        PlayerLeft.Instance.OnHurt(300, false);
        Type("wait 0.2");
        // The left member's over-head bar is picked by PlayerType.左, and its material's _Fill
        // follows hp/maxHp.
        PlayerHp overHead = Effect2DManager.Instance.playerHpList[(int)PlayerType.左];
        Assert.True(overHead.gameObject.activeSelf);
        Assert.Equal(PlayerLeft.Instance.hp / PlayerLeft.Instance.maxHp, overHead.hpGreenRealMat.GetFloat("_Fill"), 3);
        // Some floating damage number must show the lost hp, maxHp minus hp, truncated to an int.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<HurtValue>(), number => number.textPlayer.text == ((int)(PlayerLeft.Instance.maxHp - PlayerLeft.Instance.hp)).ToString());

        UIInterface ui = TSingleton<Global>.Instance.uiIns;
        // RefreshEnemyWave with 3 and true shows the last-wave marker, ShowBossWarningUI shows the
        // warning, and ShowBuff leaves a tip item in use.
        ui.RefreshEnemyWave(3, true);
        Assert.True(hud.enemyWaveShow.enemyLastWave.activeSelf);
        ui.ShowBossWarningUI();
        Assert.True(hud.warningObj.activeSelf);
        ui.ShowBuff(0, 0);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameTipItem>(), tip => tip.beHasUse);
        // CloseBtn hides both the skill buttons and the top info, and ShowBtn brings both back.
        ui.CloseBtn();
        Assert.False(hud.skillController.gameObject.activeSelf);
        Assert.False(hud.topInfo.gameObject.activeSelf);
        ui.ShowBtn();
        Assert.True(hud.skillController.gameObject.activeSelf);
        Assert.True(hud.topInfo.gameObject.activeSelf);
        // A final half second runs frames after the calls, so TypeCleanly also checks that nothing
        // threw while they played out.
        Type("wait 0.5");
    }
}
