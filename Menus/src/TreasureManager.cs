/*
 * Draws treasure rewards. Each draw rolls against the percent weights of Inspector lists, and
 * badge entries are swapped for a random sheep or wolf badge id. The very first normal draw
 * returns firstNomalTreasureItemAttr instead, and a persisted flag keeps this to one time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TreasureManager : MonoBehaviour {

    static TreasureManager _instance;
    public static TreasureManager instance { get { return _instance; } }

    public TreasureItemAttr firstNomalTreasureItemAttr;
    public List<TreasureItemAttr> nomalTreasureItemAttrs;
    public List<TreasureItemAttr> specialTreasureItemAttrs;

    public bool BeFirstNomalFindTreasure
    {
        get
        {
            // Defaults to 1, so it reads true until the first normal draw clears it.
            return UPlayerUtils.GetInt("BeFirstNomalFindTreasure", 1)==1 ?true:false;
        }
        set
        {
            UPlayerUtils.Save("BeFirstNomalFindTreasure", value ? 1 : 0);
        }
    }

    List<TreasureItemAttr> treasureItemAttrs=new List<TreasureItemAttr>();

    void Awake()
    {
        _instance = this;
        treasureItemAttrs.Clear();
        // Fills ten entries of item 2 with counts 1 to 10.
        for (int i = 0; i < 10; ++i)
        {
            TreasureItemAttr attr = new TreasureItemAttr(2, i + 1);
            treasureItemAttrs.Add(attr);
        }
    }

    public List<TreasureItemAttr> GetNomalTreasureItemAttrs()
    {
        List<TreasureItemAttr> list = new List<TreasureItemAttr>();
        // The roll happens even on the first draw, where its result is replaced.
        TreasureItemAttr attr = GetTreasureItemAttr(nomalTreasureItemAttrs);
        if (BeFirstNomalFindTreasure)
        {
            attr = firstNomalTreasureItemAttr;
            BeFirstNomalFindTreasure = false;
        }
        else if (attr.beSheep || attr.beWolf)
        {
            // Writes the badge id into the shared list entry, so the entry keeps that id for later
            // draws.
            attr.itemId = GetBadgeId(attr.beSheep,0);
        }
        list.Add(attr);
        return list;
    }

    public List<TreasureItemAttr> GetSpecialTreasureItemAttrs()
    {
        List<TreasureItemAttr> list = new List<TreasureItemAttr>();
        // Picks one of the ten slots to hold a badge with count 50, sheep or wolf with even odds.
        // The other nine are weighted draws from the special list.
        int dian = UnityEngine.Random.Range(0, 10);
        for (int i = 0; i < 10; ++i)
        {
            if (dian == i)
            {
                int indexS = UnityEngine.Random.Range(0, 2);
                int sheepwolf;
                if (indexS == 0)
                {
                    sheepwolf = 0;
                }
                else
                {
                    sheepwolf = 1;
                }
                int badge = GetBadgeId(sheepwolf==0?true:false,1);
                list.Add(new TreasureItemAttr(badge, 50));
            }
            else
            {
                TreasureItemAttr attr = GetTreasureItemAttr(specialTreasureItemAttrs);
                if (attr.beSheep || attr.beWolf)
                {
                    attr.itemId = GetBadgeId(attr.beSheep,1);
                }
                list.Add(attr);
            }
        }
        return list;
    }

    public TreasureItemAttr GetTreasureItemAttr(List<TreasureItemAttr> treasureItems)
    {
        // Random.Range with int bounds excludes the maximum, so the roll is 0 to 99. With percents
        // 30, 50 and 20, a roll of 45 lands in the second entry. If the percents sum below 100 and
        // the roll falls past the sum, one entry is chosen uniformly.
        int index = UnityEngine.Random.Range(0, 100);
        int temp = 0;
        for (int i = 0; i < treasureItems.Count; ++i)
        {
            temp += treasureItems[i].percent;
            if (index < temp)
            {
                return treasureItems[i];
            }
        }
        return treasureItems[UnityEngine.Random.Range(0,treasureItems.Count)];
    }

    int[] sheepBadge=new int[5]{200,202,201,203,204};
    int[] wolfBadge = new int[3]{205,206,207};
    public int GetBadgeId(bool besheep,int index)
    {
        int badge = 0;
        if (besheep)
        {
            badge = sheepBadge[UnityEngine.Random.Range(0, sheepBadge.Length)];
        }
        else
        {
            badge = wolfBadge[UnityEngine.Random.Range(0, wolfBadge.Length)];
        }

        // For normal draws (index 0), 202 becomes 203 and 205 becomes 206, so those two ids come
        // only from special draws.
        if (index == 0)
        {
            if (badge == 202 || badge == 205)
            {
                badge++;
            }
        }
        return badge;
    }
}
[System.Serializable]
public class TreasureItemAttr
{
    public int itemId;
    public int itemNum;
    public int percent;
    [HowinInspectorLabel("羊徽章")]
    public bool beSheep;
    [HowinInspectorLabel("狼徽章")]
    public bool beWolf;
    /// <summary>
    /// Only the id and count are set. percent stays 0 and both badge flags stay false.
    /// </summary>
    public TreasureItemAttr(int itemId,int itemNum)
    {
        this.itemId = itemId;
        this.itemNum = itemNum;
    }
}
