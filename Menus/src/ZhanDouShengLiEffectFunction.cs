/*
 * Replays one of four effect objects by deactivating and then reactivating it, so its enable logic
 * runs again even if it was already active. Each method uses a fixed index from 0 to 3, so effects
 * needs at least four entries.
 */
using UnityEngine;

public class ZhanDouShengLiEffectFunction : MonoBehaviour
{
    public GameObject[] effects;

    //机械飞入
    public void ShowZhanEffect()
    {
        effects[0].SetActive(false);
        effects[0].SetActive(true);
    }

    //泥土
    public void ShowDouEffect()
    {
        effects[1].SetActive(false);
        effects[1].SetActive(true);
    }

    //彩带
    public void ShowShengEffect()
    {
        effects[2].SetActive(false);
        effects[2].SetActive(true);
    }

    //圣光
    public void ShowLiEffect()
    {
        effects[3].SetActive(false);
        effects[3].SetActive(true);
    }

}
