/*
 * Runs the team-selection screen, which shows currency, the current team's leader, left and right
 * members with name, level, grade and fight value, and their 3D models on the main and small
 * stages. The static Show overloads open the panel and set up the models and tutorial state. The
 * first overload then calls Init, which loads the team list from RoleDataManager, builds the icon
 * nodes, refreshes the UI and starts stage animations whose callbacks swap models in. State is
 * shared: teamLst[teamIndex] picks the team shown, RoleDataManager's Leader/Left/Right ids hold
 * the chosen squad, and isCanClick, canClick and beInTeach gate the click handlers. Update drives
 * a timed hint bubble.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Used as a singleton through UPanelBase&lt;SelectTeamPanel&gt;.Instance. The static Show methods
/// open the panel by name first and only then configure that instance.
/// </summary>
public class SelectTeamPanel : UPanelBase<SelectTeamPanel>, UiCommonInf
{
	/// <summary>
	/// The same key is passed to OpenPanel and HidePanel, so opening and closing refer to one
	/// registered panel.
	/// </summary>
	private const string panelName = "SelectTeamPanel";

	public  Text coinNum;
	public  Text diamondNum;
	public  Image teamName;
	public  Image teamName1;
	public  Image teamQualityImage;
	public  FightValueController teamFightValueController;
	[System.Serializable]
	public class TeamMemberName{
		public GameObject teamMemberSort;
		public GameObject teamNameNomal;
		public GameObject teamNameNomal_Speical;
		public Text teamName;
		public Text teamName_Special;
		public ShowDrawNum memberLevel;
		public ShowDrawNum memberLevel_Speical;
		public void Init(string roleName,int level,bool speical){
			if(teamNameNomal) teamNameNomal.SetActive(!speical);
			if(teamNameNomal_Speical) teamNameNomal_Speical.SetActive(speical);
			if(teamName) teamName.text = roleName;
			if(teamName_Special) teamName_Special.text = roleName;
			if(memberLevel) memberLevel.Show(level);
			if(memberLevel_Speical) memberLevel_Speical.Show(level);
		}
	}
	/// <summary>
	/// These are filled from teamLst[teamIndex] in RefreshPanel. The teamMemberSort of leftSort and
	/// rightSort is also switched on by the small-stage callbacks in ShowSmallStageUpSpan.
	/// </summary>
	public TeamMemberName leaderSort, leftSort, rightSort;

	public Transform flagSelectRoleParent;
	public GameObject flagLeader, flagLeft, flagRight;
	public GameObject selectTeamMemberBtn;
	public GameObject buyTeamBtn;
	public GameObject autoSortTeamBtn;
	public Transform teamIconNodeParentTrans;
	public ItemNode teamIconNodePrefab;
	public Transform startBtnTF;//开始游戏按钮

	public TeachFingerRect startTeachRect;

	public GameObject teamBtn;//左右选择按钮
	public GameObject bottomGiftBtn;//商店可见
	public GameObject giftXYYTeamBtn;
	public GameObject giftHTLTeanBtn;


	/// <summary>
	/// Seconds waited by DelayTeachMember before the leader's tip bubble appears.
	/// delayTeachLeftMember is the second wait before the staged entry, and delayTeachCZ is used by
	/// DelayTeachCZ.
	/// </summary>
	public float delayLeaderWordTip;
	public float delayTeachLeftMember;
	public float delayTeachRightMember;
	public float delayTeachCZ;
	/// <summary>
	/// Set by both Show overloads and cleared in DelayTeachCZ. While true, RefreshPanel hides the
	/// switch, gift and start buttons and most click handlers return early.
	/// </summary>
	[System.NonSerialized]public bool beInTeach;//是否在教学
	/// <summary>
	/// Written inside the teach-finger actions of ShowSmallStageUpSpan: true when the left flag is
	/// targeted, false for the right.
	/// </summary>
	[System.NonSerialized]public bool beInTeachLeftMember;//是左队员还是右队员在教学中
	/// <summary>
	/// Stored by Show. Init hands it to RefreshModel, where roleToTeam selects the staged
	/// left-then-right entry and any other value a single stage trigger.
	/// </summary>
	private CameraAnimType type;
	/// <summary>
	/// Cleared again after going back to the level panel or starting the game.
	/// </summary>
	private bool comeFromLevelPanel;//是否来自选择关卡界面
	/// <summary>
	/// Completion callback of the final tutorial step. It shows the start button, points the finger
	/// at it and saves 战队开启 as finished so the next Show no longer enters teaching. RefreshPanel
	/// then recomputes every button from beInTeach.
	/// </summary>
	private void gm()
	{
		startBtnTF.gameObject.SetActive(true);
		TeachFingerController.instance.SetTeachFinger(startBtnTF,startTeachRect);//设置教学箭头
		TeachManager.instance.SetSaveTeachOver(TeachType.战队开启);
		RefreshPanel();
	}
	/// <summary>
	/// Replaced, not refilled, by RefreshTeamData. RefreshPanel and the model callbacks index it
	/// with teamIndex, so it must hold at least one team and teamIndex must stay in range.
	/// </summary>
	List<Team> teamLst = new List<Team>();//战队列表
	private int teamIndex = 0;//战队索引
	/// <summary>
	/// Built once by InitNodes and then only toggled by RefreshNodes.
	/// </summary>
	List<ItemNode> teamIconNodeLst = new List<ItemNode>();//战队头像列表

	/// <summary>
	/// Starts false and becomes true only in the small-stage model-anim callbacks. Next and
	/// previous set it back to false, so a second switch waits for the animation to finish.
	/// </summary>
	private bool isCanClick;//是否能点击 切换阵容时不能点击
	/// <summary>
	/// False for the one-second push-gift delay started in ShowPushGift.
	/// </summary>
	private bool canClick = true;//是否可以点击 弹礼包窗时不可点击

	/// <summary>
	/// Both events route to handlers that refresh currency and the panel. Lowering the main stage
	/// here pairs with raising it in _OnDisable. Resetting showTM lets the hint bubble count start
	/// again on every open.
	/// </summary>
	public override void _OnEnable()
	{
		UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
		UGameEventDispatcher.addListener("ROLE_DATA_CHANGED", ItemUpgrade);

		UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageDown);

		SetInitTip();
		showTM = 0;
	}

	/// <summary>
	/// Everything touching the scene manager is skipped when its instance is null. Otherwise the
	/// small stage hides both side models once it finishes lowering, and the main stage goes back
	/// up. The listeners are removed unconditionally, which matches the two added in _OnEnable.
	/// </summary>
	public override void _OnDisable()
	{
		if(UIModelSceneManager.instance != null)
		{
			UIModelSceneManager.instance.smallStageController.SetModelCallBack(()=>{
				UIModelSceneManager.instance.leftUIModelHelp.HideModel();
				UIModelSceneManager.instance.rightUIModelHelp.HideModel();
			});
			UIModelSceneManager.instance.smallStageController.ChangeStageState(StageState.stageDown);
			UIModelSceneManager.instance.stageController.ChangeStageState(StageState.stageUp);
			if(UIModelSceneManager.instance.shuiJin != null)
			{
				UIModelSceneManager.instance.shuiJin.SetActive(false);
			}
		}


		UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
		UGameEventDispatcher.removeListener("ROLE_DATA_CHANGED", ItemUpgrade);
	}

	/// <summary>
	/// Item counts change currency and ownership, so both the coin and diamond labels and the team
	/// view are redrawn.
	/// </summary>
	public void ItemCountChange(object sender, UGameEvent evt)
	{
		RefreshCurrency();
		RefreshPanel();
	}

	public void ItemUpgrade(object sender, UGameEvent evt)
	{
		RefreshCurrency();
		RefreshPanel();
	}

	/// <summary>
	/// The order matters. OpenPanel runs before Instance is touched, and RefreshTeamMemberId stores
	/// the leader before the main model is built from RoleDataManager.LeaderId. Init runs last,
	/// after type, comeFromLevelPanel and the tutorial defaults are set.
	/// </summary>
	public static void Show(int LeaderId, CameraAnimType type = CameraAnimType.none, bool comeFromLevelPanel = false)
	{
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		UPanelBase<SelectTeamPanel>.Instance.RefreshTeamMemberId(LeaderId);
		UIModelSceneManager.instance.roleUIModelHelp.gameObject.SetActive(true);
		UIModelSceneManager.instance.roleUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeaderId));
		UIModelSceneManager.instance.roleUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(RoleDataManager.instance.LeaderId), LeaderId);
		UPanelBase<SelectTeamPanel>.Instance.type = type;
		UPanelBase<SelectTeamPanel>.Instance.comeFromLevelPanel = comeFromLevelPanel;
		UIModelSceneManager.instance.MoveUIModelCameraByAnimtor(type);
		// Since && binds tighter than ||, UIScene.instance.beTeachTeam alone forces teaching.
		// Otherwise teaching needs 战队开启 unfinished and a finished max level of at least 1.
		if((!TeachManager.instance.CheckTeachOver(TeachType.战队开启) && LevelDataManager.instance.GetCurFinishedMaxLevelId()>=1 ||  UIScene.instance.beTeachTeam))//如果教学没有结束,需要弹出教学
		{
			UPanelBase<SelectTeamPanel>.Instance.beInTeach = true;
			//不管存没存按默认值
			if (RoleDataManager.instance.LeaderId == 1002)
			{
				// The saved members are overwritten with fixed pairs: leader 1002 gets 1001 and
				// 1005, leader 1005 gets 1001 and 1002, and any other leader gets 1002 and 1005.
				// For those three leaders neither member repeats the leader.
				RoleDataManager.instance.LeftMemberId = 1001;
				RoleDataManager.instance.RightMemberId = 1005;
			}
			else if (RoleDataManager.instance.LeaderId == 1005)
			{
				RoleDataManager.instance.LeftMemberId = 1001;
				RoleDataManager.instance.RightMemberId = 1002;
			}
			else
			{
				RoleDataManager.instance.LeftMemberId = 1002;
				RoleDataManager.instance.RightMemberId = 1005;
			}
		}
		else{
			UPanelBase<SelectTeamPanel>.Instance.beInTeach = false;
		}
		UPanelBase<SelectTeamPanel>.Instance.Init();
	}
	/// <summary>
	/// 从详细信息界面返回来的
	/// </summary>
	/// <param name="type">Type.</param>
	public static void Show(int olderLeaderId,int olderLeftId,int olderRightId, CameraAnimType type = CameraAnimType.none)
	{
		// The older ids are the squad that was on stage before the detail screen. The main stage
		// is rebuilt with olderLeaderId and the side models with the old left and right ids. The
		// anim callback then calls ChangeMember to animate toward the ids now in RoleDataManager.
		// Init is not called, so no tutorial coroutine and no push gift follow.
		USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
		UPanelBase<SelectTeamPanel>.Instance.beInTeach = false;
		UIModelSceneManager.instance.roleUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(olderLeaderId));
		UIModelSceneManager.instance.roleUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(olderLeaderId),olderLeaderId);
		UPanelBase<SelectTeamPanel>.Instance.type = type;
		UIModelSceneManager.instance.MoveUIModelCameraByAnimtor(type);
		//刷新数据,排序
		UPanelBase<SelectTeamPanel>.Instance.RefreshTeamData();
		//刷新货币
		UPanelBase<SelectTeamPanel>.Instance.RefreshCurrency();
		UPanelBase<SelectTeamPanel>.Instance.RefreshPanel();
		//调整小舞台
		UIModelSceneManager.instance.smallStageController.stageAnimtor.SetTrigger("stageUp");
		UIModelSceneManager.instance.smallStageController.SetModelCallBack(()=>{
			UIModelSceneManager.instance.leftUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(olderLeftId));
			UIModelSceneManager.instance.leftUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(olderLeftId),olderLeftId);

			UIModelSceneManager.instance.rightUIModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(olderRightId));
			UIModelSceneManager.instance.rightUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(olderRightId),olderRightId);
		});
		// Registered after the model callback, so the change animation starts only once the old
		// models are on stage.
		UIModelSceneManager.instance.smallStageController.SetModelAnimCallBack(()=>{
			//开始切换阵容动画
			UPanelBase<SelectTeamPanel>.Instance.ChangeMember(olderLeaderId,olderLeftId,olderRightId);
		});//换模型完成后切动作
	}
	/// <summary>
	/// 切换人物
	/// </summary>
	private void ChangeMember(int olderLeaderId,int olderLeftId,int olderRightId)
	{
		// Each flag compares a passed-in id with the current id in RoleDataManager. For example,
		// after OnClickToChangeLeaderToLeft with leader A, left B and right C, the current ids are
		// leader B, left A and right C, so only canChangeLeader and canChangeLeft are true and the
		// second branch runs.
		bool canChangeLeader = (olderLeaderId != RoleDataManager.instance.LeaderId);
		bool canChangeLeft = (olderLeftId != RoleDataManager.instance.LeftMemberId);
		bool canChangeRight = (olderRightId != RoleDataManager.instance.RightMemberId);


		// All three changed: three chained MemberExchange calls pass models around the three
		// helpers, then each helper runs GetMemberMove with its new id. Only the leader passes
		// true.
		if(canChangeLeader && canChangeLeft && canChangeRight)
		{
			//队长与右队员交换
			UIModelSceneManager.instance.roleUIModelHelp.MemberExchange(UIModelSceneManager.instance.rightUIModelHelp);
			//右队员与左队员交换
			UIModelSceneManager.instance.rightUIModelHelp.MemberExchange(UIModelSceneManager.instance.leftUIModelHelp);
			//左队员和队长交换
			UIModelSceneManager.instance.leftUIModelHelp.MemberExchange(UIModelSceneManager.instance.roleUIModelHelp);
			UIModelSceneManager.instance.roleUIModelHelp.GetMemberMove(RoleDataManager.instance.LeaderId, true);
			UIModelSceneManager.instance.leftUIModelHelp.GetMemberMove(RoleDataManager.instance.LeftMemberId, false);
			UIModelSceneManager.instance.rightUIModelHelp.GetMemberMove(RoleDataManager.instance.RightMemberId, false);
		}else if(canChangeLeader && canChangeLeft)
		{
			//队长与左队员交换
			UIModelSceneManager.instance.roleUIModelHelp.MemberExchange(UIModelSceneManager.instance.leftUIModelHelp);
			//左队员和队长交换
			UIModelSceneManager.instance.leftUIModelHelp.MemberExchange(UIModelSceneManager.instance.roleUIModelHelp);
			UIModelSceneManager.instance.roleUIModelHelp.GetMemberMove(RoleDataManager.instance.LeaderId, true);//从左队员出来的
			UIModelSceneManager.instance.leftUIModelHelp.GetMemberMove(RoleDataManager.instance.LeftMemberId, false);
		}else if(canChangeLeader && canChangeRight)
		{
			//队长与右队员交换
			UIModelSceneManager.instance.roleUIModelHelp.MemberExchange(UIModelSceneManager.instance.rightUIModelHelp);
			//右队员和队长交换
			UIModelSceneManager.instance.rightUIModelHelp.MemberExchange(UIModelSceneManager.instance.roleUIModelHelp);
			UIModelSceneManager.instance.roleUIModelHelp.GetMemberMove(RoleDataManager.instance.LeaderId, true);//从右队员出来的
			UIModelSceneManager.instance.rightUIModelHelp.GetMemberMove(RoleDataManager.instance.RightMemberId, false);
		}else{
			//谁改变就让谁动，不变不动
			if(canChangeLeader)
			{
				UIModelSceneManager.instance.roleUIModelHelp.MemberGoOutAndGoIn(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.leaderWaitLocalPos, RoleAnimType.UIComeMate, RoleDataManager.instance.LeaderId, false);
			}
			if(canChangeLeft)
			{
				UIModelSceneManager.instance.leftUIModelHelp.MemberGoOutAndGoIn(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.leftWaitLocalPos, RoleAnimType.UIComeMate, RoleDataManager.instance.LeftMemberId, false);
			}
			if(canChangeRight)
			{
				UIModelSceneManager.instance.rightUIModelHelp.MemberGoOutAndGoIn(UIModelSceneManager.instance.lookAtTransform, UIModelSceneManager.instance.rightWaitLocalPos, RoleAnimType.UIComeMate, RoleDataManager.instance.RightMemberId, false);
			}
		}
	}

	/// <summary>
	/// RoleDataManager.LeaderId is written only when the id differs. An equal id leaves it
	/// untouched.
	/// </summary>
	private void RefreshTeamMemberId(int itemId)
	{
		if(itemId!=RoleDataManager.instance.LeaderId)
		{
			RoleDataManager.instance.LeaderId = itemId;
		}
	}


	#region

	/// <summary>
	/// The index is reset to 0, so the first entry of GetTeam's order is shown after every reload,
	/// including after the leader swaps.
	/// </summary>
	public void RefreshTeamData()
	{
		//显示第一套解锁的
		teamIndex = 0;
		teamLst.Clear();
		teamLst = RoleDataManager.instance.GetTeam();
		InitNodes();
	}

	/// <summary>
	/// Data is loaded before RefreshPanel because RefreshPanel indexes teamLst. Passing beInTeach
	/// as beRefreshTeach suppresses the roleToTeam staged entry during teaching, and
	/// DelayTeachMember later runs RefreshModel without that flag.
	/// </summary>
	public void Init()
	{
		RefreshTeamData();
		RefreshCurrency();
		RefreshPanel();
		RefreshModel(type,"stageUp", beInTeach);

		if(beInTeach)//如果教学没有结束,需要弹出教学
		{
			StartCoroutine(DelayTeachMember());
		}else{
			//检测是否弹出礼包
			ShowPushGift();
		}
	}
	/// <summary>
	/// The tip bubble's shape comes from the dialog type: the long-bar variant for 头顶长条对话, the
	/// round one otherwise. No tip is shown when no text is configured for the leader, but the
	/// second wait and the stage entry still follow.
	/// </summary>
	private IEnumerator DelayTeachMember()
	{
		yield return new WaitForSeconds(delayLeaderWordTip);
		//显示队长教学
		RoleTipWordStr roleTipWordAttr =  StoryDialogManager.instance.GetRoleTipWordAttr(RoleDataManager.instance.LeaderId, DialogPath.战队开启);
		if(roleTipWordAttr != null)
		{
			GameTipsPanel.Clear ();
			GameTipType gm = GameTipType.角色对话框_圆;
			if(roleTipWordAttr.dialogType == DialogType.头顶长条对话)
			{
				gm = GameTipType.角色对话框_长条;
			}
			GameTipsPanel.Show (gm, roleTipWordAttr.dialogStr, roleTipWordAttr.anchorPosV3);
		}
		yield return new WaitForSeconds(delayTeachLeftMember);
		//让左右队员出来并且播放队长特殊动作
		RefreshModel(type,"stageUp");
	}
	/// <summary>
	/// Nodes are created only while the list is empty, so the node count is fixed by the first team
	/// list. For example, 3 teams at first give 3 nodes. A later list of 2 teams leaves the third
	/// node hidden by RefreshNodes.
	/// </summary>
	private void InitNodes()
	{
		if(teamIconNodeLst.Count == 0)
		{
			int tcount = teamLst.Count;//实例化了几个UI预制体
			for(int i = 0; i < tcount; i++)
			{
				ItemNode itemnode = Instantiate(teamIconNodePrefab, teamIconNodeParentTrans,false) as ItemNode;
				itemnode.gameObject.SetActive(true);
				teamIconNodeLst.Add(itemnode);//所有的UI预制体加到链表中
			}
		}
	}
	//刷新teamIcon
	private void RefreshNodes()
	{
		int totalCount = teamIconNodeLst.Count;//总数量
		int teamCount = teamLst.Count;//战队总数量
		for(int i = 0; i < totalCount; i++)
		{
			if(i < teamCount)
			{
				if(i == teamIndex)//如果是选中项
				{
					teamIconNodeLst[i].ItemSelect.SetActive(true);
				}else{
					teamIconNodeLst[i].ItemSelect.SetActive(false);
				}
			}else{
				teamIconNodeLst [i].gameObject.SetActive (false);
			}
		}
	}
	private void RefreshCurrency()//货币
	{
		coinNum.text = UDataSupport.Instance.CoinCount.ToString();
		diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
	}
	//刷新战队界面信息
	public void RefreshPanel()
	{
		RefreshNodes();
		if (teamLst[teamIndex].leaderId == 1009)
		{
			teamName.gameObject.SetActive(false);
			teamName1.gameObject.SetActive(true);
		}
		else
		{
			teamName.gameObject.SetActive(true);
			teamName1.gameObject.SetActive(false);
			ImageUtil.SetSprite(teamName, RoleDataManager.instance.GetRoleTeamNameSprite(teamLst[teamIndex].leaderId));
		}
		ImageUtil.SetSprite(teamQualityImage, RoleDataManager.instance.GetGradeSprite(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].leaderId)));
		teamFightValueController.RefreshFightValue(RoleDataManager.instance.GetTeamFightValue(),true);
		leaderSort.Init(UDataSupport.Instance.GetItemName(teamLst[teamIndex].leaderId),UDataSupport.Instance.GetItemLevel(teamLst[teamIndex].leaderId),teamLst[teamIndex].leaderId==1009);
		leftSort.Init(UDataSupport.Instance.GetItemName(teamLst[teamIndex].leftMemberId),UDataSupport.Instance.GetItemLevel(teamLst[teamIndex].leftMemberId),teamLst[teamIndex].leftMemberId == 1009);
		rightSort.Init(UDataSupport.Instance.GetItemName(teamLst[teamIndex].rightMemberId),UDataSupport.Instance.GetItemLevel(teamLst[teamIndex].rightMemberId),teamLst[teamIndex].rightMemberId == 1009);

		selectTeamMemberBtn.SetActive(true);
		buyTeamBtn.SetActive(false);
		autoSortTeamBtn.SetActive(true);
		teamBtn.SetActive(!beInTeach);
		bottomGiftBtn.SetActive(!beInTeach);
		startBtnTF.gameObject.SetActive(!beInTeach);
		leftSort.teamMemberSort.SetActive(!beInTeach || TeachManager.instance.CheckTeachOver(TeachType.切换左队员蓝色指引));
		rightSort.teamMemberSort.SetActive(!beInTeach || TeachManager.instance.CheckTeachOver(TeachType.切换右队员蓝色指引));
		flagLeft.SetActive (!beInTeach || TeachManager.instance.CheckTeachOver(TeachType.切换左队员蓝色指引));
		flagRight.SetActive (!beInTeach || TeachManager.instance.CheckTeachOver(TeachType.切换右队员蓝色指引));
		RefreshGiftBtn();
	}

	/// <summary>
	/// At most one gift button is shown. The XYY gift wins when both can be bought, and none is
	/// shown while teaching.
	/// </summary>
	private void RefreshGiftBtn()
	{
		if(beInTeach)
		{
			giftXYYTeamBtn.SetActive(false);
			giftHTLTeanBtn.SetActive(false);
		}
		else if(GiftXyyTeamHTPanel_30.CheckCanBuy())
		{
			giftXYYTeamBtn.SetActive(true);
			giftHTLTeanBtn.SetActive(false);
		}
		else if(GiftHtlThreePanel_25.CheckCanBuy())
		{
			giftXYYTeamBtn.SetActive(false);
			giftHTLTeanBtn.SetActive(true);
		}
		else
		{
			giftXYYTeamBtn.SetActive(false);
			giftHTLTeanBtn.SetActive(false);
		}
	}

	/// <summary>
	/// paras is the small-stage trigger: "stageUp" from Init and the tutorial, "stageDownUp" from
	/// team switching. The callbacks read teamLst[teamIndex] when they fire, so they load whatever
	/// team is selected at that moment. The anim callback is what unlocks switching again.
	/// </summary>
	private void RefreshModel(CameraAnimType type2, string paras, bool beRefreshTeach = false)
	{
		if(type2 == CameraAnimType.roleToTeam)
		{
			if(!beRefreshTeach)ShowSmallStageUpSpan();
		}else{
			UIModelSceneManager.instance.smallStageController.stageAnimtor.SetTrigger(paras);
			UIModelSceneManager.instance.smallStageController.SetModelCallBack(()=>{
				int figureId = RoleDataManager.instance.GetJiJiaRole(teamLst[teamIndex].leftMemberId);
				UIModelSceneManager.instance.leftUIModelHelp.RefreshModel(ItemID.Role1, figureId);
				UIModelSceneManager.instance.leftUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].leftMemberId),teamLst[teamIndex].leftMemberId);

				figureId = RoleDataManager.instance.GetJiJiaRole(teamLst[teamIndex].rightMemberId);
				UIModelSceneManager.instance.rightUIModelHelp.RefreshModel(ItemID.Role1, figureId);
				UIModelSceneManager.instance.rightUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].rightMemberId),teamLst[teamIndex].rightMemberId);
			});
			UIModelSceneManager.instance.smallStageController.SetModelAnimCallBack(()=>{
				isCanClick = true;
				UIModelSceneManager.instance.leftUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
				UIModelSceneManager.instance.rightUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
			});
		}
	}
	//小舞台入场逻辑
	private void ShowSmallStageUpSpan()
	{
		UIModelSceneManager.instance.smallStageController.stageAnimtor.SetTrigger(beInTeach?"stageUpSpanTeach":"stageUpSpan");
		if(beInTeach)
		{
			UIModelSceneManager.instance.smallStageController.SetTeachLeftMemberCallBack(()=>{
				flagLeft.SetActive (true);
				if (beInTeach)
				{
					TeachPanel.Show(TeachType.切换左队员蓝色指引, new TeachPanel.MyAction(() =>
					{
						UIModelSceneManager.instance.smallStageController.stageAnimtor.speed = 0;
						beInTeachLeftMember = true;
						flagLeft.transform.localPosition = new Vector3(flagLeft.transform.localPosition.x,flagLeft.transform.localPosition.y,-4500);
						return flagLeft.transform;
					}), () =>
					{
					});
				}
			});
		}
		UIModelSceneManager.instance.smallStageController.SetModelCallBack(()=>{
			int figureId = RoleDataManager.instance.GetJiJiaRole(teamLst[teamIndex].leftMemberId);
			UIModelSceneManager.instance.leftUIModelHelp.RefreshModel(ItemID.Role1, figureId);
			UIModelSceneManager.instance.leftUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].leftMemberId),teamLst[teamIndex].leftMemberId);

			leftSort.teamMemberSort.SetActive (true);
			flagLeft.SetActive (true);
		});//换模型完成后切动作
		UIModelSceneManager.instance.smallStageController.SetModelAnimCallBack(()=>{
			UIModelSceneManager.instance.leftUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
			if(beInTeach)UIModelSceneManager.instance.leftUIModelHelp.PlayerTeamSpecialSpeak(true, false);
		});
		if(beInTeach)
		{
			UIModelSceneManager.instance.smallStageController.SetTeachRightMemberCallBack(()=>{
				flagRight.SetActive (true);
				if (beInTeach)
				{
					TeachPanel.Show(TeachType.切换右队员蓝色指引, new TeachPanel.MyAction(() =>
					{
						UIModelSceneManager.instance.smallStageController.stageAnimtor.speed = 0;
						beInTeachLeftMember = false;
						flagRight.transform.localPosition = new Vector3(flagRight.transform.localPosition.x,flagRight.transform.localPosition.y,-4500);
						return flagRight.transform;
					}), () =>
					{
					});
				}
			});
		}
		UIModelSceneManager.instance.smallStageController.SetModelCallBack2(()=>{
			int figureId = RoleDataManager.instance.GetJiJiaRole(teamLst[teamIndex].rightMemberId);
			UIModelSceneManager.instance.rightUIModelHelp.RefreshModel(ItemID.Role1, figureId);
			UIModelSceneManager.instance.rightUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].rightMemberId),teamLst[teamIndex].rightMemberId);
			rightSort.teamMemberSort.SetActive (true);
			flagRight.SetActive (true);
		});//换模型完成后切动作
		// The right member's anim callback closes the entry. It unlocks switching and, in
		// teaching, starts the final tutorial step.
		UIModelSceneManager.instance.smallStageController.SetModelAnimCallBack2(()=>{
			isCanClick = true;
			UIModelSceneManager.instance.rightUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
			if(beInTeach)UIModelSceneManager.instance.rightUIModelHelp.PlayerTeamSpecialSpeak(true, false);
			if(beInTeach)
			{
				StartCoroutine(DelayTeachCZ());
			}
		});//换模型完成后切动作
	}
	/// <summary>
	/// beInTeach is cleared right after the TeachPanel is shown, not in gm.
	/// </summary>
	private IEnumerator DelayTeachCZ()
	{
		yield return new WaitForSeconds(delayTeachCZ);
		TeachPanel.Show(TeachType.村长教学,null,()=>{
			gm();
		});
		beInTeach = false;
	}
	//只刷新队长模型
	private void RefreshLeaderModel()
	{
		UIModelSceneManager.instance.stageController.ChangeStageState(StageState.teamStageDownUp);
		UIModelSceneManager.instance.stageController.SetModelCallBack(()=>{
			int figureId = RoleDataManager.instance.GetJiJiaRole(teamLst[teamIndex].leaderId);
			UIModelSceneManager.instance.roleUIModelHelp.RefreshModel(ItemID.Role1, figureId);
			UIModelSceneManager.instance.roleUIModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(teamLst[teamIndex].leaderId),teamLst[teamIndex].leaderId);
		});
		UIModelSceneManager.instance.stageController.SetModelAnimCallBack(()=>{
			UIModelSceneManager.instance.roleUIModelHelp.RefreshUIAnim(RoleAnimType.UIIdleSpecialN, false);
			UIModelSceneManager.instance.roleUIModelHelp.PlayerTeamSpecialSpeak(true, false);
		});
	}
	#endregion

	#region//点击事件
	//返回
	public void OnClickToGoBack()
	{
		if(beInTeach ||
			UIModelSceneManager.instance.roleUIModelHelp.beMove ||
			UIModelSceneManager.instance.leftUIModelHelp.beMove ||
			UIModelSceneManager.instance.rightUIModelHelp.beMove ||
			!canClick)return;
		USoundManager.Play("UI_按钮_返回");
		USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
		if(comeFromLevelPanel)
		{
			SelectLevelPanel.Show();
			comeFromLevelPanel = false;
		}else{
			SelectRolePanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.teamToRole, false, false);
		}
	}
	//开始游戏
	public void OnClickToStartGame()
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
		// Ownership is checked only after at least one level is finished. Leader, left and right
		// are checked in that order, and the first member with a count of 0 or less opens
		// RemindBuyRolePanel and stops the start.
		if(LevelDataManager.instance.GetCurFinishedMaxLevelId() > 0)
		{
			if (UDataSupport.Instance.GetItemCount(RoleDataManager.instance.LeaderId) <= 0)
			{
				RemindBuyRolePanel.Show(RoleDataManager.instance.LeaderId);
				return;
			}
			if (UDataSupport.Instance.GetItemCount(RoleDataManager.instance.LeftMemberId) <= 0)
			{
				RemindBuyRolePanel.Show(RoleDataManager.instance.LeftMemberId);
				return;
			}
			if (UDataSupport.Instance.GetItemCount(RoleDataManager.instance.RightMemberId) <= 0)
			{
				RemindBuyRolePanel.Show(RoleDataManager.instance.RightMemberId);
				return;
			}
		}
		int Role1 = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeaderId);
		int Role2 = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.LeftMemberId);
		int Role3 = RoleDataManager.instance.GetJiJiaRole(RoleDataManager.instance.RightMemberId);

		//设置选择的战队
		TSingleton<Global>.Instance.gameIns.SetPlayer(new int[] { Role1, Role2, Role3 });
		if(TSingleton<Global>.Instance.gameIns.NeedLoad())
		{
			LoadingGamePanel.Show(false, true);
		}else{
			SelectLevelPanel.Show();
		}
		comeFromLevelPanel = false;
	}
	//下一套
	public void OnClickToNextTeam()
	{
		if(!isCanClick || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		// There is no wrap forward. With 3 teams, index 2 shows the tip and index 1 moves to 2, so
		// the modulo below never reaches 0 here.
		if(teamLst.Count == 1 || teamIndex == teamLst.Count-1)
		{
			GameTipsPanel.Show(GameTipType.提示字,ULanguageManager.GetString("当前已是最佳战队"));
		}
		else
		{
			int oldIndex = teamIndex;
			teamIndex = (teamIndex+1)%teamLst.Count;
			if(oldIndex != teamIndex)
			{
				isCanClick = false;
				// The next-squad path writes the chosen squad back to RoleDataManager; the
				// previous-squad path below does the same.
				RoleDataManager.instance.LeaderId = teamLst[teamIndex].leaderId;
				RoleDataManager.instance.LeftMemberId = teamLst [teamIndex].leftMemberId;
				RoleDataManager.instance.RightMemberId = teamLst [teamIndex].rightMemberId;
				RefreshPanel ();
				RefreshModel (CameraAnimType.none, "stageDownUp");
				RefreshLeaderModel();
			}
		}
	}
	//上一套
	public void OnClickToPreviousTeam()
	{
		if(beInTeach || !canClick)return;
		// A single team does nothing and plays no sound.
		if(teamLst.Count == 1)
		{

		}else{
			if(!isCanClick)
			{
				return;
			}
			USoundManager.Play("UI_按钮_点击");
			int oldIndex = teamIndex;
			// Wraps backward. With 3 teams, index 0 becomes (0-1+3)%3 = 2.
			teamIndex = (teamIndex-1+teamLst.Count)%teamLst.Count;
			if(oldIndex != teamIndex)
			{
				isCanClick = false;
				RoleDataManager.instance.LeaderId = teamLst[teamIndex].leaderId;
				RoleDataManager.instance.LeftMemberId = teamLst [teamIndex].leftMemberId;
				RoleDataManager.instance.RightMemberId = teamLst [teamIndex].rightMemberId;
				RefreshPanel ();
				RefreshModel(CameraAnimType.none, "stageDownUp");
				RefreshLeaderModel();
			}
		}
	}
	//去往详细信息界面
	public void OnClickToMemberDetailInfoPanel(int roleId)
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_购买");
		HidePanelSelf();
		// The slot is found by matching roleId against the left id and then the right id. Any id
		// matching neither is treated as the leader.
		PlayerType pt =PlayerType.队长;//1左 2右
		if (RoleDataManager.instance.LeftMemberId == roleId)
		{
			pt = PlayerType.左;
		}else if (RoleDataManager.instance.RightMemberId == roleId)
		{
			pt = PlayerType.右;
		}
		MemberDetailInfoPanel.Show(roleId, CameraAnimType.teamToMember,pt);
	}
	//去队长详细信息界面
	public void OnClickToMemberDetail ()
	{
		if(beInTeach ||
			UIModelSceneManager.instance.roleUIModelHelp.beMove ||
			UIModelSceneManager.instance.leftUIModelHelp.beMove ||
			UIModelSceneManager.instance.rightUIModelHelp.beMove ||
			!canClick)return;
		USoundManager.Play("UI_按钮_购买");
		HidePanelSelf();
		MemberDetailInfoPanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.teamToMember,PlayerType.队长);
	}
	//打开寻宝界面
	public void OnClickToFindTreasure ()
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_购买");
		FindTreasurePanel.Show ();
	}
	//打开商店
	public void OnClickToOpenShop(int itemId)
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		ShopPanel.Show (itemId);
	}
	//打开VIP界面
	public void OnClickToOpenVipPanel()
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		GiftVipPanel.Show(VipType.双VIP);
	}
	//打开商店界面
	public void OnClickToShopPanel(int itemId)
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		ShopPanel.Show(itemId);
	}
	//打开体力购买界面
	public void OnClickToStrengthPanel()
	{
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_点击");
		if(StrengthManager.instance.IsMaxStrength())
		{
			GameTipsPanel.Show(GameTipType.提示字,"体力是满的哦!");
		}else{
			LackStrengthPanel.Show();
		}
	}
	//阵容中的人交换左边的人
	public void OnClickToChangeLeaderToLeft()
	{
		if(beInTeach || !canClick)return;
		// SetInitTip restarts the hint timer. The right member is left unchanged. RefreshTeamData
		// rereads the list and resets teamIndex to 0 before the panel redraws. ChangeMember then
		// gets the pre-swap ids, so only leader and left animate.
		SetInitTip();
		int leaderId = RoleDataManager.instance.LeaderId;
		int leftId = RoleDataManager.instance.LeftMemberId;
		int rightId = RoleDataManager.instance.RightMemberId;
		RoleDataManager.instance.LeaderId = leftId;
		RoleDataManager.instance.LeftMemberId = leaderId;
		RefreshTeamData();
		RefreshPanel();
		ChangeMember(leaderId, leftId, rightId);
	}
	//阵容中的人交换右边的人
	public void OnClickToChangeLeaderToRight()
	{
		if(beInTeach || !canClick)return;
		// Mirror of the left swap. Leader and right trade ids, and ChangeMember's leader-and-right
		// branch animates them.
		SetInitTip();
		int leaderId = RoleDataManager.instance.LeaderId;
		int leftId = RoleDataManager.instance.LeftMemberId;
		int rightId = RoleDataManager.instance.RightMemberId;
		RoleDataManager.instance.LeaderId = rightId;
		RoleDataManager.instance.RightMemberId = leaderId;
		RefreshTeamData();
		RefreshPanel();
		ChangeMember(leaderId, leftId, rightId);
	}
	//打开战队礼包购买界面
	public void OnClickToBuyGift() {
		// Uses the same priority as RefreshGiftBtn, so the panel opened matches the visible
		// button. If neither gift can be bought, nothing opens after the sound.
		if(beInTeach || !canClick)return;
		USoundManager.Play("UI_按钮_购买");
		if (GiftXyyTeamHTPanel_30.CheckCanBuy())
		{
			GiftXyyTeamHTPanel_30.Show(null);
		}else if(GiftHtlThreePanel_25.CheckCanBuy())
		{
			GiftHtlThreePanel_25.Show(false, null);
		}
	}
	#endregion

	private void Update()
	{
		// Drives the hint-bubble timer once per frame while the panel is active.
		ShowTeachChangeMemeber();
	}

	private void SetInitTip()
	{
		beShowTip = false;
		curShowTime = 0;
	}


	public int showTeachTipTime;//气泡显示时间
	public int delayShowTeachTipTime;//延迟显示时间
	/// <summary>
	/// Caps how many bubbles appear. showTM counts them and is reset in _OnEnable.
	/// </summary>
	public int maxShowTeachTipTime;//最多显示几次
	float curShowTime;//已消耗显示时间
	bool beShowTip = false;
	private int showTM;
	/// <summary>
	/// The bubble runs only when TopChargePageId is 29, the finished max level is between 1 and 10,
	/// the cap is not reached and 战队开启 is over. Otherwise the timer resets. With delay 3 and show
	/// time 5, a bubble appears at 3 s, the cycle restarts at 8 s and the next bubble appears at 11
	/// s, until showTM reaches the cap.
	/// </summary>
	private void ShowTeachChangeMemeber()
	{
		if(USDKUtils.UCommon.TopChargePageId != 29 ||
			LevelDataManager.instance.GetCurFinishedMaxLevelId() < 1 ||
		  	LevelDataManager.instance.GetCurFinishedMaxLevelId() > 10 ||
		   	showTM >= maxShowTeachTipTime ||
		   	!TeachManager.instance.CheckTeachOver(TeachType.战队开启))
		{
			beShowTip = false;
			curShowTime = 0;
			return;
		}else{
			curShowTime += Time.deltaTime;
			if(curShowTime >= delayShowTeachTipTime && !beShowTip)
			{
				beShowTip = true;
				showTM ++;
				GameTipsPanel.Show(GameTipType.角色对话框_圆,"拖动我们可以交换位置哦！",new Vector3(158,161,0));
			}
			if(curShowTime >= delayShowTeachTipTime+showTeachTipTime)
			{
				curShowTime = 0;
				beShowTip = false;
			}
		}
	}

	private void ShowPushGift()
	{
		// Clicks are locked until the push gift is shown. WaitForSecondsRealtime ignores
		// Time.timeScale, so the one-second wait also passes while time is scaled or paused.
		canClick = false;
		StartCoroutine(DelayShowPushGift());

	}
	IEnumerator DelayShowPushGift()
	{
		yield return new WaitForSecondsRealtime(1f);
		ShowGiftsBox.instance.ShowPushGift(GiftPushPath.组成战队界面);
		canClick = true;
	}
}
