/*
 * Shows the current day's tasks in a fixed set of row slots and lets the player claim finished
 * ones. Show opens the panel through the panel manager, then Init fills every row through Refresh
 * before enabling clicks. Refresh reads task i for slot i, so the length of the slot array sets
 * how many tasks appear. Both button handlers share the canClick flag, which stays false while a
 * claimed row slides out and back.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DayTaskPanel : UPanelBase<DayTaskPanel>, UiCommonInf {
    static string panelName = "DayTaskPanel";
    public TaskShow[] taskShowList;
    bool canClick = false;

    [Serializable]
    public class TaskShow
    {
        public Transform taskLab;
        public GameObject taskBg1;
        public GameObject taskBg2;

        public ObjRewardItem rewardItem;
        public Text taskInfoText;
        public Image taskProgressImage;
        public Text taskProgressText;
        public GameObject btnGet;
        public GameObject unFinish;
        public GameObject hasGet;
    }



    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName, null, true);
        Instance.Init();
    }

    void Init()
    {
        Refresh();
        canClick = true;
    }

    private void Refresh()
    {
        for (int i = 0; i < taskShowList.Length; i++)
        {
            var task = DayTaskManager.instance.GetCurDayTask(i);
            ShowTask(taskShowList[i], task);
        }

        //主界面日常奖励提示
        if (UPanelBase<SelectLevelPanel>.Instance != null && UPanelBase<SelectLevelPanel>.Instance.gameObject.activeSelf)
        {
            // This keeps the reward hint on the level select screen in step with the claimable
            // rewards, but only while that screen is active.
            UPanelBase<SelectLevelPanel>.Instance.dayTaskGetTip.SetActive(DayTaskManager.instance.CheckCanGetDayTaskReward());
        }
    }
    /// <summary>
    /// 展示一条任务
    /// </summary>
    void ShowTask(TaskShow taskShow, CurDayTaskConfig dayTask)
    {
        taskShow.taskInfoText.text = DayTaskManager.instance.GetTaskDetials(dayTask);
        int targetNum = DayTaskManager.instance.GetTaskTargetNum(dayTask);
        taskShow.taskProgressText.text = dayTask.taskProgressNum + "/" + targetNum;
        // Progress 5 against a target of 3 gives 5/3, about 1.67, which the next line clamps to a
        // full bar. The text still reads 5/3.
        taskShow.taskProgressImage.fillAmount = dayTask.taskProgressNum * 1f / targetNum;
        if (taskShow.taskProgressImage.fillAmount > 1f) taskShow.taskProgressImage.fillAmount = 1f;
        taskShow.unFinish.SetActive(dayTask.taskProgressNum < targetNum);
        // The claim button shows only once progress reaches the target and the reward has not been
        // taken. A claimed task shows the claimed mark and the second background instead.
        taskShow.btnGet.SetActive(dayTask.taskProgressNum >= targetNum && !dayTask.beFinish);
        taskShow.hasGet.SetActive(dayTask.beFinish);
        taskShow.taskBg1.SetActive(!dayTask.beFinish);
        taskShow.taskBg2.SetActive(dayTask.beFinish);
        List<S_DataItem> rewardList = DayTaskManager.instance.GetTaskReward(dayTask);
        // The row shows only the first reward's icon and count, while claiming grants every reward
        // in the list.
        taskShow.rewardItem.Init(UDataSupportExternal.GetIcon((int)rewardList[0].itemEnum), rewardList[0].itemNum);
    }
    /// <summary>
    /// 领取道具
    /// </summary>
    public void OnClickToGetDayTaskReward(int index)
    {
        if (canClick == false)
        {
            return;
        }
        USoundManager.Play("UI_按钮_购买");
        var task = DayTaskManager.instance.GetCurDayTask(index);
        var rewardList = DayTaskManager.instance.GetTaskReward(task);
        for (int i = 0; i < rewardList.Count; i++)
        {
            UDataSupport.Instance.AddItemCount((int)rewardList[i].itemEnum, rewardList[i].itemNum);
        }

        DayTaskManager.instance.SetGetTask(index, task);
        GetItemRemindPanel.Show(rewardList, false, "", () =>
        {
            if (task.beFinish)//如果是最后一个完成，直接刷新
            {
                Refresh();
                return;
            }
            // This runs only when the captured task's beFinish is false. The row slides 1000 units
            // left over 0.5 seconds, every row refreshes while it is off screen, it slides back,
            // and only then are clicks re-enabled.
            canClick = false;
            taskShowList[index].taskLab.DOLocalMove(taskShowList[index].taskLab.localPosition + new Vector3(-1000, 0, 0), 0.5f).OnComplete(() =>
            {
                Refresh();
                taskShowList[index].taskLab.DOLocalMove(taskShowList[index].taskLab.localPosition - new Vector3(-1000, 0, 0), 0.5f).OnComplete(() =>
                {
                    canClick = true;
                });
            });
        });

    }


    public void OnClickToGoBack()
    {
        if (canClick == false)
        {
            return;
        }
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
    }
}
