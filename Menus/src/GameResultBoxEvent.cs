/*
 * Passes a role animation type to the open GameResultPanel, if any, and shows or hides the box
 * object.
 */
using UnityEngine;

public class GameResultBoxEvent : MonoBehaviour
{
    public GameObject box;

    public void ChangeRoleState(RoleAnimType type)
    {
        if (UPanelBase<GameResultPanel>.Instance != null)
        {
            UPanelBase<GameResultPanel>.Instance.RefreshUIAnim(type);
        }
    }

    public void SetShowBox()
    {
        box.SetActive(true);
    }

    public void SetCloseBox()
    {
        box.SetActive(false);
    }
}
