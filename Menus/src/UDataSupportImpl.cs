/*
 * Backs the abstract UDataSupport with local storage. Item counts are kept in UPlayerUtils under
 * the item id as key, level progress goes through LevelDataManager, and role levels go through
 * DataUtil. AddItemCount and UseItemCount write the new count, then dispatch an
 * ItemCountChangeEvent that carries the amount changed and whether it was a use.
 * UDataSupportExternal adds extension helpers on UDataSupport, Transform and GameObject, plus icon
 * lookup and a gift purchase check built on the same item counts.
 */
using System;

public class UDataSupportImpl : UDataSupport
{
    public override int CurrentGameLevel
    {
        get { return LevelDataManager.instance.GetCurChallengedLevelId(); }
    }

    //游戏数据相关
    public override bool IsGaming
    {
        // A stored 1 means in game; a missing key defaults to 0, which means not in game.
        get { return UPlayerUtils.GetInt("IsGaming", 0) == 1; }
    }

    public override int PassedGameLevel
    {
        // Next level to play is the highest finished id plus one: finished 5 gives 6.
        get { return LevelDataManager.instance.GetCurFinishedMaxLevelId() + 1; }
    }

    /// <summary>
    /// 增加数据
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="addCount"></param>
    public override void AddItemCount(int itemId, int addCount)
    {
        // Stores the current count plus addCount: 3 plus 2 stores 5, and the event carries 2 with
        // the use flag false.
        UPlayerUtils.Save(itemId.ToString(), GetItemCount(itemId) + addCount);

        //itemCountChangeEvent
        ItemCountChangeEvent itemCountChangeEvent = new ItemCountChangeEvent(itemId, addCount, false);
        UGameEventDispatcher.dispatcherEvent("ItemCountChangeEvent", itemCountChangeEvent);
    }

