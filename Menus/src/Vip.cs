/*
 * Answers VIP questions from the item counts held by UDataSupport. Owning item 500 makes a gold
 * VIP and item 501 a diamond VIP; either one counts as VIP. GetVipAddCoinsPercent adds 0.05 for
 * gold and 0.15 for diamond, so owning both gives 0.2. GetVipMessageByLevel returns the first
 * message with that level, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipManager : MonoBehaviour
{
    private static VipManager _instance;

    public static VipManager instance
	{
        get
		{
            return _instance;
        }
    }
    private List<VipMessage> vipMessageLst = new List<VipMessage>();

    public bool IsVip
    {
        get
        {
            return UDataSupport.Instance.GetItemCount(500) > 0 || UDataSupport.Instance.GetItemCount(501) > 0;
        }
    }

    public bool IsGoldVip
    {
        get
        {
            return UDataSupport.Instance.GetItemCount(500) >= 1;
        }
    }

    public bool IsDiamondVip
    {
        get
        {
            return UDataSupport.Instance.GetItemCount(501) >= 1;
        }
    }

    void Awake()
	{
        // The last VipManager to wake becomes the static instance.
        _instance = this;
       
    }

    /// <summary>
    /// True for any item id the player holds at least one of.
    /// </summary>
    public bool IsGetVip(int vipId)
    {
        return UDataSupport.Instance.GetItemCount(vipId) >= 1;
    }

    public VipMessage GetVipMessageByLevel(int level)
    {
        int count = vipMessageLst.Count;
        for (int i = 0; i < count; i++)
        {
            if (vipMessageLst[i].level == level)
            {
                return vipMessageLst[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The two bonuses stack: gold only gives 0.05, diamond only 0.15, neither 0.
    /// </summary>
    public float GetVipAddCoinsPercent()
    {
        float percent = 0f;
        if (IsGoldVip)
        {
            percent += 0.05f;
        }
        if (IsDiamondVip)
        {
            percent += 0.15f;
        }
        return percent;
    }

}

public class VipMessage
{
    public int level;
    public string rewards;
    public string vipName;
}
