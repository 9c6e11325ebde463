/*
 * Tracks how often each tutorial step has run. Counts load from UPlayerUtils at Awake, under
 * SAVE_HAS_TEACH plus the int value of the type. The check methods compare counts with
 * needTeachNum and teachLevel. SetSaveTeachOver increments a count and saves it at once, unless
 * beNeenCurLevelOver is set. In that case the count waits for SetSaveTeachByLevel, which saves
 * every count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeachManager : MonoBehaviour {

    static TeachManager _instance;
    public static TeachManager instance { get { return _instance; } }
    public List<TeachAttr> teachAttrs;

    static string SAVE_HAS_TEACH = "Save_Has_Teach";

    void Awake()
    {
        _instance = this;
        Read();
    }

    void Read()
    {
        for (int i = teachAttrs.Count, j = 0; j < i; ++j)
        {
            teachAttrs[j].hasTeachNum = UPlayerUtils.GetInt(SAVE_HAS_TEACH + (int)teachAttrs[j].teachType);
        }
    }

    void Save()
    {
        for (int i = teachAttrs.Count, j = 0; j < i; ++j)
        {
            UPlayerUtils.Save(SAVE_HAS_TEACH + (int)teachAttrs[j].teachType, teachAttrs[j].hasTeachNum);
        }
    }

    /// <summary>
    /// Reloads the saved counts and discards any increments that were not saved yet.
    /// </summary>
    public void SetTeachInit()
    {
        for (int i = teachAttrs.Count, j = 0; j < i; ++j)
        {
            teachAttrs[j].hasTeachNum = UPlayerUtils.GetInt(SAVE_HAS_TEACH + (int)teachAttrs[j].teachType);
        }
    }

    public TeachAttr GetTeachAttr(TeachType teachType)
    {
        for (int i=teachAttrs.Count, j = 0; j < i; ++j)
        {
            if (teachType == teachAttrs[j].teachType)
            {
                return teachAttrs[j];
            }
        }
        return null;
    }

    /// <summary>
    /// After CheckTeachOver, the config is known to exist, because a missing one counts as over. A
    /// teachLevel of -1 matches any level.
    /// </summary>
    public bool CheckTeach(TeachType teachType, int level)
    {
        if (CheckTeachOver(teachType))
            return false;
        TeachAttr teachAttr = GetTeachAttr(teachType);
        if (teachAttr.teachLevel == level || teachAttr.teachLevel == -1)//比如游戏世界教学 -1为 有教学
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With needTeachNum 2, a count of 1 is not over and a count of 2 is. A need of -1 never
    /// finishes. UIScene's beIgnoreTeach marks every tutorial as over.
    /// </summary>
    public bool CheckTeachOver(TeachType teachType)
    {
        if (UIScene.instance != null && UIScene.instance.beIgnoreTeach)
            return true;

        TeachAttr teachAttr = GetTeachAttr(teachType);
        if (teachAttr == null)
            return true;
        if (teachAttr.needTeachNum == -1 || teachAttr.hasTeachNum < teachAttr.needTeachNum)//比如游戏世界教学
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Unlike CheckTeach, this ignores beIgnoreTeach and returns false when the config is missing.
    /// </summary>
    public bool CheckCanTeach(TeachType teachType,int levelId)
    {
        TeachAttr teachAttr = GetTeachAttr(teachType);
        if (teachAttr == null)
            return false;
        if (teachAttr.teachLevel != -1 && teachAttr.teachLevel != levelId)
            return false;
        if (teachAttr.needTeachNum == -1 || teachAttr.hasTeachNum < teachAttr.needTeachNum)//比如游戏世界教学
        {
            return true;
        }
        return false;
    }


    public void SetSaveTeachByLevel()
    {
        Save();
    }

    public void SetSaveTeachOver(TeachType teachType)
    {
        TeachAttr teachAttr = GetTeachAttr(teachType);
        // Counted in memory at once. A deferred count is lost if Read or SetTeachInit runs before
        // SetSaveTeachByLevel.
        teachAttr.hasTeachNum++;
        if (!teachAttr.beNeenCurLevelOver)
        {
            UPlayerUtils.Save(SAVE_HAS_TEACH + (int)teachType, teachAttr.hasTeachNum);
        }
    }

}
[System.Serializable]
public class TeachAttr
{
   public TeachType teachType;
   public int teachLevel;
   public int needTeachNum;
   public bool beNeenCurLevelOver;

   /// <summary>
   /// Runtime only. It is filled from storage in Awake and in SetTeachInit.
   /// </summary>
   [System.NonSerialized]
   public int hasTeachNum;

   public bool beFinger;
   [KV.VisibilityWithBoolAttribute("beFinger", true)]
   public Vector3 fingerLocalPos;
   [KV.VisibilityWithBoolAttribute("beFinger", true)]
   public Vector3 fingerLocalAngle;
   [KV.VisibilityWithBoolAttribute("beFinger", true)]
   public float delayShowFinger;

   public bool beTargetParentSet;
   [KV.VisibilityWithBoolAttribute("beTargetParentSet", true)]
   public Vector3 targetParentLocalPos;
   [KV.VisibilityWithBoolAttribute("beTargetParentSet", true)]
   public Vector3 targetParentLocalAngle;

   public bool beDialog;
   [KV.VisibilityWithBoolAttribute("beDialog", true)]
   public string dialogStr;
   [KV.VisibilityWithBoolAttribute("beDialog", true)]
   public float dialogShowTime;
   [KV.VisibilityWithBoolAttribute("beDialog", true)]
   public float delayCanClickTime;
   public string teachSound;
}
