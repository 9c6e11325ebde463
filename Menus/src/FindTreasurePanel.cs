/*
 * Drives two daily treasure searches: a normal one priced in coins and a high one priced in
 * diamonds, each capped by a total set in the inspector. FindTreasureManager holds the usage
 * counts and the last search time. This panel reads them to show remaining searches and costs, and
 * writes them after each search is granted. While enabled, it listens for item count changes so
 * the currency and cost displays follow purchases. Each granted search opens TreasurePanel with
 * RefreshPanel as the callback, so remaining counts update when that panel calls back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FindTreasurePanel : UPanelBase<FindTreasurePanel>, UiCommonInf
{
    const string panelName = "FindTreasurePanel";

    /// <summary>
    /// Daily caps are compared against the manager's used counts. The remaining number shown is cap
    /// minus used, so a cap of 20 with 3 used reads 17.
    /// </summary>
    public int canFindNormalTreasureTotelNum = 20;
    public int canFindHighTreasureTotelNum = 20;
    public Text remainNumToNormal;
    public Text remainNumToHigh;
    public Text coinNum;
    public Text diamondNum;
    public ShowCost nomalTreasureCost;
    public ShowCost specialTreasureCost;
    public GameObject freeTreasure;

    /// <summary>
    /// This is true only while no normal search has been counted, which makes the next normal
    /// search cost nothing.
    /// </summary>
    bool beNomalTreasureFree = false;

    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    /// <summary>
    /// Handles the ItemCountChangeEvent listener, which is added in _OnEnable and removed in
    /// _OnDisable. It redraws balances and costs.
    /// </summary>
    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshCurrency();
        RefreshPanel();
    }


    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName, null, true);
        Instance.Init();
    }

    void Init()
    {
        // The manager's date state is refreshed before any count is read, here and again before
        // each count is incremented.
        FindTreasureManager.instance.RefreshDateTime();
        RefreshPanel();
        RefreshCurrency();
    }

    void RefreshPanel()
    {
        if (FindTreasureManager.instance.NumToNormalTreasure == 0)
        {
            beNomalTreasureFree = true;
        }
        else
        {
            beNomalTreasureFree = false;
        }
        remainNumToNormal.text = string.Format(ULanguageManager.GetString("今日还可寻宝{0}次"), canFindNormalTreasureTotelNum - FindTreasureManager.instance.NumToNormalTreasure);
        remainNumToHigh.text = string.Format(ULanguageManager.GetString("今日还可寻宝{0}次"), canFindHighTreasureTotelNum - FindTreasureManager.instance.NumToHighTreasure);

        if (!beNomalTreasureFree)
        {
            // Pay config items 252 and 253 supply the prices shown for the normal and high
            // searches. They are the same ids bought in the click handlers.
            UPayItem normalPayItem = USDKUtils.UPay.GetPayConfigItem(252, numberBuy: 1, reason: UDealPayReason.购买);
            nomalTreasureCost.RefreshCost(normalPayItem, PayReason.购买);
            nomalTreasureCost.gameObject.SetActive(true);
            freeTreasure.gameObject.SetActive(false);
        }
        else
        {
            freeTreasure.gameObject.SetActive(true);
            nomalTreasureCost.gameObject.SetActive(false);
        }
        UPayItem highPayItem = USDKUtils.UPay.GetPayConfigItem(253, numberBuy: 1, reason: UDealPayReason.购买);
        specialTreasureCost.RefreshCost(highPayItem, PayReason.购买);
    }

    void RefreshCurrency()
    {
        coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
    }

    /// <summary>
    /// 在普通寻宝页面，普通寻宝按钮点击事件
    /// </summary>
    public void OnClickToFindTreasureByCoin()
    {
        USoundManager.Play("UI_按钮_购买");
        if (FindTreasureManager.instance.NumToNormalTreasure < canFindNormalTreasureTotelNum)
        {
            if (beNomalTreasureFree)
            {
                // The flag is cleared at once so that a second tap before RefreshPanel runs takes
                // the paid path instead of giving another free search.
                beNomalTreasureFree = false;
                FindTreasureManager.instance.RefreshDateTime();
                FindTreasureManager.instance.NumToNormalTreasure += 1;
                FindTreasureManager.instance.LastFindTreasureTime = DateTime.Now;
                TreasurePanel.Show(0, RefreshPanel);
            }
            else
            {
                // Counts and the search time change only when the purchase callback reports true.
                // A false result leaves them untouched.
                PayManager.instance.Buy(null, 252, 1, true, true, (result) =>
                {
                    if (result == true)
                    {
                        FindTreasureManager.instance.RefreshDateTime();
                        FindTreasureManager.instance.NumToNormalTreasure += 1;
                        FindTreasureManager.instance.LastFindTreasureTime = DateTime.Now;
                        TreasurePanel.Show(0, RefreshPanel);
                    }
                });
            }

        }
        else
        {
            GameTipsPanel.Show(GameTipType.提示字, "次数已用完");
        }

    }

    /// <summary>
    /// 在高级寻宝页面，高级寻宝按钮点击事件
    /// </summary>
    public void OnClickToFindTreasureByDiamond()
    {
        USoundManager.Play("UI_按钮_购买");
        if (FindTreasureManager.instance.NumToHighTreasure < canFindHighTreasureTotelNum)
        {
            // High searches are never free. Success opens TreasurePanel in mode 1 instead of mode
            // 0.
            PayManager.instance.Buy(null, 253, 1, true, true, (result) =>
            {
                if (result == true)
                {
                    FindTreasureManager.instance.RefreshDateTime();
                    FindTreasureManager.instance.NumToHighTreasure += 1;
                    FindTreasureManager.instance.LastFindTreasureTime = DateTime.Now;
                    TreasurePanel.Show(1, RefreshPanel);
                }
            });
        }
        else
        {
            GameTipsPanel.Show(GameTipType.提示字, "次数已用完");
        }

    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
    }

    public void OnClickToShopPanel(int itemId)
    {
        USoundManager.Play("UI_按钮_返回");
        ShopPanel.Show(itemId);
    }

    /// <summary>
    /// 展示寻宝 具体宝箱中包含的奖励
    /// </summary>
    public void OnClickToShowDestial(int index)
    {
        USoundManager.Play("UI_按钮_返回");
        FindTreasureTipsPanel.Show(index);
    }
}
