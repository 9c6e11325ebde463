/*
 * Shows a level's goal before it starts and promotes one role for it. Show stores the level id and
 * its data, then Init asks BePopRole which role to push; that role decides both the button shown
 * and the model displayed. Each purchase or upgrade handler fetches the pushed role again and
 * redraws the panel and model on success, because the promoted role can change after a purchase.
 * Starting the level costs one strength point; without it the strength panel opens instead.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelTargetPanel : UPanelBase<LevelTargetPanel>, UiCommonInf
{
    private const string panelName = "LevelTargetPanel";

    private int levelId;

    public Text level;
    public Text levelTargetDes;
    public Image[] levelDropItems;
    public GameObject[] levelDropItemsDi;

    private UDataLevel uDataLevel;

    public UIModelHelp uiModelHelp;
    private PushLeaderAttr pushRoleAttr;

    public GameObject buyBtn;
    public ShowCost buyShowCost;
    public GameObject levelUpBtn;
    public GameObject oneKeyBtn;
    public ShowCost oneKeyShowCost;
    public GameObject buyChangeLookBtn;
    public ShowCost buyChangeLookCost;
	public UIAniControllerManager uiAniMgr;
	public GameObject btnBack;

    public static void Show(int levelId)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<LevelTargetPanel>.Instance.levelId = levelId;
        UPanelBase<LevelTargetPanel>.Instance.uDataLevel = LevelDataManager.instance.GetLevelData(levelId);
        UPanelBase<LevelTargetPanel>.Instance.Init();
    }

    /// <summary>
    /// Removes the displayed role model when the panel object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (uiModelHelp)
            uiModelHelp.RemoveRole();
    }

	private UPayItem upayItem;
    private void Init()
    {
		// Resets the UI animation controller before the panel's drop-in sound plays.
		uiAniMgr.SetInit (false);
		uiAniMgr.SetStart (null);

        pushRoleAttr = BePopRole.instance.GetLevelTargetPushRole(levelId);

        RefreshPanel();
        RefreshModel();
		USoundManager.Play ("UI_升级_界面落下");
    }

    void RefreshPanel()
    {
        level.text = string.Format(ULanguageManager.GetString("第{0}关"), levelId);
        levelTargetDes.text = uDataLevel.levelDes;
        // levelDropItemsDi is indexed alongside levelDropItems, so it must be at least as long.
        // Slot 0 shows the icon of item 2, slot 1 the badge rewarded for passing this level, and
        // any further slot the icon of item 1.
        for (int i = 0; i < levelDropItems.Length; i++)
        {
            levelDropItemsDi[i].SetActive(true);
            if (i == 0)
            {
                ImageUtil.SetSprite(levelDropItems[i], UDataSupportExternal.GetIcon(2));
            }
            else if (i == 1)
            {
                LevelPassRewardBadge lprb = LevelDataManager.instance.GetLevelPassRewardBadge(levelId);
                ImageUtil.SetSprite(levelDropItems[i], UDataSupportExternal.GetIcon((int)lprb.itemId));
            }
            else
            {
                ImageUtil.SetSprite(levelDropItems[i], UDataSupportExternal.GetIcon(1));
            }
        }
        RefreshBtn();
    }

    void RefreshBtn()
    {
        // All four buttons are hidden first, so exactly one is shown after the checks below.
        buyBtn.SetActive(false);
        levelUpBtn.SetActive(false);
        oneKeyBtn.SetActive(false);
        buyChangeLookBtn.SetActive(false);
        if (pushRoleAttr != null)
        {
            // A purchasable role that is not armour shows the plain buy button, priced for one
            // unit.
            if (pushRoleAttr.payReason == PayReason.购买 && !pushRoleAttr.beArmour)
            {
                upayItem = USDKUtils.UPay.GetPayConfigItem((int)pushRoleAttr.itemId, 1);
                buyBtn.SetActive(true);
                buyShowCost.RefreshCost(upayItem, PayReason.购买);
            }
            else if (pushRoleAttr.beArmour && pushRoleAttr.payReason == PayReason.购买)
            {
                // For armour, the price is looked up for the role's armour item, not for the role
                // itself.
                upayItem = USDKUtils.UPay.GetPayConfigItem(EquipManager.instance.GetRoleArmourId((int)pushRoleAttr.itemId), 1);
                buyChangeLookBtn.SetActive(true);
                buyChangeLookCost.RefreshCost(upayItem, PayReason.购买);
            }
            else if (pushRoleAttr.payReason == PayReason.一键满级)
            {
                oneKeyBtn.SetActive(true);
                // Prices raising this role to its maximum level in one purchase.
                oneKeyShowCost.RefreshCost(USDKUtils.UPay.GetPayConfigItem((int)pushRoleAttr.itemId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, (int)pushRoleAttr.itemId),
                    UDealPayReason.一键满级),PayReason.一键满级);
            }
            else
            {
                // Any other pay reason, like having no pushed role, falls back to the upgrade
                // button.
                levelUpBtn.SetActive(true);
            }
        }
        else
        {
            levelUpBtn.SetActive(true);
        }
    }

    void RefreshModel()
    {
        if (pushRoleAttr != null)
        {
            // Shows the pushed role, or the current leader when there is none.
            uiModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole((int)pushRoleAttr.itemId));
            uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade((int)pushRoleAttr.itemId), (int)pushRoleAttr.itemId, pushRoleAttr.beArmour);
        }
        else
        {
            uiModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeaderId));
            uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(RoleDataManager.instance.LeaderId), RoleDataManager.instance.LeaderId);
        }
    }

    public void OnClickToGoBack()
    {
		// Clicks are ignored while the back button is hidden, so this handler cannot close the
		// panel during that time.
		if (!btnBack.activeInHierarchy)
			return;
		
		USoundManager.Play ("UI_按钮_返回");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
    }

    public void OnClickToStartGame()
    {
		USoundManager.Play ("UI_按钮_点击");
        // One strength point is spent per attempt. The level id is stored before loading because
        // LoadingGamePanel reads it to enter the game.
        if (StrengthManager.instance.StrengthNum >= 1)
        {
            UPanelBase<SelectLevelPanel>.Instance.OnClose();
            USingletonMono<UPanelManager>.Instance.HidePanel(panelName);

            LevelDataManager.instance.SetCurChallengedLevelId(levelId);
            StrengthManager.instance.StrengthNum -= 1;
            UIModelSceneManager.instance.RemoveLevelRole();
            LoadingGamePanel.Show(true);
            TeachManager.instance.SetTeachInit();
        }
        else
        {
            LackStrengthPanel.Show();
        }
    }

    public void OnClickToBuyRole()
    {
        // Ignored when there is no pushed role.
        if (pushRoleAttr == null)
            return;

        USoundManager.Play ("UI_按钮_购买");
        PayManager.instance.Buy(null, (int)pushRoleAttr.itemId, 1, true, true, (bool result) =>
        {
            if (result)
            {
                pushRoleAttr = BePopRole.instance.GetLevelTargetPushRole(levelId);
                RefreshPanel();
                RefreshModel();
            }
        });
    }

    public void OnClickToUpgrade()
    {
		USoundManager.Play ("UI_按钮_购买");
        // With no pushed role this button is the only one shown, and the current leader is
        // upgraded.
        SimpleUpgradePanel.Show(pushRoleAttr != null ? (int)pushRoleAttr.itemId : RoleDataManager.instance.LeaderId, false);
    }

    public void OnClickToOneKeyUpgrade()
    {
		USoundManager.Play ("UI_按钮_购买");
        // Fight value before the upgrade, so the tip can show the gain.
        int fightN = RoleDataManager.instance.GetRoleFightValue((int)pushRoleAttr.itemId, UDataSupport.Instance.GetItemLevel((int)pushRoleAttr.itemId), false);
        // Kept in its own variable because pushRoleAttr is replaced inside the callback before the
        // new fight value is read.
        int upgradedRoleId = (int)pushRoleAttr.itemId;
		PayManager.instance.OneKeyUpgrade((int)pushRoleAttr.itemId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, (int)pushRoleAttr.itemId), true, result =>
		{
			if (result)
           {
               RoleDataManager.instance.OneKeyMaxGrade((int)pushRoleAttr.itemId);
               pushRoleAttr = BePopRole.instance.GetLevelTargetPushRole(levelId);
               RefreshPanel();
               RefreshModel();

                // 更新战力
                int curFightN = RoleDataManager.instance.GetRoleFightValue(upgradedRoleId, UDataSupport.Instance.GetItemLevel(upgradedRoleId), false);
                // Shows the new value and the gain: 1200 before and 1500 after gives a gain of
                // 300.
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, curFightN, curFightN - fightN);
           }
        });
    }

	public void OnClickToBuyChangeLook()
	{
		USoundManager.Play ("UI_按钮_购买");
		int wearId = EquipManager.instance.GetRoleArmourId ((int)pushRoleAttr.itemId);

		// Only the first fragment entry of the armour's price is checked.
		UPayItem uPayItem = USDKUtils.UPay.GetPayConfigItem ((int)wearId, 1);
		if (uPayItem.priceInFragments != null && uPayItem.priceInFragments.Count > 0) {
			// With enough fragments the armour is bought directly.
			if (UDataSupport.Instance.GetItemCount (uPayItem.priceInFragments [0].itemId) >= uPayItem.priceInFragments [0].Count) {
				PayManager.instance.Buy (null, wearId, 1, false, false, result => {
					if (result) {
						GameTipsPanel.Show (GameTipType.提示字, "购买成功", true);
						pushRoleAttr = BePopRole.instance.GetLevelTargetPushRole (levelId);
						RefreshPanel ();
						RefreshModel ();
					}
				});
			} else {
				// The fragment shortfall: needing 10 with 4 owned gives 6, which LackBedgePanel
				// then offers to buy.
				int lack = uPayItem.priceInFragments [0].Count - UDataSupport.Instance.GetItemCount (uPayItem.priceInFragments [0].itemId);

				LackBedgePanel.Show (uPayItem.priceInFragments [0].itemId, lack, result => {
					if (result) {
						// Checked again after the badge purchase; the armour is bought only if the
						// count now covers the price.
						if (UDataSupport.Instance.GetItemCount (uPayItem.priceInFragments [0].itemId) >= uPayItem.priceInFragments [0].Count) {
							PayManager.instance.Buy (null, wearId, 1, false, false, _result => {
								if (_result) {
									GameTipsPanel.Show (GameTipType.提示字, "购买成功", true);
									pushRoleAttr = BePopRole.instance.GetLevelTargetPushRole (levelId);
									RefreshPanel ();
									RefreshModel ();
								}
							});
						}
					}
				});
			}

		} else {
			// Without fragment pricing nothing is bought and an error is logged.
			HowinLog.Error ("表中未配置碎片!");
		}
	}
}
