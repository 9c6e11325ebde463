/*
 * Holds one daily task's state and persists it through UPlayerUtils under keys built from the
 * task's slot, such as "CurDayTask_1_TaskType" for slot 1. Save and Read both store the slot in
 * taskIndex, which DayTaskManager later uses to save the task back to the same keys. TaskItem and
 * TaskAttr are the serialized configuration: each task type has a list of levels, each with a
 * target count and reward items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CurDayTaskConfig
{
    //任务序号
    public int taskIndex;
    //任务类型
    public TaskType taskType;
    //任务已完成次数
    public int taskStepNum;
    //任务完成等级
    public int taskLevelNum;
    //当前任务完成的进度
    public int taskProgressNum;
    //任务是否已完成
    public bool beFinish;

    //徽章类型
    public int itemId;

    public void Save(int index)
    {
        taskIndex = index;
        UPlayerUtils.Save("CurDayTask_" + index + "_TaskType", (int)taskType);
        UPlayerUtils.Save("CurDayTask_" + index + "_TaskStep", taskStepNum);
        UPlayerUtils.Save("CurDayTask_" + index + "_TaskLevel", taskLevelNum);
        UPlayerUtils.Save("CurDayTask_" + index + "_TaskProgress", taskProgressNum);
        // The flag is stored as 1 or 0 and read back as true for any nonzero value.
        UPlayerUtils.Save("CurDayTask_" + index + "_BeFinish", beFinish ? 1 : 0);
        UPlayerUtils.Save("CurDayTask_" + index + "_ItemId", itemId);
    }

    public void Read(int index)
    {
        taskIndex = index;
        // A missing key reads as 0, which maps to 通过任意关卡, and every count below also reads as 0.
        int taskTypeI = UPlayerUtils.GetInt("CurDayTask_" + index + "_TaskType", 0);
        // Codes 0..4 are mapped explicitly. Any other stored code is read back as the enum value it was saved from.
        if (taskTypeI == 3)
        {
            taskType = TaskType.获得徽章;
        }
        else if (taskTypeI == 1)
        {
            taskType = TaskType.获得金币;
        }
        else if (taskTypeI == 2)
        {
            taskType = TaskType.击败BOSS;
        }
        else if (taskTypeI == 4)
        {
            taskType = TaskType.击败小怪;
        }
        else if (taskTypeI == 0)
        {
            taskType = TaskType.通过任意关卡;
        }
        else
        {
            taskType = (TaskType)taskTypeI;
        }
        taskStepNum = UPlayerUtils.GetInt("CurDayTask_" + index + "_TaskStep", 0);
        taskLevelNum = UPlayerUtils.GetInt("CurDayTask_" + index + "_TaskLevel", 0);
        taskProgressNum = UPlayerUtils.GetInt("CurDayTask_" + index + "_TaskProgress", 0);
        itemId = UPlayerUtils.GetInt("CurDayTask_" + index + "_ItemId", 0);
        beFinish = UPlayerUtils.GetInt("CurDayTask_" + index + "_BeFinish", 0) == 0 ? false : true;
    }
}

[Serializable]
public class TaskItem
{
    public int taskNum;
    public List<S_DataItem> taskRewardData;
}

[Serializable]
public class TaskAttr
{
    public TaskType taskType;
    public List<TaskItem> taskItemList;
}
