/*
 * Passes a click on this UI element through to the object beneath it. On a click that is not a
 * drag, and while IsCanClick holds, it raycasts every object under the pointer and takes the first
 * hit that is not the current raycast target. If that hit has a UIAnimatorController, it plays
 * UIAnimType on it. With the team selection panel active, it does this only when the parent model
 * is not moving, and then it opens that role's member details. A TeamPanelChangeMember on the same
 * hit is told to change member.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPassEventController: MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// This defaults to true. Setting it false drops clicks without passing them on.
    /// </summary>
    private bool isCanClick = true;

    public bool IsCanClick {
        get {
            return isCanClick;
        }
        set {
            isCanClick = value;
        }
    }

    public RoleAnimType UIAnimType;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isCanClick &&  !eventData.dragging)
        {
            PassEvent(eventData);
        }
    }

    /// <summary>
    /// 事件穿透，穿透到该穿透的对象上
    /// </summary>
    /// <param name="data"></param>
    public void PassEvent(PointerEventData data)
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        //这里是3d物体射线检测
        EventSystem.current.RaycastAll(data, raycastResults);
        GameObject raycast = data.pointerCurrentRaycast.gameObject;
        // Only one result is handled, the first one that differs from the current raycast target.
        // The break ends the loop after it, so lower hits receive nothing.
        for (int i = 0; i < raycastResults.Count; i++)
        {
            if (raycast != raycastResults[i].gameObject)
            {
                //判断被穿透对象的身上是否有脚本
                UIAnimatorController target = raycastResults[i].gameObject.GetComponent<UIAnimatorController>();
                if (target != null)
                {
                    //判断队伍界面是否存在
                    if (UPanelBase<SelectTeamPanel>.Instance != null && UPanelBase<SelectTeamPanel>.Instance.gameObject.activeSelf)
                    {
                        UIModelHelp modelHelp = target.GetComponentInParent<UIModelHelp>();
                        if (!modelHelp.beMove)
                        {
                            target.ShowRoleAnim(UIAnimType);
                            UPanelBase<SelectTeamPanel>.Instance.OnClickToMemberDetailInfoPanel((int)target.roleId);
                        }
                            
                    }
                    else
                    {
                        target.ShowRoleAnim(UIAnimType);
                        //直接进入界面说话
                        if (UIAnimType == RoleAnimType.UIIdleSpecialN)
                            target.PlayerTeamSpecialSpeak(true, false);

                    }

                }

                TeamPanelChangeMember change = raycastResults[i].gameObject.GetComponent<TeamPanelChangeMember>();
                if(change != null)
                {
                    change.ChangeMember();
                }

                break;
            }
        }
    }
}
