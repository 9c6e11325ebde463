/*
 * Checks the shipped data tables through UDataManager lookups and keyed finds, and that their rows
 * hold the shapes other game code parses from them. xUnit builds a new DataTests for each test, so
 * the constructor runs first every time. It resets StandIn and points persistentDataPath at a new
 * random folder under the temp path, so nothing saved by one test is seen by the next.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The UData tables as the shipped files hold them, and the rules their callers rest on.
public class DataTests
{
    public DataTests()
    {
        StandIn.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    [Fact]
    public void TablesGiveTheShippedRecordsAndNullForAMissingId()
    {
        // Id 1010 is a mech role.
        UDataRole role = UDataManager.GetValueById<UDataRole>(1010);
        Assert.Equal("合体喜羊羊", role.name);
        Assert.True(role.IsMech);
        UDataLevel level = UDataManager.GetValueById<UDataLevel>(10003);
        Assert.Equal(new[] { 2, 1, 202 }, level.levelRewardsId);
        Assert.Equal("金币", UDataManager.GetValueById<UDataItem>(2).name);
        Assert.Equal(9, UDataManager.Find<UDataEquip>().Count);

        // An id with no row gives null rather than throwing, both for id 0 and for an item id that
        // no item row holds.
        Assert.Null(UDataManager.GetValueById<UDataBullet>(0));
        Assert.Null(UDataManager.GetValueById<UDataItem>(1001));
        // The type comes from the id alone; an id that matches no table, such as 999, counts as
        // 未定义.
        Assert.Equal(UDataType.UDataShop, UDataUtils.GetDataTypeById(5101));
        Assert.True(UDataUtils.IsTypeOf(999, UDataType.未定义));
    }

    [Fact]
    public void FindWithAKeyKeepsOnlyTheRecordsWithThatValue()
    {
        // The key's value is compared as a string, and the matches come back in table order.
        Assert.Equal(new[] { 10001, 10005, 10010 },
            UDataManager.Find<UDataLevel>(UDataLevel.levelType_关卡类型, "1").Select(l => l.id));
        Assert.Equal(8001, UDataManager.Find<UDataSoundProp>(UDataSoundProp.sndName_sndName, "UI_背景").Single().id);
    }

    [Fact]
    public void ShippedRecordsHoldWhatTheirCallersParse()
    {
        // LevelDataManager takes the row count as the last level id; GameResultPanel parses two star conditions;
        // rewards pair ids with amounts by position.
        var levels = UDataManager.Find<UDataLevel>("", "");
        Assert.Equal(Enumerable.Range(1, levels.Count), levels.Select(l => l.levelId));
        foreach (UDataLevel level in levels)
        {
            // Level 3, for example, must have id 10003.
            Assert.Equal(10000 + level.levelId, level.id);
            Assert.Equal(level.levelRewardsId.Length, level.levelRewardsNum.Split(',').Length);
            Assert.All(level.levelRewardsId, id => Assert.NotNull(UDataManager.GetValueById<UDataItem>(id)));
            string[] stars = level.starConditions.Split(',');
            Assert.Equal(2, stars.Length);
            // A condition must have text after its first '_' that parses as a float in the
            // invariant culture; otherwise Parse or the index throws.
            Assert.All(stars, s => float.Parse(s.Split('_')[1], CultureInfo.InvariantCulture));
        }
        // PlayerBase reads each role's skill and its armour at 4001 + (id - 1001) * 10.
        foreach (UDataRole role in UDataManager.Find<UDataRole>())
        {
            Assert.NotNull(UDataManager.GetValueById<UDataSkill>(int.Parse(role.skillBox)));
            // Role 1003, for example, must have armour 4001 + 2 * 10 = 4021.
            if (role.id < 1010)
                Assert.NotNull(UDataManager.GetValueById<UDataEquip>(4001 + (role.id - 1001) * 10));
        }
    }

    [Fact]
    public void BackgroundMusicKeepsPlaying()
    {
        USoundManager.Play("UI_背景");
        // After three seconds of run time the track is still reported as playing.
        StandIn.Run(3f);
        Assert.True(USoundManager.IsPlaying("UI_背景"));
    }
}
