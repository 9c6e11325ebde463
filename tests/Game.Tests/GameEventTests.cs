/*
 * Tests that UGameEventDispatcher calls the listeners added under an event's name and stops once
 * they are removed. Each handler appends a record to calls, and the test compares the whole list.
 * Every test removes each listener it added, because the dispatcher is reached through static
 * calls.
 */
using System.Collections.Generic;
using Xunit;

// Listeners added and removed by event name, and events dispatched to them, as GameEvent.cs's events are.
public class GameEventTests
{
    private readonly List<string> calls = new List<string>();

    private void OnBossHp(object sender, UGameEvent evt)
    {
        calls.Add(sender + ":" + ((BossHp)evt).bossName + ":" + ((BossHp)evt).hpPercent);
    }

    private void OnEnemyDead(object sender, UGameEvent evt)
    {
        calls.Add("dead");
    }

    [Fact]
    public void ListenersGetTheirEventsUntilRemoved()
    {
        UGameEventDispatcher.addListener(BossHp.Name, OnBossHp);
        UGameEventDispatcher.addListener(EnemyDaed.Name, OnEnemyDead);
        // Reaches OnBossHp with sender "boss" and records "boss:舞台狼:0.5".
        UGameEventDispatcher.dispatcherEvent("boss", new BossHp("舞台狼", 0.5f, 2));
        UGameEventDispatcher.removeListener(BossHp.Name, OnBossHp);
        // Nothing is recorded, and OnEnemyDead never runs because no EnemyDaed is sent.
        UGameEventDispatcher.dispatcherEvent("boss", new BossHp("舞台狼", 0.25f, 2));
        UGameEventDispatcher.removeListener(EnemyDaed.Name, OnEnemyDead);

        Assert.Equal(new[] { "boss:舞台狼:0.5" }, calls);
    }

    [Fact]
    public void AListenerThatRemovesItselfLetsTheOthersRun()
    {
        // Set to null first so the lambda can name itself when it removes itself.
        OnEvent once = null;
        once = (sender, evt) => { calls.Add("once"); UGameEventDispatcher.removeListener(EnemyDaed.Name, once); };
        UGameEventDispatcher.addListener(EnemyDaed.Name, once);
        UGameEventDispatcher.addListener(EnemyDaed.Name, OnEnemyDead);
        // once removes itself during this dispatch, yet OnEnemyDead still runs; the next dispatch
        // reaches only OnEnemyDead.
        UGameEventDispatcher.dispatcherEvent(null, new EnemyDaed(false));
        UGameEventDispatcher.dispatcherEvent(null, new EnemyDaed(true));
        UGameEventDispatcher.removeListener(EnemyDaed.Name, OnEnemyDead);

        Assert.Equal(new[] { "once", "dead", "dead" }, calls);
    }
}
