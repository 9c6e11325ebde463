/*
 * Holds the scene objects behind the menu's 3D views and switches between them. Camera moves fire
 * animator triggers named in CameraAnimParas. ShowUpgradeRole and HideUpgradeRole manage the two
 * upgrade stages, and ShowLevelModel and ShowRoleModel swap the active camera. Update keeps the
 * first five levelItems hidden while levelModelTF is tilted and turns selectLevelPoint toward
 * levelCamera. RefreshCurFinishLevelAngle rotates levelModelTF toward the highest finished level.
 */
using UnityEngine;

public class UIModelSceneManager : MonoBehaviour
{
    private static UIModelSceneManager _instance;

    public static UIModelSceneManager instance
    {
        get { return UIModelSceneManager._instance; }
    }

    public GameObject modelCamera; //UI下模型的摄像机对象
    public GameObject levelCamera;
	public Transform levelModelTF;

    public UIModelHelp roleUIModelHelp;        //主角UI下长得样子
    public UIModelHelp leftUIModelHelp;        //左侧队员UI下长得样子
    public UIModelHelp rightUIModelHelp;        //右侧队员UI下长得样子
    public UIModelHelp upgradeUIModelHelpLeft;  //升级界面左侧模型UI下长得样子
    public UIModelHelp upgradeUIModelHelpRight; //升级界面右侧模型UI下长得样子

    public GameObject upgradeStageLeft;            //左侧升级站台
    public GameObject upgradeStageRight;           //右侧升级站台

    public Animator uiModelCameraAnimator;

	public UIModelStageController stageController;		//舞台控制脚本
	public UIModelStageController smallStageController;	//队长小舞台控制脚本

    public GameObject shuiJin;              //主角水晶 //升级台水晶
    public GameObject leftMemberShuiJin;    //左侧队员水晶 //升级台水晶
    public GameObject rightMemberShuiJin;   //右侧队员水晶 //升级台水晶

	public Transform lookAtTransform;

	public Vector3 leaderWaitLocalPos;		//队长局部等待坐标	
	public Vector3 leftWaitLocalPos;		//左侧队员局部等待坐标
	public Vector3 rightWaitLocalPos;		//右侧队员局部等待坐标
	
	public Vector3 levelNodePassScaleV3;
	public Vector3 levelNodeLockScaleV3;
	public Vector3 levelNodelScaleV3;

	public Vector3 levelCurFinishAngleV3;

	public Transform curFinishMaxLevelSelect;

	public Transform selectLevelPoint;

