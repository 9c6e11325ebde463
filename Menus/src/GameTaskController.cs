/*
 * Shows the level objective panel. Init loads the level data and type, activates every TaskItem
 * whose levelType matches and hides the rest. For boss levels it also picks the effect and boss
 * sprite indexed by levelTarget. It then shows the current and target counts. Refresh stores new
 * progress for LevelType.拯救, 防守 and 板车 and ignores boss levels. curLevelTargetNum is static and
 * shared by every instance, such as one with beTopTask set and one without.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTaskController : MonoBehaviour
{
    public bool beTopTask;
    public List<TaskItem> gameTask;

    private LevelType levelType;
    private TaskItem taskItemShow;
    private UDataLevel udataLevel;
    public static int curLevelTargetNum;

    public void Init(int levelId)
    {
        udataLevel = LevelDataManager.instance.GetLevelData(levelId);
        levelType = LevelDataManager.instance.GetLevelType(udataLevel);

        for (int i = 0; i < gameTask.Count; i++)
        {
            if (levelType == gameTask[i].levelType)
            {
                // If several entries share the level type, each is activated and the last one
                // stays in taskItemShow.
                taskItemShow = gameTask[i];
                taskItemShow.levelTaskShow.SetActive(true);

                if (levelType == LevelType.BOSS)
                {
                    if (taskItemShow.taskBossEffect != null)
                    {
                        for (int j = 0; j < taskItemShow.taskBossEffect.Length; j++)
                        {
                            // Only the effect at index levelTarget is enabled; levelTarget 2 turns
                            // on effect 2 and off all others.
                            if (j == udataLevel.levelTarget && taskItemShow.taskBossEffect[j])
                            {
                                taskItemShow.taskBossEffect[j].SetActive(true);
                            }
                            else
                            {
                                taskItemShow.taskBossEffect[j].SetActive(false);
                            }
                        }
                    }

                    if (taskItemShow.taskBossImage)
                    {
                        // Sprite name is a LevelDataManager prefix plus levelTarget; beTopTask
                        // selects which of the two prefixes is used.
                        if (beTopTask)
                            ImageUtil.SetSprite(taskItemShow.taskBossImage, LevelDataManager.instance.gameTopTask_BossName + udataLevel.levelTarget);
                        else
                            ImageUtil.SetSprite(taskItemShow.taskBossImage, LevelDataManager.instance.gameTargetTip_BossName + udataLevel.levelTarget);
                    }
                }
                // Uses the static count, so calling Init again keeps progress already made.
                if (taskItemShow.taskNum) taskItemShow.taskNum.Show(curLevelTargetNum, false);
                if (taskItemShow.taskTargetNum) taskItemShow.taskTargetNum.Show(udataLevel.levelTarget, false);
                Refresh(curLevelTargetNum);
            }
            else
            {
                gameTask[i].levelTaskShow.SetActive(false);
            }
        }
    }

    public void Refresh(int num)
    {
        switch (levelType)
        {
            // Boss levels ignore num; their display is set only in Init.
            case LevelType.BOSS:

                break;
            case LevelType.拯救:
            case LevelType.防守:
            case LevelType.板车:
                curLevelTargetNum = num;
                if (taskItemShow.taskNum) taskItemShow.taskNum.Show(curLevelTargetNum,false);
                break;
        }
    }

    [Serializable]
    public class TaskItem
    {
        public LevelType levelType;
        public GameObject levelTaskShow;

        public GameObject[] taskBossEffect;
        public Image taskBossImage;

        public ShowDrawNum taskNum;
        public ShowDrawNum taskTargetNum;
    }
}
