/*
 * Plays a sequence of story dialog lines, each in one of several preset views chosen by dialog
 * type. Show stores its arguments on the singleton panel and calls Init, which resolves either a
 * level dialog or a single role tip, and then SetShowDialog renders the line at dialogIndex. For
 * level dialogs, Update closes the line after its display time or on a click or touch.
 * SetCloseDialog can play an out-animation, and SetShowNextDialog then advances or ends. Tips end
 * when their view's animator reports the end. SetEndDialog hides the panel, marks level dialogs
 * finished and fires endCall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryDialogPanel : UPanelBase<StoryDialogPanel>,UiCommonInf
{
    public static string panelName = "StoryDialogPanel";

    public GameObject dialogBG;

    public List<DialogShow> dialogShowList;

    /// <summary>
    /// A preset view. roleModel, roleName and dialogContext are checked before use, while dialogObj
    /// and dialogController are used directly.
    /// </summary>
    [Serializable]
    public class DialogShow
    {
        public DialogType dialogType;
        public GameObject dialogObj;

        public DialogWordController dialogController;

        public UIModelHelp roleModel;
        public Text roleName;

        public StoryDialogContext dialogContext;
        public AnimatorEventController dialogAniEvent;
    }

    private bool beLevelDialog;
    private int levelId;
    private ItemID roleId;
    private DialogPath dialogPath;
    private Action endCall;

    private DialogAttr dialogAttr;

    private DialogShow dialogShow;
    /// <summary>
    /// Index into dialogAttr.roleDialogStrs of the line being shown.
    /// </summary>
    private int dialogIndex;

    /// <summary>
    /// Real-time deadline, measured against Time.realtimeSinceStartup, after which the current
    /// level line may close without input.
    /// </summary>
    private float dialogShowTM;
    /// <summary>
    /// Set while a close animation plays so that Update does not start a second close.
    /// </summary>
    private bool beShowDialogClose;

    /// <summary>
    /// Releases the role models loaded into any view.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < dialogShowList.Count; i++)
        {
            if (dialogShowList[i].roleModel)
                dialogShowList[i].roleModel.RemoveRole();
        }
    }

    /// <summary>
    /// Returns false when a level dialog is skipped because it is already finished or the scene
    /// ignores story dialogs; endCall then runs immediately. headDialogLocalPosV3 is not read here.
    /// </summary>
    public static bool Show(int levelId, ItemID roleId, DialogPath dialogPath, Vector3 headDialogLocalPosV3,bool beLevelDialog = false, Action endCall = null)
    {
        if (beLevelDialog)
        {
            if (StoryDialogManager.instance.CheckLevelDialogOver(levelId, dialogPath)
                || UIScene.instance.beIgnoreStoryDialog)
            {
                if (endCall != null)
                {
                    endCall();
                    endCall = null;
                }

                return false;
            }
        }

        // The panel is opened first so that Instance refers to it before its fields are set.
        UPanelManager.Instance.OpenPanel(panelName);
        Instance.beLevelDialog = beLevelDialog;
        Instance.levelId = levelId;
        Instance.roleId = roleId;
        Instance.dialogPath = dialogPath;
        Instance.endCall = endCall;

        Instance.Init();
        return true;
    }

    void Init()
    {
        // Any missing configuration ends the dialog at once, which still fires endCall.
        if (beLevelDialog)
        {
            LevelDialogConfigAttr levelDialogAttr = StoryDialogManager.instance.GetLevelDialogAttr(levelId);
            if (levelDialogAttr == null)
            {
                SetEndDialog();
                return;
            }
            dialogAttr = StoryDialogManager.instance.GetDialogAttr(levelDialogAttr.dialogAttrs, dialogPath);
            if (dialogAttr == null)
            {
                SetEndDialog();
                return;
            }
        }
        else 
        {
            RoleTipWordStr roleTipWord = StoryDialogManager.instance.GetRoleTipWordAttr((int)roleId,dialogPath);
            if (roleTipWord == null)
            {
                SetEndDialog();
                return;
            }
            // A tip is shown as a dialog of one line.
            dialogAttr = new DialogAttr();
            // The tip carries no roleId, sound or show time, but those fields are read only in
            // level mode.
            dialogAttr.roleDialogStrs = new List<RoleDialogStr> { new RoleDialogStr { dialogType = roleTipWord.dialogType, dialogStr = roleTipWord.dialogStr } };
        }
        dialogIndex = 0;
        SetShowDialog();
    }

    void SetShowDialog()
    {
        beShowDialogClose = false;
        // Deactivates all views so only the view for this line is visible.
        HideDialog();
        dialogShow = GetDialogShow(dialogAttr.roleDialogStrs[dialogIndex].dialogType);
        dialogShow.dialogObj.SetActive(true);
        dialogShow.dialogController.SetDialogStr(dialogAttr.roleDialogStrs[dialogIndex].dialogStr);

        if (beLevelDialog)
        {
            dialogBG.gameObject.SetActive(true);
            if (dialogShow.roleModel)
            {
                // Each level line loads its own speaker model and look from the line's roleId.
                dialogShow.roleModel.RefreshModel(ItemID.Role1, (int)(dialogAttr.roleDialogStrs[dialogIndex].roleId));
                dialogShow.roleModel.RefreshLook(0, (int)dialogAttr.roleDialogStrs[dialogIndex].roleId, false);
                dialogShow.roleModel.SetWeaponEffect(false);
            }
            if (dialogShow.roleName)
            {
                dialogShow.roleName.text = UDataSupport.Instance.GetItemName((int)dialogAttr.roleDialogStrs[dialogIndex].roleId);
            }
            if (dialogShow.dialogContext)
            {
                // Plays the appear animation without a callback. Closing is gated by the text
                // controller's typing state, not by this tween.
                dialogShow.dialogContext.SetDialogAniType(dialogAttr.roleDialogStrs[dialogIndex].appearType, true, null);
            }
            // For example, a dialogShowTime of 3 at realtime 100 gives a deadline of 103.
            dialogShowTM = Time.realtimeSinceStartup + dialogAttr.roleDialogStrs[dialogIndex].dialogShowTime;
            USoundManager.Play(dialogAttr.roleDialogStrs[dialogIndex].dialogSound);
        }
        else
        {
              dialogBG.gameObject.SetActive(false);
            // Tips have no timer or input handling here; the view's animator end event finishes
            // the whole dialog.
            dialogShow.dialogAniEvent.SetEndAnimatorCall(() => SetEndDialog()); 
        }
    }

    DialogShow GetDialogShow(DialogType dialogType)
    {
        int num = dialogShowList.Count;
        for (int i = 0; i < num; i++)
        {
            if (dialogShowList[i].dialogType == dialogType)
            {
                return dialogShowList[i];
            }
        }
        return null;
    }

    void SetShowNextDialog()
    {
        dialogIndex++;
        // Moving past the last line ends the dialog, so a one-line dialog ends after its first
        // close.
        if (dialogIndex >= dialogAttr.roleDialogStrs.Count)
        {
            SetEndDialog();
            return;
        }
        SetShowDialog();
    }

    void SetCloseDialog()
    {
        // The out-animation plays only when the view has a context and closeType is not None.
        // SetShowNextDialog then runs from the tween's callback rather than immediately.
        if (dialogShow.dialogContext != null && dialogAttr.roleDialogStrs[dialogIndex].closeType != DialogShowAniType.None)
        {
            beShowDialogClose = true;
            dialogShow.dialogContext.SetDialogAniType(dialogAttr.roleDialogStrs[dialogIndex].closeType, false,()=>SetShowNextDialog());
        }
        else
        {
            SetShowNextDialog();
        }
    }

    void HideDialog()
    {
        int num = dialogShowList.Count;
        for (int i = 0; i < num; i++)
        {
            dialogShowList[i].dialogObj.SetActive(false);
        }
    }

    void Update()
    {
        if (beShowDialogClose)
            return;
        // Only level dialogs advance from Update, and only once the text has finished typing.
        if (dialogShow!= null&&beLevelDialog)
        {
            if (dialogShow.dialogController.gameObject.activeSelf && !dialogShow.dialogController.beDialogAni)
            {
                if (dialogShowTM <= Time.realtimeSinceStartup//大于停留时间
                    || Input.GetMouseButtonDown(0) ||
                      (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) 
                {
                    SetCloseDialog();
                }
            }
        }
    }

    // 对话点击
    public void OnClickToDialog()
    {
        // Unlike Update, a press here counts only after the deadline or during a stationary touch.
        if (dialogShow.dialogController.gameObject.activeSelf && !dialogShow.dialogController.beDialogAni)
        {
            if (dialogShowTM <= Time.realtimeSinceStartup//大于停留时间
                || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Stationary))
            {
                SetCloseDialog();
            }
        }
    }

    public void SetEndDialog()
    {
        HidePanelSelf(false);
        if (beLevelDialog)
        {
            StoryDialogManager.instance.SetEndLevelDialog(levelId, dialogPath);
        }
        // Cleared after use so repeated calls fire it only once.
        if (endCall != null)
        {
            endCall();
            endCall = null;
        }
    }

    public void OnClickToGoBack() { }
}