	public LevelItem[] levelItems;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 通过动画器移动摄像机
    /// </summary>
    /// <param name="type"></param>
    public void MoveUIModelCameraByAnimtor(CameraAnimType type)
    {
        // A missing animator makes this a no-op, and any type without a case sets no trigger.
        if (this.uiModelCameraAnimator != null)
        {
            switch (type)
            {
                case CameraAnimType.roleToTeam:
                    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.RoleToTeam);
                    break;
                case CameraAnimType.teamToRole:
                    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.TeamToRole);
                    break;
                case CameraAnimType.levelToTeam:
                    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.LevelToTeam);
                    break;
                case CameraAnimType.roleToUpgrade:
                    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.RoleToUpgrade);
                    break;
                case CameraAnimType.upgradeToRole:
                    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.UpgradeToRole);
                    break;
			    case CameraAnimType.teamToMember:
				    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.TeamToMember);
				    break;
			    case CameraAnimType.memberToTeam:
				    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.MemberToTeam);
				    break;
				case CameraAnimType.memberToUpgrade:
				    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.MemberToUpgrade);
				    break;
				case CameraAnimType.upgradeToMember:
				    this.uiModelCameraAnimator.SetTrigger(CameraAnimParas.UpgradeToMember);
				    break;
            }
        }
    }

    /// <summary>
    /// 升级 显示升级界面模型 [注《升级界面脱掉挂子  (取消穿戴光环)》]
    /// </summary>
    /// <param name="roleId"></param>
    public void ShowUpgradeRole(int roleId)
    {
        /* 兵种卸装 */
        if (RoleDataManager.instance.GetRoleWear(roleId))
        {
            // Clears the wear state when the role is worn but its armour count is zero or less,
            // before the models below read that state.
            if (UDataSupport.Instance.GetItemCount(EquipManager.instance.GetRoleArmourId(roleId)) <= 0)
            {
                RoleDataManager.instance.SetRoleWear(roleId, false);
            }
        }
        //干趴兵种类
        int jijiaId = RoleDataManager.instance.GetJiJiaRole(roleId);
        // 显示模型升级站台
        upgradeStageLeft.SetActive(true);
        upgradeStageRight.SetActive(true);
        // 更新模型升级站台
        // 左侧 干趴兵种
        upgradeUIModelHelpLeft.RefreshModel(ItemID.Role1, jijiaId);
        // 右侧 要升级的兵种
        upgradeUIModelHelpLeft.RefreshLook(RoleDataManager.instance.GetRoleGrade(roleId), roleId);
        // Only the right model swaps to 1010 for role 1009; the left refresh above already used
        // the unchanged jijiaId.
        if (roleId == 1009)
        {
            jijiaId = 1010;
        }
        upgradeUIModelHelpRight.RefreshModel(ItemID.Role1, jijiaId);

        // This reads the wear state that may have been cleared above, so a role whose armour count
        // is zero or less falls to look 2.
        if (RoleDataManager.instance.GetRoleWear(roleId))
        {
            upgradeUIModelHelpRight.RefreshLook(3, roleId);
        }
        else
        {
            upgradeUIModelHelpRight.RefreshLook(2, roleId, true); //show and hide weapon

        }

    }

    /// <summary>
    /// 升级 退出去 隐藏升级站台 （注《升级界面脱掉挂子  (取消穿戴光环)》）
    /// </summary>
    public void HideUpgradeRole()
    {
        if (this.upgradeStageLeft != null && this.upgradeStageRight != null)
        {
            this.upgradeStageLeft.SetActive(false);
            this.upgradeStageRight.SetActive(false);
        }
    }

    public void ShowLevelModel()
	{
		modelCamera.SetActive(false);
		levelCamera.SetActive(true);
	}

	public void ShowRoleModel()
	{
		if(modelCamera != null && levelCamera != null)
		{
			modelCamera.SetActive(true);
			levelCamera.SetActive(false);
		}
	}

	/// <summary>
	/// Only indices 0 to 4 of levelItems are toggled, so the array needs at least five entries.
	/// SetActive is skipped when the state already matches.
	/// </summary>
	void Update()
	{
		// Unity reports a negative x tilt as 360 minus the tilt, so x above 280 covers tilts
		// between 0 and −80 degrees; for example, 300 is −60.
		if(levelModelTF.eulerAngles.x > 280)
		{
			for(int i=0;i<5;i++)
			{
				if(levelItems[i].gameObject.activeSelf)
				 	levelItems[i].gameObject.SetActive(false);
			}

		}else{
			for(int i=0;i<5;i++)
			{
                if(!levelItems[i].gameObject.activeSelf)
                 	levelItems[i].gameObject.SetActive(true);
			}
		}

		if(curFinishMaxLevelSelect.gameObject.activeSelf)
		{
			selectLevelPoint.transform.LookAt(instance.levelCamera.transform);
			// The look-at rotation is cut down to its x part, so the point only tilts toward the
			// camera.
			selectLevelPoint.transform.eulerAngles = new Vector3(selectLevelPoint.transform.eulerAngles.x,0,0);			
		}
	}

	/// <summary>
	/// Hides curFinishMaxLevelSelect and calls Init on every level item. Update leaves
	/// selectLevelPoint alone until that object is shown again.
	/// </summary>
	public void RefreshLevel()
	{
		curFinishMaxLevelSelect.gameObject.SetActive(false);

		int len = levelItems.Length;
		for(int i=0;i<len;i++)
		{
			levelItems[i].Init();
		}
	}

	public void RemoveLevelRole()
	{
		int len = levelItems.Length;
		for(int i=0;i<len;i++)
		{
			levelItems[i].RemoveRole();
		}
	}
	
	public void RefreshCurFinishLevelAngle()
	{
		// The finished max id is used as an index into levelItems and clamped to GetMaxLevelId() −
		// 1, so levelItems needs at least GetMaxLevelId() entries.
		int curMaxLevelId = LevelDataManager.instance.GetCurFinishedMaxLevelId();

		if(curMaxLevelId >= LevelDataManager.instance.GetMaxLevelId())
		{
			curMaxLevelId = LevelDataManager.instance.GetMaxLevelId() -1;
		}

		// Reset to zero first, so the angle below is measured from the unrotated model.
		levelModelTF.eulerAngles = Vector3.zero;
		float cosValue = Vector3.Dot(levelItems[curMaxLevelId].transform.forward,levelModelTF.forward);
		float used = Mathf.Acos(cosValue) * Mathf.Rad2Deg;
		// The sign comes from the x of the item's forward × world forward: positive keeps
		// Vector3.Angle and otherwise it is negated.
		if (Vector3.Cross(levelItems[curMaxLevelId].transform.forward, Vector3.forward).x > 0)
		{
			used = Vector3.Angle(levelItems[curMaxLevelId].transform.forward,levelModelTF.forward);
		}
		else
		{
			used = -Vector3.Angle(levelItems[curMaxLevelId].transform.forward,levelModelTF.forward);
		}

		// For ids 0 to 2, the model stays at zero rotation. From 3 on, it turns by the signed
		// angle minus levelCurFinishAngleV3.x; for example, an item at 90 degrees with an offset
		// of 30 turns the model 60 degrees about x.
		if(curMaxLevelId < 3)
		{
		}
        else
		{
			used -= levelCurFinishAngleV3.x;
			levelModelTF.eulerAngles += new Vector3(used,0,0);

		}

	}
}

/// <summary>
/// Trigger names for uiModelCameraAnimator. Each string must match a trigger parameter in its
/// controller, because SetTrigger looks parameters up by name.
/// </summary>
public class CameraAnimParas
{
    /// <summary>
    /// 主角 （队长）滑动到 主队列
    /// </summary>
    public const string RoleToTeam = "roleToTeam";
    /// <summary>
    /// 主队列 滑动到 队长
    /// </summary>
    public const string TeamToRole = "teamToRole";
    /// <summary>
    /// 闯关界面滑动到主队列 
    /// </summary>
    public const string LevelToTeam = "levelToTeam";
	/// <summary>
	/// 主角 （队长）滑动到 升级
	/// </summary>
    public const string RoleToUpgrade = "roleToUpgrade";
	/// <summary>
	/// 升级 滑动到 队长
	/// </summary>
	public const string UpgradeToRole = "upgradeToRole";
	/// <summary>
	/// 队列 滑动到 队员
	/// </summary>
	public const string TeamToMember = "teamToMember";
	/// <summary>
	/// 队员 滑动到 队列
	/// </summary>
	public const string MemberToTeam = "memberToTeam";
	/// <summary>
	/// 队员 滑动到 升级
	/// </summary>
	public const string MemberToUpgrade = "memberToUpgrade";
	/// <summary>
	/// 升级 滑动到 队员
	/// </summary>
	public const string UpgradeToMember = "upgradeToMember";
}
