/*
 * Runs one tutorial step per TeachType. Show skips completed steps, except four types that always
 * replay, and ignores the step already active. RefreshPanel then loads its TeachAttr and shows a
 * dialog, a pointing finger, or both. The finger step calls the caller's callBack to get a button
 * and reparents it under targetParent so it is shown inside this panel. Update handles dialog
 * taps, auto-close by dialogShowTime and the delayed finger. SetTeachOver hides the panel, saves
 * completion and fires teachBack once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TeachPanel : UPanelBase<TeachPanel>,UiCommonInf
{
    public const string panelName = "TeachPanel";
    /// <summary>
    /// Unscaled seconds since the last RefreshDialog; compared against the delays and show times in
    /// teachAttr.
    /// </summary>
    float timer = 0;
    string content = "";

    public delegate Transform MyAction();

    public Animator teachDialogContentAni;
    public GameObject finger;
    public DialogWordController dialogObj;
    public Transform targetParent;
    public Canvas fingerCanvas;

    public Animator fingerAni;
    public GameObject moveTeach;

    /// <summary>
    /// Supplies the button to highlight; RefreshFinger consumes it once and then clears it.
    /// </summary>
    private MyAction callBack;
    [NonSerialized]
    public TeachType teachType;
    private TeachAttr teachAttr;

    private Vector3 targetBtnPos;

    /// <summary>
    /// Stops Update from showing the finger again once RefreshFinger has run.
    /// </summary>
    private bool beRefreshFinger;
    private bool appearAni;
    private Action teachBack;

    public static void Show(TeachType teachType, MyAction callBack, Action teachBack = null, bool appearAni = true)
    {
        // 如果新手已经教学过 则直接return
        if (TeachManager.instance.CheckTeachOver(teachType) && teachType != TeachType.移动 &&teachType != TeachType.合体机甲技能 && teachType != TeachType.机甲集气 && teachType != TeachType.自动攻击)
        {
            if (teachBack != null)
            {
                teachBack();
                teachBack = null;
            }
            return;
        }
       
        if(Instance != null)
        {
            // Repeating the active step is ignored, and its teachBack is not invoked.
            if (Instance.teachType == teachType)
            {
                return;
            }
        }
       

        UPanelManager.Instance.OpenPanel(panelName);
        Instance.callBack = callBack;
        Instance.teachType = teachType;
        Instance.teachBack = teachBack;
        Instance.appearAni = appearAni;
        Instance.Init();

    }

    void Init()
    {
        RefreshPanel();
    }

    void RefreshPanel()
    {
        Hide();
        teachAttr = TeachManager.instance.GetTeachAttr(teachType);
        if (teachAttr == null)
        {
            HidePanelSelf(false);
            return;
        }

        beRefreshFinger = false;
        // With appearAni false the content animator is disabled.
        teachDialogContentAni.enabled = appearAni;
        if (teachAttr.beDialog)
        {
            RefreshDialog();
        }
        else if (teachAttr.beFinger)
        {
            RefreshFinger();
         
        }
        // Without the appear animation the finger is shown at once, even for steps that also have
        // a dialog.
        if (!appearAni && teachAttr.beFinger)
        {
            RefreshFinger();
        }
     
    }

    void RefreshDialog()
    {
        timer = 0f;
        dialogObj.gameObject.SetActive(true);
        dialogObj.SetDialogStr(teachAttr.dialogStr);
        if (!appearAni)
        {
            // Skips the typing effect so the full text appears at once.
            dialogObj.SetEnd();
        }
        USoundManager.Play(teachAttr.teachSound);
    }

    void RefreshFinger()
    {
        beRefreshFinger = true;
        if (teachAttr.beFinger)
        {
            finger.transform.localPosition = teachAttr.fingerLocalPos;
            finger.transform.localEulerAngles = teachAttr.fingerLocalAngle;
            if (null != callBack)
            {
                if (teachAttr.beTargetParentSet)
                {
                    targetParent.localEulerAngles = teachAttr.targetParentLocalAngle;
                    targetParent.localPosition = teachAttr.targetParentLocalPos;
                }
                else
                {
                    targetParent.localEulerAngles = Vector3.zero;
                    targetParent.localPosition = Vector3.zero;
                }           

                // The returned button is moved under targetParent. For the two quick-switch types,
                // targetParent is first placed over the button's parent in x and y, keeping its
                // own z.
                Transform btn = callBack.Invoke();
                if (teachType == TeachType.快速切换左队员 || teachType == TeachType.快速切换右队员)
                {
                    targetParent.position = new Vector3(btn.parent.position.x,btn.parent.position.y,targetParent.position.z);
                }
                btn.SetParent(targetParent);
                if (teachType == TeachType.机甲集气 && GetComponent<SetRootLayerController>())
                {
                    GetComponent<SetRootLayerController>().RefreshRendererLayer(btn.gameObject,2);
                }
                else if (teachType == TeachType.合体机甲技能)
                {
                    // Places the finger 0.8 world units right of and above the button.
                    finger.transform.position = btn.position + new Vector3(0.8f,0.8f,0f);
                }
            }
            // Cleared so a later RefreshFinger does not move another button.
            callBack = null;

            finger.SetActive(true);
            if (teachType == TeachType.移动)
            {
                fingerAni.SetTrigger("TeachMove");
                moveTeach.SetActive(true);
            }
            else
            {
                moveTeach.SetActive(false);
            }
        }
        else
        {
            // A step without a finger is completed here.
            SetTeachOver(true);
        }
    }

    void Hide()
    {
        finger.SetActive(false);
        dialogObj.gameObject.SetActive(false);
        moveTeach.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.unscaledDeltaTime;
        if (dialogObj.gameObject.activeSelf)
        {
            // Taps are ignored until delayCanClickTime has passed.
            if (timer < teachAttr.delayCanClickTime)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0)
                 || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)||(teachType == TeachType.移动 && Input.touchCount > 0))
            {
                // The first tap finishes the typing and the next one closes the dialog. For
                // TeachType.移动, closing the dialog ends the step.
                if (dialogObj.beDialogAni)
                {
                    dialogObj.SetEnd();
                }
                else 
                {
                    dialogObj.gameObject.SetActive(false);
                    if (teachType == TeachType.移动)
                        SetTeachOver(true);
                    else
                    {
                        RefreshFinger();
                    }
                }
            }
            else
            {
                // A dialogShowTime of -1 keeps the dialog until it is tapped. A value of 4 closes
                // it 4 seconds after it opened and shows the finger.
                if (timer >= teachAttr.dialogShowTime && teachAttr.dialogShowTime != -1)
                {
                    dialogObj.gameObject.SetActive(false);
                    RefreshFinger();
                }
            }
        }
        // The finger appears once timer reaches delayShowFinger, whether or not the dialog is
        // still visible.
        if (timer >= teachAttr.delayShowFinger && teachAttr.beFinger && !beRefreshFinger)
        {
            RefreshFinger();
        }
    }

    public override void _OnEnable()
    {
        // Raises the camera depth while the panel is enabled; _OnDisable restores it to 0.
        UIScene.instance.SetCameraDepth(1);
    }

    public override void _OnDisable()
    {
        UIScene.instance.SetCameraDepth(0);
    }

    public void SetTeachOver(bool teachEnd = true)
    {
        HidePanelSelf(true);
        if(teachEnd)TeachManager.instance.SetSaveTeachOver(teachType);
        if (teachBack != null)
        {
            teachBack();
            teachBack = null;
        }
    }

    public TeachType GetCurTeach()
    {
        return teachType;
    }


    public void OnClickToGoBack()
    {
    }
}
