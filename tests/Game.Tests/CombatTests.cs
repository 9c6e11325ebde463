using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Skills, captain skill and buffs, mech combine and split, shooting and bullets, and the role trial,
// in the level as the start plays it.
public class CombatTests : IDisposable
{
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose()
    {
        Menu.EndRun();
        StandIn.Reset();
    }

    /// <summary>Types the commands; what the last of them printed. The game logs no exception on the way.</summary>
    private static string Type(params string[] commands) => Menu.TypeCleanly(commands);

    /// <summary>
    /// Level 5 (the first four won; the team tutorial and level 1's mech lessons, which its boss gives, done) with what
    /// the save holds besides, till the squad runs.
    /// </summary>
    private void EnterLevelFive(params (string key, int value)[] saved)
    {
        Menu.EnterLevel(5, saveFolder, new[] { ("Save_Has_Teach" + (int)TeachType.机甲集气, 1), ("Save_Has_Teach" + (int)TeachType.合体机甲技能, 1) }.Concat(saved).ToArray());
    }

    /// <summary>A plain fox from the Enemy pool, set on the road ahead of the squad.</summary>
    private static Enemy PlainEnemy(float ahead)
    {
        Enemy enemy = PoolManager.Instance.Spawn("Enemy", "EnemyFox_Basic").GetComponent<Enemy>();
        enemy.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, ahead);
        enemy.SetData(new EnemyData { beMoveWithCamera = true });
        return enemy;
    }

    private static IEnumerable<GameObject> Spawned(string name) => UResourceManager.GetSpawnedObjects().Where(go => go.name == name);

    [Fact]
    public void AHeldFingerFiresTheSquadsBulletsFromThePoolAndTheyWearAnEnemyDown()
    {
        Menu.RunLevelOne(saveFolder);
        Enemy enemy = PlainEnemy(15);

        // The attack clip's event starts each member's gun.
        Type("click PlayerMain.playerAttack.StartNormalAttack", "click PlayerLeft.playerAttack.StartNormalAttack",
            "click PlayerRight.playerAttack.StartNormalAttack", "wait 0.2");
        Assert.True(Spawned("普通子弹").Count() >= 3);
        Assert.False(enemy.beDead);

        Type("wait 1");
        Assert.True(enemy.beDead);
        Assert.True(PlayerMain.Instance.mAngryValue > 0);
    }

    [Fact]
    public void ABulletHitsForItsTableAttackAtItsShootersLevel()
    {
        EnterLevelFive(("1009", 1), ("Playerlv_1001", 10), ("Playerlv_1005", 10), ("Playerlv_1002", 10));
        List<EnemyHurt> hits = new List<EnemyHurt>();
        OnEvent record = (sender, e) => hits.Add((EnemyHurt)e);
        UGameEventDispatcher.addListener(EnemyHurt.Name, record);
        PlainEnemy(15);
        Type("touch 640 360", "wait 0.1", "click PlayerMain.playerAttack.StartNormalAttack", "click PlayerLeft.playerAttack.StartNormalAttack",
            "click PlayerRight.playerAttack.StartNormalAttack", "wait 0.5");
        UGameEventDispatcher.removeListener(EnemyHurt.Name, record);

        // 普通子弹: attack 20, 2 more a level, and the leader 喜羊羊's captain skill adds a twentieth to the attack; 10% either way.
        float damage = 20 * 1.05f + 2 * 10;
        Assert.NotEmpty(hits);
        foreach (EnemyHurt hit in hits)
        {
            if (hit.isCritical) Assert.True(hit.damage > damage * 0.9f * 1.5f);
            else Assert.InRange(hit.damage, damage * 0.9f, damage * 1.1f);
        }
    }

    [Fact]
    public void AGroundCracksFragmentLandsOnItsMarkAndHurtsTheMemberWhoRunsIntoIt()
    {
        EnterLevelFive(("1009", 1));
        // A crack 20 ahead of the squad throws its fragment, in 0.3 s up and 0.3 s down, to a mark 4 nearer.
        GameObject crack = new GameObject("DiLei");
        crack.SetActive(false);
        crack.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 0, 20);
        Transform mark = new GameObject("mark").transform;
        mark.SetParent(crack.transform);
        mark.localPosition = new Vector3(0, 0, -4);
        GameObject piece = new GameObject("piece");
        piece.transform.SetParent(crack.transform);
        piece.transform.localPosition = Vector3.zero;
        DiLeiMove fragment = piece.AddComponent<DiLeiMove>();
        fragment.thisCollider = piece.AddComponent<BoxCollider>();
        fragment.thisCollider.isTrigger = true;
        fragment.t1 = fragment.t2 = 0.3f;
        fragment.height = 2;
        fragment.damage = 100;
        fragment.delayDestory = 10;
        DiLei diLei = crack.AddComponent<DiLei>();
        diLei.targetList = new[] { mark };
        diLei.dileiList = new[] { fragment };
        crack.SetActive(true);

        Type("wait 0.7");
        Assert.InRange(Vector3.Distance(mark.position, piece.transform.position), 0, 0.5f);
        Assert.True(fragment.thisCollider.enabled);

        PlayerBase leader = PlayerMain.Instance;
        float hp = leader.hp;
        for (int i = 0; i < 30 && piece.activeSelf; i++) Type("wait 0.1");
        Assert.False(piece.activeSelf);
        Assert.Equal(hp - (int)((1 - 0.105f) * 100), leader.hp);
    }

    [Fact]
    public void ALasersGlowSitsWhereItsBeamMeetsTheRoad()
    {
        EnterLevelFive(("1009", 1));
        // A beam 10 above the road and 20 ahead of the squad, slanting down at 45 degrees.
        GameObject source = new GameObject("Laser");
        source.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 10, 20);
        Transform beam = new GameObject("beam").transform;
        beam.SetParent(source.transform, false);
        beam.localRotation = Quaternion.Euler(45, 0, 0);
        Transform glow = new GameObject("glow").transform;
        glow.SetParent(source.transform, false);
        Laser laser = source.AddComponent<Laser>();
        laser.laser = beam;
        laser.laserEffect = glow;
        laser.ray = beam.gameObject.AddComponent<PerFrameRaycast>();

        Type("wait 0.1");
        Vector3 ground = source.transform.position + new Vector3(0, -10, 10);
        Assert.InRange(Vector3.Distance(ground + new Vector3(0, 0.1f, 0), glow.position), 0, 0.01f);
    }

    [Fact]
    public void TheSkillButtonPlaysTheLeadersSkillWithTheSquadHeldTillItEnds()
    {
        EnterLevelFive(("1009", 1));
        PlayerBase leader = PlayerMain.Instance;
        // The skill buttons come in with the rest of the HUD, once the level's target has shown.
        Type("wait 9.5", "click SkillCDController.OnClickToSkillBtn", "wait 0.2");
        Assert.True(leader.isInSkill);
        Assert.Equal(CameraAniType.PlayerSkill, CameraAnimation.Instance.curType);
        Assert.All(PlayerControl.Instance.playerList, p => Assert.True(p.isInterruptLogic));
        Assert.NotNull(leader.playerEffect.transform.Find("SkillAttack"));

        // The skill clip's event fires the skill's fan of bullets; leaving the clip ends the skill.
        Type("click PlayerMain.playerAttack.StartSkillAttack", "wait 1");
        Assert.Equal(12, Spawned("技能子弹").Count());
        Type("click PlayerMain.EndSkill", "wait 0.5");
        Assert.False(leader.isInSkill);
        Assert.Null(leader.playerEffect.transform.Find("SkillAttack"));
        Assert.All(PlayerControl.Instance.playerList, p => Assert.False(p.isInterruptLogic));
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
    }

    [Fact]
    public void ASkillsCooldownIsItsTableTimeLessASecondARankOfItsRole()
    {
        // 喜羊羊 at level 15 is of the second rank, 沸羊羊 at level 1 of the first: their skills take 20 s, 1 less a rank.
        EnterLevelFive(("1009", 1), ("Playerlv_1001", 15));
        GameInterface game = Global.Instance.gameIns;
        Assert.Equal(19, game.GetSkillMaxCd(PlayerType.队长));
        Assert.Equal(20, game.GetSkillMaxCd(PlayerType.左));

        // Used, the skill starts cooling down, and its button with it.
        Type("wait 9.5", "click SkillCDController.OnClickToSkillBtn", "wait 0.2", "click PlayerMain.EndSkill");
        Assert.Equal(0, game.GetSkillCd());
        Assert.True(GameRunPanel.Instance.skillController.skillCDControllers[0].IsCDing);
    }

    [Fact]
    public void ALeaderWhoseCaptainSkillHealsMendsTheSquadEveryHalfMinute()
    {
        // 美羊羊 leads: every 30 s each member gets back 2% of its most hp, shown over its head.
        EnterLevelFive(("1009", 1), ("LeaderId", 1002), ("S_LeaderId", 1002), ("RightMemberId", 1001));
        Assert.Equal(CaptainSkillType.每30s回复血量_百分比, PlayerControl.Instance.hpAddSkillData.type);
        PlayerBase left = PlayerLeft.Instance;
        Type("click PlayerLeft.OnHurt 100 false");
        float hurt = left.hp;
        Assert.True(hurt < left.maxHp);

        Type("wait 25");
        Assert.Equal(hurt, left.hp);
        for (int i = 0; i < 60 && left.hp == hurt; i++) Type("wait 0.1");
        Assert.Equal(hurt + left.maxHp * 0.02f, left.hp, 3);
        Assert.Contains("+" + left.maxHp * 0.02f, Spawned("BuffShow").Select(b => b.GetComponent<BuffShow>().list[BuffType.加血].text));
    }

    [Fact]
    public void AMemberInArmourKeepsItsHpWhenTheLeaderFalls()
    {
        // 沸羊羊, on the left, wears its armour (200 more hp).
        EnterLevelFive(("1009", 1), ("PlayerWear_1005", 1));
        Type("click PlayerLeft.OnHurt 100 false");
        float hp = PlayerLeft.Instance.hp, maxHp = PlayerLeft.Instance.maxHp;

        // Once the leader's dead clip is over, the squad gives up its captain skill and 沸羊羊 leads on with the hp it had.
        Type("click PlayerMain.OnHurt 99999 false", "click PlayerMain.myAnimator.Play Dead0", "wait 1.5");
        PlayerBase member = PlayerControl.Instance.playerList.Single(p => p.roleId == 1005);
        Assert.Equal(PlayerType.队长, member.selfType);
        Assert.Equal(maxHp, member.maxHp);
        Assert.Equal(hp, member.hp);
    }

    [Fact]
    public void TheFullGaugeCombinesTheTrialMechAndItsTimerSplitsItBackIntoTheThree()
    {
        EnterLevelFive();
        TryTheMech();
        FillTheCombineGauge();
        float hp = PlayerMain.Instance.hp;
        // A 10 s bar instead of the designers' 120 s spares the test's time.
        GameRunPanel.Instance.heTiController.heTiTime.totalTime = 10;

        // The members step aside while the mech and the hidden combined mech merge, then all three run on.
        Type("click RoleHeTiController.SetStartHeTi", "wait 2");
        Assert.True(GameControl.Instance.isHeTi);
        Assert.False(PlayerLeft.Instance.gameObject.activeSelf);
        Type("wait 5");
        Assert.False(GameControl.Instance.isHeTi);
        Assert.Equal(new[] { 1010, 1005, 1002 }, PlayerControl.Instance.playerList.Select(p => p.roleId));
        Assert.All(PlayerControl.Instance.playerList, p => Assert.True(p.gameObject.activeInHierarchy));
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);

        // The HUD's banner (4 s and 3 s), then its bar: the mech is back, with the hp it had.
        Type("wait 16");
        Assert.Equal(new[] { 1009, 1005, 1002 }, PlayerControl.Instance.playerList.Select(p => p.roleId));
        Assert.Equal(hp, PlayerMain.Instance.hp);
        Assert.All(PlayerControl.Instance.playerList, p => Assert.True(p.gameObject.activeInHierarchy));
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
    }

    [Fact]
    public void TheCombineButtonWaitsForTheSquadsHitsToFillItsGauge()
    {
        EnterLevelFive();
        TryTheMech();
        Type("click RoleHeTiController.SetStartHeTi", "wait 1");
        Assert.False(GameControl.Instance.isHeTi);

        FillTheCombineGauge();
        Type("click RoleHeTiController.SetStartHeTi", "wait 1");
        Assert.True(GameControl.Instance.isHeTi);
    }

    /// <summary>The trial panel's button, once its background animation is over; the trial's shot.</summary>
    private static void TryTheMech() => Type("click TryPanel.bgAni.EndAnimatorCall", "click TryPanel.OnClickToTry", "wait 2");

    /// <summary>A finger down, the squad's guns on a sturdy enemy till their hits fill the HUD's combine gauge (60 of them).</summary>
    private static void FillTheCombineGauge()
    {
        Enemy enemy = PlainEnemy(15);
        enemy.curHp = enemy.maxHp = 2000;
        Type("touch 640 360", "wait 0.1", "click PlayerMain.playerAttack.StartNormalAttack", "click PlayerLeft.playerAttack.StartNormalAttack",
            "click PlayerRight.playerAttack.StartNormalAttack");
        JiQiController gauge = GameRunPanel.Instance.heTiController.jiQiController;
        for (int i = 0; i < 200 && !gauge.IsJiQiEnough; i++) Type("wait 0.1");
        Assert.True(gauge.IsJiQiEnough);
        Type("touch up");
    }

    [Fact]
    public void LevelFiveOffersTheMechOnTrialAndItsButtonPutsItAtTheHead()
    {
        EnterLevelFive();
        Assert.Contains("TryPanel", Type("screen"));
        Assert.Equal(0, Time.timeScale);

        // The button answers once the panel's background animation is over.
        Type("click TryPanel.OnClickToTry");
        Assert.Contains("TryPanel", Type("screen"));
        Type("click TryPanel.bgAni.EndAnimatorCall", "click TryPanel.OnClickToTry", "wait 1");
        Assert.DoesNotContain("TryPanel", Type("screen"));
        Assert.Equal(new[] { 1009, 1005, 1002 }, PlayerControl.Instance.playerList.Select(p => p.roleId));
        Assert.True(PlayerMain.Instance.isTryRole);
    }

    [Fact]
    public void ATrialHoldsTheSquadForItsShotThenTheTrialMechRunsOnUnharmed()
    {
        EnterLevelFive();
        Type("click TryPanel.bgAni.EndAnimatorCall", "click TryPanel.OnClickToTry", "wait 0.7");
        Assert.True(PlayerControl.Instance.isTry);
        Assert.Equal(0, PlayerControl.Instance.speed);
        Assert.Equal(CameraAniType.PlayerTry, CameraAnimation.Instance.curType);

        Type("wait 1.5");
        Assert.False(PlayerControl.Instance.isTry);
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
        float hp = PlayerMain.Instance.hp;
        Type("click PlayerMain.OnHurt 100 false");
        Assert.Equal(hp, PlayerMain.Instance.hp);

        // A member felled by its first hit, before any bar shows over the squad, drops out and the rest run on.
        PlayerBase right = PlayerRight.Instance;
        Type("click PlayerRight.OnHurt 99999 false", "wait 0.5");
        Assert.True(right.isDead);
        Assert.Equal(PlayerControl.Instance.forwarSpeed, PlayerControl.Instance.speed);
    }
}
