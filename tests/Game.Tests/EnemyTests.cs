using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The enemies and waves of level 4, the portal of level 6, the bosses of levels 1, 5 and 10,
// enemy paths and the cages of level 3,
// played from the start; enemies are hurt through the game's own damage call, as the squad's bullets hurt them.
public class EnemyTests : IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose()
    {
        Menu.EndRun();
        StandIn.Reset();
    }

    private static void Type(params string[] commands) => Menu.Type(commands);

    private static void NoExceptions() => Assert.True(StandIn.ExceptionCount == 0, string.Join("\n", StandIn.Exceptions));

    private static Transform Squad => PlayerControl.Instance.transform;

    private static List<EnemyBase> Enemies => EnemyManager.Instance.TotalList;

    private static void WaitFor(Func<bool> done, float seconds) => Menu.WaitFor(done, seconds);

    private static void Hurt(EnemyBase enemy, float attack)
    {
        enemy.SetReceiveAttack(new ReceiveAttackData { attack = attack, hurtType = HurtType.受伤 }, false);
    }

    /// <summary>A first start into level 1, through its story, entrance and move lesson, on to its boss.</summary>
    private void RunToLevelOnesBoss()
    {
        Menu.RunLevelOne(saveFolder);
        Type("touch 760 360", "wait 4", "touch up");
        WaitFor(() => Enemies.Any(e => e is Boss), 60);
    }

    [Fact]
    public void TheDefenceLevelsWavesComeOneAfterAnotherAndTheThirdWinsIt()
    {
        Menu.EnterLevel(4, saveFolder);
        int most = 0;
        for (int i = 0; i < 600 && !GameControl.Instance.isGameWin; i++)
        {
            Type("wait 0.1");
            most = Math.Max(most, Enemies.Count);
        }

        // A wave waits for the one before it to be gone; the foxes died running into the squad.
        Assert.Equal(3, most);
        Assert.Equal(3, GameControl.Instance.waveNum);
        Assert.True(PlayerMain.Instance.hp < PlayerMain.Instance.maxHp);
        Assert.Equal(CameraAniType.普通胜利_无boss, CameraAnimation.Instance.curType);
        NoExceptions();
    }

    [Fact]
    public void AContainerSendsItsWaveOnlyOnceTheSquadIsWithinItsDistance()
    {
        Menu.EnterLevel(4, saveFolder);
        float before = Squad.position.z;
        WaitFor(() => Enemies.Count > 0, 10);

        // The first wave's container stands 60 into the road and wakes 40 before it; its foxes come 30 ahead of the squad.
        Assert.True(before < 20);
        Assert.InRange(Squad.position.z, 20, 20.5f);
        Assert.Equal(3, Enemies.Count);
        Assert.All(Enemies, fox => Assert.InRange(fox.transform.position.z - Squad.position.z, 29, 30.5f));
    }

    [Fact]
    public void AWaveCountsOnlyOnceEachOfItsEnemiesIsDead()
    {
        Menu.EnterLevel(4, saveFolder);
        WaitFor(() => Enemies.Count == 3, 10);
        EnemyBase last = Enemies[2];
        Hurt(Enemies[0], 1000);
        Hurt(Enemies[1], 1000);
        Type("wait 1.1");
        Assert.Equal(new[] { last }, Enemies);
        Assert.Equal(0, GameControl.Instance.waveNum);

        Hurt(last, 1000);
        Type("wait 1.1");
        Assert.Empty(Enemies);
        Assert.Equal(1, GameControl.Instance.waveNum);
    }

    [Fact]
    public void ADoorSendsOutAGroupWhoseFirstAloneCanBeHurtAndWhoseFirstsDeathTakesTheOthers()
    {
        Menu.EnterLevel(4, saveFolder);
        SceneDoor door = UnityEngine.Object.FindObjectOfType<SceneDoor>();
        WaitFor(() => Enemies.Count(e => e.enemyContainer == null) == 3, 20);
        Assert.InRange(door.transform.position.z - Squad.position.z, 29, 30.5f);
        EnemyBase[] group = Enemies.Where(e => e.enemyContainer == null).ToArray();

        Hurt(group[1], 50);
        Assert.Equal(group[1].maxHp, group[1].curHp);
        Hurt(group[0], 1000);
        Type("wait 0.1");
        Assert.All(group, member => Assert.True(member.beDead));
    }

    // Level 6's second wave is a portal whose foxes come out together once its machine opens it.
    [Fact]
    public void ThePortalsFoxesComeOutTogetherOnlyTheFirstCanBeHurtAndItsDeathEndsTheWave()
    {
        Menu.EnterLevel(6, saveFolder);
        WaitFor(() => Enemies.Any(e => e is EnemyGroup), 30);
        EnemyGroup portal = (EnemyGroup)Enemies.Single();
        Assert.False(portal.CanBeShoot());
        Type("wait 0.5");
        Assert.Single(Enemies);

        Type("wait 0.6");
        EnemyBase[] foxes = Enemies.Where(e => e != portal).ToArray();
        Assert.Equal(3, foxes.Length);
        Hurt(foxes[1], 50);
        Assert.Equal(foxes[1].maxHp, foxes[1].curHp);
        Hurt(foxes[0], 1000);
        Type("wait 0.1");
        Assert.All(foxes, fox => Assert.True(fox.beDead));
        Assert.True(portal.beDead);
        Type("wait 1.5");
        Assert.Equal(2, GameControl.Instance.waveNum);
        NoExceptions();
    }

    [Fact]
    public void LevelOnesBossStopsTheSquadAndKillingBothItsFormsWinsTheLevel()
    {
        RunToLevelOnesBoss();
        Boss first = (Boss)Enemies.Single();
        Assert.Equal(BossEnum.爆爆博士形态一, first.bossEnum);
        Type("wait 2");
        Assert.Equal(0, PlayerControl.Instance.speed);

        Hurt(first, first.maxHp);
        Type("wait 2.5");
        Boss second = (Boss)Enemies.Single();
        Assert.Equal(BossEnum.爆爆博士形态二, second.bossEnum);
        Assert.False(first.gameObject.activeSelf);
        Assert.False(GameControl.Instance.isGameWin);

        Hurt(second, second.maxHp);
        Assert.True(GameControl.Instance.isGameWin);
        Assert.Equal(CameraAniType.PlayerWin, CameraAnimation.Instance.curType);
        NoExceptions();
    }

    [Fact]
    public void ABossesAttackFiresABulletThatHurtsTheLeaderAndCountsAHit()
    {
        RunToLevelOnesBoss();
        float hp = PlayerMain.Instance.hp;
        WaitFor(() => PlayerMain.Instance.hp < hp, 10);
        Assert.Equal(1, GameResultInfo.instance.beAttackedNum);
        NoExceptions();
    }

    [Fact]
    public void TheSecondFormsAttackSetsOffItsBombsBlastWhichGrowsThenGoes()
    {
        RunToLevelOnesBoss();
        Hurt(Enemies.Single(), 10000);
        WaitFor(() => Enemies.Any(e => e is Boss boss && boss.bossEnum == BossEnum.爆爆博士形态二 && e.myPMF.ActiveStateName == "Attack"), 10);
        BossBombSkill bomb = UnityEngine.Object.FindObjectOfType<BossBombSkill>();
        Assert.NotNull(bomb);

        // The blast grows to its full size in half a second and is gone after one and a half.
        Type("wait 0.6");
        Assert.Equal(bomb.targetScale, bomb.skillEffect.transform.localScale);
        Type("wait 1");
        Assert.False(bomb.skillEffect.activeSelf);
        Type("wait 0.5");
        Assert.False(bomb.gameObject.activeInHierarchy);
        NoExceptions();
    }

    // The crab of level 5 (its trial mech owned) jumps in, waits for its clip's event to land, holds the squad and its
    // death shot wins the level.
    [Fact]
    public void LevelFivesCrabJumpsInAndItsDeathShotWinsTheLevel()
    {
        Menu.EnterLevel(5, saveFolder, ("1009", 1));
        WaitFor(() => Enemies.Any(e => e is Boss), 60);
        Boss crab = (Boss)Enemies.Single();
        Assert.Equal(BossEnum.螃蟹Boss, crab.bossEnum);
        Type("wait 0.6");
        Assert.Equal("JumpToTop", crab.myPMF.ActiveStateName);
        Assert.InRange(crab.transform.position.y, 7, 8);

        Type("click Boss.SetJumpDown", "wait 2");
        Assert.Equal(0, crab.transform.position.y, 3);
        Assert.Equal(0, PlayerControl.Instance.speed);

        Hurt(crab, crab.maxHp);
        Assert.Equal(CameraAniType.螃蟹怪死亡, CameraAnimation.Instance.curType);
        Type("click CameraAnimFunc.ShowPlayerWinAnim", "wait 2.1");
        Assert.True(GameControl.Instance.isGameWin);
        NoExceptions();
    }

    [Fact]
    public void BelowItsHpLimitTheCrabLeapsOnceWhileItsCameraHoldsTheSquadUnharmed()
    {
        Menu.EnterLevel(5, saveFolder, ("1009", 1));
        WaitFor(() => Enemies.Any(e => e is Boss && e.myPMF.ActiveStateName == "Idle"), 60);
        Boss crab = (Boss)Enemies.Single();
        Hurt(crab, crab.maxHp * 0.39f);
        Type("wait 1.5");
        Assert.Equal("Idle", crab.myPMF.ActiveStateName);

        Hurt(crab, crab.maxHp * 0.02f);
        Type("wait 1.1");
        Assert.Equal("Leap", crab.myPMF.ActiveStateName);
        Assert.True(BossCrabCamera.Instance.isActiveAndEnabled);
        Assert.False(FingerControl.Instance.GetCanControl());
        float hp = PlayerLeft.Instance.hp;
        Type("click PlayerLeft.OnHurt 100 false", "click Boss.PlayerJump 3", "wait 0.5");
        Assert.Equal(hp, PlayerLeft.Instance.hp);
        Assert.All(PlayerControl.Instance.playerList, p => Assert.True(p.transform.localPosition.y > 2));

        Type("wait 2.5");
        Assert.False(BossCrabCamera.Instance.isActiveAndEnabled);
        Assert.True(FingerControl.Instance.GetCanControl());
        Assert.All(PlayerControl.Instance.playerList, p => Assert.False(p.isInterruptLogic));
        Hurt(crab, crab.maxHp * 0.02f);
        Type("wait 1.1");
        Assert.NotEqual("Leap", crab.myPMF.ActiveStateName);
        NoExceptions();
    }

    // The stage wolf of level 10: its entrance shot's events bring the stage fog in and take it away, its death shot wins.
    [Fact]
    public void LevelTensStageWolfsEntranceShotFogsTheStageAndItsDeathShotWinsTheLevel()
    {
        Menu.EnterLevel(10, saveFolder);
        WaitFor(() => CameraAnimation.Instance.curType == CameraAniType.舞台狼出场, 20);
        BossStageStarWolf wolf = (BossStageStarWolf)Enemies.Single();
        Color fogColor = RenderSettings.fogColor;
        Type("click CameraAnimFunc.SetBossStageStarWolfShowFog");
        Assert.True(RenderSettings.fog);
        Assert.Equal(wolf.appearFogConf.fogColor, RenderSettings.fogColor);
        Assert.Equal(wolf.appearFogConf.fogEndDistance, RenderSettings.fogEndDistance);
        Type("click CameraAnimFunc.SetBossStageStarWolfHideFog");
        Assert.False(RenderSettings.fog);
        Assert.Equal(fogColor, RenderSettings.fogColor);

        Type("wait 2");
        Assert.Equal(0, PlayerControl.Instance.speed);
        Hurt(wolf, wolf.maxHp);
        Assert.Equal(CameraAniType.舞台狼死亡, CameraAnimation.Instance.curType);
        Type("click CameraAnimFunc.ShowPlayerWinAnim", "wait 2.1");
        Assert.True(GameControl.Instance.isGameWin);
        NoExceptions();
    }

    [Fact]
    public void TheStageWolfBegsOnceItsHpFallsToItsShareAndTakesItsWolvesAlongWhenItDies()
    {
        Menu.EnterLevel(10, saveFolder);
        WaitFor(() => Enemies.Count == 1, 20);
        BossStageStarWolf wolf = (BossStageStarWolf)Enemies.Single();
        Hurt(wolf, wolf.maxHp * 0.69f);
        Assert.False(USoundManager.IsPlaying(wolf.begAudio));
        Hurt(wolf, wolf.maxHp * 0.02f);
        Assert.True(USoundManager.IsPlaying(wolf.begAudio));

        Vector3 left = wolf.wolfLeft.localPosition;
        Hurt(wolf, wolf.maxHp);
        Assert.Same(wolf.transform, wolf.wolfLeft.parent);
        Type("wait 2.5");
        GameObject again = PoolManager.Instance.Spawn("Enemy", "Boss_StageWolf");
        Assert.Same(wolf.gameObject, again);
        Assert.NotSame(wolf.transform, wolf.wolfLeft.parent);
        Assert.Equal(left, wolf.wolfLeft.localPosition);
    }

    [Fact]
    public void TheBossHpBarCountsWholeBarsAndTheShareOfTheTopOne()
    {
        List<BossHp> bars = new List<BossHp>();
        OnEvent record = (sender, e) => bars.Add((BossHp)e);
        UGameEventDispatcher.addListener(BossHp.Name, record);
        try
        {
            RunToLevelOnesBoss();
            Boss boss = (Boss)Enemies.Single();
            Hurt(boss, 1000);
            Hurt(boss, 575);
        }
        finally
        {
            UGameEventDispatcher.removeListener(BossHp.Name, record);
        }

        // 5500 hp in 7 bars of 785: 7 full bars and 5/785 of an eighth; a bar left full counts as a whole one.
        Assert.Equal(new[] { ("爆爆博士", 8, 5f / 785), ("爆爆博士", 6, 575f / 785), ("爆爆博士", 5, 1f) },
            bars.Select(b => (b.bossName, b.hpBarNum, b.hpPercent)));
    }

    [Fact]
    public void AnEnemyOnAPathMovesAlongItsPointsAndStopsAtTheLast()
    {
        Menu.EnterLevel(4, saveFolder);
        GameObject fox = PoolManager.Instance.Spawn("Enemy", "EnemyFox_Basic");
        Vector3 start = Squad.position + new Vector3(8, 0, 80);
        fox.transform.position = start;
        EnemyBase enemy = fox.GetComponent<EnemyBase>();
        enemy.SetData(new EnemyData { moveSpeed = 20, pathConfigDatas = new[] { new PathConfigData { pathControllerName = "Path_FoxRush", pathLoopLimit = 0 } } });

        Type("wait 0.5");
        Assert.Equal(start.x, fox.transform.position.x, 3);
        Assert.InRange(start.z - fox.transform.position.z, 9, 13);
        Type("wait 2.5");
        Assert.Equal(start.z - 40, fox.transform.position.z, 3);
        Assert.Equal(start.x, fox.transform.position.x, 3);
        NoExceptions();
    }

    // After level 3's attack lesson the squad takes aim at what comes in reach. Its gun fires the first time it aims,
    // so its first volley opens the first cage on the way; later its gun waits for the attack clip's event, which no
    // animation plays here, so the other two cages hold the squad till they are opened.
    [Fact]
    public void TheRescueLevelIsWonByOpeningItsThreeCages()
    {
        Menu.EnterLevel(3, saveFolder);
        WaitFor(() => GameControl.Instance.saveNum == 1, 10);
        for (int cage = 2; cage <= 3; cage++)
        {
            WaitFor(() => Enemies.Any(e => e is Cage && e.myPMF.ActiveStateName == "Up"), 20);
            Type("click Cage.SetDead", "wait 1.5");
            Assert.Equal(cage, GameControl.Instance.saveNum);
        }
        Assert.True(GameControl.Instance.isGameWin);
        Assert.Equal(CameraAniType.普通胜利_无boss, CameraAnimation.Instance.curType);
    }

    // Level 3 offers no trial to the squad of the three wolves that owns and wears their armours.
    [Fact]
    public void LevelThreeOffersNoTrialToTheWolvesInTheirArmours()
    {
        Menu.EnterLevel(3, saveFolder, ("4051", 1), ("4061", 1), ("4071", 1), ("PlayerWear_1006", 1), ("PlayerWear_1007", 1), ("PlayerWear_1008", 1));
        Global.Instance.gameIns.SetPlayer(new[] { 1007, 1006, 1008 });  // as the team panel sets the squad
        Assert.False(EnemyManager.Instance.IsCanTry());
    }

    [Fact]
    public void ACageHoldsTheSquadTillItIsOpenedThenCountsARescueAndPaysBigCoins()
    {
        // The second cage: the squad's first volley opened the first on the way.
        Menu.EnterLevel(3, saveFolder);
        WaitFor(() => GameControl.Instance.saveNum == 1 && Enemies.Any(e => e is Cage && !e.beDead), 20);
        Cage cage = (Cage)Enemies.Single(e => !e.beDead);
        WaitFor(() => PlayerControl.Instance.speed == 0, 5);
        Type("wait 2");
        Assert.Equal(0, PlayerControl.Instance.speed);
        Assert.Equal(1, GameControl.Instance.saveNum);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstCage", 0));

        Vector3 at = cage.transform.position;
        Hurt(cage, cage.maxHp);
        Type("wait 0.1");
        Assert.Equal(2, GameControl.Instance.saveNum);
        // Its three big coins fly up and out to the places its coin settings give, in 0.6 seconds.
        Coin[] coins = UnityEngine.Object.FindObjectsOfType<Coin>();
        Type("wait 0.5");
        Assert.Equal(new[] { (-2f, 4f), (0f, 5f), (2f, 4f) },
            coins.Select(coin => coin.transform.position - at).Select(d => ((float)Math.Round(d.x, 1), (float)Math.Round(d.z, 1))).OrderBy(d => d.Item1));
        Assert.All(coins, coin => Assert.True(coin.transform.position.y > 2.5f));
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
        Assert.Equal(0, EnemyManager.Instance.lockEnemyNum);
    }
}
