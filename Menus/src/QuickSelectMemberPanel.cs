/*
 * Lists every id in RoleDataManager.leaderIds as an instantiated item, so the player can pick a
 * member for one team slot. Show sets the slot type and calls Init. Init checks whether
 * SelectTeamPanel is in teaching mode, and RefreshPanel then orders the items: the ids already
 * placed in the other slots come first. It also staggers each item's appear delay. DelayCanClick
 * enables closing once the last delay has passed, and in teaching mode it opens TeachPanel pointed
 * at one item. Closing plays the slot model's return animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickSelectMemberPanel : UPanelBase<QuickSelectMemberPanel>, UiCommonInf
{
    private const string panelName = "QuickSelectMemberPanel";

    private PlayerType type;
    public GameObject quickSelectMemberItem;
    public Transform itemParentTrans;

    public float initDelayTime;
    public float itemDelayTime;
    bool canClick = false;

    Transform teachMemberTF;
    Transform teachMemberParentTF;

    bool beTeachSelectMember = false;
    bool beTeachSelectLeftMember = false;
    public static void Show(PlayerType type)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        // type must be set before Init, because RefreshPanel switches on it.
        Instance.type = type;
        Instance.Init();
    }

    void Init()
    {
        beTeachSelectMember = false;
        beTeachSelectLeftMember = false;
        if (SelectTeamPanel.Instance != null)
        {
            if (SelectTeamPanel.Instance.beInTeach)
            {
                beTeachSelectMember = true;
            }
        }

        RefreshPanel();
        // Resetting to false after RefreshPanel works because the coroutine it started only sets
        // canClick after its wait.
        canClick = false;
    }

    void RefreshPanel()
    {
        int leaderId = 0;
        int target = 0;
        int unMust = 0;
        // Each case loads leaderId and target with the ids held by the two other slots. In
        // teaching mode, the left and right cases also record this slot's own current holder as
        // unMust.
        switch (type)
        {
            case PlayerType.左:
                leaderId = RoleDataManager.instance.LeaderId;
                target = RoleDataManager.instance.RightMemberId;
                if (beTeachSelectMember)
                {
                    beTeachSelectLeftMember = true;
                    unMust = RoleDataManager.instance.LeftMemberId;
                }
                break;
            case PlayerType.队长:
                leaderId = RoleDataManager.instance.LeftMemberId;
                target = RoleDataManager.instance.RightMemberId;
                break;
            case PlayerType.右:
                leaderId = RoleDataManager.instance.LeaderId;
                target = RoleDataManager.instance.LeftMemberId;
                if (beTeachSelectMember)
                {
                    unMust = RoleDataManager.instance.RightMemberId;
                }
                break;
        }
        int leaderNum = RoleDataManager.instance.leaderIds.Length;
        float delayTime = initDelayTime;

        GameObject leaderItem = null;
        GameObject targetItem = null;
        GameObject unMustItem = null;

        List<MemberInfo> memberInfos = new List<MemberInfo>();

        // Items matching leaderId, target or unMust are held aside, and every other id is appended
        // in leaderIds order.
        for (int index = 0; index < leaderNum; index++)
        {
            GameObject memberItem = Instantiate(quickSelectMemberItem, itemParentTrans, false);

            if (RoleDataManager.instance.leaderIds[index] == leaderId)
            {
                leaderItem = memberItem;
            }
            else if (RoleDataManager.instance.leaderIds[index] == target)
            {
                targetItem = memberItem;
            }
            else if (unMust == RoleDataManager.instance.leaderIds[index])
            {
                unMustItem = memberItem;
            }
            else
            {
                memberInfos.Add(new MemberInfo(RoleDataManager.instance.leaderIds[index], memberItem));
            }

        }

        // Example: outside teaching, with leaderId 3 and target 5, the list becomes [3, 5,
        // rest...]; with leaderId 0, target goes first.
        if (leaderId != 0)
            memberInfos.Insert(0, new MemberInfo(leaderId, leaderItem));
        if (beTeachSelectMember)
        {
            // Left teaching gives [leader, unMust, target, ...] and right teaching gives [leader,
            // target, unMust, ...]. Insert at index 2 needs two entries already in the list, or it
            // throws.
            if (beTeachSelectLeftMember)
            {
                if (unMust != 0)
                    memberInfos.Insert(1, new MemberInfo(unMust, unMustItem));
                if (target != 0)
                    memberInfos.Insert(2, new MemberInfo(target, targetItem));
            }
            else
            {
                if (target != 0)
                    memberInfos.Insert(1, new MemberInfo(target, targetItem));
                if (unMust != 0)
                    memberInfos.Insert(2, new MemberInfo(unMust, unMustItem));
            }
        }
        else
        {
            if (target != 0)
                memberInfos.Insert(leaderId != 0 ? 1 : 0, new MemberInfo(target, targetItem));
        }

        

        for (int index = 0; index < memberInfos.Count; index++)
        {
            // Sibling order makes the on-screen layout follow the list order.
            memberInfos[index].itemObj.transform.SetSiblingIndex(index);
            if(beTeachSelectMember && beTeachSelectLeftMember)
            {
                // During left-slot teaching, a target of 0 is passed instead of the right member's
                // id.
                memberInfos[index].itemObj.GetComponent<QuickSelectMemberItem>().Init(memberInfos[index].roleId, leaderId, 0, type, delayTime);
            }
            else
            {
                memberInfos[index].itemObj.GetComponent<QuickSelectMemberItem>().Init(memberInfos[index].roleId, leaderId, target, type, delayTime);
            }
            // Example: with initDelayTime 0.2 and itemDelayTime 0.1, items get 0.2, 0.3, 0.4…, and
            // the loop ends with delayTime equal to initDelayTime plus count times itemDelayTime.
            delayTime += itemDelayTime;
            if (index == 2)
            {
                teachMemberTF = memberInfos[index].itemObj.GetComponent<QuickSelectMemberItem>().teachTF;
            }
        }

        // Both branches point at the unMust item: it sits at index 1 in the left layout and at
        // index 2 in the right layout.
        if (beTeachSelectMember)
        {
            if (beTeachSelectLeftMember)
            {
                teachMemberTF = memberInfos[1].itemObj.GetComponent<QuickSelectMemberItem>().teachTF;
            }
            else
            {
                teachMemberTF = memberInfos[2].itemObj.GetComponent<QuickSelectMemberItem>().teachTF;
            }
        }

        StartCoroutine(DelayCanClick(delayTime));
    }
    /// <summary>
    /// Pairs a role id with the item object created for it, so the two can be sorted together.
    /// </summary>
    public class MemberInfo
    {
        public int roleId;
        public GameObject itemObj;
        public MemberInfo(int _roleId, GameObject obj)
        {
            roleId = _roleId;
            itemObj = obj;
        }
    }

    IEnumerator DelayCanClick(float delay)
    {
        // Scaled time is used here, so a zero timeScale would hold clicks off.
        yield return new WaitForSeconds(delay);
        canClick = true;

        if (beTeachSelectMember)
        {
            int commandId = beTeachSelectLeftMember ? 13 : 14;
            // The getter lambda reads teachMemberTF when TeachPanel calls it, not when it is
            // created.
            TeachPanel.Show((TeachType)commandId, () => { return teachMemberTF; }, () => { });
        }
    }

    /// <summary>
    /// Clicks are ignored until every item has appeared. The model helper matching the slot then
    /// plays UIComeMate, followed by UIIdleSpecialN.
    /// </summary>
    public void OnClickToClose()
    {
        if (!canClick)
            return;
        HidePanelSelf();
        switch (type)
        {
            case PlayerType.队长:
                UIModelSceneManager.instance.roleUIModelHelp.MemberGoTo(UIModelSceneManager.instance.roleUIModelHelp.transform, UIModelSceneManager.instance.roleUIModelHelp.modelLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleSpecialN,true);
                break;
            case PlayerType.左:
                UIModelSceneManager.instance.leftUIModelHelp.MemberGoTo(UIModelSceneManager.instance.leftUIModelHelp.transform, UIModelSceneManager.instance.leftUIModelHelp.modelLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleSpecialN, true);
                break;
            case PlayerType.右:
                UIModelSceneManager.instance.rightUIModelHelp.MemberGoTo(UIModelSceneManager.instance.rightUIModelHelp.transform, UIModelSceneManager.instance.rightUIModelHelp.modelLocalPos, RoleAnimType.UIComeMate, RoleAnimType.UIIdleSpecialN, true);
                break;
        }
    }

    public void OnClickToGoBack()
    {
    }

}
