/*
 * Singleton that serves story dialog and role tip-word settings edited in the Inspector. Lookups
 * scan in order and return the first match or null. For dialogs that do not loop, the shown state
 * persists under "StoryDialog_{levelId}_{path}". CheckLevelDialogOver reads that key and
 * SetEndLevelDialog writes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryDialogManager : MonoBehaviour {

    static StoryDialogManager _instance;
    public static StoryDialogManager instance { get { return _instance; } }
    //配置
    public List<RoleTipWordConfigAttr> roleTipWordAttrs;
    public List<LevelDialogConfigAttr> levelDialogAttrs;

    void Awake()
    {
        _instance = this;
    }

    public RoleTipWordStr GetRoleTipWordAttr(int roleId, DialogPath type)
    {
        // A role entry without the requested path does not stop the search. Later entries with the
        // same roleId are still checked.
        for (int i = roleTipWordAttrs.Count, j = 0; j < i; ++j)
        {
            if ((int)roleTipWordAttrs[j].roleId==roleId)
            {
                for (int k=0; k<roleTipWordAttrs[j].roleTopWordStrList.Count;++k)
                {
                    if (roleTipWordAttrs[j].roleTopWordStrList[k].dialogPath==type)
                    {
                        return roleTipWordAttrs[j].roleTopWordStrList[k];
                    }
                }
            }
        }
        return null;
    }

    public LevelDialogConfigAttr GetLevelDialogAttr(int levelId)
    {
        for (int i = levelDialogAttrs.Count, j = 0; j < i; ++j)
        {
            if (levelDialogAttrs[j].levelId==levelId)
            {
                return levelDialogAttrs[j];
            }
        }
        return null;
    }

    public DialogAttr GetDialogAttr(List<DialogAttr> dialogAttrs, DialogPath dialogPath)
    {
        for (int i = dialogAttrs.Count, j = 0; j < i; ++j)
        {
            if (dialogAttrs[j].dialogPath==dialogPath)
            {
                return dialogAttrs[j];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true when no dialog is set up for the level and path, so callers treat it as already
    /// over. While UIScene's stroyDialogAlong is set it always returns false, without reading
    /// storage.
    /// </summary>
    public bool CheckLevelDialogOver(int levelId, DialogPath dialogPath)
    {
        LevelDialogConfigAttr levelDialogConfigAttr = GetLevelDialogAttr(levelId);
        if (levelDialogConfigAttr == null)
            return true;

        DialogAttr attr = GetDialogAttr(levelDialogConfigAttr.dialogAttrs, dialogPath);
        if (attr == null)
            return true;

        if (UIScene.instance.stroyDialogAlong)
        {
            return false;
        }
        // Refreshes the runtime flag from storage: any non-zero value counts as shown.
        attr.beHasShow = UPlayerUtils.GetInt(string.Format("StoryDialog_{0}_{1}", levelId, attr.dialogPath.ToString()), 0) == 0 ? false : true;

        if (attr.beHasShow)
            return true;
        return false;
    }

    public void SetEndLevelDialog(int levelId, DialogPath dialogPath)
    {
        LevelDialogConfigAttr levelDialogConfigAttr = GetLevelDialogAttr(levelId);
        if (levelDialogConfigAttr != null)
        {
            DialogAttr attr = GetDialogAttr(levelDialogConfigAttr.dialogAttrs, dialogPath);
            if (attr != null)
            {
                // Looping dialogs are never saved as shown, so CheckLevelDialogOver keeps
                // returning false for them.
                if (!attr.beLoop)
                {
                    attr.beHasShow = true;
                    UPlayerUtils.Save(string.Format("StoryDialog_{0}_{1}", levelId, attr.dialogPath.ToString()), attr.beHasShow ? 1 : 0);
                }
            }
        }
    }
}
[System.Serializable]
public class LevelDialogConfigAttr
{
	[HowinInspectorLabel("关卡")] public int levelId;
    public List<DialogAttr> dialogAttrs;
}
[System.Serializable]
public class DialogAttr
{
    public bool beLoop;
    public DialogPath dialogPath;
    public List<RoleDialogStr> roleDialogStrs;
    /// <summary>
    /// Lives only at runtime. CheckLevelDialogOver reloads it from storage on each check that gets
    /// this far.
    /// </summary>
    [NonSerialized]
    public bool beHasShow;
}
[System.Serializable]
public class RoleDialogStr
{  
    public ItemID roleId;
    public DialogType dialogType;
    public string dialogStr;
    public string dialogSound;
    public float dialogShowTime;
    public DialogShowAniType appearType;
    public DialogShowAniType closeType;
}

[System.Serializable]
public class RoleTipWordConfigAttr
{
    public ItemID roleId;
    public List<RoleTipWordStr> roleTopWordStrList;
}
[System.Serializable]
public class RoleTipWordStr
{
    public DialogPath dialogPath;
    public DialogType dialogType;
    public string dialogStr;
    public string dialogSound;
    public Vector3 anchorPosV3;
    public Vector3 anchorPosV3_Leader;
}
