/*
 * Shows a treasure egg opening for type 0 (normal) or type 1 (special). Init sets the egg's
 * materials and effects and credits the rewards at once through RefreshData. It then waits for the
 * egg animator's end event and, 0.3 s later, RefreshPanel shows the reward slots, the remaining
 * tries and the price before a coroutine enables the buttons. OnClickToAgain buys another draw
 * through PayManager, and on success updates the counters and repeats RefreshData and
 * RefreshPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasurePanel : UPanelBase<TreasurePanel>, UiCommonInf
{
    private const string panelName = "TreasurePanel";

    /// <summary>
    /// RefreshData treats any value other than 0 as special, while the material choice checks for 1
    /// exactly.
    /// </summary>
    private int whichTreasure;
    /// <summary>
    /// Replaced only when Show receives a callback, and invoked on every disable.
    /// </summary>
    private Action callBack;

    public GameObject egeShow;
    public GameObject rewardShow;
    public AnimatorEventController egeAniEvent;
    public List<ObjRewardItem> items;
    public ShowCost treasureCost;
    public UnityEngine.UI.Text remainTimes;

    public GameObject againBtn;
    public GameObject cancelBtn;
    public GameObject getParticle;

    public MeshRenderer egeMesh;
    public Material[] nomalEgeMat;
    public Material[] specialEgeMat;

    public GameObject nomalEgeEffect;
    public GameObject specialEgeEffect;
    public Transform specialItemEffect;

    private List<TreasureItemAttr> treasureItemAttrs;

    /// <summary>
    /// Set only when ShowBtn finishes; OnClickToGoBack does nothing until then.
    /// </summary>
    private bool canClick;

    public override void _OnDisable()
    {
        if (callBack!=null)
        {
            callBack();
        }
    }

    public static void Show(int treasure, Action callback = null)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.whichTreasure = treasure;
        if (callback != null)
        {
            Instance.callBack = callback;
        }
        Instance.Init();
    }

    void Init()
    {
        canClick = false;
        egeShow.SetActive(true);
        rewardShow.SetActive(false);
        egeAniEvent.gameObject.SetActive(true);
        // Invoke finds the method by name, so the string must match RefreshPanel.
        egeAniEvent.SetEndAnimatorCall(()=> { egeAniEvent.gameObject.SetActive(false); Invoke("RefreshPanel", 0.3f); });
        USoundManager.Play("金蛋_旋转");

        // Items are added to the inventory here, before the reveal animation plays.
        RefreshData();

        againBtn.SetActive(false);
        cancelBtn.SetActive(false);
        getParticle.SetActive(false);

        if (whichTreasure == 1)
        {
            egeMesh.materials = specialEgeMat;
            nomalEgeEffect.SetActive(false);
            specialEgeEffect.SetActive(true);
        }
        else
        {
            egeMesh.materials = nomalEgeMat;
            nomalEgeEffect.SetActive(true);
            specialEgeEffect.SetActive(false);
        }

    }

    void RefreshData()
    {
        // Every listed item is credited, even ones beyond the number of display slots.
        treasureItemAttrs = whichTreasure==0? TreasureManager.instance.GetNomalTreasureItemAttrs() : TreasureManager.instance.GetSpecialTreasureItemAttrs();
        for (int i = 0; i < treasureItemAttrs.Count; i++)
        {
            UDataSupport.Instance.AddItemCount(treasureItemAttrs[i].itemId, treasureItemAttrs[i].itemNum);
        }
    }

    void RefreshPanel()
    {
        canClick = false;
        egeShow.SetActive(false);
        rewardShow.SetActive(true);
        
        int num = items.Count;
        specialItemEffect.gameObject.SetActive(false);
        for (int i = 0; i < num; i++)
        {
            // Unused slots are hidden. Items beyond items.Count are credited but not displayed.
            items[i].gameObject.SetActive(false);
            if (i < treasureItemAttrs.Count)
            {
                items[i].gameObject.SetActive(true);
                string icon = UDataSupportExternal.GetIcon(treasureItemAttrs[i].itemId);
                items[i].Init(icon, treasureItemAttrs[i].itemNum,"");

                // There is only one effect object, so if several items qualify it ends on the last
                // one.
                if (ShowSpecialItemEffect(treasureItemAttrs[i]))
                {
                    specialItemEffect.gameObject.SetActive(true);
                    specialItemEffect.SetParent(items[i].transform);
                    specialItemEffect.localPosition = Vector3.zero;
                }
            }
        }

        if (whichTreasure == 0)
        {
            // Remaining tries are the panel's total minus the used count; for example, 5 − 2 shows
            // 3.
            remainTimes.text = string.Format(ULanguageManager.GetString("今日还可寻宝{0}次"),FindTreasurePanel.Instance.canFindNormalTreasureTotelNum - FindTreasureManager.instance.NumToNormalTreasure);
        }
        if (whichTreasure == 1)
        {
            remainTimes.text = string.Format(ULanguageManager.GetString("今日还可寻宝{0}次"), FindTreasurePanel.Instance.canFindHighTreasureTotelNum - FindTreasureManager.instance.NumToHighTreasure);
        }

        // Fetches the price config for the pay id matching the treasure type, which is used only
        // for display here.
        UPayItem item = USDKUtils.UPay.GetPayConfigItem(whichTreasure == 0 ? 252 : 253, 1, UDealPayReason.购买);


        treasureCost.RefreshCost(item, PayReason.购买);

        StartCoroutine(ShowBtn());
    }

    bool ShowSpecialItemEffect(TreasureItemAttr attr)
    {
        // Normal treasure never shows the special effect.
        if (whichTreasure == 0)
            return false;

        // Qualifies only for item ids 200 to 207 inclusive with a count of exactly 50.
        if(attr.itemId <= 207 && attr.itemId >= 200 && attr.itemNum == 50)
            return true;

        return false;
    }

    IEnumerator ShowBtn()
    {
        cancelBtn.SetActive(false);
        againBtn.SetActive(false);
        getParticle.SetActive(false);
        // Cancel appears after 0.2 s, and Again plus the particle after 0.4 s; only then does
        // canClick become true.
        yield return new WaitForSeconds(0.2f);
        cancelBtn.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        againBtn.SetActive(true);
        getParticle.SetActive(true);
        canClick = true;
    }

    public void OnClickToAgain()
    {

        USoundManager.Play("UI_按钮_购买");
        // The limits below are checked after RefreshDateTime runs.
        FindTreasureManager.instance.RefreshDateTime();
        if (whichTreasure == 0)
        {
            if (FindTreasureManager.instance.NumToNormalTreasure < FindTreasurePanel.Instance.canFindNormalTreasureTotelNum)
            {
                // Only a successful purchase increments the count, stamps the time, credits new
                // rewards and redraws the panel. The egg animation is not replayed.
                PayManager.instance.Buy(null, 252, 1, true, true, (result) =>
                {
                    if (result)
                    {
                        FindTreasureManager.instance.NumToNormalTreasure += 1;
                        FindTreasureManager.instance.LastFindTreasureTime = System.DateTime.Now;
                        RefreshData();
                        RefreshPanel();
                    }
                });
            }
            else
            {
                GameTipsPanel.Show(GameTipType.提示字, "次数已用完",true);
            }
        }
        else
        {
            if (FindTreasureManager.instance.NumToHighTreasure < FindTreasurePanel.Instance.canFindHighTreasureTotelNum)
            {
                PayManager.instance.Buy(null, 253, 1, true, true, (result) =>
                {
                    if (result)
                    {
                        FindTreasureManager.instance.NumToHighTreasure += 1;
                        FindTreasureManager.instance.LastFindTreasureTime = System.DateTime.Now;
                        RefreshData();
                        RefreshPanel();
                    }
                });
            }
            else
            {
                GameTipsPanel.Show(GameTipType.提示字, "次数已用完",true);
            }
        }
    }

    public void OnClickToGoBack()
    {
        // Ignored until ShowBtn has shown the buttons.
        if(canClick)
        {
            USoundManager.Play("UI_按钮_购买");
            HidePanelSelf(false);
        }
    }
}
