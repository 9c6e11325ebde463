/*
 * Plays level 7 end to end. Each test enters the level with its own save folder, moves game time
 * on through Menu's typed commands and waits, and reads the squad, the foxes and the win count
 * from the game's singletons. Dispose ends the run and resets StandIn after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Car mode: level 7, the cart level, played from the start. Its foxes run at the squad's cart.
public class CarTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh random folder under the
    /// temp path.
    /// </summary>
    private readonly string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose()
    {
        Menu.EndRun();
        StandIn.Reset();
    }

    private static string Type(params string[] commands) => Menu.TypeCleanly(commands);

    private static List<EnemyBase> Enemies => EnemyManager.Instance.TotalList;

    private static void WaitFor(Func<bool> done, float seconds) => Menu.WaitFor(done, seconds);

    [Fact]
    public void TheSquadRidesTheCartWhichWinsTheLevelOnceSixFoxesAreOffTheRoad()
    {
        Menu.EnterLevel(7, saveFolder);
        PlayerControl squad = PlayerControl.Instance;
        Assert.True(squad.isCarMode);
        // The cart object is the parent of the squad's node, so the members move with the cart.
        Assert.Same(squad.carModeObj.transform, squad.playerNode.parent);
        Assert.Equal(squad.carSpeed, squad.speed);

        WaitFor(() => GameControl.Instance.isGameWin, 20);
        Assert.Equal(6, GameControl.Instance.enemyNum);
        Assert.All(squad.playerList, p => Assert.Equal(p.maxHp, p.hp));
        // The cart drives off, then the result shows.
        Assert.Equal(20, squad.speed);
        Assert.Contains("GameResultPanel", Type("wait 2.5", "screen"));
    }

    [Fact]
    public void AFoxThatRunsIntoTheCartIsThrownOffToItsSideAndCountsOnceItIsGone()
    {
        Menu.EnterLevel(7, saveFolder);
        WaitFor(() => Enemies.Count == 3, 10);
        EnemyBase right = Enemies.Single(e => e.transform.position.x > 0);
        WaitFor(() => right.beDead, 5);
        // The fox is dead but still on the road, so it does not count yet.
        Assert.Equal(0, GameControl.Instance.enemyNum);

        Type("wait 0.1");
        Assert.True(right.transform.position.x > 2);
        WaitFor(() => Enemies.Count == 0, 2);
        // All three foxes are gone, so the count is 3, and no member has lost any hp.
        Assert.Equal(3, GameControl.Instance.enemyNum);
        Assert.All(PlayerControl.Instance.playerList, p => Assert.Equal(p.maxHp, p.hp));
    }
}
