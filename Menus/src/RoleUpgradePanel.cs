/*
 * Runs the upgrade screen for one role. Static Show opens the panel and sets fields on the shared
 * instance: either a leader index, or a role id with its attributes. It may move the UI model
 * camera, then calls InitPanel, which redraws currency, the role's widgets and the 3D model. While
 * enabled, the panel redraws on item-count and role-data events. Purchase, upgrade and advancement
 * buttons go through the payment managers, and their callbacks show result tips. The arrow buttons
 * cycle through roles, and the back button returns to whichever panel opened this one.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成员升级界面
/// </summary>
public class RoleUpgradePanel : UPanelBase<RoleUpgradePanel>, UiCommonInf
{
    private const string panelName = "RoleUpgradePanel";

    /// <summary>
    /// Item id of the role being shown. When the panel was opened from leader selection,
    /// RefreshPanel overwrites it from leaderIndex on every redraw.
    /// </summary>
    private int roleId;

    /// <summary>
    /// Attributes for roleId. They must match roleId before RefreshPanel reads itemNameSprite, so
    /// every place that changes roleId looks them up again.
    /// </summary>
    private RoleAttr roleAttr;

    public GenreItem genreItem;

    public ShowUpgradeRoleInfo leftInfo;

    public ShowUpgradeRoleInfo rightInfo;

    public Text coinNum;
    public Text diamondNum;

    public Image roleNameImage;
    public GameObject roleNameObj;
    public GameObject roleNameObjSpecial;

    public Image roleRightTipImage;
    public GameObject roleArmourTip;
    public GameObject roleSpecialArmourTip;
    public GameObject roleMaxLevelTip;

    public RoleBtnController roleBtnController;

    public UpgradeAniController upgradeAniController;

    public GameObject unMaxLevel;
    public GameObject maxLevelTip;

    /// <summary>
    /// Stored by Show and passed back to MemberDetailInfoPanel when going back, so that panel
    /// reopens with the same player type.
    /// </summary>
    PlayerType playerType = PlayerType.队长;

    private bool isFromSelectLeaderPanel = false;   //  是否是从英雄选择界面进入
    /// <summary>
    /// Index into RoleDataManager.instance.leaderIds. It is used to pick the role only while
    /// isFromSelectLeaderPanel is true.
    /// </summary>
    private int leaderIndex = 0;
    /// <summary>
    /// When true, Show skips the camera animation and InitPanel skips the panel-drop sound.
    /// </summary>
    private bool beLoading = false;

    /// <summary>
    /// Subscribes to both refresh events and lowers the model stage while the panel is visible.
    /// </summary>
    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);
        UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageDown);
    }

    /// <summary>
    /// Listeners are always removed, but the scene-manager calls are guarded so disabling still
    /// works when no UIModelSceneManager instance exists.
    /// </summary>
    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
        if (UIModelSceneManager.instance != null)
        {
            UIModelSceneManager.instance.HideUpgradeRole();
            UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageUp);
        }
    }

    /// <summary>
    /// An item count change only redraws currency and widgets; the 3D model stays as it is.
    /// </summary>
    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshCurrency();
        RefreshPanel(false);
    }

    /// <summary>
    /// Role data changes also reload the upgrade model, since the role's level or grade may have
    /// changed.
    /// </summary>
    public void ItemUpgrade(object sender, UGameEvent evt)
    {
        RefreshCurrency();
        RefreshPanel(false);
        RefreshModel();
    }

    /// <summary>
    /// The panel is opened first, then the instance fields are filled, and InitPanel runs last so
    /// that every refresh reads the new values.
    /// </summary>
    public static void Show(bool isFromSelectLeaderPanel, int id, CameraAnimType type = CameraAnimType.none,PlayerType playerType = PlayerType.队长, bool beLoading = false)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);

        UPanelBase<RoleUpgradePanel>.Instance.playerType = playerType;
        UPanelBase<RoleUpgradePanel>.Instance.isFromSelectLeaderPanel = isFromSelectLeaderPanel;
        if (isFromSelectLeaderPanel)
        {
            // In the leader case only the index is stored; RefreshPanel resolves roleId and
            // roleAttr from it.
            UPanelBase<RoleUpgradePanel>.Instance.leaderIndex = id;
        }
        else
        {
            UPanelBase<RoleUpgradePanel>.Instance.roleId = id;
            UPanelBase<RoleUpgradePanel>.Instance.roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(id);
        }

        UPanelBase<RoleUpgradePanel>.Instance.beLoading = beLoading;

        if (!beLoading) UIModelSceneManager.instance.MoveUIModelCameraByAnimtor(type);

        UPanelBase<RoleUpgradePanel>.Instance.InitPanel();
    }


    public void InitPanel()
    {
        InitNodes();
        RefreshCurrency();
        RefreshPanel(true);
        RefreshModel();

        // The drop sound plays only on a normal open, not while loading.
        if (!beLoading) USoundManager.Play("UI_升级_界面落下");
    }

    private void InitNodes()
    {
    }

    /// <summary>
    /// Used as the modulus when cycling roles; if leaderIds were empty, the integer modulo would
    /// throw DivideByZeroException.
    /// </summary>
    private int RoleCount
    {
        get { return RoleDataManager.instance.leaderIds.Length; }
    }

    private void RefreshNodes()
    {
    }

    private void RefreshCurrency()
    {
        coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
    }

    /// <summary>
    /// beInit is passed only to the left info panel; the right panel always receives true.
    /// </summary>
    private void RefreshPanel(bool beInit)
    {
        if (isFromSelectLeaderPanel)
        {
            // Re-resolving here keeps roleId in step with leaderIndex after the arrow buttons
            // change it.
            roleId = RoleDataManager.instance.leaderIds[leaderIndex];
            roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(roleId);
        }

        RefreshNodes();

        // 刷新流派ICON
        genreItem.Refresh(RoleDataManager.instance.GetRoleGenreType(roleId));

        ImageUtil.SetSprite(roleNameImage, roleAttr.itemNameSprite);

        // Role id 1009 uses a separate name object; every other id uses the normal one.
        if (roleId == 1009)
        {
            roleNameObj.SetActive(false);
            roleNameObjSpecial.SetActive(true);
        }
        else
        {
            roleNameObj.SetActive(true);
            roleNameObjSpecial.SetActive(false);
        }

        // 刷新级别
        leftInfo.Refresh(roleAttr, false, beInit);
        rightInfo.Refresh(roleAttr, true, true);

        // 刷新按钮状态
        roleBtnController.Refresh(roleId, false);

        // If the role is not worn, the armour tip shows (the special version for 1009). If it is
        // worn, the max-level tip shows instead.
        if (!RoleDataManager.instance.GetRoleWear(roleId))
        {
            ImageUtil.SetSprite(roleRightTipImage, roleId != 1009 ? "upgrade_zi_2" : "upgrade_zi_2_2");
            roleMaxLevelTip.SetActive(false);
            roleArmourTip.SetActive(roleId != 1009);
            roleSpecialArmourTip.SetActive(roleId == 1009);
        }
        else if (RoleDataManager.instance.GetRoleWear(roleId))
        {
            ImageUtil.SetSprite(roleRightTipImage, "upgrade_zi_3");
            roleMaxLevelTip.SetActive(true);
            roleArmourTip.SetActive(false);
            roleSpecialArmourTip.SetActive(false);
        }

        // Exactly one of maxLevelTip and unMaxLevel is active, chosen by whether the item is at
        // its maximum level.
        if (UDataSupportExternal.IsItemMaxLevel(UDataSupport.Instance, roleId))
        {
            maxLevelTip.SetActive(true);
            unMaxLevel.SetActive(false);
        }
        else
        {
            maxLevelTip.SetActive(false);
            unMaxLevel.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the upgrade model for roleId and hides the model held by roleUIModelHelp so the two
    /// don't overlap.
    /// </summary>
    private void RefreshModel()
    {
        UIModelSceneManager.instance.ShowUpgradeRole(roleId);
        UIModelSceneManager.instance.roleUIModelHelp.HideModel();
    }

    public void OnClickToBuyRole()
    {
        USoundManager.Play("UI_按钮_购买");

        // Buys one unit of roleId through PayManager; only a successful result shows a tip.
        PayManager.instance.Buy(null, roleId, 1, true, true, (bool result) =>
        {
            if (result)
            {
                GameTipsPanel.Show(GameTipType.提示字, "购买成功");
            }
        });
    }

    public void OnClickToExchangeRole()
    {
        USoundManager.Play("UI_按钮_购买");

        // Only the first entry of priceInFragments is checked and shown as the shortfall; a null
        // or empty list logs an error and nothing is bought.
        var uPayItem = USDKUtils.UPay.GetPayConfigItem(roleId, 1, UDealPayReason.购买);
        if (uPayItem.priceInFragments != null && uPayItem.priceInFragments.Count != 0)
        {
            if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >=
                uPayItem.priceInFragments[0].Count)
            {
                USDKUtils.UPay.Buy(uPayItem, roleId, 1, USDKUtils.UCommon.TopChargePageId, true, (UPayResult result, int num, int type) =>
                {
                    if (result.code == UPayResultCode.Success)
                    {
                        GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                    }
                });
            }
            else
            {
                // The shortfall is the required count minus the count held, e.g. a price of 30
                // with 12 held shows 18.
                int count = uPayItem.priceInFragments[0].Count -
                            UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId);
                LackBedgePanel.Show(uPayItem.priceInFragments[0].itemId, count, (bool result) =>
                {
                    if (result)
                    {
                        // The count is checked again after LackBedgePanel reports success, so the
                        // purchase happens only if the fragments are now sufficient.
                        if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >=
                            uPayItem.priceInFragments[0].Count)
                        {
                            USDKUtils.UPay.Buy(uPayItem, roleId, 1, USDKUtils.UCommon.TopChargePageId, true,
                                (UPayResult _result, int num, int type) =>
                                {
                                    if (_result.code == UPayResultCode.Success)
                                    {
                                        GameTipsPanel.Show(GameTipType.提示字, "购买成功");
                                    }
                                });
                        }
                    }
                });
            }
        }
        else
        {
            HowinLog.Error("表中未配置碎片!");
        }
    }

    /// <summary>
    /// 升级生物
    /// </summary>
    public void OnClickToUpgrade()
    {
        // The fight value is taken before the upgrade so the tip can show the gain, e.g. 1200
        // before and 1350 after shows 1350 with +150.
        int fightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));

        USoundManager.Play("UI_按钮_购买");

        // Requests exactly one level above the current one.
        PayManager.instance.UpGrade(roleId, UDataSupport.Instance.GetItemLevel(roleId) + 1, true, (result) =>
        {
            if (result)
            {
                int fightM = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, fightM, fightM - fightN);
            }
        });
    }

    /// <summary>
    /// 一键满级
    /// </summary>
    public void OnClickToOneKeyUpgrade()
    {
        int fightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));

        USoundManager.Play("UI_按钮_购买");

        // The target is the item's maximum level. On success, OneKeyMaxGrade runs before the new
        // level is read, so the fight value reflects that call.
        PayManager.instance.OneKeyUpgrade(roleId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, roleId), true, (result)=> 
        {
            if (result)
            {
                RoleDataManager.instance.OneKeyMaxGrade(roleId);
                int fightM = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, fightM, fightM - fightN);
            }
        });
    }

    /// <summary>
    /// 英雄 进阶处理
    /// </summary>
    public void OnClickToSteppingByBedge()
    {
        USoundManager.Play("UI_按钮_购买");

        // Advancement configs use the negated next grade as the key: with a current grade of 2,
        // the key is -3.
        var uPayItem = USDKUtils.UPay.GetPayConfigItem(roleId, -(RoleDataManager.instance.GetRoleUpGrade(roleId) + 1),
            UDealPayReason.进阶);
        if (uPayItem.priceInFragments != null && uPayItem.priceInFragments.Count != 0)
        {
            if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >=
                uPayItem.priceInFragments[0].Count)
            {
                // With enough fragments, the advancement runs at once; otherwise LackBedgePanel
                // offers to make up the difference first.
                UpGradeRoleStep(uPayItem);
            }
            else
            {
                int count = uPayItem.priceInFragments[0].Count -
                        UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId);
                int fightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));
                LackBedgePanel.Show(uPayItem.priceInFragments[0].itemId, count, (bool result) =>
                {
                    if (result)
                    {
                        // Fragments are re-counted after the lack panel closes successfully; if
                        // still short, nothing happens.
                        if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >=
                            uPayItem.priceInFragments[0].Count)
                        {
                            UpGradeRoleStep(uPayItem);
                        }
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
        // Fight value before the step, used for the gain shown in the success tip.
        int _fightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));

        // Uses the same negated next-grade key as the config lookup, so both must be computed from
        // the same current grade.
        USDKUtils.UPay.Upgrade(uPayItem, roleId, -(RoleDataManager.instance.GetRoleUpGrade(roleId) + 1), USDKUtils.UCommon.TopChargePageId, (UPayResult result1, int num, int type) => 
        {
            if (result1.code == UPayResultCode.Success)
            {
                // On success, the grade is raised by one and adjusted before the new fight value
                // is read. The panel is then redrawn directly. A failure only logs the result
                // message.
                RoleDataManager.instance.SetRoleUpGrade(roleId, RoleDataManager.instance.GetRoleUpGrade(roleId) + 1);
                RoleDataManager.instance.AdjustRoleUpGrade(roleId);
                int fightM = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId));
                GameTipsPanel.ShowUpgradeTip(GameTipType.进阶成功, fightM, fightM - _fightN);
                RefreshPanel(false);
            }
            else
            {
                HowinLog.Error(result1.message);
            }
        });
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        // This panel is hidden before the previous one opens.
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);

        if (isFromSelectLeaderPanel)
        {
            // Returns to role selection on the role currently shown, with the upgrade-to-role
            // camera animation.
            SelectRolePanel.Show(RoleDataManager.instance.leaderIds[leaderIndex], CameraAnimType.upgradeToRole, true, false);
        }
        else
        {
            MemberDetailInfoPanel.Show(roleId, CameraAnimType.upgradeToMember, playerType);
        }
    }

    public void OnClickToNextRole()
    {
        USoundManager.Play("UI_按钮_购买");
        // Wraps forward: with RoleCount 5, index 4 becomes 0.
        leaderIndex = (leaderIndex + 1) % RoleCount;
        // Cycles role ids relative to 1001: with RoleCount 5, 1005 gives 1001 + (4 + 1) % 5 =
        // 1001. In the leader case, RefreshPanel replaces this value with the id from leaderIndex.
        roleId = 1001 + (roleId - 1001 + 1) % RoleCount;
        roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(roleId);
        RefreshPanel(true);
        RefreshModel();
    }

    public void OnClickToPreviousRole()
    {
        USoundManager.Play("UI_按钮_购买");
        // Adding RoleCount keeps the operand non-negative: with RoleCount 5, index 0 becomes (0 -
        // 1 + 5) % 5 = 4.
        leaderIndex = (leaderIndex - 1 + RoleCount) % RoleCount;
        // Backward version of the id cycle: with RoleCount 5, 1001 gives 1001 + (0 - 1 + 5) % 5 =
        // 1005.
        roleId = 1001 + (roleId - 1001 - 1 + RoleCount) % RoleCount;
        roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(roleId);
        RefreshPanel(true);
        RefreshModel();
    }
    /// <summary>
    /// 跳转到商店界面
    /// </summary>
    public void OnClickToShopPanel(int itemId)
    {
        USoundManager.Play("UI_按钮_购买");
        ShopPanel.Show(itemId);
    }

    public void OnClickToStrengthPanel()
    {
        USoundManager.Play("UI_按钮_购买");
        // When strength is already full, only a tip is shown and the lack-strength panel is not
        // opened.
        if (StrengthManager.instance.IsMaxStrength())
        {
            GameTipsPanel.Show(GameTipType.提示字, "体力是满的哦!");
        }
        else
        {
            LackStrengthPanel.Show();
        }
    }

    public void OnClickToGroupPanel()
    {
        USoundManager.Play("UI_按钮_购买");
        // Opens the IntroduceGroup panel through the panel manager.
        USingletonMono<UPanelManager>.Instance.OpenPanel<IntroduceGroup>();
    }
}
