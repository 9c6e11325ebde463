/*
 * One entry in the quick member picker, standing for a single role. Init draws its grade and head
 * icon, marks it when the role already fills one of the two member slots passed in, shows an
 * overlay when the role is not owned, and can delay the entry's appearance. Clicking it does one
 * of four things: finishes the quick-switch tutorial, warns that the role is already in the team,
 * offers to buy an unowned role, or puts the role into the slot given by type and refreshes the
 * team panel.
 */
using DG.Tweening;
using UDateTime = UnityEngine.Time;
using UnityEngine;
using UnityEngine.UI;

public class QuickSelectMemberItem : MonoBehaviour
{
    private int curItemId;
    private PlayerType type;
    public GameObject haveObj;
    public Image haveHeadIcon;
    public GameObject noHaveObj;
    public Image noHaveHeadIcon;
    public Image quality;
    public GameObject gou;
    public GameObject itemObj;
    public Animator itemAni;
    private Transform parentTF;
    public Transform teachTF;
    private Vector3 initTeachPos;
    private void Awake()
    {
        // Cached in Awake so the tutorial branch can put itemObj back under this item, at the
        // position it started from.
        parentTF = transform;
        // teachTF is overwritten here with itemObj's transform, replacing any value assigned in
        // the inspector.
        teachTF = itemObj.transform;
        initTeachPos = new Vector3(teachTF.localPosition.x, teachTF.localPosition.y, teachTF.localPosition.z);
    }

    public void Init(int itemId, int member1Id, int member2Id, PlayerType type, float delayShow)
    {
        gameObject.SetActive(true);
        curItemId = itemId;
        this.type = type;
        ImageUtil.SetSprite(quality, RoleDataManager.instance.GetGradeLittleSprite(RoleDataManager.instance.GetRoleGrade(itemId)));
        ImageUtil.SetSprite(haveHeadIcon, RoleDataManager.instance.GetQuickSelectMemberIconSprite(curItemId));
        haveHeadIcon.SetNativeSize();
        ImageUtil.SetSprite(noHaveHeadIcon, RoleDataManager.instance.GetQuickSelectMemberIconSprite(curItemId));
        noHaveHeadIcon.SetNativeSize();
        // The check mark means the role already fills one of the two member slots passed in.
        if (itemId == member1Id || itemId == member2Id)
        {
            gou.SetActive(true);
        }
        else
        {
            gou.SetActive(false);
        }
        haveObj.SetActive(true);
        // The overlay for unowned roles shows when fewer than one is held.
        noHaveObj.SetActive(UDataSupport.Instance.GetItemCount(curItemId) < 1);
        // A nonzero delay hides the entry and reveals it later with its animator running; zero
        // shows it at once with the animator off.
        if (delayShow != 0)
        {
            itemObj.SetActive(false);
            Invoke("DelayShow", delayShow);
        }
        else
        {
            itemObj.SetActive(true);
            itemAni.enabled = false;
        }
    }

    private void DelayShow()
    {
        itemObj.SetActive(true);
        itemAni.enabled = true;
    }

    public void OnClickToSelectMember()
    {
		USoundManager.Play ("UI_按钮_点击");
        // During either quick-switch tutorial step, the click only ends the tutorial, closes the
        // picker and resumes the stage animator; no member is changed.
        if (UPanelBase<TeachPanel>.Instance != null && (UPanelBase<TeachPanel>.Instance.teachType == TeachType.快速切换左队员 || UPanelBase<TeachPanel>.Instance.teachType == TeachType.快速切换右队员))
        {
            teachTF.SetParent(parentTF);
            teachTF.localPosition = initTeachPos;
            UPanelBase<TeachPanel>.Instance.SetTeachOver();
            UPanelBase<QuickSelectMemberPanel>.Instance.HidePanelSelf();
            UIModelSceneManager.instance.smallStageController.stageAnimtor.speed = 1;
        }
        else if (gou.activeSelf)
        {
            // Selecting a role that is already fielded only shows a tip.
            string contxt = string.Format("{0}已经出战，请选择其他角色!", UDataSupport.Instance.GetItemName(curItemId));
            GameTipsPanel.Show(GameTipType.提示字, contxt, false);
        }
        else if (UDataSupport.Instance.GetItemCount(curItemId) < 1)
        {
            // An unowned role is assigned only after the buy panel reports success.
            RemindBuyRolePanel.Show(curItemId,(bool result) =>
            {
                if (result) ChangeMemberId();
            });
        }
        else ChangeMemberId();
    }

    private void ChangeMemberId()
    {
        // type selects which slot gets the role and which model moves in. Any other type changes
        // no slot but still refreshes the team panel and closes the picker.
        switch (type)
        {
            case PlayerType.左:
                RoleDataManager.instance.LeftMemberId = curItemId;
                UIModelSceneManager.instance.leftUIModelHelp.MemberOutIn(curItemId,UIModelSceneManager.instance.leftWaitLocalPos, false);
                break;
            case PlayerType.队长:
                RoleDataManager.instance.LeaderId = curItemId;
                UIModelSceneManager.instance.roleUIModelHelp.MemberOutIn(curItemId, UIModelSceneManager.instance.leaderWaitLocalPos, false);
                break;
            case PlayerType.右:
                RoleDataManager.instance.RightMemberId = curItemId;
                UIModelSceneManager.instance.rightUIModelHelp.MemberOutIn(curItemId, UIModelSceneManager.instance.rightWaitLocalPos, false);
                break;
            default:
                break;
        }

        // Refreshes the team panel so it shows the new member, then closes the picker.
        UPanelBase<SelectTeamPanel>.Instance.RefreshTeamData();
        UPanelBase<SelectTeamPanel>.Instance.RefreshPanel();
        UPanelBase<QuickSelectMemberPanel>.Instance.HidePanelSelf();
    }
}
