/*
 * Wraps the USDKUtils payment calls for buying, upgrading and one-key upgrading, and reports each
 * outcome through a bool callback. When the special-user flag and the caller's check flag are both
 * set, the request first goes through a confirmation dialog or a dedicated gift panel; otherwise
 * it goes straight to the SDK. Prices come from UPayItem, where a coin, diamond or RMB price is
 * taken in that order. The private result helpers report true only for UPayResultCode.Success.
 */
using System;
using UnityEngine;
using USDKUtils;
using UnityEngine.UI;

public class PayManager : MonoBehaviour
{
    private static PayManager _instance;
    public static PayManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }


    #region 外部调用
    /// <summary>
    /// Uses the first positive price in the order coin, diamond, RMB. A coin price is checked
    /// against item id 2 and a diamond price against item id 1. An RMB price counts as affordable,
    /// and an item with no price gives false.
    /// </summary>
    public bool BeItemCountEnough(UPayItem upayItem)
    {
        if (upayItem.priceInCoin > 0)
        {
            return BeItemCountEnough(2, upayItem.priceInCoin);
        }
        else if (upayItem.priceInDiamond > 0)
        {
            return BeItemCountEnough(1, upayItem.priceInDiamond);
        }
        else if (upayItem.priceInRMB > 0)
        {
            return true;
        }
        return false;
    }

    public bool BeItemCountEnough(int itemId, int itemNum)
    {
        return UDataSupport.Instance.GetItemCount(itemId) >= itemNum;
    }

    public S_DataItem GetPayItem(UPayItem upayItem)
    {
        // Uses the same priority as BeItemCountEnough. An RMB price is stored as ItemID.无 with the
        // price cast to int. With no positive price the fields keep their defaults.
        S_DataItem dataItem = new S_DataItem();
        if (upayItem.priceInCoin > 0)
        {
            dataItem.itemEnum = ItemID.金币;
            dataItem.itemNum = upayItem.priceInCoin;
        }
        else if (upayItem.priceInDiamond > 0)
        {
            dataItem.itemEnum = ItemID.钻石;
            dataItem.itemNum = upayItem.priceInDiamond;
        }
        else if (upayItem.priceInRMB > 0)
        {
            dataItem.itemEnum = ItemID.无;
            dataItem.itemNum = (int)upayItem.priceInRMB;
        }
        return dataItem;
    }

    public void Buy(UPayItem upayItem, int itemId, int count, bool needCheckConfirm, bool beCheckSpecialUser, Action<bool> payBack)
    {
        // The special-user flow runs only when both flags are set. The other path passes the
        // caller's needCheckConfirm through unchanged.
        if ((UCommon.IsSpecialUser && beCheckSpecialUser))
        {
            if (upayItem == null)
            {
                // Loads the purchase config when none was passed, because the prompt below reads
                // its prices.
                upayItem = USDKUtils.UPay.GetPayConfigItem(itemId, count, UDealPayReason.购买, false);
            }
            // These item ids open a gift panel and end the purchase here. Only 1006, 1008 and 1009
            // forward their panel result to payBack; the other cases never call it.
            switch (itemId)
            {
                case 500:
                    GiftVipGoldPanel_8.Show(null);
                    return;
                case 501:
                    GiftVipKingPanel_25.Show();
                    return;
                case 510:
                    GiftXyyThreePanel_10.Show();
                    return;
                case 511:
                    GiftHtlThreePanel_25.Show(false, null);
                    return;
                case 512:
                    GiftXyyTeamHTPanel_30.Show(null);
                    return;
                case 513:
                    GiftNewPanel_01.Show();
                    return;
                case 514:
                    GiftNewPanel_001.Show();
                    return;
                case 1006:
                    Action<bool> temp9 = (result) =>
                    {
                        if (payBack != null)
                        {
                            payBack(result);
                        }
                    };
                    GiftHTLPanel_15.Show(temp9);
                    return;
                case 1008:
                    Action<bool> temp10 = (result) =>
                    {
                        if (payBack != null)
                        {
                            payBack(result);
                        }
                    };
                    GiftXhhPanel_10.Show(temp10);
                    return;
                case 1009:
                    Action<bool> temp11 = (result) =>
                    {
                        if (payBack != null)
                        {
                            payBack(result);
                        }
                    };
                    GiftXyyJiJiaPanel_18.Show(temp11);
                    return;
                case 515:
                    RedPacketPanel_30.Show(true);
                    return;
            }

            S_DataItem dataItem = GetPayItem(upayItem);
            int itemIdTemp = itemId;
            int countTemp = count;
            // Prompt with three slots: RMB price, count and item name.
            string content = "是否花费{0}元购买{1}{2}?";

            // An RMB-priced item shows its own price with an empty count. A currency-priced item
            // shows the RMB cost of priceInLess units of that currency, from a second config
            // lookup, and itemIdTemp and countTemp switch to that currency for the dialog.
            if (dataItem.itemEnum == ItemID.无 && dataItem.itemNum > 0)
            {
                content = string.Format(content, upayItem.priceInRMB, "", UDataSupport.Instance.GetItemName(itemId));
            }
            else
            {
                itemIdTemp = (int)dataItem.itemEnum;
                countTemp = upayItem.priceInLess;
                UPayItem upayItemTemp = USDKUtils.UPay.GetPayConfigItem(itemIdTemp, countTemp, UDealPayReason.购买, false);
                content = string.Format(content, upayItemTemp.priceInRMB, countTemp, UDataSupport.Instance.GetItemName(itemIdTemp));
            }

            // The dialog appears for RMB items, or when the player holds less currency than the
            // price (300 coins against a 500-coin price, for example). With enough currency the
            // purchase proceeds at once. Both routes call BuyResult with needCheckConfirm false.
            if ((dataItem.itemEnum == ItemID.无 && dataItem.itemNum > 0) || UDataSupport.Instance.GetItemCount(itemIdTemp) < dataItem.itemNum)
            {
                GiftSpecialUser.Show(itemIdTemp, countTemp, content, (result) =>
                {
                    if (result)
                    {
                        BuyResult(upayItem, itemId, count, false, payBack);
                    }
                    else
                    {
                        // Declining the dialog reports false.
                        if (payBack != null)
                        {
                            payBack(false);
                        }
                    }
                });
            }
            else
            {
                BuyResult(upayItem, itemId, count, false, payBack);
            }
       }
        else
        {
            BuyResult(upayItem, itemId, count, needCheckConfirm, payBack);
        }
    }

    private void BuyResult(UPayItem upayItem, int itemId, int count, bool needCheckConfirm, Action<bool> payBack)
    {
         USDKUtils.UPay.Buy(upayItem, itemId, count, UCommon.TopChargePageId, needCheckConfirm, (result, num, type) =>
        {
            // Any result code other than Success reports false.
            if (result.code == UPayResultCode.Success)
            {
                if(payBack != null)
                {
                    payBack(true);
                }
            }
            else
            {
                if (payBack != null)
                {
                    payBack(false);
                }
            }
        }, true);
    }
    
    public void UpGrade(int itemId, int level, bool beCheckSpecialUser, Action<bool> payBack)
    {
        // Looks up the config with the upgrade reason for the target level. The special-user
        // branch builds the same prompt as Buy but has no gift-panel shortcuts.
        UPayItem upayItem = USDKUtils.UPay.GetPayConfigItem(itemId, level, UDealPayReason.升级, false);

        if ((UCommon.IsSpecialUser && beCheckSpecialUser))
        {
            S_DataItem dataItem = GetPayItem(upayItem);
            string content = "是否花费{0}元购买{1}{2}?";
            if (dataItem.itemEnum == ItemID.无 && dataItem.itemNum > 0)
            {
                content = string.Format(content, upayItem.priceInRMB, "", UDataSupport.Instance.GetItemName(itemId));
            }
            else
            {
                UPayItem upayItemTemp = USDKUtils.UPay.GetPayConfigItem((int)dataItem.itemEnum, upayItem.priceInLess, UDealPayReason.购买, false);
                content = string.Format(content, upayItemTemp.priceInRMB, upayItem.priceInLess, UDataSupport.Instance.GetItemName((int)dataItem.itemEnum));
            }

            // Same dialog rule as Buy: an RMB price, or not enough of the price currency.
            if ((dataItem.itemEnum == ItemID.无 && dataItem.itemNum > 0) || UDataSupport.Instance.GetItemCount((int)dataItem.itemEnum) < dataItem.itemNum)
            {
                GiftSpecialUser.Show((int)dataItem.itemEnum, upayItem.priceInLess, content, (result) =>
                {
                    if (result)
                    {
                        UpgradeResult(itemId, level, payBack);
                    }
                    else
                    {
                        if (payBack != null)
                        {
                            payBack(false);
                        }
                    }
                });
            }
            else
            {
                UpgradeResult(itemId, level, payBack);
            }
        }
        else
        {
            UpgradeResult(itemId, level, payBack);
        }
    }

    private void UpgradeResult(int itemId, int level, Action<bool> payBack)
    {
        // Passes null for the pay item. On failure it logs result.message before reporting false.
        USDKUtils.UPay.Upgrade(null, itemId, level, UCommon.TopChargePageId, (result, num, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                if (payBack != null)
                {
                    payBack(true);
                }
            }
            else
            {
                HowinLog.Error(result.message);
                if (payBack != null)
                {
                    payBack(false);
                }
            }
        }, true);
    }

    public void OneKeyUpgrade(int roleId, int maxLV, bool beCheckSpecialUser, Action<bool> payBack)
    {
        if ((UCommon.IsSpecialUser && beCheckSpecialUser))
        {
            // The special-user flow always prompts, using the RMB price of item 527 with count 1
            // for the text and the dialog, and it does not check the inventory.
            UPayItem upayItem = USDKUtils.UPay.GetPayConfigItem(527, 1, UDealPayReason.购买, false);
            string content = string.Format("是否花费{0}元购买{1}?", upayItem.priceInRMB, "一键满级");
            GiftSpecialUser.Show(527, 1, content, (result) =>
            {
                if (result)
                {
                    OneKeyUpgradeResult(roleId, maxLV, payBack);
                }
                else
                {
                    if (payBack != null)
                    {
                        payBack(false);
                    }
                }
            });
        }
        else
        {
            OneKeyUpgradeResult(roleId, maxLV, payBack);
        }
    }

    private void OneKeyUpgradeResult(int roleId, int maxLV, Action<bool> payBack)
    {
        // Sends the role and target level to the SDK's quick upgrade. Success reports true and any
        // other code reports false.
        USDKUtils.UPay.QuickUpgrade(null, roleId, maxLV, UCommon.TopChargePageId, (result, num, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                if (payBack != null)
                {
                    payBack(true);
                }
            }
            else
            {
                if (payBack != null)
                {
                    payBack(false);
                }
            }
        }, true);

    }

    #endregion

}
