/*
 * Passes a non-drag click through to the level map beneath this element. It raycasts every object
 * under the pointer and handles only the first hit that is not the current raycast target. A
 * LevelItem on that hit chooses its level. A UIAnimatorController whose parent LevelItem has a
 * pushRoleId of at least 1001 plays the buy sound and opens the appoint panel for that level and
 * role.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPassEventSelectLevel :MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
        }
        else
        {
            PassEvent(eventData);
        }
    }
    /// <summary>
    /// 事件穿透，穿透到该穿透的对象上
    /// </summary>
    /// <param name="data"></param>
    private void PassEvent(PointerEventData eventData)
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        //这里是3d物体射线检测
        EventSystem.current.RaycastAll(eventData, raycastResults);
        GameObject raycast = eventData.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < raycastResults.Count; i++)
        {
            if (raycastResults[i].gameObject != raycast)
            {
                //判断被穿透对象的身上是否有脚本
                LevelItem target = raycastResults[i].gameObject.GetComponent<LevelItem>();
                if (target != null )
                {
                    target.OnClickToChooseLevel();
                }

                UIAnimatorController LevelAppiont = raycastResults[i].gameObject.GetComponent<UIAnimatorController>();
                if( LevelAppiont != null )
                {
                    LevelItem item = LevelAppiont.gameObject.GetComponentInParent<LevelItem>();
                    // For example, a pushRoleId of 0 or 1000 opens nothing, while 1001 opens the
                    // panel.
                    if( item != null && item.pushRoleId >= 1001)
                    {
                        USoundManager.Play("UI_按钮_购买");
                        LevelAppointPanel.Show(item.levelId, item.pushRoleId);
                    }
                }
                break;
            }
        }
    }
}
