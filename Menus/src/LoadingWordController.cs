/*
 * Shows a loading tip from LoadingWordManager when enabled. Unless this is the first game load, it
 * then replaces the tip every loadingWordShowTM seconds of real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingWordController : MonoBehaviour
{
    public Text loadingWord;
    private int loadingWordIndex;


    void OnEnable()
    {
        loadingWordIndex = 0;
        loadingWord.text = LoadingWordManager.instance.GetLoadingGameWord(loadingWordIndex);
        if (!LoadingWordManager.instance.BeFirstLoadingGame)
        {
            StartCoroutine(DelayChangeLoadingWord());
        }

    }

    IEnumerator DelayChangeLoadingWord()
    {
        // Waits in real time, which ignores Time.timeScale. The first tick asks for index 0 again
        // before the index starts to climb.
        yield return new WaitForSecondsRealtime(LoadingWordManager.instance.loadingWordShowTM);
        loadingWord.text = LoadingWordManager.instance.GetLoadingGameWord(loadingWordIndex);
        loadingWordIndex++;
        StartCoroutine(DelayChangeLoadingWord());
    }
}
