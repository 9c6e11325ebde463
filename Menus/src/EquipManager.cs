/*
 * Serves armour stats and the mapping between roles, armour ids and chapters. Awake loads every
 * UDataEquip record, and each stat getter looks up one record by id and returns its base value
 * plus its per-grade increase times the grade, or 0 when the id is absent. Role and armour ids are
 * related by a fixed stride: each role from 1001 upward owns a block of intervalArmourIndex ids
 * starting at armourBaseId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipManager : MonoBehaviour
{
    static EquipManager _instance;
    public static EquipManager instance
    {
        get
        {
            return _instance;
        }
    }

    List<UDataEquip> udataEquipList;
    public int intervalArmourIndex = 10;
    public ItemID armourBaseId;
    public int maxArmourID = 1000;

    public List<ArmourByChapter> armourByChapterList;

    void Awake()
    {
        _instance = this;
        udataEquipList = UDataManager.Find<UDataEquip>();
    }

    public UDataEquip GetArmourEquipData(int armourId)
    {
        // Linear search over the loaded list; udataEquipList is filled in Awake, so calls before
        // then fail.
        int count = udataEquipList.Count;
        for (int i = 0; i < count; i++)
        {
            if (udataEquipList[i].id == armourId)
            {
                return udataEquipList[i];
            }
        }
        return null;
    }

    public float GetArmourAttackAdd(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            // Example: attack 10, attackInc 2 and grade 3 give 16.
            return (dataEquip.attack + dataEquip.attackInc * grade);
        }
        return 0f;
    }

    public float GetArmourHpAdd(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            return (dataEquip.hp + dataEquip.hpInc * grade);
        }
        return 0f;
    }

    public float GetArmourDefenceAdd(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            return (dataEquip.defence + dataEquip.defenceInc * grade);
        }
        return 0f;
    }

    public float GetArmourDodgeAdd(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            return (dataEquip.dodge + dataEquip.dodgeInc * grade);
        }
        return 0f;
    }

    public float GetArmourCriteDamage(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            return (dataEquip.critDamage + dataEquip.critDamageInc * grade);
        }
        return 0f;
    }

    public float GetArmourCritChange(int armourId, int grade)
    {
        UDataEquip dataEquip = GetArmourEquipData(armourId);
        if (dataEquip != null)
        {
            return (dataEquip.critChance + dataEquip.critChanceInc * grade);
        }
        return 0f;
    }

    public int GetArmourByChapter(int armourId)
    {
        for (int i = 0; i < armourByChapterList.Count; i++)
        {
            if ((int)armourByChapterList[i].armourId == armourId)
            {
                return armourByChapterList[i].chapterI;
            }
        }
        // -1 marks an armour not tied to any chapter; ArmourUnLockCondition shows its chapter hint
        // only for positive results.
        return -1;
    }

    public int GetArmourInChapter(int chapterI)
    {
        for (int i = 0; i < armourByChapterList.Count; i++)
        {
            if (armourByChapterList[i].chapterI == chapterI)
            {
                return (int)armourByChapterList[i].armourId;
            }
        }
        return -1;
    }

    public int GetRoleArmourId(int roleId)
    {
        // Example: role 1003 with intervalArmourIndex 10 gives armourBaseId + 20.
        return (int)armourBaseId + (roleId - 1001) * intervalArmourIndex;
    }

    public int GetRoleByArmourId(int armourId)
    {
        // Ids below the base or more than maxArmourID above it map to role 0.
        if (armourId < (int)armourBaseId || armourId > (int)armourBaseId + maxArmourID)
        {
            return 0;
        }
        // Integer division folds every id in a block onto its role: armourBaseId + 25 with stride
        // 10 gives 1001 + 2 = 1003.
        return 1001 + (armourId - (int)armourBaseId)/ intervalArmourIndex;
    }
}

[Serializable]
public class ArmourByChapter
{
    /// <summary>
    /// Stored as ItemID and compared with plain int ids through a cast.
    /// </summary>
    public ItemID armourId;
    public int chapterI;
}
