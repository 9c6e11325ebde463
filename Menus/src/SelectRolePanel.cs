/*
 * Drives the screen where the player picks a lead role: a strip of role icons, role info, cost
 * buttons that change with ownership and armour state, and a 3D model on a shared stage. Show
 * stores its options on the singleton Instance and resolves the role, then InitPanel builds the
 * icons and runs RefreshPanel and RefreshModel. The static leaderIdIndex is the shared selection
 * state: RefreshPanel turns it into roleId, and preRoleId tells RefreshModel whether to swap the
 * model at once or play the stage down/up transition. Two flags gate input: isCanClick blocks role
 * cycling until the model has finished entering, and canClick blocks the other buttons while the
 * push gift is pending. Item-count and role-data events refresh the panel in place, and the start
 * button commits the choice and moves on to team or level selection.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Reached from static code and stage callbacks through the Instance inherited from
/// UPanelBase&lt;SelectRolePanel&gt;.
/// </summary>
public class SelectRolePanel : UPanelBase<SelectRolePanel>, UiCommonInf
{
    /// <summary>
    /// Passed to OpenPanel and HidePanel, so it has to match the name the panel manager knows this
    /// panel by.
    /// </summary>
    const string panelName = "SelectRolePanel";
    /// <summary>
    /// Gates most buttons other than role cycling. ShowPushGift clears it for one second, and
    /// InitPanel sets it again on each open.
    /// </summary>
    bool canClick = true;
    [HideInInspector]
    public bool isCanClick = true;
    public GameObject buyRoleBtn;
    public ShowCost buyRoleCost;

    public GameObject exchangeRoleBtn;
    public ShowCost exchangeRoleCost;

    public GameObject buyRoleTipBtn;
    public Text buyRoleTipText;

    public GameObject unLockRole;
    public Text unLockRoleTip;

    public GameObject upgradeRoleBtn;

    public GameObject oneKeyBtn;
    public ShowCost oneKeyCost;

    public FragmentInfoController fragmentInfo;

    /// <summary>
    /// The last role whose model was put on stage. RefreshModel compares it with roleId to pick an
    /// instant refresh or the down/up transition.
    /// </summary>
    int preRoleId = 0;

    public GameObject btnSetChange;
    public GameObject btnSetExitChange;
    public GameObject abmourTip;
    public Image abmourWordImage;
    public GameObject abmourNParticle;
    public GameObject abmourSParticle;

    public GameObject btnBuyChangeLook;
    public ShowCost buyChangeLookCost;


    public Image changeHeadImage;
    public Image changeHeadImage_JJ;
    public GameObject armourName;
    public GameObject armourName_JJ;
    public Image changeLookText;

    public ArmourUnLockCondition armourUnLockCon;



    /// <summary>
    /// Show sets this first, and RefreshPanel overwrites it from leaderIds[leaderIdIndex].
    /// </summary>
    int roleId;

    RoleAttr roleAttr;

    public Text coinNum;
    public Text diamondNum;
    public Text strengthNum;
    public RoleInfoController roleInfoController;
    public Transform roleIconNodeParentTrans;
    public ItemNode roleIconNodePrefab;
    public ScrollViewContentController roleIconNodeContent;
    public List<ItemNode> roleIconNodeLst;

    public float jiangeTime = 2;

    /// <summary>
    /// Stored as an int preference, where 0 reads as false and any other value as true.
    /// ShowTeachTeamOpen sets it once, so the team-opening tip appears only the first time.
    /// </summary>
    public bool BeHasTeam
    {
        get => (UPlayerUtils.GetInt("BeHasTeam", 0)==0?false:true);
        set=> UPlayerUtils.Save("BeHasTeam", value?1:0);
    }

    /// <summary>
    /// Selects a new icon index, or reapplies the same one when checkArmour is true, as
    /// RemindBuyRoleBack does to force a full refresh.
    /// </summary>
    public void SetLeaderIdIndex(int index, bool checkArmour = false)
    {
        if(leaderIdIndex != index|| checkArmour)
        {
            leaderIdIndex = index;
            // roleId still holds the role being left here, because RefreshPanel has not run yet.
            // That role's wear flag is dropped when its armour is not owned.
            if (UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(roleId)) <= 0&&RoleDataManager.instance.GetRoleWear(roleId))
            {
                RoleDataManager.instance.SetRoleWear(roleId, false);
            }
            // Stays false until the model callback in RefreshModel sets it back.
            isCanClick = false;
            RefreshPanel();
            RefreshModel();
        }
    }

    // 注册事件
    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
        // Both handlers refresh currency and buttons, and ItemUpgrade also updates the model's
        // look.
        UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);
    }

    // 解注册事件
    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
        // Stops stage rotation and records the role last shown as sLeaderId, which is separate
        // from the committed LeaderId.
        UIModelSceneManager.instance.stageController.SetStopRotate(true);
        RoleDataManager.instance.sLeaderId = roleId;
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        this.RefreshCurrency();
        this.RefreshPanel();
    }

    public void ItemUpgrade(object sender, UGameEvent evt)
    {
        this.RefreshCurrency();
        this.RefreshPanel();
        // uiModelHelp stays null until the first RefreshModel, so a role-data change before any
        // model is shown updates only the UI.
        if (uiModelHelp != null)
        {
            // The stage shows the role returned by GetJiJiaRole, not roleId itself, and its grade
            // decides the look.
            int jiJiaRoleId = RoleDataManager.instance.GetJiJiaRole(roleId);
            uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(jiJiaRoleId), jiJiaRoleId);
        }
    }

    bool preLoad;

    CameraAnimType type;
    bool comeFromUpgradePanel;
    /// <summary>
    /// 显示选择队长界面
    /// </summary>
    public static void Show(int roleId, CameraAnimType type = CameraAnimType.none, bool comeFromUpgradePanel = false, bool preLoad = false)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.type = type;
        Instance.comeFromUpgradePanel = comeFromUpgradePanel;
        UIModelSceneManager.instance.MoveUIModelCameraByAnimtor(type);
        UIModelSceneManager.instance.stageController.leftMemberUpEff.SetActive(false);
        UIModelSceneManager.instance.stageController.rightMemberUpEff.SetActive(false);
        Instance.preLoad = preLoad;
        Instance.roleId = BePopRole.instance.GetPushLeaderId(roleId, LevelDataManager.instance.GetCurFinishedMaxLevelId() + 1);
        Instance.InitPanel();
    }

    /// <summary>
    /// Order matters here. leaderIdIndex is derived from roleId before RefreshPanel replaces roleId
    /// from that index, and preRoleId is set to the same role afterwards so the first RefreshModel
    /// takes the instant path.
    /// </summary>
    private void InitPanel()
    {
        if (USoundManager.IsPlaying("UI_背景") == false)
        {
            USoundManager.Play("UI_背景");
        }
        leaderIdIndex = RoleDataManager.instance.GetLeaderIndex(roleId);
        InitNodes();
        RefreshCurrency();
        RefreshPanel();
        preRoleId = roleId;
        canClick = true;
        // With preLoad the UI is built but the model, tutorial finger and push gift are all
        // skipped.
        if (preLoad==false)
        {
            RefreshModel();
            // When the team-opening tip fires, the start-button finger is left to the delayed
            // Invoke and the push gift is skipped for this open.
            if (!ShowTeachTeamOpen())
            {
                // The start-button finger is shown here only while no level has been finished.
                if (LevelDataManager.instance.GetCurFinishedMaxLevelId() == 0)
                {
                    TeachFingerController.instance.SetTeachFinger(Instance.startBtnTF, Instance.startTeachRect);
                }
                if (comeFromUpgradePanel==false) ShowPushGift();

            }
        }
        // Reset so that the next open shows the push gift unless the caller asks otherwise.
        comeFromUpgradePanel = false;
    }
    private void ShowStartTeachFinger()
    {
        TeachFingerController.instance.SetTeachFinger(Instance.startBtnTF, Instance.startTeachRect);
    }
    /// <summary>
    /// Acts only once at least one level is finished, and returns true only when it showed the
    /// team-opening tip during this call. Items 1002 and 1005 are each granted when their count is
    /// 0 or less. Each grant gets a delayed tip, and the second one comes 0.5s after the first:
    /// with both missing, the tips appear at 2s and 2.5s.
    /// </summary>
    private bool ShowTeachTeamOpen()
    {
        if (LevelDataManager.instance.GetCurFinishedMaxLevelId() >= 1)
        {
            float delayTime = 2f;
            bool result = false;
            if (!BeHasTeam)
            {
                BeHasTeam = true;
                GameTipsPanel.Show(GameTipType.战队开启, "", true);
                // Invoke by name runs ShowStartTeachFinger after the same 2s delay as the tip.
                Invoke("ShowStartTeachFinger", delayTime);
                USoundManager.Play("UI_模式开启_提示");
                result = true;
            }
            if (LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0)
            {
                if (UDataSupport.Instance.GetItemCount(1002) <= 0)
                {
                    UDataSupport.Instance.AddItemCount(1002, 1);
                    StartCoroutine(DelayShowRoleTip(delayTime,"恭喜您获得美羊羊！"));
                    delayTime += 0.5f;
                }

                if (UDataSupport.Instance.GetItemCount(1005) <= 0)
                {
                    UDataSupport.Instance.AddItemCount(1005, 1);
                    StartCoroutine(DelayShowRoleTip(delayTime, "恭喜您获得沸羊羊！"));
                }
            }
            return result;
        }
        return false;
    }
    /// <summary>
    /// Uses realtime waits, so a zero time scale does not hold back the tip.
    /// </summary>
    IEnumerator DelayShowRoleTip(float delayTime, string str)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        USingletonMono<UPanelManager>.Instance.ShowTips(ULanguageManager.GetString(str));
    }

    public int LeaderCount
    {
        get
        {
            return RoleDataManager.instance.leaderIds.Length;
        }
    }

    /// <summary>
    /// Static, so the selection survives between openings of the panel. It indexes
    /// RoleDataManager.leaderIds and is passed on to RoleUpgradePanel.
    /// </summary>
    private static int leaderIdIndex = 0;

    /// <summary>
    /// The first call creates one icon per leader. Later calls reuse the existing icons,
    /// reinitialise the first LeaderCount of them and hide the rest. Each icon gets its head sprite
    /// and index, a flag for id 1009, and a locked flag when that role's count is 0 or less.
    /// </summary>
    private void InitNodes()
    {
        int count, i;
        if (roleIconNodeLst.Count == 0)
        {
            count = LeaderCount;
            for (i = 0; i < count; i++)
            {
                ItemNode cell = Instantiate(roleIconNodePrefab, roleIconNodeParentTrans, false);
                cell.gameObject.SetActive(true);
                cell.Init(true, RoleDataManager.instance.GetRoleAttrByItemId(RoleDataManager.instance.leaderIds[i]).itemHeadIconSpriteName, i, (RoleDataManager.instance.leaderIds[i]==1009), (UDataSupport.Instance.GetItemCount(RoleDataManager.instance.leaderIds[i]) <= 0));
                roleIconNodeLst.Add(cell);
            }
        }
        else
        {
            count = roleIconNodeLst.Count;
            for (i = 0; i < count; i++)
            {
                if (i < LeaderCount)
                {
                    roleIconNodeLst[i].gameObject.SetActive(true);
                    roleIconNodeLst[i].Init(true, RoleDataManager.instance.GetRoleAttrByItemId(RoleDataManager.instance.leaderIds[i]).itemHeadIconSpriteName, i, (RoleDataManager.instance.leaderIds[i] == 1009), (UDataSupport.Instance.GetItemCount(RoleDataManager.instance.leaderIds[i]) <= 0));
                }
                else
                {
                    roleIconNodeLst[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the select marker only on leaderIdIndex and sets both lock overlays from current
    /// ownership, so a purchase unlocks the icon on the next refresh.
    /// </summary>
    private void RefreshNodes()
    {
        int count = roleIconNodeLst.Count;
        for (int i = 0; i < count; i++)
        {
            if (i == leaderIdIndex)
            {
                roleIconNodeLst[i].ItemSelect.SetActive(true);
            }
            else
            {
                roleIconNodeLst[i].ItemSelect.SetActive(false);
            }
            roleIconNodeLst[i].itemLock.SetActive((UDataSupport.Instance.GetItemCount(RoleDataManager.instance.leaderIds[i])<=0));
            roleIconNodeLst[i].itemLock1.SetActive((UDataSupport.Instance.GetItemCount(RoleDataManager.instance.leaderIds[i]) <= 0));
        }
    }

    public Transform startBtnTF;

    public TeachFingerRect startTeachRect;

    private void RefreshCurrency()
    {
        // Each text is null-checked, so any of the three can be left unassigned.
        if (coinNum) coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        if (diamondNum) diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
        if (strengthNum) strengthNum.text = StrengthManager.instance.StrengthNum.ToString();
    }

    /// <summary>
    /// Rebuilds every button from the current state. HideBtn turns all conditional buttons off
    /// first. An owned role wearing unowned armour gets the buy-look button. Any other owned role
    /// gets upgrade, plus one-key max when it is not at max level. An unowned role that is wearing
    /// gets the buy tip; one that is not gets buy, with exchange when a fragment price exists.
    /// </summary>
    private void RefreshPanel()
    {
        roleId = RoleDataManager.instance.leaderIds[leaderIdIndex];
        roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(roleId);
        RefreshNodes();

        roleInfoController.Refresh(roleId, roleAttr);
        HideBtn();

        int armourId = EquipManager.instance.GetRoleArmourId(roleId);
        // Armour widgets are updated only when the role has an armour id above 0; otherwise they
        // keep their last state.
        if (armourId > 0)
        {
            UDataEquip equipData = UDataManager.GetValueById<UDataEquip>(armourId);
            // Role 1009 uses the _JJ head image and name objects, and every other role uses the
            // plain ones.
            changeHeadImage.gameObject.SetActive(roleId!=1009);
            ImageUtil.SetSprite(changeHeadImage, equipData.icon);
            changeHeadImage_JJ.gameObject.SetActive(roleId == 1009);
            armourName.SetActive(roleId != 1009);
            armourName_JJ.SetActive(roleId == 1009);

            armourUnLockCon.Refesh(UDataSupport.Instance.GetItemCount(roleId) > 0, roleId, armourId);
            // The label sprite switches on whether the armour item itself is owned.
            if (UDataSupport.Instance.GetItemCount(armourId) <= 0)
            {
                ImageUtil.SetSprite(changeLookText, "ui_change_4");
            }
            else
            {
                ImageUtil.SetSprite(changeLookText, "ui_change_5");
            }
        }
        // The put-on and take-off buttons are mutually exclusive and follow the role's wear flag.
        btnSetChange.SetActive(!RoleDataManager.instance.GetRoleWear(roleId));
        btnSetExitChange.SetActive(RoleDataManager.instance.GetRoleWear(roleId));
        abmourTip.SetActive(RoleDataManager.instance.GetRoleWear(roleId));
        if (RoleDataManager.instance.GetRoleWear(roleId))
        {
            ImageUtil.SetSprite(abmourWordImage, (roleId!=1009) ? "upgrade_zi_2" : "upgrade_zi_2_2");
            abmourNParticle.SetActive(roleId != 1009);
            abmourSParticle.SetActive(roleId == 1009);
        }

        UPayItem upayBuyItem;
        if (UDataSupport.Instance.GetItemCount(roleId) > 0)
        {
            // Offered only when armour exists, is worn, and is not owned; the cost is the armour's
            // purchase config at level 1.
            if (armourId>0&& RoleDataManager.instance.GetRoleWear(roleId) && UDataSupport.Instance.GetItemCount(armourId) <= 0)
            {
                upayBuyItem = USDKUtils.UPay.GetPayConfigItem(armourId, 1, UDealPayReason.购买);
                btnBuyChangeLook.SetActive(true);
                buyChangeLookCost.RefreshCost(upayBuyItem, PayReason.兑换装扮);
                RefeshBedge(true, upayBuyItem, btnBuyChangeLook.transform);
            }
            else
            {
                if (UDataSupportExternal.IsItemMaxLevel(UDataSupport.Instance, roleId))
                {
                    upgradeRoleBtn.SetActive(true);
                }
                else
                {
                    upgradeRoleBtn.SetActive(true);
                    oneKeyBtn.SetActive(true);
                    // The one-key cost is priced at the role's max level as given by
                    // GetItemMaxLevel.
                    oneKeyCost.RefreshCost(USDKUtils.UPay.GetPayConfigItem(roleId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, roleId), UDealPayReason.一键满级), PayReason.一键满级);
                }
            }
        }
        else
        {
            // A role that is worn but not owned only gets a button that leads to
            // RemindBuyRolePanel.
            if (RoleDataManager.instance.GetRoleWear(roleId))
            {
                buyRoleTipBtn.SetActive(true);
                buyRoleTipText.text = "购买" + UDataSupport.Instance.GetItemName(roleId);
            }
            else
            {
                upayBuyItem = USDKUtils.UPay.GetPayConfigItem(roleId, 1, UDealPayReason.购买);
                buyRoleBtn.SetActive(true);
                buyRoleCost.RefreshCost(upayBuyItem, PayReason.购买);
                if (roleId == 1005 || roleId == 1002)
                {
                    unLockRole.gameObject.SetActive(true);
                    // The localized format string is filled with the constant 1.
                    unLockRoleTip.text = string.Format(ULanguageManager.GetString("通过"), 1);
                }
                // The exchange button needs a non-empty fragment price, because RefeshBedge reads
                // its first entry.
                if (!RoleDataManager.instance.GetRoleWear(roleId)
                    && upayBuyItem.priceInFragments != null
                    && upayBuyItem.priceInFragments.Count > 0)
                {
                    exchangeRoleBtn.SetActive(true);
                    exchangeRoleCost.RefreshCost(upayBuyItem, PayReason.兑换);
                    RefeshBedge(true, upayBuyItem, exchangeRoleBtn.transform);
                }
            }
        }
        if (roleIconNodeContent)
        {
            // Keeps the icon scroll view in line with the selection.
            roleIconNodeContent.SelectIndex(leaderIdIndex);
        }
    }
    /// <summary>
    /// Shows the fragment badge for the first fragment in the price, anchored to the given button.
    /// The caller has to make sure priceInFragments is not empty.
    /// </summary>
    private void RefeshBedge(bool show, UPayItem upayBuyItem, Transform targetTF)
    {
        fragmentInfo.gameObject.SetActive(true);
        fragmentInfo.Refresh(upayBuyItem.priceInFragments[0].itemId, targetTF);
    }

    /// <summary>
    /// Turns off every button RefreshPanel may turn on, so no button survives from the role shown
    /// before. unLockRole is the only one null-checked.
    /// </summary>
    private void HideBtn()
    {
        btnBuyChangeLook.SetActive(false);
        buyRoleBtn.SetActive(false);
        upgradeRoleBtn.SetActive(false);
        oneKeyBtn.SetActive(false);
        fragmentInfo.gameObject.SetActive(false);
        exchangeRoleBtn.SetActive(false);
        buyRoleTipBtn.SetActive(false);
        if (unLockRole) unLockRole.SetActive(false);
    }

    UIModelHelp uiModelHelp;

    public UIPassEventController dragArea;

    /// <summary>
    /// Fetches the shared model helper on first use and locks dragging until StartSpeciualAnim
    /// unlocks it. When the role is unchanged the model is refreshed on the spot. Otherwise the
    /// stage plays its down/up transition, swaps the model in one callback and starts its entry in
    /// another, and the method returns early.
    /// </summary>
    void RefreshModel()
    {
        if (uiModelHelp == null)
        {
            uiModelHelp = UIModelSceneManager.instance.roleUIModelHelp;
        }
        dragArea.IsCanClick = false;
        UIModelSceneManager.instance.stageController.SetStopRotate(false);
        int jiJiaRoleId = RoleDataManager.instance.GetJiJiaRole(roleId);
        if (preRoleId == roleId)
        {
            uiModelHelp.gameObject.SetActive(true);
            uiModelHelp.RefreshModel(ItemID.Role1, jiJiaRoleId);
            uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(jiJiaRoleId), jiJiaRoleId);
            uiModelHelp.RefreshUIAnim(RoleAnimType.UICome, true);
            uiModelHelp.SetInitRatote();
            isCanClick = true;
        }
        else//播放进队退队动画前
        {
            GameTipsPanel.ClearFightUpAni();
            UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageDownUp);
            UIModelSceneManager.instance.stageController.SetModelCallBack(() => {
                // The swap can arrive after the panel has closed, so it is applied only while the
                // panel is still active.
                if (UPanelBase<SelectRolePanel>.Instance != null && UPanelBase<SelectRolePanel>.Instance.gameObject.activeSelf)
                {
                    uiModelHelp.RefreshModel(ItemID.Role1, jiJiaRoleId);
                    uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(jiJiaRoleId), jiJiaRoleId);
                    uiModelHelp.SetInitRatote();
                    // During the transition the new model is visible at once only for roles 1005
                    // and 1004. Others stay hidden until the animation callback turns them on.
                    if (roleId == 1005 || roleId == 1004)
                    {
                        uiModelHelp.gameObject.SetActive(true);
                    }
                    else
                    {
                        uiModelHelp.gameObject.SetActive(false);
                    }
                }
            });
            UIModelSceneManager.instance.stageController.SetModelAnimCallBack(() => {
                uiModelHelp.gameObject.SetActive(true);
                uiModelHelp.RefreshUIAnim(RoleAnimType.UICome, true);
                isCanClick = true;
                // Stopping by name works only for coroutines started by name, which is why both
                // calls pass a string. Restarting it cancels a special animation still pending
                // from the previous role.
                StopCoroutine("StartSpeciualAnim");
                if (gameObject.activeSelf)
                {
                    StartCoroutine("StartSpeciualAnim");
                }
            });
            // Only the transition path updates preRoleId; on the instant path it already equals
            // roleId.
            preRoleId = roleId;
            return;
        }
        StopCoroutine("StartSpeciualAnim");
        if (gameObject.activeSelf)
        {
            StartCoroutine("StartSpeciualAnim");
        }
    }


    /// <summary>
    /// Waits the model's own delay, plays its special idle and allows dragging, then waits a second
    /// per-model delay before starting stage rotation. It uses scaled time, unlike the tip
    /// coroutines.
    /// </summary>
    IEnumerator StartSpeciualAnim()
    {
        int jijiaId = RoleDataManager.instance.GetJiJiaRole(roleId);
        yield return new WaitForSeconds(uiModelHelp.GetDelaySpecialAniTime(jijiaId));
        uiModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecial, false);
        dragArea.IsCanClick = true;
        yield return new WaitForSeconds(uiModelHelp.GetDelayStageRotateTime(jijiaId));
        UIModelSceneManager.instance.stageController.SetStartRotate();
    }

    IEnumerator DelayModelRotate()
    {
        yield return new WaitForSeconds(1);
    }




    #region MonoEvent

    void Update()
    {
        // Any left click anywhere ends the tutorial finger.
        if (Input.GetMouseButtonDown(0))
        {
            TeachFingerController.instance.SetEndTeachFinger();
        }
    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// 返回按钮
    /// 跳转 主界面玩家信息
    /// </summary>
    public void OnClickToGoBack()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_返回");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
        MainPanel.Show();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void OnClickToStartGame()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_点击");
        TeachFingerController.instance.SetEndTeachFinger();
        if (UDataSupport.Instance.GetItemCount(roleId) > 0)
        {
            if (RoleDataManager.instance.GetRoleWear(roleId)&&UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(roleId))<=0)
            {
                if (AldeniaController.instance.CheckChannelIDStick()||!BePopRole.instance.bePopRole)
                {
                    GameTipsPanel.Show(GameTipType.提示字, string.Format("您未拥有{0}的{1}", UDataSupport.Instance.GetItemName(roleId), (roleId == 1009) ? "战神装" : "铠甲装"));
                    RemindBuyRoleBack(false);
                    return;
                }
                int armourId = EquipManager.instance.GetRoleArmourId(roleId);
                // Dismissing the armour reminder takes the armour off and refreshes, but does not
                // continue to the next panel.
                RemindBuyRoleArmourPanel.Show(armourId, ()=> {
                    RoleDataManager.instance.SetRoleWear(roleId, false);
                    RefreshPanel();
                    RefreshModel();
                });
            }
            else
            {
                ToNextPanel();
            }
        }
        else
        {
            if (AldeniaController.instance.CheckChannelIDStick()||!BePopRole.instance.bePopRole)
            {
                GameTipsPanel.Show(GameTipType.提示字, "您未拥有" + UDataSupport.Instance.GetItemName(roleId));
                RemindBuyRoleBack(false);
                return;
            }
            // Copied to a local so the callback keeps the role that was clicked.
            int buyRoleId = roleId;
            RemindBuyRolePanel.Show(buyRoleId, (bool result) =>
            {
                if (!result)
                {
                    RemindBuyRoleBack(result);
                    return;
                }
                ToNextPanel();
            });
        }
    }
    /// <summary>
    /// Commits roleId as LeaderId before choosing where to go. Once any level is finished, or all
    /// levels are unlocked, the team panel opens. Otherwise the game is set up with the leader and
    /// both members mapped through GetJiJiaRole, and the flow goes to loading or straight to level
    /// select.
    /// </summary>
    void ToNextPanel()
    {
        HidePanelSelf();
        RoleDataManager.instance.LeaderId = roleId;
        if (LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0 || LevelDataManager.instance.unlockAllLevel)
        {
            SelectTeamPanel.Show(roleId, CameraAnimType.roleToTeam);
        }
        else
        {
            int jiJiaLeaderId = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeaderId);
            int jiJiaLeftId = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeftMemberId);
            int jiJiaRightId = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.RightMemberId);
            TSingleton<Global>.Instance.gameIns.SetPlayer(new int[] { jiJiaLeaderId, jiJiaLeftId, jiJiaRightId });
            if (TSingleton<Global>.Instance.gameIns.NeedLoad())
            {
                LoadingGamePanel.Show(false, true);
            }
            else
            {
                SelectLevelPanel.Show();
            }
        }
    }

    /// <summary>
    /// 购买角色(碎片,等级为1)
    /// </summary>
    public void OnClickToBuyRole()
    {
        USoundManager.Play("UI_按钮_购买");
        // Purchase goes through PayManager. On success the panel refreshes through the item-count
        // and role-data events, not in this callback.
        PayManager.instance.Buy(null, roleId, 1, true, true, (bool result) => {
            if (result)
            {
                GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
            }
        });
    }
    /// <summary>
    /// 兑换角色(碎片,等级为1)
    /// </summary>
    public void OnClickToExchangeRole()
    {
        USoundManager.Play("UI_按钮_购买");
        UPayItem uPayItem = USDKUtils.UPay.GetPayConfigItem(roleId, 1, UDealPayReason.购买);
        // A missing or empty fragment price only logs an error.
        if (uPayItem.priceInFragments != null && uPayItem.priceInFragments.Count != 0)
        {
            if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >= uPayItem.priceInFragments[0].Count)
            {
                USDKUtils.UPay.Buy(uPayItem, roleId, 1, USDKUtils.UCommon.TopChargePageId, true, (UPayResult result, int num, int type) => {
                    if (result.code == UPayResultCode.Success)
                    {
                        GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                    }
                });
            }
            else
            {
                // The shortfall is the price minus what is held: a price of 30 with 12 held gives
                // 18. After the lack panel closes, the count is checked again before buying.
                int lackCount = uPayItem.priceInFragments[0].Count - UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId);
                LackBedgePanel.Show(uPayItem.priceInFragments[0].itemId, lackCount, (bool result) => {
                    if (result && UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >= uPayItem.priceInFragments[0].Count)
                    {
                        USDKUtils.UPay.Buy(uPayItem, roleId, 1, USDKUtils.UCommon.TopChargePageId, true, (UPayResult _result, int num, int type) => {
                            if (_result.code == UPayResultCode.Success)
                            {
                                GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                            }
                        });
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
    /// 跳转提升面板(强化)
    /// </summary>
    public void OnClickToUpgrade()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
        // Passes leaderIdIndex on so the upgrade panel opens on the same role.
        RoleUpgradePanel.Show(true, leaderIdIndex, CameraAnimType.roleToUpgrade);
    }

    /// <summary>
    /// 一键满级
    /// </summary>
    public void OnClickToOneKeyUpgrade()
    {
        USoundManager.Play("UI_按钮_购买");
        // The fight value before the upgrade is kept so the tip can show the gain. With 1200
        // before and 1500 after, the tip shows 1500 and +300.
        int fightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId), false);
        PayManager.instance.OneKeyUpgrade(roleId, UDataSupportExternal.GetItemMaxLevel(UDataSupport.Instance, roleId), true, (bool result) => {
            if (result)
            {
                RoleDataManager.instance.OneKeyMaxGrade(roleId);
                int curFight = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId), false);
                GameTipsPanel.ShowUpgradeTip(GameTipType.升级成功, curFight, curFight - fightN);
            }
        });
    }

    /// <summary>
    /// 下一个角色
    /// </summary>
    public void OnClickToNextRole()
    {
        if (!isCanClick) { return; }
        USoundManager.Play("UI_按钮_购买");
        // Wraps forward: with 4 leaders, index 3 becomes 0.
        leaderIdIndex = (leaderIdIndex + 1) % LeaderCount;
        isCanClick = false;
        // roleId is still the role being left, so only that role loses a wear flag it has no
        // armour for.
        if (UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(roleId)) <= 0 && RoleDataManager.instance.GetRoleWear(roleId))
        {
            RoleDataManager.instance.SetRoleWear(roleId, false);
        }
        RefreshPanel();
        RefreshModel();
    }
    /// <summary>
    /// 上一个角色
    /// </summary>
    public void OnClickToPreviousRole()
    {
        if (!isCanClick) { return; }
        USoundManager.Play("UI_按钮_购买");
        // Adding LeaderCount keeps the result non-negative: from 0 with 4 leaders, (0-1+4)%4 = 3.
        leaderIdIndex = (leaderIdIndex - 1 + LeaderCount) % LeaderCount;
        isCanClick = false;
        if (UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(roleId)) <= 0&&RoleDataManager.instance.GetRoleWear(roleId))
        {
            RoleDataManager.instance.SetRoleWear(roleId, false);
        }
        RefreshPanel();
        RefreshModel();
    }
    /// <summary>
    /// 寻宝
    /// </summary>
    public void OnClickToFindTreasure()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        FindTreasurePanel.Show();
    }
    /// <summary>
    /// 显示商店购买
    /// </summary>
    /// <param name="itemId"></param>
    public void OnClickToShopPanel(int itemId)
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_点击");
        ShopPanel.Show(itemId);
    }
    /// <summary>
    /// 点击体力内容,修改跳转界面
    /// </summary>
    public void OnClickToStrengthPanel()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        if (StrengthManager.instance.IsMaxStrength())
        {
            GameTipsPanel.Show(GameTipType.提示字, "体力是满的哦!", true);
        }
        else
        {
            LackStrengthPanel.Show();
        }
    }

    /// <summary>
    /// 打开VIP界面
    /// </summary>
    public void OnClickToOpenVipPanel()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        GiftVipPanel.Show(VipType.双VIP);
    }

    public void OnClickToChangeLook()
    {
        USoundManager.Play("UI_按钮_点击");
        // The fight value is read before and after toggling wear, with the last argument false
        // before and true after, and the difference is shown as a tip.
        int beforeFightN = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId),false);
        RoleDataManager.instance.SetRoleWear(roleId, !RoleDataManager.instance.GetRoleWear(roleId));
        int curFight = RoleDataManager.instance.GetRoleFightValue(roleId, UDataSupport.Instance.GetItemLevel(roleId), true);
        GameTipsPanel.ShowUpgradeTip(GameTipType.战力提升, curFight, curFight - beforeFightN);
        RefreshPanel();
        RefreshModel();
    }

    public void OnClickToCloseChangeLook()
    {
        USoundManager.Play("UI_按钮_点击");
        // Toggles wear like OnClickToChangeLook but shows no fight tip.
        RoleDataManager.instance.SetRoleWear(roleId, !RoleDataManager.instance.GetRoleWear(roleId));
        RefreshPanel();
        RefreshModel();
    }



    /// <summary>
    /// Works like the exchange flow but buys the role's armour through PayManager. On success it
    /// also puts the armour on and refreshes the panel and model.
    /// </summary>
    public void OnClickToBuyChangeLook()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        int wearId = EquipManager.instance.GetRoleArmourId(roleId);
        UPayItem uPayItem = USDKUtils.UPay.GetPayConfigItem(wearId, 1, UDealPayReason.购买);
        if (uPayItem.priceInFragments != null && uPayItem.priceInFragments.Count != 0)
        {
            if (UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >= uPayItem.priceInFragments[0].Count)
            {
                PayManager.instance.Buy(null, wearId, 1, false, false, (bool result) => {
                    if (result)
                    {
                        GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                        RoleDataManager.instance.SetRoleWear(roleId, true);
                        RefreshPanel();
                        RefreshModel();
                    }
                });
            }
            else
            {
                // The shortfall is computed as in the exchange flow, and the count is checked
                // again after the lack panel before buying.
                int lackCount = uPayItem.priceInFragments[0].Count - UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId);
                LackBedgePanel.Show(uPayItem.priceInFragments[0].itemId, lackCount, (bool result) => {
                    if (result && UDataSupport.Instance.GetItemCount(uPayItem.priceInFragments[0].itemId) >= uPayItem.priceInFragments[0].Count)
                    {
                        PayManager.instance.Buy(null, wearId, 1, false, false, (bool _result) => {
                            if (_result)
                            {
                                GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                                RoleDataManager.instance.SetRoleWear(roleId, true);
                                RefreshPanel();
                                RefreshModel();
                            }
                        });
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
    /// 购买角色(碎片,等级为1)
    /// </summary>
    public void OnClickToBuyRoleTip()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        RemindBuyRolePanel.Show(roleId, (bool result) => {
            RemindBuyRoleBack(result);
        });
    }

    /// <summary>
    /// On success the tip is shown and the panel and model refresh. On failure the selection goes
    /// back to the committed LeaderId's index, with checkArmour forcing the refresh even if that
    /// index is already selected.
    /// </summary>
    private void RemindBuyRoleBack(bool beSuccess)
    {
        if (beSuccess)
        {
            GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
            RefreshPanel();
            RefreshModel();
        }
        else
        {
            SetLeaderIdIndex(RoleDataManager.instance.GetLeaderIndex(RoleDataManager.instance.LeaderId), true);
        }
    }

    /// <summary>
    /// Keeps canClick false until the gift has been shown one realtime second later.
    /// </summary>
    private void ShowPushGift()
    {
        canClick = false;
        StartCoroutine(DelayShowPushGift());
    }
    IEnumerator DelayShowPushGift()
    {
        yield return new WaitForSecondsRealtime(1f);
        ShowGiftsBox.instance.ShowPushGift(GiftPushPath.选择队长界面);
        canClick = true;
    }

    #endregion
}
