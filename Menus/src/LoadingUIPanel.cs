/*
 * Drives the loading screen: one frame after start it loads UIModelScene asynchronously. Update
 * then moves a smoothed progress bar through three stages: scene loading, role model creation and
 * panel preloading. At the end it hands over to MainPanel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
//加载剧情UI
public class LoadingUIPanel : UPanelBase<LoadingUIPanel>, UiCommonInf
{
    // 游戏进度
    public Text progressText;
    // 游戏进度控制器
    public ProgressRatController progressRatController;
    /// <summary>
    /// Stays null until loadScene starts the load, so Update does nothing on the first frame.
    /// </summary>
    private AsyncOperation async;
    private bool isCreatedRole = false;
    private bool beLoadLoginPanel;
    void Start()
    {
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        yield return new WaitForEndOfFrame();
        async = SceneManager.LoadSceneAsync("UIModelScene");
        yield return async;
    }

    void Update()
    {
        if (async == null) return;
        if (!async.isDone)
        {
            // Scene loading can fill at most 70% of the bar.
            SetProgress(async.progress * 0.7f);
        }
        else
        {
            // After the scene is done, each stage takes its own frame. Roles are created first,
            // and panels are preloaded on a later frame. Only after that does role progress drive
            // the bar.
            if (!isCreatedRole)
            {
                TSingleton<UIModelCreator>.Instance.LoadAllRole();
                isCreatedRole = true;
            }
            else
            {
                if (!beLoadLoginPanel)
                {
                    ImageUtil.LoadAll();
                    beLoadLoginPanel = true;
                    SelectRolePanel.Show(RoleDataManager.instance.sLeaderId, CameraAnimType.none, false, true);
                    SelectRolePanel.Instance.HidePanelSelf(false);
                    RoleUpgradePanel.Show(false, 1001, CameraAnimType.none, PlayerType.队长, true);
                    RoleUpgradePanel.Instance.HidePanelSelf(false);
                }
                else
                {
                    // The last 20% follows role creation: a creator progress of 0.5 gives a target
                    // of 0.9.
                    SetProgress(0.8f+TSingleton<UIModelCreator>.Instance.progress*0.2f);
                }
            }
        }
    }

    private void SetProgress(float p)
    {
        // Each frame moves the shown value part of the way toward the target. From 0.5 toward 0.8
        // with a deltaTime of 0.02, t is 0.08, so the bar shows 0.524, printed as 52%.
        float newPercent = Mathf.Lerp(progressRatController.GetPercent(), p, Time.deltaTime * 4f);
        progressRatController.Refresh(newPercent);
        progressText.text = (int)(progressRatController.GetPercent() * 100) + "%";
        // The handoff waits for the displayed value, not the target, to reach 0.99.
        if (progressRatController.GetPercent() >= 0.99f)
        {
            USDKUtils.UCommon.GetAdPage();
            HidePanelSelf(true);
            MainPanel.Show();
            AldeniaController.instance.ReadServerControl();
        }
    }

    public void OnClickToGoBack()
    {
    }
}
