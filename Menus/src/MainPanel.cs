/*
 * Runs the title screen. Show either opens and sets up the panel, starting the logo intro, or
 * reactivates an existing panel at its saved position. When the logo animation ends, the UI
 * animation starts. Half a second later, Update runs a one-time series of channel, network and
 * daily reward checks before enabling clicks. Every button handler returns early while canClick is
 * false. Starting the game moves the panel off-screen rather than closing it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainPanel : UPanelBase<MainPanel>, UiCommonInf
{
    #region 数据

    /// <summary>
    /// Static; the first Show in the process, or a Show after the panel was destroyed, runs Init
    /// and the intro; later calls just reactivate the panel.
    /// </summary>
    private static bool beFirstShowMain = true;
    private const string panelName = "MainPanel";

    /// <summary>标示面板初始的位置</summary>
    private Vector3 initPos;


    // 角色组
    public AnimatorEventController roleAni;
    // logo
    public AnimatorEventController logoAni;
    public UIAniControllerManager uiAniMgr;
    public Transform startBtnTF;
    public TeachFingerRect startTeachRect;
    //Mail Num
    public GameObject mailNumBG;
    public Text mailNum;
    // ID
    public Text userIdText;
    public GameObject btn360;
    public GameObject btnAnZhi;
    /// <summary>
    /// Set by DelayAniOver; Update does nothing before it.
    /// </summary>
    private bool beAniOver;
    /// <summary>
    /// Makes the login checks in Update run only once per Init.
    /// </summary>
    private bool beLogin;
    private bool canClick;

    #region Unity流程

    public override void _Awake()
    {
        USDKUtils.UMail.SetMailCountListener(num =>
        {
            // The mail badge shows only for a nonzero count.
            mailNumBG.SetActive(num == 0 ? false : true);
            mailNum.text = num.ToString();
        });

        LoadingWordManager.instance.BeFirstLoadingGame = false;
        userIdText.text = "玩家编号：" + USDKUtils.UUser.UID;
    }

    #region 对外公开方法

    public static void Show()
    {
        // Init is needed again once the panel has been destroyed, because Instance is then null
        // even though beFirstShowMain is false.
        if (beFirstShowMain || Instance == null)
        {
            USingletonMono<UPanelManager>.Instance.OpenPanel(panelName, null, true);
            Instance.Init();
            beFirstShowMain = false;
            // Clicks stay off until the intro and the login checks in Update finish.
            Instance.canClick = false;
            USoundManager.Play("UI_封面_人音");
        }
        else
        {
            Instance.canClick = true;
            if (Instance == null)
            {
                USingletonMono<UPanelManager>.Instance.OpenPanel(panelName, null, true);
            }
            else
            {
                Instance.gameObject.SetActive(true);
            }
            Instance.uiAniMgr.SetInit(true);
            // Undoes the 3000-unit offset that OnClickToStartGame applies.
            Instance.transform.localPosition = Instance.initPos;
        }

        // With a max finished level id of 0, the tutorial finger points at the start button.
        if (LevelDataManager.instance.GetCurFinishedMaxLevelId() == 0)
        {
            TeachFingerController.instance.SetTeachFinger(Instance.startBtnTF, Instance.startTeachRect);
        }
    }
    #endregion


    private void Init()
    {
        beAniOver = false;
        beLogin = false;
        // Saved once here; Show and OnClickToStartGame both place the panel relative to it.
        initPos = transform.localPosition;
        if (!USoundManager.IsPlaying("UI_背景"))
        {
            USoundManager.Play("UI_背景");
        }
        uiAniMgr.SetInit(false);

        #region 动画初始化
        // The UI animation and the login checks both wait for the logo animation to end.
        logoAni.SetEndAnimatorCall(() =>
        {
            uiAniMgr.SetStart();
            StartCoroutine(DelayAniOver());
        });
        #endregion
    }

    private IEnumerator DelayAniOver()
    {

        yield return new WaitForSeconds(0.5f);
        beAniOver = true;
    }
    void Update()
    {
        if (beAniOver)
        {
            if (!beLogin)
            {
                beLogin = true;
                if (USDKUtils.UChannelID.IsCU)
                {
                    BanHaoPanel.Show();
                }

                // Without internet the online reward panel opens; otherwise operator setup runs.
                if (!USDKUtils.UCommon.IsHaveInternet)
                {
                    USingletonMono<UPanelManager>.Instance.OpenPanel<OnlineRewardPanel>(null, true);
                }
                else
                {
                    USDKUtils.UCommon.InitOperator();
                }

                // Opens the daily reward panel only when today's reward is unclaimed and
                // UIScene.IsEnterSevenDay isn't yet set; in that case clicks stay off for 2 more
                // seconds.
                if (!LoginRewardManager.instance.IsTodayGetLoginReward() && !UIScene.instance.IsEnterSevenDay)
                {
                    UIScene.instance.IsEnterSevenDay = true;
                    USingletonMono<UPanelManager>.Instance.OpenPanel<LoginRewardPanel>(null, true);
                    StartCoroutine(DelayCanClick());
                }
                else
                {
                    canClick = true;
                }
            }
        }
    }
    private IEnumerator DelayCanClick()
    {
        yield return new WaitForSeconds(2f);
        canClick = true;
    }

    #endregion
    #region 事件监听
    // 点击退出游戏
    public void OnClickToClose()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_返回");
        // The close and back handlers both exit the game through the SDK.
        USDKManager.Instance.sdkInstance.ExitGame();
    }

    // 点击退出游戏
    public void OnClickToGoBack()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_返回");
        USDKManager.Instance.sdkInstance.ExitGame();
    }
    // 点击开始游戏
    public void OnClickToStartGame()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_点击");
        // Moves the panel 3000 units to the right instead of closing it. The next Show then only
        // has to restore initPos and reactivate it.
        Instance.transform.localPosition = Instance.initPos+new Vector3(3000,0,0);
        TeachFingerController.instance.SetEndTeachFinger();
        SelectRolePanel.Show(RoleDataManager.instance.sLeaderId, CameraAnimType.none,false,false);
    }
    // 点击客服
    public void OnClickToOpenKefu()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UCommon.OpenKefu();
    }
    // 点击设置
    public void OnClickToSetting()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        USingletonMono<UPanelManager>.Instance.OpenPanel<SettingPanel>(null, true);
    }
    // 点击兑换
    public void OnClickToExchangePanel()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        USingletonMono<UPanelManager>.Instance.OpenPanel<ExchangePanel>(null, true);
    }
    // 点击邮箱
    public void OnClickToEmail()
    {
        if (!canClick) return;

        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UMail.ShowMailDialog("normal");
    }

    // 点击活动
    public void OnClickToActivity()
    {
        if (!canClick) return;

        USoundManager.Play("UI_按钮_购买");
        USDKUtils.UCommon.ShowActivityPage(true);
    }

    public void OnClickToLoginPanel()
    {
        if (!canClick) return;

        USoundManager.Play("UI_按钮_购买");
        USingletonMono<UPanelManager>.Instance.OpenPanel<LoginRewardPanel>(null, true);
    }

    public void OnClickTo360orAnZhi()
    {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_购买");
        USDKManager.Instance.sdkInstance.Login();
    }
    #endregion
    #endregion
}
