using System;
using System.IO;
using UnityEngine;
using Xunit;

// Level 2's roads: coins and props to pick up, a rolling log, a fork to
// the other road, a fog bank in the level's weather, and the finish door that wins the level.
public class RoadTests : IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose()
    {
        StandIn.Reset();
        Menu.EndRun();
    }

    /// <summary>Types the commands as the start reads them; the game logs no exception on the way.</summary>
    private static void Type(params string[] commands) => Menu.TypeCleanly(commands);

    /// <summary>A start with level 1 won and the map's tutorial done, into level 2 till the squad runs.</summary>
    private void EnterLevelTwoAndRun() => Menu.EnterLevel(2, saveFolder, ("Save_Has_Teach" + (int)TeachType.在线奖励, 1));

    /// <summary>Runs until the squad is that far down the road.</summary>
    private static void RunTo(float z)
    {
        for (int i = 0; i < 400 && PlayerControl.Instance.transform.position.z < z; i++) Type("wait 0.1");
    }

    /// <summary>
    /// Puts the squad's captain where a drag across the screen would (a finger held down also makes the
    /// squad shoot, and the players' bullet data does not ship yet).
    /// </summary>
    private static void SteerTo(float x)
    {
        PlayerControl.Instance.playerNode.localPosition = new Vector3(x, 0, 0);
    }

    private static int Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Length;

    [Fact]
    public void TheSquadPicksUpTheCoinsAndTheCoinBuffOnItsRoad()
    {
        EnterLevelTwoAndRun();
        // The first road's five coins and the three on the road after it.
        Assert.Equal(8, Active<Coin>());
        RunTo(65);
        Assert.Equal(5, Active<Coin>());
        Assert.Equal(1, PlayerControl.Instance.addCoinUpNum);
        Assert.Equal(0.2f, TSingleton<Global>.Instance.gameIns.GetCoinUp(), 3);
        RunTo(95);
        Assert.Equal(1, PlayerControl.Instance.addDefenceNum);
    }

    [Fact]
    public void ABuffPropPastItsLimitIsUsedUpWithoutItsBuff()
    {
        EnterLevelTwoAndRun();
        for (int i = 0; i < 4; i++)
        {
            GameObject prop = PoolManager.Instance.Spawn("Props", "Buff_Goldcoin");
            prop.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, 5);
            Type("wait 0.5");
            Assert.False(prop.activeSelf);
        }
        Assert.Equal(3, PlayerControl.Instance.addCoinUpNum);
        Assert.Equal(0.6f, PlayerControl.Instance.addCoinUp, 3);
    }

    [Fact]
    public void APickupThatASquadMemberTouchesIsTakenOffTheRoad()
    {
        EnterLevelTwoAndRun();
        GameObject pickup = new GameObject("Pickup");
        pickup.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, 5);
        pickup.AddComponent<SphereCollider>().isTrigger = true;
        pickup.AddComponent<PickupSpawn>();
        Type("wait 1");
        Assert.True(pickup == null);
    }

    [Fact]
    public void TheFinishDoorAtTheEndOfTheRoadWinsLevelTwo()
    {
        EnterLevelTwoAndRun();
        RunTo(235);
        Assert.Equal("Road_2_3", GroundManager.instance.curGround.name);
        Assert.True(GameControl.Instance.curDoor.anim.GetCurrentAnimatorStateInfo(0).IsName("SheepDoor"));
        Assert.False(GameControl.Instance.isGameWin);
        RunTo(262);
        Type("wait 1");
        Assert.True(GameControl.Instance.isGameWin);
        Assert.Empty(PlayerControl.Instance.deadList);
        Assert.Equal(CameraAniType.普通胜利_无boss, CameraAnimation.Instance.curType);

        Type("click CameraAnimFunc.ShowPlayerWinAnim", "wait 4");
        Assert.True(GameResultPanel.Instance && GameResultPanel.Instance.gameObject.activeInHierarchy);
        Assert.Equal(2, LevelDataManager.instance.GetCurFinishedMaxLevelId());
    }

    [Fact]
    public void SteeredLeftAtTheForkTheSquadTakesTheOtherRoad()
    {
        EnterLevelTwoAndRun();
        RunTo(170);
        Assert.Equal("Road_2_3", GroundManager.instance.curGround.nextGround.name);
        SteerTo(-4);
        RunTo(195);
        Assert.Equal(2, GroundManager.instance.curGround.roadID);
        RunTo(205);
        Assert.Equal("Road_2_2", GroundManager.instance.curGround.name);
        Assert.Empty(PlayerControl.Instance.deadList);
    }

    [Fact]
    public void TheLogRollsDownItsLaneOnceTheSquadComesNearAndStopsAtItsEnd()
    {
        EnterLevelTwoAndRun();
        Transform log = UnityEngine.Object.FindObjectOfType<BuildComponent>().transform;
        RunTo(110);
        Assert.Equal(165, log.position.z, 1);
        RunTo(125);
        Assert.InRange(log.position.z, 155, 162);
        RunTo(175);
        Assert.Equal(135, log.position.z, 1);
        Assert.Equal(-4, log.position.x, 1);
    }

    [Fact]
    public void LevelTwoRunsInFallingLeavesAndItsFogBankBringsFogAndRainThenTakesThemAway()
    {
        EnterLevelTwoAndRun();
        Assert.Equal(weatherType.Leaf, WeatherMgr.Instance.curType);
        Color clear = RenderSettings.fogColor;

        RunTo(85);
        Assert.Equal(weatherType.Rain, WeatherMgr.Instance.curType);
        Assert.True(GameObject.Find("Rain(Clone)").activeSelf);
        Assert.InRange(RenderSettings.fogColor.g, 0.74f, 0.76f);

        RunTo(145);
        Assert.Equal(weatherType.Leaf, WeatherMgr.Instance.curType);
        Assert.Null(GameObject.Find("Rain(Clone)"));
        Assert.InRange(RenderSettings.fogColor.g, clear.g - 0.01f, clear.g + 0.01f);
        Assert.False(WeatherMgr.Instance.isFog);
    }
}
