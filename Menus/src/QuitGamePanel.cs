/// <summary>
/// A quit confirmation shown over the paused game. Confirming hides this panel and the pause and
/// run panels, opens the loading panel, and restores timeScale plus the FX and Music volumes to 1.
/// Going back resumes through PauseGamePanel.
/// </summary>
public class QuitGamePanel : UPanelBase<QuitGamePanel>, UiCommonInf
{
    public void OnClickToConfirmQuit()
    {
        USoundManager.Play("UI_按钮_购买");
        HidePanelSelf();
        PauseGamePanel.Instance.HidePanelSelf();
        GameRunPanel.Instance.HidePanelSelf(false);
        LoadingGamePanel.Show(false);
        UnityEngine.Time.timeScale = 1;
        USoundManager.SetVolume("FX", 1);
        USoundManager.SetVolume("Music", 1);
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf();
        PauseGamePanel.Instance.BackToGame();
    }
}
