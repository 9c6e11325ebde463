/*
 * Panel that previews a role's armour reward for a level. Show stores levelId and roleId and runs
 * Init, which checks the highest finished level to see whether the reward can be claimed, then
 * fills the labels, role info and tip and shows the role model. Both buttons close through
 * SetGetReward, so closing grants the armour whenever it can be claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAppointPanel : UPanelBase<LevelAppointPanel>, UiCommonInf
{
    private static string panelName = "LevelAppointPanel";

    public Text levelNum;
    public RoleInfoController roleInfoController;
    public UIModelHelp roleModel;
    public Text btnText;
    public GameObject armourTip;
    public UIAniControllerManager uiAniMgr;
    public GameObject btnBack;
    public Image tipImage;
    public string tipImageSpriteName1;
    public string tipImageSpriteName2;

    private int levelId;
    private int roleId;
    private bool beCanReward;

    void OnDestroy()
    {
        if (roleModel) roleModel.RemoveRole();
    }

    public static void Show(int levelId, int roleId)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.levelId = levelId;
        Instance.roleId = roleId;
        Instance.Init();
    }

    private void Init()
    {
        RefreshPanel();
        RefreshModel();
    }

    private void RefreshPanel()
    {
        // A level can be claimed once it is at or below the highest finished level; for example,
        // with level 7 finished, levelId 5 can be claimed and 9 cannot.
        if (levelId <= LevelDataManager.instance.GetCurFinishedMaxLevelId())
        {
            beCanReward = true;
        }
        else
        {
            beCanReward = false;
        }

        levelNum.text = levelId.ToString();
        btnText.text = beCanReward ? "领取" : "好，去闯关";
        roleInfoController.Refresh(roleId,
            RoleDataManager.instance.GetRoleAttrByItemId(roleId), false);
        // The armour tip is hidden only for roleId 1001.
        armourTip.SetActive(1001 == roleId ? false : true);
        uiAniMgr.SetInit(false);
        uiAniMgr.SetStart();

    }

    private void RefreshModel()
    {
        // roleId 1009 shows model 1010 and the second tip sprite; every other id shows its own
        // model and the first sprite.
        roleModel.gameObject.SetActive(false);
        if (roleId == 1009)
        {
            roleModel.RefreshModel(ItemID.Role1, 1010);
            ImageUtil.SetSprite(tipImage, tipImageSpriteName2);
        }
        else
        {
            roleModel.RefreshModel(ItemID.Role1, roleId);
            ImageUtil.SetSprite(tipImage, tipImageSpriteName1);
        }

        roleModel.RefreshLook(RoleDataManager.instance.GetRoleGrade(roleId),
            roleId, true);
    }

    public void OnClickToGetReward()
    {
        USoundManager.Play("UI_按钮_购买");
        SetGetReward();

        // When the reward cannot be claimed, the button also opens the target panel for the next
        // level, which is the highest finished level plus 1.
        if (!beCanReward)
        {
            LevelTargetPanel.Show(LevelDataManager.instance.GetCurFinishedMaxLevelId() + 1);
        }
    }

    public void OnClickToGoBack()
    {
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_购买");
        SetGetReward();
    }

    private void SetGetReward()
    {
        HidePanelSelf(true);
        if (beCanReward)
        {
            UDataSupport.Instance.AddItemCount(
                EquipManager.instance.GetRoleArmourId(roleId), 1);
			UIModelSceneManager.instance.RefreshLevel();
        }
    }
}
