/*
 * Serves level data to the menus: level records loaded once from UDataManager, level button
 * prefabs for each level type, and star and reward state stored through UPlayerUtils under string
 * keys. It also rolls the rewards for passing a level. Lookups by level id scan the loaded list or
 * the Inspector lists and return null when nothing matches. Progress, stars and claimed flags are
 * keyed by level id, grade or step, so a read and its write must build the same key. Star-reward
 * tiers are Inspector-configured level ranges, and the tier methods index into that list by grade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using USDKUtils;

public class LevelDataManager : MonoBehaviour
{
    /// <summary>
    /// Singleton assigned in Awake; instance stays null until this object's Awake has run.
    /// </summary>
    private static LevelDataManager _instance;
    public static LevelDataManager instance
    {
        get
        {
            return _instance;
        }
    }

    private List<UDataLevel> uDataLevelLst = new List<UDataLevel>();

    public Material btnLight;
    public Material btnHui;

    public string gameTargetTip_BossName;

    public string gameTopTask_BossName;

    public List<LevelAttrConfig> levelAttrList;

    public List<LevelStarRewardConfig> starRewardConfig;

    public List<LevelPassRewardBadge> levelPassRewardBadges;
    public List<LevelPassRewardDiamond> levelPassRewardDiamonds;
    public LevelPassRewardCoin levelPassRewardCoins;

    public bool unlockAllLevel = false;


    void Awake()
    {
        _instance = this;
        // Loads every UDataLevel record once. GetMaxLevelId treats the count of this list as the
        // highest level id.
        uDataLevelLst = UDataManager.Find<UDataLevel>("", "");
    }

    /// <summary>
    /// 通过关卡读物品
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public UDataLevel GetLevelData(int levelId)
    {
        // Linear scan that returns the first record with the id, or null when no record carries
        // it.
        for (int i = 0, max = uDataLevelLst.Count; i < max; i++)
        {
            if (levelId == uDataLevelLst[i].levelId)
            {
                return uDataLevelLst[i];
            }
        }
        return null;
    }

    public LevelType GetLevelType(int levelId)
    {
        UDataLevel udataLevel = GetLevelData(levelId);
        return GetLevelType(udataLevel);
    }

    public LevelType GetLevelType(UDataLevel udataLevel)
    {
        // Maps the numeric levelType column to the enum. Value 1 and any value not listed both
        // give BOSS, so 0 or 9 also give BOSS.
        if (udataLevel.levelType == 1)
            return LevelType.BOSS;
        else if (udataLevel.levelType == 2)
            return LevelType.终点;
        else if (udataLevel.levelType == 3)
            return LevelType.拯救;
        else if (udataLevel.levelType == 4)
            return LevelType.防守;
        else if (udataLevel.levelType == 5)
            return LevelType.板车;
        else
            return LevelType.BOSS;
    }

    public bool IsCanGetRewardItem(int levelId)
    {
        // Level id 0 is the only id reported as having no reward item.
        if (levelId == 0)
        {
            return false;
        }
        return true;
    }


    public List<RewardItem> GetRewardItemInfo(int levelId)
    {
        List<RewardItem> rewardItemLst = new List<RewardItem>();
        UDataLevel uDataLevel = GetLevelData(levelId);

        // Reward ids come from an array and counts from a comma-separated string, and they are
        // paired by position up to the shorter length. Ids {5,7,9} with "10,3" give (5,10) and
        // (7,3), and 9 is dropped. Int32.Parse throws on a count that is not numeric. Each icon
        // name comes from the item's UDataItem record.
        int rewardLstCount = uDataLevel.levelRewardsId.Length;
        string[] rewardNumArr = uDataLevel.levelRewardsNum.Split(',');

        for (int i = 0, max = Mathf.Min(rewardLstCount, rewardNumArr.Length); i < max; i++)
        {
            RewardItem rewardItem = new RewardItem(uDataLevel.levelRewardsId[i],
                                                   Int32.Parse(rewardNumArr[i]),
                                                   UDataManager.GetValueById<UDataItem>(uDataLevel.levelRewardsId[i]).icon);
            rewardItemLst.Add(rewardItem);
        }

        return rewardItemLst;
    }


    public int GetCurFinishedMaxLevelId()
    {
        // Highest finished level id, or 0 when nothing has been saved.
        return UPlayerUtils.GetInt("CurFinishedMaxLevelId", 0);
    }

    public void SetCurFinishedMaxLevelId(int levelId)
    {
        // Clamps to the number of level records. With 30 records, 35 is saved as 30.
        if (levelId > GetMaxLevelId())
        {
            levelId = GetMaxLevelId();
        }
        UPlayerUtils.Save("CurFinishedMaxLevelId", levelId);
    }

    public int GetCurChallengedLevelId()
    {
        return UPlayerUtils.GetInt("CurChallengedLevelId", 0);
    }

    public void SetCurChallengedLevelId(int levelId)
    {
        UPlayerUtils.Save("CurChallengedLevelId", levelId);
    }

    public bool IsGetLevelReward(int levelId)
    {
        // Claimed flag for the level's item reward, stored as 1 under the level id followed by
        // "Reward".
        return UPlayerUtils.GetInt(levelId + "Reward", 0) == 1;
    }

    public void GetLevelReward(int levelId)
    {
        List<RewardItem> rewardItemLst = GetRewardItemInfo(levelId);
        // Adds every reward item to the inventory and then marks the level claimed. A level with
        // no reward items saves nothing, so IsGetLevelReward stays false for it. This method does
        // not read the claimed flag, so a second call adds the items again.
        if (rewardItemLst != null && rewardItemLst.Count > 0)
        {
            for (int i = 0; i < rewardItemLst.Count; i++)
            {
                UDataSupport.Instance.AddItemCount(rewardItemLst[i].itemId, rewardItemLst[i].itemNum);
            }
            UPlayerUtils.Save(levelId + "Reward", 1);
        }
    }


    public string GetLevelTargetDescription(int levelId)
    {
        return GetLevelData(levelId).levelDes;
    }

    public string GetLevelTargetDesSpriteName(int levelId)
    {
        return GetLevelData(levelId).levelDesIcon;
    }



    public int GetMaxLevelId()
    {
        // Count of loaded level records, used as the top level id.
        return uDataLevelLst.Count;
    }


    public LevelAttrConfig GetLevelAttr(LevelType levelType)
    {
        // Returns the first entry configured for the type. A type with no entry logs an error and
        // returns null.
        for (int i = 0; i < levelAttrList.Count; i++)
        {
            if (levelType == levelAttrList[i].levelType)
            {
                return levelAttrList[i];
            }
        }

        Debug.LogError(levelType.ToString() + "   未配置关卡，请检查LevelDataManager");
        return null;
    }

    public GameObject GetLevelBtnPre(LevelType levelType)
    {
        LevelAttrConfig attrs = GetLevelAttr(levelType);

        // A type configured without a prefab is logged, and the null prefab is still returned.
        if (attrs.levelBtnPre == null)
        {
            Debug.LogError(levelType.ToString() + "   未配置关卡类型图片，请检查LevelDataManager");
        }
        return attrs.levelBtnPre;
    }


    public int GetLevelStarNum(int levelId)
    {
        return UPlayerUtils.GetInt("StarNum" + levelId, 0);
    }

    public void SetLevelStarNum(int levelId, int newStarNum)
    {
        // Keeps only the best result. With 2 stars stored, saving 1 leaves 2 and saving 3 stores
        // 3.
        if (newStarNum > GetLevelStarNum(levelId))
        {
            UPlayerUtils.Save("StarNum" + levelId, newStarNum);
        }
    }


    //星星领奖品配置===================================
    public List<S_DataItem> GetCollectStarsRewardData(int index, int i)
    {
        // Only the grade is range-checked; i must be a valid step index for that grade. A grade
        // past the end of the list returns null.
        if (index < starRewardConfig.Count)
        {
            return starRewardConfig[index].rewardDatas[i].rewardDatas;
        }
        return null;
    }

    public int GetCollectStarsGrade(float angle)
    {
        // Returns the first tier whose half-open range [minAngle, maxAngle) contains the angle. An
        // angle outside every range falls back to grade 0.
        for (int i = 0; i < starRewardConfig.Count; i++)
        {
            if (angle < starRewardConfig[i].maxAngle && angle >= starRewardConfig[i].minAngle)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// 是否完成 上一个阶段 的关卡
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool BeHasFinishLevelByStarReward(int index)
    {
        // Tier 0 is always unlocked. A later tier unlocks once the highest finished level reaches
        // its minLevel; minLevel 11 needs a finished maximum of 11 or more.
        if (starRewardConfig[index].minLevel <= GetCurFinishedMaxLevelId() || index == 0)
            return true;
        else
            return false;

    }

    public int GetCollectStarsRewardIndex(int grade, int starNum)
    {
        int index = 0;
        if (grade < starRewardConfig.Count)
        {
            // Counts the reward steps the star total reaches and stops at the first step it
            // misses, so the steps must be listed in ascending starNum order. Steps 5, 10 and 20
            // with 12 stars give 2. A grade past the end of the list gives 0.
            for (int i = 0; i < starRewardConfig[grade].rewardDatas.Count; i++)
            {
                if (starNum >= starRewardConfig[grade].rewardDatas[i].starNum)
                {
                    index++;
                }
                else
                {
                    break;
                }
            }
        }

        return index;
    }


    public int GetCollectStarsMinLevel(int grade)
    {
        if (grade < starRewardConfig.Count)
        {
            return starRewardConfig[grade].minLevel;
        }

        return 0;
    }

    public int GetCollectStarsMaxLevel(int grade)
    {
        if (grade < starRewardConfig.Count)
        {
            return starRewardConfig[grade].maxLevel;
        }

        return 0;
    }

    public int GetCurCollectStarsNum(int grade)
    {
        int curNum = 0;
        // Sums the stored stars over the tier's inclusive level range. Unlike the neighbouring
        // methods, this one does not check the grade.
        for (int i = starRewardConfig[grade].minLevel; i <= starRewardConfig[grade].maxLevel; i++)
        {
            curNum += GetLevelStarNum(i);
        }
        return curNum;
    }

    public int GetTotalCollectStarsNum(int grade)
    {
        if (grade < starRewardConfig.Count)
        {
            // Three stars per level over the inclusive range. Levels 11 to 20 give (20 - 11 + 1) *
            // 3 = 30.
            return (starRewardConfig[grade].maxLevel - starRewardConfig[grade].minLevel + 1) * 3;
        }

        return 0;
    }


    public bool CheckCollectStarsCanReward(int grade, int index)
    {
        int curNum = GetCurCollectStarsNum(grade);
        // True once the tier's current star sum reaches the starNum threshold of step index.
        return starRewardConfig[grade].rewardDatas[index].starNum <= curNum;
    }

    public bool HasGetStarReward(int grade, int i)
    {
        // Claimed flag for each tier and step, under a key joining both: grade 1 step 2 gives
        // "LevelStarReward_1_2".
        return UPlayerUtils.GetInt("LevelStarReward_" + grade + "_" + i, 0) != 0;

    }

    public void SetGetRewardStarReward(int grade, int i)
    {
        UPlayerUtils.Save("LevelStarReward_" + grade + "_" + i, 1);
    }

    public bool BeGetReward(int grade, int i)
    {
        bool beFinish = CheckCollectStarsCanReward(grade, i);
        // Uses its own key, grade and index concatenated, so grade 1 step 2 gives "12". It returns
        // true only on the first call where the threshold is met, and saves the flag so later
        // calls return false.
        bool beGetReward = UPlayerUtils.GetInt(grade + "" + i, 0) != 0;

        if (beFinish && beGetReward == false)
        {
            UPlayerUtils.Save(grade + "" + i, 1);
            return true;
        }
        return false;
    }


    //关卡领取星级奖励===================================
    public S_DataItem GetGameResultRewardBadge(int levelId)
    {
        LevelPassRewardBadge badge1 = GetLevelPassRewardBadge(levelId);
        if (badge1 == null)
            return null;
        return new S_DataItem()
        {
            itemEnum = badge1.itemId,
            itemNum = UnityEngine.Random.Range(badge1.minRewardNum, badge1.maxRewardNum + 1)
        };
    }

    public LevelPassRewardBadge GetLevelPassRewardBadge(int levelId)
    {
        for (int i = 0, max = levelPassRewardBadges.Count; i < max; i++)
        {
            if (levelPassRewardBadges[i].levelId == levelId)
            {
                return levelPassRewardBadges[i];
            }
        }
        return null;
    }


    public S_DataItem GetGameResultRewardDiamond(int levelId)
    {
        LevelPassRewardDiamond rewardDiamond1 = GetLevelPassRewardDiamond(levelId);

        if (rewardDiamond1 == null)
            return null;
        S_DataItem s_DataItem = new S_DataItem();
        s_DataItem.itemEnum = ItemID.钻石;
        // The first pass of a level always pays rewardNum and clears the persisted first-time
        // flag. Later passes roll 0 to 99 and pay only when the roll is at most rewardPercent, so
        // 30 pays on 31 of 100 rolls; otherwise the method returns null.
        if (rewardDiamond1.BeFirstGet)
        {
            s_DataItem.itemNum = rewardDiamond1.rewardNum;
            rewardDiamond1.BeFirstGet = false;
        }
        else
        {
            int a = UnityEngine.Random.Range(0, 100);
            if (a > rewardDiamond1.rewardPercent)
            {
                s_DataItem = null;
            }
            else
            {
                s_DataItem.itemNum = rewardDiamond1.rewardNum;
            }
        }
        return s_DataItem;
    }

    public LevelPassRewardDiamond GetLevelPassRewardDiamond(int levelId)
    {
        for (int i = 0, max = levelPassRewardDiamonds.Count; i < max; i++)
        {
            if (levelPassRewardDiamonds[i].levelId == levelId)
            {
                return levelPassRewardDiamonds[i];
            }
        }
        return null;
    }

    public S_DataItem GetGameResultRewardCoin(int levelId)
    {
        S_DataItem s_DataItem = new S_DataItem();
        s_DataItem.itemEnum = ItemID.金币;

        int baseNum = levelPassRewardCoins.baseRewardNum;
        // The coin bonus grows with the level. minAdd is an arithmetic-series sum, and the range
        // extends nextMaxTemp above it, all in integer math. With the default fields at level 3:
        // nextMinTemp = 5 + 5*1 = 10, nextMaxTemp = 10 + 5*2 = 20, minAdd = (5 + 10)*2/2 = 15,
        // maxAdd = 35, giving 500 plus 15 to 35. Level 1 gives 500 plus 0 to 10.
        int nextMinTemp = levelPassRewardCoins.baseMinNum + levelPassRewardCoins.excent * (levelId - 2);
        int nextMaxTemp = levelPassRewardCoins.baseMaxNum + levelPassRewardCoins.excent * (levelId - 1);

        int minAdd = (levelPassRewardCoins.baseMinNum + nextMinTemp) * (levelId - 1) / 2;
        int maxAdd = minAdd + nextMaxTemp;

        s_DataItem.itemNum = levelPassRewardCoins.baseRewardNum + UnityEngine.Random.Range(minAdd, maxAdd + 1);

        return s_DataItem;
    }
}

/// <summary>
/// One level reward entry (item id, count and icon name), built by GetRewardItemInfo.
/// </summary>
public class RewardItem
{
    public int itemId;
    public int itemNum;
    public string spriteName;

    public RewardItem(int id, int num, string spritetName)
    {
        itemId = id;
        itemNum = num;
        spriteName = spritetName;
    }
}


/// <summary>
/// Pairs a condition text with whether that condition is met.
/// </summary>
public class LevelConditionInfo
{
    public string condition;
    public bool isFinishedCondition;

    public LevelConditionInfo(string condition, bool isFinishedCondition)
    {
        this.condition = condition;
        this.isFinishedCondition = isFinishedCondition;
    }
}



//关卡配置
[Serializable]
public class LevelAttrConfig
{
    public LevelType levelType;
    public GameObject levelBtnPre;
}

[Serializable]
public class LevelStarRewardConfig
{
    /// <summary>
    /// Inclusive level range, summed by the tier's star methods and tripled by
    /// GetTotalCollectStarsNum.
    /// </summary>
    public int minLevel;
    public int maxLevel;
    /// <summary>
    /// Half-open angle range tested by GetCollectStarsGrade.
    /// </summary>
    public float minAngle;
    public float maxAngle;
    public List<LevelStarRewardData> rewardDatas;   //达到对应星星得到的奖励
}

[Serializable]
public class LevelStarRewardData
{
    public int starNum;
    public List<S_DataItem> rewardDatas;    //奖品

}

//关卡奖励
[Serializable]
public class LevelPassRewardBadge
{
    public int levelId;
    public ItemID itemId;
    public int minRewardNum;
    public int maxRewardNum;
}

[Serializable]
public class LevelPassRewardDiamond
{
    public int levelId;
    /// <summary>
    /// Persisted per level under a key built from levelId. It reads true until set false, because
    /// the stored default is 1.
    /// </summary>
    public bool BeFirstGet
    {
        get
        {
            return UPlayerUtils.GetInt(string.Format("Level{0}_PassFirst_RewardDiamond", levelId), 1) == 1;
        }
        set
        {
            UPlayerUtils.Save(string.Format("Level{0}_PassFirst_RewardDiamond", levelId), value ? 1 : 0);
        }
    }
    public int rewardNum;
    /// <summary>
    /// Compared with a roll of 0 to 99 in GetGameResultRewardDiamond.
    /// </summary>
    public float rewardPercent;
}

[Serializable]
public class LevelPassRewardCoin
{
    /// <summary>
    /// These defaults feed the coin formula in GetGameResultRewardCoin.
    /// </summary>
    public int baseRewardNum = 500;
    public int baseMinNum = 5;
    public int baseMaxNum = 10;
    public int excent = 5;     //每阶段值+5
}
