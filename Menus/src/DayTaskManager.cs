/*
 * Picks and tracks the player's daily tasks. On Awake it compares the server's "datetime"
 * parameter with the stored one; a change draws a fresh set of dayTaskNumMax tasks from
 * dayTaskAttrList, otherwise the saved set is read back. Item count events add progress, the Get
 * methods look up targets and rewards from a task's type and level, and SetGetTask advances a task
 * after a claim. Each change is saved right away through CurDayTaskConfig.Save, keeping the
 * in-memory list and stored keys aligned by slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DayTaskManager : MonoBehaviour
{
    static DayTaskManager _instance;
    public static DayTaskManager instance
    {
        get
        {
            return _instance;
        }
    }

    public List<TaskAttr> dayTaskAttrList;
    public int dayTaskNumMax = 3;
    private List<CurDayTaskConfig> curDayTask = new List<CurDayTaskConfig>();


    public bool BeFirst
    {
        get
        {
            // Defaults to true until the first refresh clears it.
            return UPlayerUtils.GetInt("DayTask_First", 1) == 0 ? false : true;
        }
        set
        {
            UPlayerUtils.Save("DayTask_First", value ? 1 : 0);
        }
    }

    public string CurDateTime
    {
        get
        {
            return UPlayerUtils.GetString("DayTask_DateTime", "");
        }
        set
        {
            UPlayerUtils.Save("DayTask_DateTime", value);
        }
    }

    void Awake()
    {
        _instance = this;
        // Any server string that differs from the stored one, including the first run where
        // nothing is stored, counts as a new day.
        var curDateTime = USDKUtils.UServerData.GetServerParamS("datetime", "0");
        if (!curDateTime.Equals(CurDateTime))
        {
            CurDateTime = curDateTime;
            RefreshDayTask();
        }
        else
        {
            ReadDayTask();
        }
    }

    void OnEnable()
    {
        UGameEventDispatcher.addListener(ItemCountChangeEvent.ITEM_COUNT_CHAGE_EVENT_TAG, ItemCountChange);
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        ItemCountChangeEvent itemChangeEvent = evt as ItemCountChangeEvent;
        // Item 2 feeds the 获得金币 or 消耗金币 task depending on isConsume; ids 200 to 207 feed the badge
        // task only when gained, and SetTaskProgerss further requires the id to match the task's
        // drawn badge.
        if (itemChangeEvent.itemId == 2)
        {
            if (!itemChangeEvent.isConsume)
            {
                SetTaskProgerss(TaskType.获得金币, itemChangeEvent.nums);
            }
            else
            {
                SetTaskProgerss(TaskType.消耗金币, itemChangeEvent.nums);
            }
        }
        else if (itemChangeEvent.itemId >= 200 && itemChangeEvent.itemId <= 207 && !itemChangeEvent.isConsume)
        {
            SetTaskProgerss(TaskType.获得徽章, itemChangeEvent.nums, itemChangeEvent.itemId);
        }
    }

    private void ReadDayTask()
    {
        curDayTask.Clear();
        for (int i = 0; i < dayTaskNumMax; i++)
        {
            CurDayTaskConfig curDayTaskConfig = new CurDayTaskConfig();
            curDayTaskConfig.Read(i);
            curDayTask.Add(curDayTaskConfig);
        }
    }

    private void SaveDayTask()
    {
        for (int i = 0; i < curDayTask.Count; i++)
        {
            curDayTask[i].Save(i);
        }
    }

    /// <summary>
    /// 刷新每日任务刷新
    /// </summary>
    private void RefreshDayTask()
    {
        // BeFirst is read before being cleared, so only the very first draw gives every task level
        // 0; later draws pick level 0 or 1 because the integer Random.Range excludes its upper
        // bound.
        bool beFirst = BeFirst;
        BeFirst = false;
        curDayTask.Clear();
        List<TaskAttr> dayTaskAttrCopy = new List<TaskAttr>();
        for (int i = 0; i < dayTaskAttrList.Count; i++)
        {
            dayTaskAttrCopy.Add(dayTaskAttrList[i]);
        }
        int count = dayTaskAttrCopy.Count;
        // Each pick is removed from the copy, so one day's tasks have distinct types; this needs
        // at least dayTaskNumMax entries in dayTaskAttrList.
        for (int i = 0; i < dayTaskNumMax; i++)
        {
            TaskAttr taskAttr = dayTaskAttrCopy[UnityEngine.Random.Range(0, dayTaskAttrCopy.Count)];
            dayTaskAttrCopy.Remove(taskAttr);
            CurDayTaskConfig curDayTaskConfig = new CurDayTaskConfig();
            curDayTaskConfig.taskType = taskAttr.taskType;
            curDayTaskConfig.beFinish = false;
            curDayTaskConfig.taskProgressNum = 0;
            curDayTaskConfig.taskStepNum = 0;
            curDayTaskConfig.taskLevelNum = beFirst ? 0 : UnityEngine.Random.Range(0, 2);

            if (curDayTaskConfig.taskType == TaskType.获得徽章)
            {
                // Badge tasks choose one of the ids 200 to 207, the range ItemCountChange accepts.
                curDayTaskConfig.itemId = 200 + UnityEngine.Random.Range(0, 8);
            }
            curDayTaskConfig.Save(i);
            curDayTask.Add(curDayTaskConfig);
        }
        SaveDayTask();
    }

    public TaskAttr GetTaskAttr(TaskType taskType)
    {
        for (int i = 0; i < dayTaskAttrList.Count; i++)
        {
            if (taskType == dayTaskAttrList[i].taskType)
            {
                return dayTaskAttrList[i];
            }
        }
        return null;
    }

    public bool CheckCanGetDayTaskReward()
    {
        for (int i = 0; i < curDayTask.Count; i++)
        {
            var targetNum = instance.GetTaskTargetNum(curDayTask[i]);
            // True as soon as one task has reached its target and is not yet marked finished.
            if (curDayTask[i].taskProgressNum >= targetNum && !curDayTask[i].beFinish)
            {
                return true;
            }
        }
        return false;
    }

    public CurDayTaskConfig GetCurDayTask(int index)
    {
        // Slots at or beyond the list size return null.
        if (index >= curDayTask.Count)
            return null;
        return curDayTask[index];
    }

    public CurDayTaskConfig GetCurDayTask(TaskType taskType)
    {
        for (int i = 0; i < curDayTask.Count; i++)
        {
            if (curDayTask[i].taskType == taskType)
                return curDayTask[i];
        }
        return null;
    }

    //获得每日任务信息
    public string GetTaskDetials(CurDayTaskConfig dayTask)
    {
        var num = GetTaskTargetNum(dayTask);
        string taskDetails = "";
        switch (dayTask.taskType)
        {
            case TaskType.通过任意关卡:
                taskDetails = "通过任意关卡" + num + "次";
                break;
            case TaskType.消耗金币:
                taskDetails = "累计消耗金币" + num + "个";
                break;
            case TaskType.获得金币:
                taskDetails = "累计获得金币" + num + "个";
                break;
            case TaskType.击败BOSS:
                taskDetails = "击败任意首领" + num + "次";
                break;
            case TaskType.击败小怪:
                taskDetails = "累计击败" + num + "个小怪";
                break;
            case TaskType.获得徽章:
                taskDetails = "获得" + num + "个" + UDataSupport.Instance.GetItemName(dayTask.itemId);
                break;
        }
        return taskDetails;
    }
    /// <summary>
    /// 获得任务信息用于查找任务目标数量
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public int GetTaskTargetNum(CurDayTaskConfig task)
    {
        TaskAttr taskAttr = GetTaskAttr(task.taskType);
        // The level indexes taskItemList directly, so each type's list must cover every level a
        // task can reach; a task drawn at level 1 reaches level 2 after its first claim, needing
        // three entries.
        return taskAttr.taskItemList[task.taskLevelNum].taskNum;
    }

    /// <summary>
    /// 获得任务奖励
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public List<S_DataItem> GetTaskReward(CurDayTaskConfig task)
    {
        TaskAttr taskAttr = GetTaskAttr(task.taskType);
        return taskAttr.taskItemList[task.taskLevelNum].taskRewardData;
    }

    //设置任务完成进度

    public void SetTaskProgerss(TaskType taskType, int addN, int targetId = 0)
    {
        CurDayTaskConfig task = GetCurDayTask(taskType);
        if (task != null)
        {
            // For other types any call adds progress; for 获得徽章 only the drawn badge id counts. The
            // task is saved even when nothing was added.
            if (taskType != TaskType.获得徽章 || (taskType == TaskType.获得徽章 && task.itemId == targetId))
            {
                task.taskProgressNum += addN;
            }
            task.Save(task.taskIndex);
        }
    }

    public void SetGetTask(int index, CurDayTaskConfig task)
    {
        // The first claim raises the level so the task continues toward the next target; progress
        // is not reset, so it counts against that larger target. The second claim marks the task
        // finished. Example: step 0, level 0 become step 1, level 1; the next claim gives step 2
        // and beFinish true.
        task.taskStepNum++;
        if (task.taskStepNum > 1)
        {
            task.beFinish = true;
        }
        else
        {
            task.taskLevelNum++;
        }
        task.Save(index);
    }
}
