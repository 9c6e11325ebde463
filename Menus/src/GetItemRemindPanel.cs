/*
 * Shows a reward popup. Show stores the items, message, callback and role flag on the singleton
 * and refreshes the panel. In role mode it presents the first item as a role model; otherwise it
 * shows a row of reward icons. With a message or in role mode the OK button appears and the popup
 * waits for OnClickToGoBack; otherwise Update closes it on a timer or a click. Both paths hide the
 * panel and then run the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GetItemRemindPanel : UPanelBase<GetItemRemindPanel>, UiCommonInf
{

    private const string panelName = "GetItemRemindPanel";
    public GameObject normalItemPanel;
    public GameObject specialItemPanel;
    public Text messageTips;
    public GameObject btnOK;
    public Image roleNameImage;
    public Image roleStepImage;
    public UIModelHelp roleModel;
    public GameObject roleArmour;

    public UIAniControllerManager specialUiAniMgr;

    public List<ObjRewardItem> rewardItemList;
    private List<S_DataItem> showDataItemList;
    private string message;
    private bool beGetRole = false;
    private System.Action callBack;

    /// <summary>
    /// All fields are assigned before Init, because RefreshPanel reads every one of them.
    /// </summary>
    public static void Show(List<S_DataItem> dataItems, bool beGetRole = false, string message = null, System.Action back = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<GetItemRemindPanel>.Instance.showDataItemList = dataItems;
        UPanelBase<GetItemRemindPanel>.Instance.message = message;
        UPanelBase<GetItemRemindPanel>.Instance.callBack = back;
        UPanelBase<GetItemRemindPanel>.Instance.beGetRole = beGetRole;
        UPanelBase<GetItemRemindPanel>.Instance.Init();
    }

    void OnDestroy()
    {
        if(roleModel) roleModel.RemoveRole();
    }

    void Init()
    {
        RefreshPanel();
    }

    void RefreshPanel()
    {
        if (beGetRole)
        {
            specialUiAniMgr.SetInit(false);
            specialItemPanel.SetActive(true);
            normalItemPanel.SetActive(false);
            specialUiAniMgr.SetStart();
            // Role mode uses only the first item. Ids in [4000, 5000) go through GetRoleByArmourId
            // and turn the armour marker on; an id of 4500 is converted, while 3999 is used as is.
            int id = (int)showDataItemList[0].itemEnum;
            if(id >= 4000 && id < 5000)
            {
                id = EquipManager.instance.GetRoleByArmourId(id);
                roleArmour.SetActive(true);
            }
            else
            {
                roleArmour.SetActive(false);
            }
            ImageUtil.SetSprite(roleNameImage, RoleDataManager.instance.GetRoleNameSprite(id));
            ImageUtil.SetSprite(roleStepImage, RoleDataManager.instance.GetGradeSprite(id));
            roleModel.RefreshModel(ItemID.Role1, id);
            roleModel.RefreshLook(0, id,roleArmour.activeSelf);
        }
        else
        {
            specialItemPanel.SetActive(false);
            normalItemPanel.SetActive(true);
            // Fills as many slots as there are items and hides the rest. Items beyond the last
            // slot are not shown.
            for (int i = 0; i < rewardItemList.Count; i++)
            {
                if (i < showDataItemList.Count)
                {
                    rewardItemList[i].gameObject.SetActive(true);
                    rewardItemList[i].Init(UDataSupportExternal.GetIcon((int)showDataItemList[i].itemEnum),showDataItemList[i].itemNum); 
                }else
                {
                    rewardItemList[i].gameObject.SetActive(false);
                }
            }
        }

        // A null message is treated like an empty one: the tips hide and their text is set to "".
        if (message == null || message.Equals(""))
        {
            messageTips.gameObject.SetActive(false);
        }else
        {
            messageTips.gameObject.SetActive(true);
        }
        messageTips.text = message == null ? "" : message;
        if(btnOK)
        {
            // The OK button's visibility also switches Update between auto-close and waiting for
            // the button.
            btnOK.SetActive(messageTips.gameObject.activeSelf || beGetRole);
        }
    }

    public float waitTime = 2;
    float timer = 0;
    public float minShowTime = 1;

    void Update()
    {
        // Auto-close runs only while OK is hidden. With waitTime 2 and minShowTime 1, a click at
        // 0.5 s is ignored, a click at 1.2 s closes, and with no click the popup closes at 2 s.
        // The timer is zeroed on close.
        if(!btnOK.activeSelf)
        {
            timer += Time.deltaTime;
            if(timer >= waitTime || ( timer >= minShowTime && Input.GetMouseButtonDown(0)))
            {
                timer = 0;
                HidePanelSelf(false);
                if (callBack != null)
                {
                    callBack();
                }
            }
        }
    }

    //返回按钮
    public void OnClickToGoBack()
    {
        // Only works when OK is shown; otherwise Update handles closing.
        if (!btnOK.activeSelf)
            return;
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
        if (callBack != null)
        {
            callBack();
        }
    }

}
