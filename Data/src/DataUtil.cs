/*
 * Reads and writes each role's level, grade and wear flag through UPlayerUtils, under keys made of
 * a DataSaveString prefix plus the role id. A static list of temporary key/value overrides is
 * shared by every caller. Level and wear reads check that list before the saved value. The level
 * and grade setters save only increases, then dispatch a RoleDataChangedEvent.
 */
using System.Collections.Generic;

public class DataUtil
{
    //防止天赋改变和装备等级提升后，等级降低，定义一个临时变量
    private static List<TemporaryData> tmpDataList = new List<TemporaryData>();

    #region 等级的操作
    /// <summary>
    /// 获取角色等级
    /// </summary>
    public static int GetRoleLevel(int id)
    {
        // Skipping the scan on an empty list changes nothing, because GetTmpData returns -1 for a
        // missing key; since -1 marks absence, a cached -1 also falls through to the saved value.
        if (tmpDataList.Count > 0)
        {
            int cacheData = GetTmpData(DataSaveString.PLAYER_LEVEL + id);
            if (cacheData != -1)
                return cacheData;
        }

        // A role with no saved level starts at 1; for example, id 5 reads the key "Playerlv_5".
        return UPlayerUtils.GetInt(DataSaveString.PLAYER_LEVEL + id, 1);
    }
    /// <summary>
    /// 设置角色等级
    /// </summary>
    public static void SetRoleLevel(int id, int lv)
    {
        // Levels only rise, and the comparison uses the effective level, cached value included:
        // with 8 cached and 5 requested, nothing is saved. The saved level is never put into the
        // temporary list.
        int oldLv = GetRoleLevel(id);
        if (lv > oldLv)
        {
            UPlayerUtils.Save(DataSaveString.PLAYER_LEVEL + id, lv);
            UGameEventDispatcher.dispatcherEvent(null, new RoleDataChangedEvent(RoleInfoType.levelUp, id, lv, 0));
        }
    }
    #endregion

    #region 阶级的操作
    /// <summary>
    /// 获取角色阶级
    /// </summary>
    public static int GetRoleGrade(int id)
    {
        UDataRole role = UDataManager.GetValueById<UDataRole>(id);

        int roleGrade = UPlayerUtils.GetInt(DataSaveString.PLAYER_GRADE + id, 0);
        // Grade ignores the temporary list; for example, a saved 0 and an originAdvance of 2 give
        // 2.
        int gradeByData = role.originAdvance;

        //取两个中大的
        if (roleGrade < gradeByData)
            return gradeByData;
        return roleGrade;
    }
    /// <summary>
    /// 设置角色阶级
    /// </summary>
    public static void SetRoleGrade(int id, int grade)
    {
        // A grade equal to originAdvance is not above the effective grade, so it is neither saved
        // nor announced.
        int oldGrade = GetRoleGrade(id);
        if (grade > oldGrade)
        {
            UPlayerUtils.Save(DataSaveString.PLAYER_GRADE + id, grade);
            UGameEventDispatcher.dispatcherEvent(null, new RoleDataChangedEvent(RoleInfoType.GradeUp, id, 0, grade));
        }
    }
    #endregion

    #region 是否装备的操作
    /// <summary>
    /// 获取角色是否装备标志
    /// </summary>
    public static bool GetRoleWear(int id)
    {
        if (tmpDataList.Count > 0)
        {
            int cacheData = GetTmpData(DataSaveString.PLAYER_WEAR + id);
            if (cacheData != -1)
                return cacheData == 0 ? false : true;
        }

        // Any non-zero stored value reads as worn, and a role with nothing saved reads as not
        // worn.
        return UPlayerUtils.GetInt(DataSaveString.PLAYER_WEAR + id, 0) == 0 ? false : true;
    }
    /// <summary>
    /// 设置角色是否装备标志
    /// </summary>
    public static void SetRoleWear(int id, bool wear)
    {
        // Unlike level and grade, the wear flag is saved unconditionally and dispatches no event.
        UPlayerUtils.Save(DataSaveString.PLAYER_WEAR + id, wear ? 1 : 0);
    }
    #endregion

    #region 临时存储的操作
    /// <summary>
    /// 设置临时数据
    /// </summary>
    public static void SetTmpData(string key, int var)
    {
        TemporaryData tmpdata = new TemporaryData();
        tmpdata.key = key;
        tmpdata.var = var;

        // Keys stay unique because an existing entry is updated in place; this works since
        // TemporaryData is a class held by reference.
        for (int i = 0; i < tmpDataList.Count; i++)
        {
            if (tmpDataList[i].key == tmpdata.key)
            {
                tmpDataList[i].var = tmpdata.var;
                return;
            }
        }
        tmpDataList.Add(tmpdata);
    }

    /// <summary>
    /// 获取临时数据
    /// </summary>
    public static int GetTmpData(string key)
    {
        for (int i = 0; i < tmpDataList.Count; i++)
        {
            if (tmpDataList[i].key == key)
            {
                return tmpDataList[i].var;
            }
        }
        return -1;
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public static void ClearTmpData()
    {
        tmpDataList.Clear();
    }
    #endregion
}

public class TemporaryData
{
    public string key;
    public int var;
}
