/*
 * Offers a trial of a fixed role. Refresh plays a sound, sets the button text by whether role 1009
 * fills either team slot, and points the teaching finger at the try button. It waits for the
 * background animator's end event to show the role model and allow clicks. OnClickToTry removes
 * the finger, hides the panel, flags GameRunPanel when it is active, and calls the game's trial
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TryPanel : UPanelBase<TryPanel>, UiCommonInf
{
    public const string panelName = "TryPanel";

    public GameObject tryLeader;
    public GameObject changeLeader;
    public Text tryBtnText;

    public UIModelHelp roleModel;
    public AnimatorEventController bgAni;
    public UIAniControllerManager uiAniMgr;
    public Transform tryBtnTF;
    public TeachFingerRect tryTeachRect;

    private bool canClick;


    void OnDestroy()
    {
        if (roleModel)
            roleModel.RemoveRole();
    }
    /// <summary>
    /// 展示
    /// </summary>
    public static void Show()
    {
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.Refresh();
    }

    void Refresh()
    {
        USoundManager.Play("UI_升级_界面落下");
        // Clicks stay blocked until the background animation reports its end.
        canClick = false;
        uiAniMgr.SetInit(false);
        bgAni.SetEndAnimatorCall(() =>
        {
            // 播放
            roleModel.gameObject .SetActive(true);
            roleModel.RefreshModel(ItemID.Role1,1009);
            roleModel.RefreshUIAnim(RoleAnimType.UIGiftCome);

            uiAniMgr.SetStart();

            canClick = true;
        }
        );
        // If the role is already in a slot, the button offers to make it leader instead of a
        // trial.
        if (RoleDataManager.instance.LeftMemberId == 1009 || RoleDataManager.instance.RightMemberId == 1009)
        {
            tryBtnText.text = ULanguageManager.GetString("担任队长");
            changeLeader.SetActive(true);
            tryLeader.SetActive(false);
        }
        else
        {
            tryBtnText.text= ULanguageManager.GetString("立即试用");
            changeLeader.SetActive(false);
            tryLeader.SetActive(true);
        }
        // Hidden here and shown only in the animation-end callback.
        roleModel.gameObject.SetActive(false);
        // Attaches the finger to the try button using the serialized pose.
        TeachFingerController.instance.SetTeachFinger(tryBtnTF, tryTeachRect);
    }

    public void OnClickToTry()
    {
        if(canClick)
        {
            USoundManager.Play("UI_按钮_购买");
            TeachFingerController.instance.SetEndTeachFinger();
            HidePanelSelf(true);
            if (GameRunPanel.Instance && GameRunPanel.Instance.gameObject.activeSelf)
            {
                GameRunPanel.Instance.beTryXYYJiJIa = true;
                // The combo controller is initialized and shown here only once the TeachType.机甲集气
                // step is finished.
                if (TeachManager.instance.CheckTeachOver(TeachType.机甲集气))
                {
                    GameRunPanel.Instance.heTiController.Init();
                    GameRunPanel.Instance.heTiController.gameObject.SetActive(true);
                }
            }
            Global.Instance.gameIns.TryRoleCallBack();
        }
    }
    public void OnClickToGoBack()
    {
    }
}
