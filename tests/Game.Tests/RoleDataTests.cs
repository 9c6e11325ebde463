/*
 * Checks the per-role level, grade and wear that DataUtil saves, the temporary overrides set with
 * SetTmpData, and the hp that Global.GetPlayerHp derives from them. Each test starts from a reset
 * runtime, a fresh save path and no overrides. Two tests listen for RoleDataChangedEvent to count
 * how many changes are announced.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Saved role level, grade and wear, the temporary overrides, and Global.GetPlayerHp.
public class RoleDataTests
{
    /// <summary>
    /// Filled by OnRoleDataChanged while a test listens; each test instance has its own list.
    /// </summary>
    private readonly List<RoleDataChangedEvent> events = new List<RoleDataChangedEvent>();

    public RoleDataTests()
    {
        StandIn.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Cleared first so that an override left by another test cannot win over saved data.
        DataUtil.ClearTmpData();
    }

    private void OnRoleDataChanged(object sender, UGameEvent evt)
    {
        // The cast throws if an event of another type arrives under this name.
        events.Add((RoleDataChangedEvent)evt);
    }

    [Fact]
    public void SavedRoleDataAndOverridesGiveThePlayerHp()
    {
        DataUtil.SetRoleLevel(1001, 5);
        DataUtil.SetRoleGrade(1001, 2);
        DataUtil.SetRoleWear(1001, true);
        // hp 1000 + hpInc 50 * level 5 + hpAdvance 0 + hpAdvanceInc 500 * grade 2
        Assert.Equal(2250f, Global.Instance.GetPlayerHp(1001));
        Assert.True(DataUtil.GetRoleWear(1001));

        DataUtil.SetTmpData(DataSaveString.PLAYER_LEVEL + 1001, 10);
        // The level override of 10 gives 1000 + 50 × 10 + 500 × 2 = 2500, while the saved level
        // stays 5.
        Assert.Equal(2500f, Global.Instance.GetPlayerHp(1001));
        DataUtil.ClearTmpData();
        Assert.Equal(5, DataUtil.GetRoleLevel(1001));
    }

    [Fact]
    public void LevelOnlyRisesAndEachRiseIsSavedAndAnnounced()
    {
        UGameEventDispatcher.addListener(RoleDataChangedEvent.Name, OnRoleDataChanged);
        try
        {
            DataUtil.SetRoleLevel(1002, 3);
            // Lowering to 2 and setting 3 again both change nothing, so only the first call is
            // announced.
            DataUtil.SetRoleLevel(1002, 2);
            DataUtil.SetRoleLevel(1002, 3);
        }
        finally
        {
            // Removed in finally so that the listener cannot outlive the test.
            UGameEventDispatcher.removeListener(RoleDataChangedEvent.Name, OnRoleDataChanged);
        }
        RoleDataChangedEvent evt = Assert.Single(events);
        Assert.Equal(RoleInfoType.levelUp, evt.roleInfoType);
        Assert.Equal(1002, evt.roleId);
        Assert.Equal(3, evt.level);

        // Saved to the file: a new session reads it back.
        Application.persistentDataPath = Application.persistentDataPath;
        Assert.Equal(3, DataUtil.GetRoleLevel(1002));
    }

    [Fact]
    public void AnOverrideWinsOverSavedData()
    {
        DataUtil.SetRoleWear(1003, false);
        DataUtil.SetTmpData(DataSaveString.PLAYER_WEAR + 1003, 1);
        Assert.True(DataUtil.GetRoleWear(1003));
        DataUtil.SetTmpData(DataSaveString.PLAYER_WEAR + 1003, 0);
        DataUtil.SetRoleWear(1003, true);
        // An override of 0 still counts, so saving true leaves wear false.
        Assert.False(DataUtil.GetRoleWear(1003));
    }

    [Fact]
    public void GradeIsTheGreaterOfSavedAndOriginAdvance()
    {
        // 1009 starts at grade 1 (originAdvance), so saving grade 1 is no rise.
        Assert.Equal(1, DataUtil.GetRoleGrade(1009));
        UGameEventDispatcher.addListener(RoleDataChangedEvent.Name, OnRoleDataChanged);
        try
        {
            DataUtil.SetRoleGrade(1009, 1);
            DataUtil.SetRoleGrade(1009, 2);
        }
        finally
        {
            UGameEventDispatcher.removeListener(RoleDataChangedEvent.Name, OnRoleDataChanged);
        }
        Assert.Equal(2, DataUtil.GetRoleGrade(1009));
        Assert.Equal(RoleInfoType.GradeUp, Assert.Single(events).roleInfoType);
    }
}
