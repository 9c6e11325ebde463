/*
 * Holds the shop table loaded in Awake and answers lookups by tag and id. instance is set in
 * Awake, so callers must run after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour
{
    static ShopManager _instance;
    public static ShopManager instance
    {
        get { return _instance; }
    }

    List<UDataShop> udataShopList = null;

    void Awake()
    {
        _instance = this;
        udataShopList = UDataManager.Find<UDataShop>("", "");
    }

    /// <summary>
    /// 根据标签和商品id拿到对应的配置
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public UDataShop GetUDataShop(int tag, int itemId)
    {
        // Linear scan that returns the first row matching both tag and id, or null when none does.
        for (int i = 0; i < udataShopList.Count; i++)
        {
            if (udataShopList[i].tag == tag && udataShopList[i].id == itemId)
            {
                return udataShopList[i];
            }
        }

        return null;
    }
}
