/*
 * Single shared holder for the UI and game interface references set through its setters, plus a
 * role HP lookup from data tables.
 */
using UnityEngine;

public class Global : TSingleton<Global>
{
    public UIInterface uiIns;

    public GameInterface gameIns;

    private void Awake()
    {

    }

    public void SetUIInterface(UIInterface inf)
    {
        uiIns = inf;
    }

    public void SetGameInterface(GameInterface inf)
    {
        gameIns = inf;
    }

    /// <summary>
    /// 获取Player的HP
    /// </summary>
    public float GetPlayerHp(int id)
    {
        UDataRole roleData = UDataManager.GetValueById<UDataRole>(id);
        // Base HP plus per-level gain times level plus advance HP plus per-grade gain times grade;
        // e.g. hp 100, hpInc 10, level 3 gives 130 before advance terms.
        return roleData.hp + roleData.hpInc * DataUtil.GetRoleLevel(id) + roleData.hpAdvance + roleData.hpAdvanceInc * DataUtil.GetRoleGrade(id);
    }
}
