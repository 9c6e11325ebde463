/*
 * Shows a progress bar while switching between the UI and gameplay. Show sets one of three modes
 * before Init starts it: entering the current level, a first load that leads to level selection,
 * or returning to the UI scene. Update polls progress every frame. In the first two modes the game
 * reports the progress and SetProgress closes the panel at 0.99; in UI mode a scene load drives a
 * frame counter instead.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LoadingGamePanel : UPanelBase<LoadingGamePanel>, UiCommonInf
{
    private const string panelName = "LoadingGamePanel";

    public ProgressRatController progressRatController;
    public Text progressText;

    private bool isEnterGame;
    private bool isEnterLevelChoosen;
    private AsyncOperation async;
    private float progress;
    public static void Show(bool isEnterGame , bool mIsEnterLevelChoosen = false)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);

        UPanelBase<LoadingGamePanel>.Instance.isEnterGame = isEnterGame;
        UPanelBase<LoadingGamePanel>.Instance.isEnterLevelChoosen = mIsEnterLevelChoosen;
        UPanelBase<LoadingGamePanel>.Instance.Init();

    }

    void Init()
    {
		progress = 0;
        SetProgress(0);
        if (isEnterGame)
        {
            // Uses the level id that the caller stored before opening this panel.
            TSingleton<Global>.Instance.gameIns.EnterGame(LevelDataManager.instance.GetCurChallengedLevelId());
        }
        else if (isEnterLevelChoosen)
        {
            TSingleton<Global>.Instance.gameIns.FirstLoad();
        }
        else
        {
            TSingleton<Global>.Instance.gameIns.BackToUI();
            StartCoroutine(LoadingUIModel());
        }
    }

    IEnumerator LoadingUIModel()
    {
        // Waiting one frame lets the panel draw before the load starts.
        yield return new WaitForEndOfFrame();
        async = SceneManager.LoadSceneAsync("UIModelScene");
        // Unloads unused assets and forces a garbage collection while the new scene loads.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return async;
    }
    void Update()
    {
        if (isEnterGame)
        {
            SetProgress(TSingleton<Global>.Instance.gameIns.GetLoadingProgress());
        }
        else if (isEnterLevelChoosen)
        {
            SetProgress(TSingleton<Global>.Instance.gameIns.GetLoadingProgress());
        }
        else
        {
            // Nothing happens until the coroutine has started the load.
            if(async == null)
            {
                return;
            }
            ++progress;

            // While the load is running, progress is held at 90. Once it finishes, the counter
            // climbs one step per frame, so the bar reaches 100 ten frames later and the role
            // selection panel opens.
            if (async.progress < 1)
            {
                progress = 90;
            }

            SetProgress(progress/100);

            if (progress == 100)
            {
                UPanelBase<LoadingGamePanel>.Instance.HidePanelSelf();
                SelectRolePanel.Show(RoleDataManager.instance.LeaderId, CameraAnimType.none, false,false);
                // Reset so a later showing starts from zero.
                progress = 0;
            }
        }
    }
    
    private void SetProgress(float p)
    {
        progressRatController.Refresh(p);
        // The percent is truncated, so 0.456 shows "45%".
        progressText.text = (int)(p * 100) + "%";
        if (isEnterGame && p >= 0.99f)
        {
            // Entering the game hides this panel, stops the UI music, destroys all panels and
            // resets the revive count to zero before the run panel opens.
            UPanelBase<LoadingGamePanel>.Instance.HidePanelSelf();
            USoundManager.Stop("UI_背景");
            USingletonMono<UPanelManager>.Instance.DestroyAllPanel();
            GameRunPanel.Show(true);
            GameResurrectManager.instance.SetReliveNum(0);
        }
        else if (isEnterLevelChoosen && p >= 0.99f)
        {
            UPanelBase<LoadingGamePanel>.Instance.HidePanelSelf();
            SelectLevelPanel.Show();
        }
    }

    public void OnClickToGoBack()
    {

    }
}
