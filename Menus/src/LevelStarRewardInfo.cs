/*
 * Shows one star-reward group of levels: its level range, a star fill bar, two star reward icons
 * with claim effects, a box reward, and an arrow pointing at the next claimable reward. Refresh
 * rebuilds the display from LevelDataManager, and OnClickToGetReward grants a reward and then
 * refreshes with refresh forced, since the index has not changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelStarRewardInfo : MonoBehaviour
{
    public Text levelControlTX;
    public Image starImageFill;

    public GameObject levelStart1;
    public GameObject levelStart1_No;
    public Animator levelStart1_Ani;
    public GameObject levelStar1_particle;

    public GameObject levelStart2;
    public GameObject levelStart2_No;
    public Animator levelStart2_Ani;
    public GameObject levelStar2_particle;

    public UIAnimatorShow levelStarBox;

    public Transform[] rewardItemTFs;
    public Transform rewardTip;
    public Vector3 offestV3;

    private int index = -1;

    void OnEnable()
    {
        // Resetting to -1 makes the first Refresh after the object is shown run even for the same
        // group.
        index = -1;
    }

    void OnDisable()
    {
        index = -1;
    }

    public void Refresh(int _index, bool refresh = false)
    {
        // A group that is not yet finished leaves the previous display in place.
        if (index == _index && !refresh)
            return;
        //是否已经完成关卡
        if (!LevelDataManager.instance.BeHasFinishLevelByStarReward(_index))
            return;
        index = _index;
        levelStart1.SetActive(false);
        levelStart1_No.SetActive(false);
        levelStart2.SetActive(false);
        levelStart2_No.SetActive(false);
        levelStar1_particle.SetActive(false);
        levelStar2_particle.SetActive(false);

        //关卡完成进度
        levelControlTX.text = string.Format("{0}-{1}关",
            LevelDataManager.instance.GetCollectStarsMinLevel(index),
            LevelDataManager.instance.GetCollectStarsMaxLevel(index));

        //获得星星数量
        int curStarNum = LevelDataManager.instance.GetCurCollectStarsNum(index);
        float totalStarNum = LevelDataManager.instance.GetTotalCollectStarsNum(index);
        // totalStarNum is a float, so this is not integer division: 6 of 9 stars fill about 0.667.
        starImageFill.fillAmount = curStarNum / totalStarNum;
        //进度奖励   0 = 不可领取 1 = 可领取1个 2 = 可领取1、2个 3 = 可领取1、2、3个
        int curRewardIndex = LevelDataManager.instance.GetCollectStarsRewardIndex(index, curStarNum);
        levelStart1_Ani.enabled = LevelDataManager.instance.BeGetReward(index, 0);
        levelStart2_Ani.enabled = LevelDataManager.instance.BeGetReward(index, 1);
        if (levelStart1_Ani.enabled || levelStart2_Ani.enabled)
        {
            USoundManager.Play("UI_小星星");
        }
        // This value stays only when no reward is reachable; the branches below replace it.
        levelStar1_particle.SetActive(LevelDataManager.instance.HasGetStarReward(index, 0));

        if (curRewardIndex <= 0)
        {
            levelStart1_No.SetActive(true);
            levelStart2_No.SetActive(true);
        }
        else if (curRewardIndex == 1)
        {
            levelStart1.SetActive(true);
            levelStart2_No.SetActive(true);
            levelStar1_particle.SetActive(!LevelDataManager.instance.HasGetStarReward(index, 0));
        }
        else if (curRewardIndex >= 2)
        {
            levelStart1.SetActive(true);
            levelStart2.SetActive(true);
            levelStar1_particle.SetActive(!LevelDataManager.instance.HasGetStarReward(index, 0));
            levelStar2_particle.SetActive(!LevelDataManager.instance.HasGetStarReward(index, 1));
        }
        if (curRewardIndex == 3)
        {
            levelStarBox.intervalTM = 2f;
        }
        else
        {
            levelStarBox.intervalTM = 8f;
        }

        //箭头提示位置
        rewardTip.gameObject.SetActive(false);
        // Scans from the last reward to the first and points at the highest one that is reachable
        // but unclaimed. Example: curRewardIndex 2 with reward 1 claimed and reward 0 not: i = 2
        // fails 2 > 2, i = 1 is claimed, so the arrow goes to item 0.
        for (int i = rewardItemTFs.Length - 1; i >= 0; i--)
        {
            if (!LevelDataManager.instance.HasGetStarReward(index, i) && curRewardIndex > i)
            {
                rewardTip.gameObject.SetActive(true);
                rewardTip.position = rewardItemTFs[i].position + offestV3;
                break;
            }
        }
    }

    public void ShowGetRewardAni()
    {
        // Opens the box panel when BeGetReward reports slot 2 for this group.
        if (LevelDataManager.instance.BeGetReward(index, 2))
        {
            RewardItemPanel.Show(index);
        }
    }

    public void OnClickToGetReward(int starI)
    {
        USoundManager.Play("UI_按钮_购买");
        // Slot 2, the box, skips the star check and opens RewardItemPanel without being marked
        // claimed in this method.
        if (!LevelDataManager.instance.CheckCollectStarsCanReward(index, starI) && starI != 2)
        {
            GameTipsPanel.Show(GameTipType.提示字, "获得星星数不够哦！", true);
        }
        else
        {
            if (!LevelDataManager.instance.HasGetStarReward(index, starI))
            {
                rewardTip.gameObject.SetActive(false);

                if (starI == 2)
                {
                    RewardItemPanel.Show(index);
                }
                else
                {
                    // Each listed item is added to the player's counts before the summary panel
                    // shows them, and the slot is marked claimed even when the list is null.
                    List<S_DataItem> curItemDatas = LevelDataManager.instance.GetCollectStarsRewardData(index, starI);
                    if (curItemDatas != null)
                    {
                        for (int i = 0; i < curItemDatas.Count; i++)
                        {
                            UDataSupport.Instance.AddItemCount((int)curItemDatas[i].itemEnum, curItemDatas[i].itemNum);
                        }
                        GetItemRemindPanel.Show(curItemDatas);
                    }
                    LevelDataManager.instance.SetGetRewardStarReward(index, starI);
                }
                Refresh(index, true);
            }
            else
            {
                GameTipsPanel.Show(GameTipType.提示字, "奖励已领取", true);
            }
        }
    }
}
