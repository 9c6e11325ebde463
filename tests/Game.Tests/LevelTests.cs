/*
 * Plays level 1 itself: the entry from the menus, the run down the road, the finger steering, the
 * springboard and sprint pad, the camera shots, weather and fog, the win counters and going back
 * to the menu. Tests reach the level through Menu.ToLevelOnesBriefing, EnterLevelOne or
 * RunLevelOne and then type commands. Type here turns the last command's printout into panel names
 * through Menu.Panels. Some tests build a camera cue or a fog bank in the scene to set off those
 * scripts. Dispose resets StandIn but does not end the SDK run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level 1 entered from the menus, run, steered, won and left, as the start plays it
// (its result and its relive are InLevelMenuTests').
public class LevelTests : IDisposable
{
    /// <summary>
    /// A fresh random save folder for each test instance.
    /// </summary>
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    // The level's scripts let go of the game events they listen to.
    public void Dispose()
    {
        StandIn.Reset();
    }

    /// <summary>Types the commands as the start reads them; the panels the last of them shows.</summary>
    private static string[] Type(params string[] commands) => Menu.Panels(Menu.TypeCleanly(commands));

    [Fact]
    public void TheMenusEnterLevelOneForOneStaminaWithTheSquadOnItsRoad()
    {
        Menu.ToLevelOnesBriefing(saveFolder);
        // A first start has 20 stamina at the briefing, and starting the level takes exactly one.
        Assert.Equal(20, StrengthManager.instance.StrengthNum);

        string[] panels = Type("click LevelTargetPanel.OnClickToStartGame", "wait 3", "screen");
        Assert.Contains("GameRunPanel", panels);
        Assert.DoesNotContain("SelectLevelPanel", panels);
        Assert.DoesNotContain("LevelTargetPanel", panels);
        Assert.Equal(19, StrengthManager.instance.StrengthNum);
        Assert.True(SceneManager.GetSceneByName("Game").isLoaded);
        Assert.Equal(1, GameControl.Instance.levelId);
        // The squad holds role ids 1001, 1005 and 1002 in that order. The left member starts at
        // (-2, 0, -2) on road piece Road_1_1.
        Assert.Equal(new[] { 1001, 1005, 1002 }, PlayerControl.Instance.playerList.Select(p => p.roleId));
        Assert.Equal(new Vector3(-2, 0, -2), PlayerLeft.Instance.transform.position);
        Assert.Equal("Road_1_1", GroundManager.instance.curGround.name);
    }

    [Fact]
    public void TheSquadRunsDownTheRoadAndAFingerSteersItWithinTheRoad()
    {
        Menu.RunLevelOne(saveFolder);
        // Lifted before the lesson's distance is run, the finger brings the lesson back till it is down again.
        Type("touch up", "wait 1.5");
        Assert.True(Menu.Shows<TeachPanel>());
        // Touching again at the centre lets the squad run, and its z is measured over the next
        // second.
        Type("touch 640 360", "wait 1");
        float z = PlayerControl.Instance.transform.position.z;
        Type("wait 1");
        // One second at the running speed covers forwarSpeed units of z, checked to one decimal
        // place.
        Assert.Equal(z + PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.transform.position.z, 1);

        // A small move right of the centre, from 640 to 700, shifts the node between 0.5 and 3
        // units. The screen edges pin it at plus or minus horizontalLimitValue.
        Type("touch 700 360", "wait 0.1");
        Assert.InRange(PlayerControl.Instance.playerNode.localPosition.x, 0.5f, 3f);
        Type("touch 1280 360", "wait 0.1");
        Assert.Equal(PlayerControl.Instance.horizontalLimitValue, PlayerControl.Instance.playerNode.localPosition.x, 1);
        Type("touch 0 360", "wait 0.1");
        Assert.Equal(-PlayerControl.Instance.horizontalLimitValue, PlayerControl.Instance.playerNode.localPosition.x, 1);
    }

    [Fact]
    public void TheSpringboardThrowsTheSquadDownTheRoadAndTheSprintPadSpeedsItUp()
    {
        Menu.RunLevelOne(saveFolder);
        Transform squad = PlayerControl.Instance.transform;
        // Polls for up to 20 seconds for the jump. It must start at z 140 to 150.
        for (int i = 0; i < 200 && !PlayerControl.Instance.isJump; i++) Type("wait 0.1");
        Assert.InRange(squad.position.z, 140, 150);
        // After 0.7 seconds the squad is above y 1. It lands by the next second, at z 175 to 185.
        Type("wait 0.7");
        Assert.True(squad.position.y > 1);
        Type("wait 1");
        Assert.False(PlayerControl.Instance.isJump);
        Assert.InRange(squad.position.z, 175, 185);

        // On the sprint pad the speed is 30. Within 2.5 seconds the sprint ends and speed returns
        // to forwarSpeed.
        for (int i = 0; i < 100 && !PlayerControl.Instance.isSprint; i++) Type("wait 0.1");
        Assert.Equal(30, PlayerControl.Instance.speed);
        Type("wait 2.5");
        Assert.False(PlayerControl.Instance.isSprint);
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
    }

    [Fact]
    public void TheEntranceShotHoldsTheSquadTillItEndsAndTheWinShotHoldsTheCamera()
    {
        Menu.EnterLevelOne(saveFolder);
        // During the entrance shot the follow camera is off, the squad stands still and the
        // curve's bend X is 1.
        Assert.False(CameraFollow.Instance.cam.enabled);
        Assert.Equal(0, PlayerControl.Instance.speed);
        Assert.Equal(1, CurvedShaderManager.Instance.curveWorld._V_CW_Bend_X);

        // The three ShowRoleDialog events followed by 2.5 seconds end the shot: its object is off,
        // the follow camera is back and isComeAniEnd is set.
        Type("click CameraAnimFunc.ShowRoleDialog 0", "click CameraAnimFunc.ShowRoleDialog 1", "click CameraAnimFunc.ShowRoleDialog 2", "wait 2.5");
        Assert.False(CameraAnimation.Instance.gameObject.activeSelf);
        Assert.True(CameraFollow.Instance.cam.enabled);
        Assert.True(PlayerControl.Instance.isComeAniEnd);

        // A camera cue in the level plays its shot a while after it shows.
        GameObject cue = new GameObject("CameraCue");
        // The cue is kept inactive while its fields are set, so its scripts first run with type,
        // delay and target already in place.
        cue.SetActive(false);
        PlayCameraAnim play = cue.AddComponent<PlayCameraAnim>();
        play.type = CameraAniType.PlayerSkill;
        play.delay = 0.5f;
        play.target = PlayerControl.Instance.playerNode;
        // A touch, as in Menu.RunLevelOne, gets the squad running before the cue shows.
        Type("touch 640 360", "wait 1");
        cue.SetActive(true);
        // 0.6 seconds is just past the cue's 0.5-second delay.
        Type("wait 0.6");
        Assert.Equal(CameraAniType.PlayerSkill, CameraAnimation.Instance.curType);

        // The win shot is started by hand. Three seconds later its object is still active with
        // PlayerWin as the current type, and the squad's speed is 0.
        Type("wait 1", "click GameControl.PlayGameWinCamera", "wait 3");
        Assert.True(CameraAnimation.Instance.gameObject.activeSelf);
        Assert.Equal(CameraAniType.PlayerWin, CameraAnimation.Instance.curType);
        Assert.Equal(0, PlayerControl.Instance.speed);
    }

    [Fact]
    public void ALevelsWeatherAndAFogBankOnTheRoadComeBackAfterACameraShot()
    {
        Menu.RunLevelOne(saveFolder);
        // SetWeather takes the enum as an int.
        CameraFollow.Instance.SetWeather((int)weatherType.Snow);
        Assert.Equal(weatherType.Snow, WeatherMgr.Instance.curType);

        GameObject fogBank = new GameObject("FogBank");
        // The trigger is placed 15 units ahead, so the running squad reaches it within the
        // 3-second wait.
        fogBank.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, 15);
        fogBank.AddComponent<BoxCollider>().isTrigger = true;
        FogTrigger fog = fogBank.AddComponent<FogTrigger>();
        fog.changeColor = Color.gray;
        fog._weatherType = weatherType.Rain;
        fog.num = 1;
        Type("wait 3");
        Assert.Equal(Color.gray, RenderSettings.fogColor);
        Assert.Equal(weatherType.Rain, WeatherMgr.Instance.curType);
        Assert.True(GameObject.Find("Rain(Clone)").activeSelf);

        // A camera shot starts and all weather is hidden by hand. 1.5 seconds later Rain is again
        // the current type.
        GameControl.Instance.StartCameraAnimation(CameraAniType.PlayerSkill, PlayerControl.Instance.playerNode.position);
        WeatherMgr.Instance.HideAllWeather();
        Type("wait 1.5");
        Assert.Equal(weatherType.Rain, WeatherMgr.Instance.curType);
    }

    [Fact]
    public void TheCountersWinOnlyTheLevelTypesThatCountThem()
    {
        Menu.RunLevelOne(saveFolder);
        // In level 1, a rescue count of 99 wins nothing.
        GameControl.Instance.saveNum = 99;
        Type("wait 0.5");
        Assert.False(GameControl.Instance.isGameWin);

        // Level 3 rescues three.
        GameControl.Instance.curLevelData = UDataManager.GetValueById<UDataLevel>(10003);
        GameControl.Instance.saveNum = 2;
        Type("wait 0.5");
        Assert.False(GameControl.Instance.isGameWin);
        GameControl.Instance.saveNum = 3;
        Type("wait 0.5");
        Assert.True(GameControl.Instance.isGameWin);
        Assert.Equal(CameraAniType.普通胜利_无boss, CameraAnimation.Instance.curType);
    }

    [Fact]
    public void GoingBackToTheMenuUnloadsTheLevelAndParksTheSquad()
    {
        Menu.RunLevelOne(saveFolder);
        // The leader's object is kept before BackToUI. Afterwards it still exists, is inactive and
        // is held in PlayerCreator's objList, while the Game scene is unloaded.
        GameObject leader = PlayerMain.Instance.gameObject;
        TSingleton<Global>.Instance.gameIns.BackToUI();
        Type("wait 0.5");

        Assert.False(SceneManager.GetSceneByName("Game").isLoaded);
        Assert.True(leader != null && !leader.activeSelf);
        Assert.Contains(leader, TSingleton<PlayerCreator>.Instance.objList);
    }
}