    ///<summary>
    ///减少数据
    ///</summary>
    ///<param name="itemId"> </param>
    ///<param name="useCount"></param>
    ///<returns></returns>
    public override bool UseItemCount(int itemId, int useCount)
    {
        // Commits only when the result stays at 0 or above: 5 minus 3 stores 2 and returns true,
        // while 2 minus 3 changes nothing, sends no event and returns false.
        int itemCount = GetItemCount(itemId) - useCount;

        if (itemCount >= 0)
        {
            UPlayerUtils.Save(itemId.ToString(), itemCount);
            //itemCountChangeEvent
            ItemCountChangeEvent itemCountChangeEvent = new ItemCountChangeEvent(itemId, useCount, true);
            UGameEventDispatcher.dispatcherEvent("ItemCountChangeEvent", itemCountChangeEvent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取数据数量
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public override int GetItemCount(int itemId)
    {
        // Id 1001 reports a count of one without reading storage.
        if (itemId == 1001) return 1;

        // Strength falls back to StrengthManager's maxStrength when never saved; other ids fall
        // back to 0.
        if (itemId == (int)ItemID.Strength)
        {
            return UPlayerUtils.GetInt(itemId.ToString(), StrengthManager.instance.maxStrength);
        }

        return UPlayerUtils.GetInt(itemId.ToString(), 0);
    }

    public override int GetItemLevel(int itemId)
    {
        return DataUtil.GetRoleLevel(itemId);
    }

    public override string GetItemName(int itemId)
    {
        // Id ranges pick the table: below 1000 items, 1000 to 1999 roles, 4000 to 4999 equipment.
        // Any other id gets a placeholder name built from the id.
        if (itemId < 1000)
        {
            return UDataManager.GetValueById<UDataItem>(itemId).name;
        }
        else if (itemId < 2000)
        {
            return UDataManager.GetValueById<UDataRole>(itemId).name;
        }
        else if (itemId >= 4000 && itemId < 5000)
        {
            return UDataManager.GetValueById<UDataEquip>(itemId).name;
        }
        return itemId + "的名称";
    }

    //	-------------------
    //  数据管理-本地存储
    //	-------------------
    public override string GetPakcageData()
    {
        return "0";
    }

    /// <summary>
    /// 开启新关卡
    /// </summary>
    /// <param name="levelTo"></param>
    public override void OpenLevel(int levelTo)
    {
        // Stored as the finished max id, so PassedGameLevel afterwards equals levelTo.
        LevelDataManager.instance.SetCurFinishedMaxLevelId(levelTo - 1);
    }

    /// <summary>
    /// 消费确认
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    /// <param name="chargeId"></param>
    /// <param name="moeny"></param>
    /// <param name="message"></param>
    /// <param name="callback"></param>
    public override void ShowCurrencyConfirmDialog(int itemId, int count, int chargeId, float moeny, string message, Action<bool> callback)
    {
        // With cost confirmation off, the callback gets true at once and no panel opens; a null
        // callback is skipped.
        if (!BeShowCostConfirm.instance.isShowCostConfirm)
        {
            if (callback != null)
            {
                callback(true);
            }
            return;
        }
        LackItemPanel.Show(itemId, count, chargeId, moeny, message, callback);
    }

    /// <summary>
    /// 升级武将
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="levelUp"></param>
    public override void UpgradeItemLevel(int itemId, int levelUp)
    {
        DataUtil.SetRoleLevel(itemId, levelUp);
    }
}

public static class UDataSupportExternal
{
    /// <summary>
    /// Returns 40 for every item, whatever uds and itemId are.
    /// </summary>
    public static int GetItemMaxLevel(this UDataSupport uds, int itemId)
    {
        return 40;
    }

    /// <summary>
    /// Sets the level to the max first, then asks RoleDataManager to max the grade.
    /// </summary>
    public static void OneKeyUpgradeItem(this UDataSupport uds, int itemId)
    {
        DataUtil.SetRoleLevel(itemId, uds.GetItemMaxLevel(itemId));
        RoleDataManager.instance.OneKeyMaxGrade(itemId);
    }

    public static bool IsItemMaxLevel(this UDataSupport uds, int itemId)
    {
        return uds.GetItemLevel(itemId) == uds.GetItemMaxLevel(itemId);
    }

    public static void DeleteAllChildren(this UnityEngine.Transform trans)
    {
        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < trans.childCount; i++)
        {
            UnityEngine.Object.Destroy(trans.GetChild(i).gameObject);
        }
    }

    public static void DeleteAllRoleModel(this UnityEngine.Transform trans)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            TSingleton<UIModelCreator>.Instance.Despawn(trans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Recurses depth-first, so the whole subtree gets the layer.
    /// </summary>
    public static void SetLayer(this UnityEngine.GameObject go, int layer)
    {
        go.layer = layer;
        UnityEngine.Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            UnityEngine.Transform child = t.GetChild(i);
            child.gameObject.SetLayer(layer);
        }
    }

    /// <summary>
    /// Uses the same id ranges as GetItemName; outside them the icon is an empty string.
    /// </summary>
    public static string GetIcon(int itemId)
    {
        string icon = "";
        if (itemId < 1000)
        {
            icon = UDataManager.GetValueById<UDataItem>(itemId).icon;
        }
        else if (itemId < 2000)
        {
            icon = UDataManager.GetValueById<UDataRole>(itemId).icon;
        }
        else if (itemId >= 4000 && itemId < 5000)
        {
            icon = UDataManager.GetValueById<UDataEquip>(itemId).icon;
        }
        return icon;
    }

    //是否可以购买
    public static bool CheckGiftCanBuy(int itemId)
    {
        // The first four gifts count as bought once their stored count is above 0. The next three
        // defer to their panel's CheckCanBuy, and any other id is buyable.
        switch (itemId)
        {
            //仅一次的礼包，买过的不能买了
            case (int)ItemID.灰太狼的奖励:
            case (int)ItemID.青青草原的福利:
            case (int)ItemID.VIP1:
            case (int)ItemID.VIP2:
                if (UDataSupport.Instance.GetItemCount(itemId) > 0)
                    return false;//买过的
                break;
            case (int)ItemID.草原三侠降临:
                if (!GiftXyyThreePanel_10.CheckCanBuy())
                    return false;
                break;
            case (int)ItemID.狼族英勇战队:
                if (!GiftHtlThreePanel_25.CheckCanBuy())
                    return false;
                break;
            case (int)ItemID.喜羊羊战神合体:
                if (!GiftXyyTeamHTPanel_30.CheckCanBuy())
                    return false;
                break;
        }

        return true;
    }
}
