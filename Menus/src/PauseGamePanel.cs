/*
 * Pause overlay. Show opens it, mutes the FX and Music volumes and fills the task list for the
 * current level. BackToGame resumes the game, restores both volumes to 1 and then invokes the
 * optional callback passed to Show.
 */
using UnityEngine.UI;
/// <summary>
/// 暂停界面
/// </summary>
public class PauseGamePanel : UPanelBase<PauseGamePanel>, UiCommonInf
{
    private const string panelName = "PauseGamePanel";

    //目标图片
	public Image targetDes;
    public GameTaskController taskController;


    /// <summary>
    /// Set after Init on each Show, replacing any previous callback; when null, nothing extra runs
    /// on resume.
    /// </summary>
    private System.Action callBack;
    public static void Show(System.Action callBack = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        GameTipsPanel.Clear();
        (UPanelBase<PauseGamePanel>.Instance as PauseGamePanel).Init();
        (UPanelBase<PauseGamePanel>.Instance as PauseGamePanel).callBack = callBack;
		USoundManager.SetVolume("FX" ,0f);
		USoundManager.SetVolume("Music",0f);
    }

    private void Init()
    {
        RefreshPanel();
    }
    //刷新面板
    private void RefreshPanel()
    {
        taskController.Init(LevelDataManager.instance.GetCurChallengedLevelId());
        // Target progress comes from GameRunPanel only when that panel exists; otherwise the task
        // list keeps its Init state.
        if (UPanelBase<GameRunPanel>.Instance != null)
        {
            int hasTargetNum = UPanelBase<GameRunPanel>.Instance.hasTargetNum;
            taskController.Refresh(hasTargetNum);
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void OnClickToQuitGame()
    {
        USoundManager.Play("UI_按钮_返回");

        ShowPanel<QuitGamePanel>(false, false);
    }

    /// <summary>
    /// 返回游戏
    /// </summary>
    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_购买");

        BackToGame();
    }

    public void BackToGame()
    {
        TSingleton<Global>.Instance.gameIns.ResumeGame();
        HidePanelSelf(false);

		USoundManager.SetVolume("FX" ,1f);
		USoundManager.SetVolume("Music",1f);

        // 恢复按键,解决暂停期间弹出界面的时候点暂停界面继续按钮会导致刚出来面板接收到Update的问题
        if (callBack != null)
        {
            callBack();
        }
    }


}
