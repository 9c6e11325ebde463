/*
 * Chooses loading-screen tips. Two persisted flags mark the first game load and the first level
 * load, and while either applies the first tip takes precedence. Otherwise the second tip may
 * appear, or a tip is drawn without repeats from a working list. SetInitLoadingWord refills that
 * list from the Inspector entries plus conditional extras.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingWordManager : MonoBehaviour
{
    private static LoadingWordManager _instance;
    public static LoadingWordManager instance
    {
        get
        {
            return _instance;
        }
    }

    public float loadingWordShowTM = 10f;
    public string firstLoadingGameWord;
    public string secondLoadingGameWord;
    public string sevenDayLoadingWord;
    public string teamTipLoadingWord;

    public List<string> loadingGameWordList;

    private List<string> wordList = new List<string>();

    private bool beSecondLoadingWord;

    /// <summary>
    /// 是否为第一次加载游戏
    /// </summary>
    public bool BeFirstLoadingGame
    {
        get
        {
            return UPlayerUtils.GetInt("LoadingWord_BeFirstLoadingGame", 1) == 1;
        }
        set
        {
            UPlayerUtils.Save("LoadingWord_BeFirstLoadingGame", value ? 1 : 0);
        }
    }

    /// <summary>
    /// 是否为第一次加载关卡
    /// </summary>
    public bool BeFirstLoadingLevel
    {
        get
        {
            return UPlayerUtils.GetInt("LoadingWord_BeFirstLoadingLevel", 1) == 1;
        }
        set
        {
            UPlayerUtils.Save("LoadingWord_BeFirstLoadingLevel", value ? 1 : 0);
        }
    }

    void Awake()
    {
        _instance = this;
        // Makes the first request after Awake that is not covered by a first-load rule eligible
        // for the second tip.
        beSecondLoadingWord = true;
    }


    public void SetInitLoadingWord()
    {
        wordList.Clear();

        for (int i = 0; i < loadingGameWordList.Count; i++)
        {
            wordList.Add(loadingGameWordList[i]);
        }

        // Adds the seven-day tip while LoginRewardManager's static flag shows fewer than seven
        // consecutive login days.
        if (!LoginRewardManager.beHasLoginSevenDay)
        {
            wordList.Add(sevenDayLoadingWord);
        }

        if ((TeachManager.instance != null) && (TeachManager.instance.CheckTeachOver(TeachType.村长教学)))
        {
            wordList.Add(teamTipLoadingWord);
        }
    }

    public string GetLoadingGameWord(int showIndex)
    {
        //其他文字
        string loadingWord = "";

        //第一次加载游戏
        if (BeFirstLoadingGame || (BeFirstLoadingLevel && showIndex % 2 == 0))
        {
            return firstLoadingGameWord;
        }
        else
        {
            //随机
            if (UDataSupport.Instance.GetItemCount(1003) <= 0 && (UnityEngine.Random.Range(0, 100) > 50 || (BeFirstLoadingLevel && showIndex == 1) || beSecondLoadingWord))
            {
                beSecondLoadingWord = false;
                return secondLoadingGameWord;
            }
            else
            {
                if (wordList.Count <= 0)
                {
                    SetInitLoadingWord();
                }

                // Draws and removes a random entry, so tips don't repeat until the list empties
                // and is rebuilt.
                int index = UnityEngine.Random.Range(0, wordList.Count);
                loadingWord = wordList[index];
                wordList.RemoveAt(index);
                return loadingWord;
            }
        }
    }
}
