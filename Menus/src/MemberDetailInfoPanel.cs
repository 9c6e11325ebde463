/*
 * Drives the role detail screen. It fills reusable icon slots from one of three id arrays (all,
 * sheep or wolf), keeps a selected index into that array, and shows the selected role's name,
 * stats, unlock, purchase, fragment-exchange, team and outfit controls. Show opens the panel,
 * stores the entry slot and calls Init. Init resets the filter to 全部, finds the requested role's
 * index and does the first refresh and model load. Every later selection change saves
 * preRoleIdsIndex, moves roleIdsIndex, then calls RefreshPanel for the widgets and RefreshModel,
 * which lowers and raises the stage and swaps the 3D model in its callbacks. While the panel is
 * enabled, item-count and role-data events re-run the currency and panel refreshes.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成员详情界面
/// </summary>
public class MemberDetailInfoPanel : UPanelBase<MemberDetailInfoPanel>, UiCommonInf
{
    /// <summary>
    /// Key this panel uses with UPanelManager, both in Show and in every HidePanel call.
    /// </summary>
    private const string panelName = "MemberDetailInfoPanel";

    public Text coinNum;
    public Text diamondNum;

    public GameObject suoTips;
    public Text roleName;
    public ShowUpgradeRoleInfo roleInfo;

    public GameObject buyBtn;
    public ShowCost buyCost;

    public GameObject upgradeBtn;

    public GameObject exchangeBtn;    //兑换按钮
    public ShowCost exchangeCost;     //兑换花费

    public FragmentInfoController fragmentInfo;
    public GameObject selectMemberBtn;   //"携带"按钮
    public GameObject selectLeaderBtn;     //“携带”按钮
    public GameObject hasMember;
    public GameObject btnSetChange;     //"换装"按钮
    public GameObject btnSetExitChange;     //取消换装
    public Image abmourWordImage;
    public GameObject abmourNParticle;
    public GameObject abmourSParticle;    //吉吉的图标粒子
    public Image changeHeadImage;    //切换的穿戴头图标
    public Image changeHeadImage_JJ;     //吉吉的切换的穿戴头图
    public GameObject armourName;    //穿戴的名字
    public GameObject armourName_JJ;    //吉吉穿戴的名字

    public ScrollViewContentController memberHeadContentCon;

    /// <summary>
    /// The three id lists the filter tabs switch between; roleIdsIndex always indexes whichever one
    /// raceType selects, through GetCurRoleId.
    /// </summary>
    public int[] allRoleIds;
    public int[] sheepRoleIds;
    public int[] wolfRoleIds;
    /// <summary>
    /// Icon slots reused by every filter: RefreshMemberInfo fills the first ids.Length slots and
    /// hides the rest.
    /// </summary>
    public List<MemberInfoItem> memberInfoLst;   //目前所有人员信息详细框（里面显示图标）
    /// <summary>
    /// Role id currently shown, recomputed from raceType and roleIdsIndex on each RefreshPanel; the
    /// click handlers and the model callbacks read it.
    /// </summary>
    private int curItemId;
    private RoleAttr roleAttr;

    /// <summary>
    /// Team slot the panel was opened for, set by Show; it picks which select button appears and
    /// which slot OnClickToSelectMember writes.
    /// </summary>
    private PlayerType enterPlayerType;     //玩家类型

    [HideInInspector]
    public bool isCanClick;
    public GameObject allRoleSelect;
    public GameObject sheepSelect;
    public GameObject wolfSelect;

    private int roleIdsIndex = 0;
    /// <summary>
    /// Active filter tab; it picks the id array in InitMemberInfo, in GetCurRoleId and in the
    /// wraparound of the arrow handlers.
    /// </summary>
    private RaceType raceType = RaceType.全部;
    /// <summary>
    /// Index shown before the last change; RefreshPanel clears that slot's check mark before
    /// marking roleIdsIndex.
    /// </summary>
    private int preRoleIdsIndex = 0;

    /// <summary>
    /// Listeners added here are removed in _OnDisable, so the refresh handlers run only while the
    /// panel is enabled.
    /// </summary>
    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);  //道具个数和角色数据的监听
        UIModelSceneManager.instance.stageController.SetStartRotate();
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
        UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
        UIModelSceneManager.instance.stageController.SetStopRotate(true);
    }

    //解锁道具个数事件
    public void ItemCountChange(object sender, UGameEvent evt)
    {
        // Currency is refreshed before the panel, so a change in item counts shows in both the
        // header totals and the buy/upgrade buttons.
        RefreshCurrency();
        RefreshPanel();
    }

    //角色升级
    public void ItemUpgrade(object sender, UGameEvent evt)
    {
        RefreshCurrency();
        RefreshPanel();
    }

    /// <summary>
    /// 展示成员详情界面（默认状态为“全部”）
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="type"></param>
    /// <param name="enterPlayerType"></param>
    public static void Show(int roleId, CameraAnimType type = CameraAnimType.none, PlayerType enterPlayerType = PlayerType.队长)
    {
        // enterPlayerType is assigned before Init because RefreshPanel, called inside Init, reads
        // it to choose between the leader and member select buttons.
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);

        UIModelSceneManager.instance.MoveUIModelCameraByAnimtor(type);
        UPanelBase<MemberDetailInfoPanel>.Instance.enterPlayerType = enterPlayerType;
        UPanelBase<MemberDetailInfoPanel>.Instance.Init(roleId);
    }

    private void Init(int roleId)
    {
        RefreshCurrency();
        raceType = RaceType.全部;   //选择全部时的数组
        InitMemberInfo();

        //挑出指定的角色
        int count = allRoleIds.Length;
        // Searches allRoleIds because raceType was just reset to 全部; if roleId is not in the
        // array, roleIdsIndex keeps its previous value.
        for (int i = 0; i < count; i++)
        {
            int itemId = allRoleIds[i];
            if (itemId == roleId)
            {
                roleIdsIndex = i;
                break;
            }
        }

        // RefreshPanel runs first because it sets curItemId, which the model calls below read; on
        // first open the model is swapped directly, without RefreshModel's stage lower/raise
        // sequence.
        RefreshPanel();

        //模型
        UIModelSceneManager.instance.roleUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(curItemId));
        UIModelSceneManager.instance.roleUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(curItemId), curItemId);

        UIModelSceneManager.instance.roleUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
        UIModelSceneManager.instance.roleUIModelHelp.PlayerTeamSpecialSpeak(false, true);

        isCanClick = true;   //进去界面默认按钮可点击
    }

    /// <summary>
    /// 更新属性
    /// </summary>
    public void InitMemberInfo()
    {
        // These are separate ifs, but raceType holds a single value, so at most one branch fills
        // the slots and turns on its tab highlight.
        if (raceType == RaceType.全部)    //默认时的（选择“全部”）
        {
            RefreshMemberInfo(allRoleIds);
            allRoleSelect.SetActive(true);
            sheepSelect.SetActive(false);
            wolfSelect.SetActive(false);
        }
        if (raceType == RaceType.羊族)   //选择羊组时
        {
            RefreshMemberInfo(sheepRoleIds);
            allRoleSelect.SetActive(false);
            sheepSelect.SetActive(true);
            wolfSelect.SetActive(false);
        }
        if (raceType == RaceType.狼族)   //选择狼组时
        {
            RefreshMemberInfo(wolfRoleIds);
            allRoleSelect.SetActive(false);
            sheepSelect.SetActive(false);
            wolfSelect.SetActive(true);
        }     
    }

    /// <summary>
    /// 更新属性（ids：传进去选择的列表）
    /// </summary>
    /// <param name="ids"></param>
    private void RefreshMemberInfo(int[] ids)
    {
        // Example: with 12 slots and an 8-id array, slots 0–7 are initialised and shown and slots
        // 8–11 are hidden. A slot's hasSelect marker is on when its id matches the current leader,
        // left member or right member.
        int needCount = ids.Length;
        int unlockCount = memberInfoLst.Count;

        int leaderId = RoleDataManager.instance.LeaderId;
        int leftId = RoleDataManager.instance.LeftMemberId;
        int rightId = RoleDataManager.instance.RightMemberId;

        for (int i = 0; i < unlockCount; i++)    //确保角色 Icon 布局保持和 needCount 一致
        {
            if (i < needCount)     //需要显示的
            {
                memberInfoLst[i].gameObject.SetActive(true);
                memberInfoLst[i].Init(ids[i]);
                if (ids[i] == leftId|| ids[i]== rightId || ids[i] == leaderId ) { memberInfoLst[i].hasSelect.SetActive(true); }
                else { memberInfoLst[i].hasSelect.SetActive(false); }
            }
            else                   //多余的隐藏
            {
                memberInfoLst[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新金币与钻石个数
    /// </summary>
    private void RefreshCurrency()
    {
        coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
    }

    /// <summary>
    /// 获得当前选中的角色ID
    /// </summary>
    /// <returns></returns>
    private int GetCurRoleId()
    {
        // Any raceType other than 全部 and 羊族 falls through to wolfRoleIds; the tab handlers reset
        // the index to 0 and the arrows wrap it modulo the array length to keep it in range.
        if (raceType == RaceType.全部)
        {
            return allRoleIds[roleIdsIndex];
        }
        else if (raceType == RaceType.羊族)
        {
            return sheepRoleIds[roleIdsIndex];
        }
        else
        {
            return wolfRoleIds[roleIdsIndex];
        }
    }

    //刷新界面
    private void RefreshPanel()
    {
        // Clearing the old mark before setting the new one keeps the mark on when preRoleIdsIndex
        // equals roleIdsIndex.
        memberInfoLst[preRoleIdsIndex].selectGou.SetActive(false);
        memberInfoLst[roleIdsIndex].selectGou.SetActive(true);

        memberHeadContentCon.SelectIndex(roleIdsIndex);
        curItemId = GetCurRoleId();    //获得当前的itemID
        
        //如果装备数量为0，而武器正在使用。则强制设定为脱下
        if (UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(curItemId)) <= 0
            && RoleDataManager.instance.GetRoleWear(curItemId))
        {
            // This runs before the outfit buttons are chosen, so the wear flag is already false
            // when the change/cancel buttons read it below.
            RoleDataManager.instance.SetRoleWear(curItemId, false);
        }

        //当前角色的装备
        int wearId = EquipManager.instance.GetRoleArmourId(curItemId);
        int equipCount = UDataSupport.Instance.GetItemCount(wearId);
        // When the role owns its armour item, exactly one of the change/cancel buttons shows,
        // matching the wear flag; otherwise both are hidden.
        if (equipCount > 0)
        {
            //根据武器是否处在装备状态，显示更换装备UI
            btnSetChange.SetActive(!RoleDataManager.instance.GetRoleWear(curItemId));   //当武器处在没有穿戴的状态时，换装按钮激活
            btnSetExitChange.SetActive(RoleDataManager.instance.GetRoleWear(curItemId));     //武器处在穿戴状态时，取消换装按钮激活

            UDataEquip equip = UDataManager.GetValueById<UDataEquip>(wearId);
            // Role 1009 gets the _JJ head image, the _JJ name, the S particle and the
            // "upgrade_zi_2_2" text sprite; every other role gets the plain set. Each pair is
            // toggled by the same id test, so only one of each pair is active.
            changeHeadImage.gameObject.SetActive(curItemId != 1009);  //道具ID为1009的队员不用激活head_image
            ImageUtil.SetSprite(changeHeadImage, equip.icon);
            changeHeadImage_JJ.gameObject.SetActive(curItemId == 1009);  //激活吉吉的head_image
            armourName.SetActive(curItemId != 1009);  //不是吉吉的时候我们激活装备名字
            armourName_JJ.SetActive(curItemId == 1009);  //吉吉激活穿戴名字
            ImageUtil.SetSprite(abmourWordImage, curItemId != 1009 ? "upgrade_zi_2" : "upgrade_zi_2_2");  //非吉吉激活带有非吉吉类型的文字图片
            abmourNParticle.SetActive(curItemId != 1009);
            abmourSParticle.SetActive(curItemId == 1009);  //吉吉专属粒子激活
        }
        else
        {
            btnSetChange.SetActive(false);
            btnSetExitChange.SetActive(false);
        }

        // Name and stat block are filled for every role, locked or not.
        roleAttr = RoleDataManager.instance.GetRoleAttrByItemId(curItemId);
        roleName.text = roleAttr.itemName;
        roleInfo.Refresh(roleAttr, false, true);

        if (UDataSupport.Instance.GetItemCount(curItemId) > 0)   //判断是否已解锁（为0则未解锁）
        {
            buyBtn.SetActive(false);
            fragmentInfo.gameObject.SetActive(false);

            suoTips.SetActive(false);
            exchangeBtn.SetActive(false);

            // A role already in any of the three team slots shows the hasMember mark instead of a
            // select button. Otherwise leader entry shows selectLeaderBtn and any other entry
            // shows selectMemberBtn.
            if (curItemId == RoleDataManager.instance.LeaderId ||
                curItemId == RoleDataManager.instance.LeftMemberId ||
                curItemId == RoleDataManager.instance.RightMemberId)
            {
               selectLeaderBtn.SetActive(false);
               selectMemberBtn.SetActive(false);
               hasMember.SetActive(true);
            }
            else
            {
                selectLeaderBtn.SetActive(enterPlayerType == PlayerType.队长);
                selectMemberBtn.SetActive(enterPlayerType != PlayerType.队长);    
               hasMember.SetActive(false);
            }
            upgradeBtn.SetActive(true);  //升级按钮激活
        }
        else
        {
            buyBtn.SetActive(true);
            // Locked roles query the pay config for one unit of curItemId for buyCost. Fragment
            // exchange is offered only when priceInFragments has entries, and it uses only the
            // first entry's item.
            UPayItem item = USDKUtils.UPay.GetPayConfigItem(curItemId, 1, UDealPayReason.购买, false);
            this.buyCost.RefreshCost(item, PayReason.购买);
            if(null!= item.priceInFragments &&item.priceInFragments.Count>0)
            {
                // 如果碎片信息存在则会显示兑换按钮
                exchangeBtn.SetActive(true);
                exchangeCost.RefreshCost(item,PayReason.购买);

                // 显示碎片信息
                fragmentInfo.gameObject.SetActive(true);

                // 设置兑换碎片
                fragmentInfo.Refresh(item.priceInFragments[0].itemId, null);
            }
            else
            {
                fragmentInfo.gameObject.SetActive(false);
                exchangeBtn.SetActive(false);
            }
            suoTips.SetActive(true);
            upgradeBtn.SetActive(false);
            selectMemberBtn.SetActive(false);
            selectLeaderBtn.SetActive(false);
            hasMember.SetActive(false);        //已经携带的图片关闭
        }
    }

    /// <summary>
    /// 更新模型
    /// </summary>
    private void RefreshModel()
    { 
        // Rotation stops while the stage moves. The first callback swaps model, look and facing
        // once the drop ends; the second restores the idle animation, speech, rotation and
        // isCanClick once the rise ends, so the swap happens while the stage is down.
        UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageDownUp);  
        UIModelSceneManager.instance.stageController.SetStopRotate(false);
        //下降结束时刷新模型
        UIModelSceneManager.instance.stageController.SetModelCallBack(() =>
        {
            // GetJiJiaRole maps curItemId to the model id to load, while the grade and look still
            // use curItemId itself.
            int itemId = RoleDataManager.instance.GetJiJiaRole(curItemId);
            //刷新模型
            UIModelSceneManager.instance.roleUIModelHelp.RefreshModel(ItemID.Role1, itemId);
            //刷新姿态
            UIModelSceneManager.instance.roleUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(curItemId), curItemId);
            //刷新角色朝向
            UIModelSceneManager.instance.roleUIModelHelp.SetInitRatote();
        });

        //上升结束时刷新模型的播放动画
        UIModelSceneManager.instance.stageController.SetModelAnimCallBack(() =>
        {
            isCanClick = true;   //出现动画后才可点击
            UIModelSceneManager.instance.roleUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
            UIModelSceneManager.instance.roleUIModelHelp.PlayerTeamSpecialSpeak(true, false);
            UIModelSceneManager.instance.stageController.SetStartRotate();
        });

    }

    /// <summary>
    /// 查看下个角色
    /// </summary>
    public void OnClickToNextRole()
    {
        //由于角色被刷新，但是动画又是异步加载的，
        //这个时候切换角色会出现之前角色动画表演，这个时候关闭点击
        if (!isCanClick) return;

        USoundManager.Play("UI_按钮_购买");

        // The old index is saved before it moves, so RefreshPanel can clear the old check mark.
        preRoleIdsIndex = roleIdsIndex;
        #region RoleIds自动切换动态数量
        switch (raceType)    //对应具体的角色面板，不然一直是“全部”数组
        {
            case RaceType.全部:
                // Wraps forward: with 8 ids, index 7 becomes (7+1)%8 = 0.
                roleIdsIndex = (roleIdsIndex + 1) % allRoleIds.Length;
                break;
            case RaceType.羊族:
                roleIdsIndex = (roleIdsIndex + 1) % sheepRoleIds.Length;
                break;
            case RaceType.狼族:
                roleIdsIndex = (roleIdsIndex + 1) % wolfRoleIds.Length;
                break;
        }
        #endregion

        // Further arrow clicks return early until RefreshModel's rise callback sets isCanClick
        // back to true.
        isCanClick = false;
        GameTipsPanel.ClearFightUpAni();
        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// 查看上个角色
    /// </summary>
    public void OnClickToPreviousRole()
    {
        //由于角色被刷新，但是动画又是异步加载的，
        //这个时候切换角色会出现之前角色动画表演，这个时候关闭点击
        if (!isCanClick) return;

        USoundManager.Play("UI_按钮_购买");

        preRoleIdsIndex = roleIdsIndex;
        #region 动态修改selectID的值
        switch (raceType)    //对应具体的角色面板，不然一直是“全部”数组
        {
            case RaceType.全部:
                // Adding the length before the modulus keeps the result non-negative: with 8 ids,
                // index 0 becomes (0-1+8)%8 = 7, whereas -1 % 8 in C# is -1.
                roleIdsIndex = (roleIdsIndex - 1 + allRoleIds.Length) % allRoleIds.Length;
                break;
            case RaceType.羊族:
                roleIdsIndex = (roleIdsIndex - 1 + sheepRoleIds.Length) % sheepRoleIds.Length;
                break;
            case RaceType.狼族:
                roleIdsIndex = (roleIdsIndex - 1 + wolfRoleIds.Length) % wolfRoleIds.Length;
                break;
        }
        #endregion
        isCanClick = false;
        GameTipsPanel.ClearFightUpAni();
        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// 跳转到选择出场人员界面
    /// </summary>
    public void OnClickToSelectMember()
    {
        USoundManager.Play("UI_按钮_购买");

        // The team is captured before the change, so SelectTeamPanel.Show receives the pre-change
        // leader, left and right ids.
        int oldLeaderId = RoleDataManager.instance.LeaderId;     
        int oldLeftId = RoleDataManager.instance.LeftMemberId;
        int oldRightId = RoleDataManager.instance.RightMemberId;

        // Only the slot matching enterPlayerType is overwritten; a type other than 左, 右 or 队长
        // changes nothing.
        if (enterPlayerType == PlayerType.左)
        {
            RoleDataManager.instance.LeftMemberId = curItemId;
        }
        else if (enterPlayerType == PlayerType.右)
        {
            RoleDataManager.instance.RightMemberId = curItemId;
        }
        else if(enterPlayerType==PlayerType.队长)
        {
            RoleDataManager.instance.LeaderId = curItemId;
        }

        SelectTeamPanel.Show(oldLeaderId, oldLeftId, oldRightId, CameraAnimType.memberToTeam);

        USingletonMono<UPanelManager>.Instance.HidePanel(panelName, false);
    }

    /// <summary>
    /// 跳转到选择队长界面
    /// </summary>
    public void OnClickToSelectLeader()
    {
        USoundManager.Play("UI_按钮_购买");

        int oldLeaderId = RoleDataManager.instance.LeaderId;
        int oldLeftId = RoleDataManager.instance.LeftMemberId;
        int oldRightId = RoleDataManager.instance.RightMemberId;

        // Always writes the leader slot, whatever enterPlayerType is.
        RoleDataManager.instance.LeaderId = curItemId;

        SelectTeamPanel.Show(oldLeaderId, oldLeftId, oldRightId, CameraAnimType.memberToTeam);

        USingletonMono<UPanelManager>.Instance.HidePanel(panelName, false);
    }

    /// <summary>
    /// 解锁角色
    /// </summary>
    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
        // On a true result only this slot's icon is re-initialised and a tip is shown; this
        // callback itself does not call RefreshPanel.
        PayManager.instance.Buy(null, curItemId, 1, true, true, result =>
        {
            if (result)
            {
                memberInfoLst[roleIdsIndex].Init(curItemId);
                GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
            }
        });
    }

    /// <summary>
    /// 打开角色培养
    /// </summary>
    public void OnClickToUpgrade()
    {
        USoundManager.Play("UI_按钮_购买");

        // The panel and the model are hidden before RoleUpgradePanel opens with curItemId and the
        // entry slot.
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName, false);

        UIModelSceneManager.instance.roleUIModelHelp.HideModel();
        RoleUpgradePanel.Show(false, curItemId, CameraAnimType.memberToUpgrade, enterPlayerType, false);  
    }

    /// <summary>
    /// 返回人物选择界面
    /// </summary>
    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");

        USingletonMono<UPanelManager>.Instance.HidePanel(panelName, false);

        // Returns with only the current leader id, unlike the select handlers, which pass all
        // three pre-change slot ids.
        SelectTeamPanel.Show(RoleDataManager.instance.LeaderId,
                           CameraAnimType.memberToTeam, false);

    }

    /// <summary>
    /// 跳转到商店
    /// </summary>
    public void OnClickToShopPanel(int itemId)
    {
        USoundManager.Play("UI_按钮_购买");

        //显示商店
        ShopPanel.Show(itemId);
    }

    public void OnClickToStrengthPanel()
    {
        USoundManager.Play("UI_按钮_购买");
        // At full strength a tip is shown instead of opening LackStrengthPanel.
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
    /// 查看所有角色
    /// </summary>
    public void OnClickToShowAllRole()
    {
        USoundManager.Play("UI_按钮_购买");

        // Clicking the active tab again does nothing, so the selection and model are not reset.
        if (raceType == RaceType.全部)  //选择“全部”的情况下什么都不做
        {

        }
        else
        {
            // The index resets to 0 because the old index may be out of range for the new array.
            // InitMemberInfo runs before RefreshPanel so the slots hold the new array's icons
            // before the check marks are set.
            raceType = RaceType.全部;
            preRoleIdsIndex = roleIdsIndex;
            roleIdsIndex = 0;
            InitMemberInfo();
            //刷新模型文字
            RefreshPanel();

            //刷新模型
            RefreshModel();
        }
    }

    /// <summary>
    /// 查看羊族角色
    /// </summary>
    public void OnClickToShowSheep()
    {
        USoundManager.Play("UI_按钮_购买");

        if (raceType == RaceType.羊族)
        {

        }
        else
        {
            // Same sequence as the 全部 tab, using sheepRoleIds.
            raceType = RaceType.羊族;
            preRoleIdsIndex = roleIdsIndex;
            roleIdsIndex = 0;
            InitMemberInfo();
            //刷新模型文字
            RefreshPanel();

            //刷新模型
            RefreshModel();
        }
    }

    /// <summary>
    /// 查看狼族族角色
    /// </summary>
    public void OnClickToShowWolf()
    {
        USoundManager.Play("UI_按钮_购买");

        if (raceType == RaceType.狼族)
        {

        }
        else
        {
            // Same sequence as the 全部 tab, using wolfRoleIds.
            raceType = RaceType.狼族;
            preRoleIdsIndex = roleIdsIndex;
            roleIdsIndex = 0;
            InitMemberInfo();

            //刷新模型文字
            RefreshPanel();

            //刷新模型
            RefreshModel();
        }
    }

    /// <summary>
    /// 选中角色查看（标记索引，方便切换人物，进入相应人物界面）
    /// </summary>
    /// <param name="index"></param>
    public void OnClickToSelectRole(int index)
    {
        USoundManager.Play("UI_按钮_购买");
        preRoleIdsIndex = roleIdsIndex;
        // index is a position in the active tab's array, as the slots are filled in that order.
        roleIdsIndex = index;
        // The arrows are blocked until RefreshModel's rise callback sets isCanClick back to true.
        isCanClick = false;
        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// 兑换碎片，兑换碎片来解锁道具
    /// </summary>
    public void OnClickToExchangeRole()
    {
        USoundManager.Play("UI_按钮_购买");
        UPayItem item = USDKUtils.UPay.GetPayConfigItem(curItemId, 1, UDealPayReason.购买, false);
        // Only priceInFragments[0] is used. When fragments are short, LackBedgePanel gets the
        // shortfall (e.g. 30 needed, 12 held, gives 18), and its callback checks the count again
        // before paying.
        if (null != item.priceInFragments && item.priceInFragments.Count > 0)
        {
            // 检查碎片是否足够
            if (UDataSupport.Instance.GetItemCount(item.priceInFragments[0].itemId) < item.priceInFragments[0].Count)  //判断碎片足够与否
            {
                int lackCount = item.priceInFragments[0].Count - UDataSupport.Instance.GetItemCount(item.priceInFragments[0].itemId);
                LackBedgePanel.Show(item.priceInFragments[0].itemId, lackCount, result => {
                    if (result)
                    {
                        //碎片足够时去支付
                        if (UDataSupport.Instance.GetItemCount(item.priceInFragments[0].itemId) >= item.priceInFragments[0].Count)
                        {
                            // A successful payment only shows a tip; any other result code is
                            // logged with its message.
                            USDKUtils.UPay.Buy(item, curItemId, 1, USDKUtils.UCommon.TopChargePageId, true, (payResult, num, type) =>
                            {
                                if (payResult.code == UPayResultCode.Success)
                                {
                                    GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                                }
                                else
                                {
                                    HowinLog.Error(payResult.message);
                                }
                            }, true);
                        }
                    }
                }); 
            }
            else
            {
                // Enough fragments are already held, so payment goes ahead directly with the same
                // success and failure handling.
                USDKUtils.UPay.Buy(item, curItemId, 1, USDKUtils.UCommon.TopChargePageId, true, (result, num, type) =>
                {
                    if (result.code == UPayResultCode.Success)
                    {
                        GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
                    }
                    else
                    {
                        HowinLog.Error(result.message);
                    }
                }, true);

            }
        }
        else
        {
            HowinLog.Error("表中未配置碎片!");
        }
    }

    /// <summary>
    /// 更改人物外观
    /// </summary>
    public void OnClickToChangeLook()
    {
        USoundManager.Play("UI_按钮_点击");
        //更换之前的战力
        int oldFight = RoleDataManager.instance.GetRoleFightValue(curItemId, UDataSupport.Instance.GetItemLevel(curItemId), false);

        // Flips the wear flag; RefreshPanel then swaps the change/cancel buttons and RefreshModel
        // reloads the look.
        RoleDataManager.instance.SetRoleWear(curItemId, !RoleDataManager.instance.GetRoleWear(curItemId));

        //更换之后的战力
        int newFight = RoleDataManager.instance.GetRoleFightValue(curItemId, UDataSupport.Instance.GetItemLevel(curItemId), true);

        //提示战力变化
        GameTipsPanel.ShowUpgradeTip(GameTipType.战力提升, newFight, newFight - oldFight);

        RefreshPanel();
        RefreshModel();
    }

    /// <summary>
    /// 取消更改外观(取消按钮)
    /// </summary>
    public void OnClickToCloseChangeLook()
    {
        USoundManager.Play("UI_按钮_点击");

        // Same toggle as OnClickToChangeLook, without the fight-value tip.
        RoleDataManager.instance.SetRoleWear(curItemId, !RoleDataManager.instance.GetRoleWear(curItemId));

        RefreshPanel();
        RefreshModel();
    }


}
