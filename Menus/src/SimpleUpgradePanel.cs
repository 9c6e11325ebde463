/*
 * Upgrade screen for one role item. Show stores itemId and backToResurrect and runs Init.
 * RefreshPanel caches the current level and role attributes in curLevel and attr, and chooses
 * which of the max-level tip, step, upgrade, one-key and fragment widgets to show. refreshTiaos
 * then reads those cached fields to draw the attack and HP bars against their max-level values, so
 * RefreshPanel must run first. ROLE_DATA_CHANGED redraws the widgets and animates the bars, while
 * ItemCountChangeEvent redraws only the widgets.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
///简易升级界面
/// </summary>
public class SimpleUpgradePanel : UPanelBase<SimpleUpgradePanel>, UiCommonInf
{
    private const string panelName = "SimpleUpgradePanel";

    private int itemId;
    /// <summary>
    /// Set on each Show; only when it is true can Init start the free-upgrade tutorial.
    /// </summary>
    private bool backToResurrect = false;

    public ShowRoleAttrInfo roleAttrInfo; //角色基础属性
    public RoleUpgradeTiaoController beforeAttackTiao; //强化值myfill
    public RoleUpgradeTiaoController beforeHPTiao;     //生命值myfill
    public RoleUpgradeTiaoController behindAttackTiao; //下级强化值myfill
    public RoleUpgradeTiaoController behindHPTiao;     //下级生命值myfill

    public GameObject upgradeBtn;           //升级按钮
    public ShowCost UpgradeCost;            //升级花费的钻石或者金币
    public GameObject oneKeyUpgradeBtn;     //一键升级按钮
    public ShowCost oneKeyCost;             //一键升级花费的材料数量
    public GameObject stepBtn;              //进阶按钮
    public ShowCost stepCost;               //进阶花费的钻石或者金币
    public FragmentInfoController fragmentInfo;   //碎片信息
    public GameObject maxLevelTip;                //已经达到最大等级的提示
    public Transform freeUpBtnParent;                //免费升级按钮父物体
    public Transform freeUpBtn;                //免费升级按钮
    public Transform btnBackTF;                    //返回按钮
    public Transform btnBackParentTF;                    //返回按钮的还原父物体


    /// <summary>
    /// True while the free-upgrade tutorial is active; OnClickToUpgrade then raises the level by
    /// one without payment and clears it.
    /// </summary>
    private bool beFreeUp;
    private bool beCheckTeachUp;
    //Init函数中会调用RefreshPanel(true);refreshTiaos(true)
    int curLevel;
    RoleAttr attr;   //角色的属性

    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    public void ItemUpgrade(object sender, UGameEvent evt)
    {
        RefreshPanel(false);
        refreshTiaos(false);
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshPanel(false);
    }

    /// <summary>
    /// 显示简易强化界面
    /// </summary>
    public static void Show(int itemId, bool backToResurrect = false)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        UPanelBase<SimpleUpgradePanel>.Instance.itemId = itemId;
        UPanelBase<SimpleUpgradePanel>.Instance.backToResurrect = backToResurrect;
        UPanelBase<SimpleUpgradePanel>.Instance.Init();
    }

    void Init()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -500f);
        RefreshPanel(true);
        refreshTiaos(true);
        beCheckTeachUp = false;
        beFreeUp = false;
        // A free upgrade needs all three conditions: the panel was opened from resurrection,
        // tutorial 免费升级2 is not finished, and the current level is below 10. So level 9 qualifies
        // and level 10 does not.
        if (backToResurrect == true && TeachManager.instance.CheckTeachOver(TeachType.免费升级2) == false && 
            UDataSupport.Instance.GetItemLevel(itemId) < 10)
        {
            beFreeUp = true;
            freeUpBtn.gameObject.SetActive(true);
            upgradeBtn.gameObject.SetActive(false);
            // The tutorial points at the transform returned by UpBtn, which is freeUpBtn.
            TeachPanel.Show(TeachType.免费升级2, UpBtn);
        }
    }
    void Update()
    {
        if (!beCheckTeachUp)
        {
            beCheckTeachUp = true;
        }
    }

    private Transform UpBtn()  //升级按钮的引导
    {
        return freeUpBtn;
    }

    /// <summary>
    /// 刷新滑动条
    /// </summary>
    void refreshTiaos(bool isInit)
    {
        
        // Bars are drawn as a fraction of the max-level value. With attack 120 at the current
        // level and 400 at max, the bar fills 0.3, and the next-level preview with attackInc 20
        // fills 140/400 = 0.35.
        float beforeAttack = RoleDataManager.instance.GetRoleAttackValue(attr, curLevel, false);     //升级前攻防
        float beforeAttackTarget = RoleDataManager.instance.GetRoleAttackValue(attr, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, attr.itemId), true);
        float beforeHP = RoleDataManager.instance.GetRoleHpValue(attr, curLevel, false);               //升级前血量
        float beforeHPTarget = RoleDataManager.instance.GetRoleHpValue(attr, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, attr.itemId), true);             

        // On init the bars are set at once; otherwise they animate from what is on screen. The
        // before bars get no next-step preview, while the behind bars show "+inc" and the preview
        // fill.
        if (isInit)
        {
            beforeAttackTiao.Init(beforeAttack, beforeAttack / beforeAttackTarget);
            beforeHPTiao.Init(beforeHP, beforeHP / beforeHPTarget);
            behindAttackTiao.Init(beforeAttack, beforeAttack / beforeAttackTarget, attr.attackInc, (beforeAttack + attr.attackInc) / beforeAttackTarget);
            behindHPTiao.Init(beforeHP, beforeHP / beforeHPTarget, attr.hpInc, (beforeHP + attr.hpInc) / beforeHPTarget);
        }
        else
        {
            beforeAttackTiao.RefreshTiao(beforeAttack, beforeAttack / beforeAttackTarget);
            beforeHPTiao.RefreshTiao(beforeHP, beforeHP / beforeHPTarget);
            behindAttackTiao.RefreshTiao(beforeAttack, beforeAttack / beforeAttackTarget, attr.attackInc, (beforeAttack + attr.attackInc) / beforeAttackTarget);
            behindHPTiao.RefreshTiao(beforeHP, beforeHP / beforeHPTarget, attr.hpInc, (beforeHP + attr.hpInc) / beforeHPTarget);
        }
    }

    /// <summary>
    /// 根据升级情况刷新界面
    /// </summary>
    void RefreshPanel(bool beInit)
    {
        // refreshTiaos reads these cached fields rather than the data source.
        curLevel = UDataSupport.Instance.GetItemLevel(itemId);  //当前等级
        attr = RoleDataManager.instance.GetRoleAttrByItemId(itemId);  //当前角色属性
        roleAttrInfo.Refresh(itemId, false, beInit);

        // Everything is hidden first, then only the widgets matching the current state are shown;
        // an item that is not owned (count 0) shows none of them.
        maxLevelTip.SetActive(false);
        upgradeBtn.SetActive(false);
        oneKeyUpgradeBtn.SetActive(false);
        stepBtn.SetActive(false);
        freeUpBtn.gameObject.SetActive(false);
        fragmentInfo.gameObject.SetActive(false);

        if (UDataSupport.Instance.GetItemCount(itemId) > 0)
        {
            if (UDataSupportExternal.IsItemMaxLevel(UDataSupport.Instance, itemId))
            {
                maxLevelTip.SetActive(true);
            }
            else
            {
                UPayItem itemInfo;
                // While the role is in a grade step, the step button replaces the upgrade button.
                // A missing stepBtn falls through to the upgrade branch.
                if (RoleDataManager.instance.IsRoleGradeing(itemId) && stepBtn)
                {
                    stepBtn.SetActive(true);
                    // Step costs are keyed by the negative of the next grade, so grade 2 gives key
                    // -3. The upgrade cost below uses the next level as its key.
                    itemInfo = USDKUtils.UPay.GetPayConfigItem(itemId, -(RoleDataManager.instance.GetRoleUpGrade(itemId) + 1));
                    // When the cost is paid in fragments, fragmentInfo shows the item of the first
                    // fragment entry.
                    if (stepCost.RefreshCost(itemInfo, PayReason.进阶) == PayType.碎片)
                    {
                        fragmentInfo.Refresh(itemInfo.priceInFragments[0].itemId);
                        fragmentInfo.gameObject.SetActive(true);
                    }
                }
                else if (upgradeBtn)
                {
                    upgradeBtn.SetActive(true);
                    itemInfo = USDKUtils.UPay.GetPayConfigItem(itemId, UDataSupport.Instance.GetItemLevel(itemId) + 1);
                    if (UpgradeCost.RefreshCost(itemInfo, PayReason.升级) == PayType.碎片)
                    {
                        fragmentInfo.Refresh(itemInfo.priceInFragments[0].itemId);
                        fragmentInfo.gameObject.SetActive(true);
                    }
                }

                if (oneKeyUpgradeBtn)
                {
                    oneKeyUpgradeBtn.SetActive(true);
                    // The one-key cost is looked up with the max level and the one-key reason.
                    oneKeyCost.RefreshCost(USDKUtils.UPay.GetPayConfigItem(itemId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, itemId), UDealPayReason.一键满级), PayReason.一键满级);
                }
            }
        }

        // Hides the free button again, so after Init only the later SetActive there keeps it
        // visible, and any later refresh hides it.
        freeUpBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 强化按钮
    /// </summary>
    public void OnClickToUpgrade()
    {
        USoundManager.Play("UI_按钮_购买");

        // Fight value before the change, so the tip can show the gain.
        int beforeFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);
        if (beFreeUp)
        {
            beFreeUp = false;
            // Puts freeUpBtn back under freeUpBtnParent and restores the normal upgrade button.
            freeUpBtn.SetParent(freeUpBtnParent);
            freeUpBtn.gameObject.SetActive(false);
            upgradeBtn.gameObject.SetActive(true);
            // Free path: the level goes up by one with no payment. Widgets and bars are refreshed
            // here, the tip is shown, and the tutorial moves on to the back button.
            UDataSupport.Instance.UpgradeItemLevel(itemId, UDataSupport.Instance.GetItemLevel(itemId) + 1);
            if (UPanelBase<TeachPanel>.Instance != null)  //升级完毕
            {
                UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
            }
            RefreshPanel(false);
            refreshTiaos(false);

            int behindFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);
            GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, behindFight, behindFight - beforeFight);

            TeachPanel.Show(TeachType.免费升级返回, () =>
            {
                return btnBackTF;
            });
            return;
        }

        // Paid path: PayManager handles the upgrade to level+1, and the callback only shows the
        // tip on success.
        PayManager.instance.UpGrade(itemId, UDataSupport.Instance.GetItemLevel(itemId) + 1, true, (result) =>
        {
            if (result) 
            {
                int behindFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);  
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, behindFight, behindFight - beforeFight);
            }
        });
    }

    /// <summary>
    /// 进阶按钮
    /// </summary>
    public void OnClickToStepping()
    {
        USoundManager.Play("UI_按钮_购买");

       UPayItem _uPayItem = USDKUtils.UPay.GetPayConfigItem(itemId, -(RoleDataManager.instance.GetRoleUpGrade(itemId) + 1));
       int beforeFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);  

       // Only the first fragment entry is checked and paid.
       if (_uPayItem.priceInFragments != null && _uPayItem.priceInFragments.Count > 0)
       {
           if (UDataSupport.Instance.GetItemCount(_uPayItem.priceInFragments[0].itemId) >= _uPayItem.priceInFragments[0].Count)
           {
               UpGradeRoleStep(_uPayItem);
           }
           else
           {
               // Shortfall example: needing 30 and holding 12 gives 18, which is passed to
               // LackBedgePanel.
               int lost = _uPayItem.priceInFragments[0].Count - UDataSupport.Instance.GetItemCount(_uPayItem.priceInFragments[0].itemId);
               LackBedgePanel.Show(_uPayItem.priceInFragments[0].itemId, lost,(bool _result) =>
               {
                   // The count is checked again when LackBedgePanel calls back, whatever result it
                   // passes, and the step runs only if enough fragments are held by then.
                   if (UDataSupport.Instance.GetItemCount(_uPayItem.priceInFragments[0].itemId) >= _uPayItem.priceInFragments[0].Count)
                   {
                       UpGradeRoleStep(_uPayItem);
                   }
               });
           }
       }
       else
       {
           HowinLog.Error("表中未配置碎片!");
       }
    }

    void UpGradeRoleStep(UPayItem uPayItem)
    {
        int beforeFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);
        // Pays with the same negative grade key that the step cost uses.
        USDKUtils.UPay.Upgrade(uPayItem, itemId, -(RoleDataManager.instance.GetRoleUpGrade(itemId) + 1), USDKUtils.UCommon.TopChargePageId, (result, num, type) =>
        {
            if (result.code == UPayResultCode.Success)
            {
                // On success the grade is raised by one and then adjusted. The panel widgets are
                // refreshed here, but the bars are not.
                RoleDataManager.instance.SetRoleUpGrade(itemId, RoleDataManager.instance.GetRoleUpGrade(itemId) + 1);
                RoleDataManager.instance.AdjustRoleUpGrade(itemId);

                int behindFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);              
                GameTipsPanel.ShowUpgradeTip(GameTipType.进阶成功, behindFight, behindFight - beforeFight);
                RefreshPanel(false);
            }
            else
            {
                HowinLog.Error(result.message);
            }
        });
    }

    /// <summary>
    /// 一键升级按钮
    /// </summary>
    public void OnClickToOneKeyUpgrade()
    {
        USoundManager.Play("UI_按钮_购买");
        int beforeFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false);
        // Pays to reach the max level in one go; on success OneKeyMaxGrade also sets the grade
        // before the tip is shown.
        PayManager.instance.OneKeyUpgrade(itemId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, itemId), true, (result) =>
        {
            if (result) 
            {
                RoleDataManager.instance.OneKeyMaxGrade(itemId); 
                int behindFight = RoleDataManager.instance.GetRoleFightValue(itemId, UDataSupport.Instance.GetItemLevel(itemId), false); 
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, behindFight, behindFight - beforeFight);
            }
        });
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        // If the tutorial is on the 免费升级返回 step, the back button goes back under btnBackParentTF
        // and that step is marked over.
        if (UPanelBase<TeachPanel>.Instance != null && UPanelBase<TeachPanel>.Instance.teachType == TeachType.免费升级返回)
        {
            btnBackTF.SetParent(btnBackParentTF);
            UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
        }

        HidePanelSelf(false);

        //复活界面，教学部分
        if (UPanelBase<GameResurrectionPanel>.Instance != null)
        {
            // After hiding, an existing resurrection panel is told to continue its tutorial.
            UPanelBase<GameResurrectionPanel>.Instance.SetTeachResurrect();
        }
    }
}
