/*
 * Counts down totalTime seconds on a bar and number display; RefreshHeTiTime advances it and must
 * be called each frame by its owner after StartTiao.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeTiTimeController : MonoBehaviour
{
    public Image tiao;
    public ShowDrawNum drawNum;
    public Transform particleEffect;
    public ProgressRatController progressRatController;
    public float totalTime = 120f;
    private bool isStartTiao = false;
    float timer;
    System.Action callback;

    public void OnEnable()
    {
    }

    public void StartTiao(System.Action callBack)
    {
        isStartTiao = true;
        timer = 0;
        callback = callBack;
        progressRatController.Refresh(1f);
    }

    public void RefreshHeTiTime()
    {
        if (!isStartTiao) return;
        timer += Time.deltaTime;
        if (timer <= totalTime)
        {
            // Example: totalTime 120 and timer 30.5 show 89, since the cast truncates, and a fill
            // of about 0.746.
            drawNum.Show((int)(totalTime - timer), false);
            tiao.fillAmount = (totalTime - timer) / totalTime;
            progressRatController.Refresh(tiao.fillAmount);
        }
        else
        {
            timer = totalTime;
            // At the end the timer holds at totalTime until CanJieTi allows the callback, then
            // restarts from 0.
            if (Global.Instance.gameIns.CanJieTi() && callback != null)
            {
                timer = 0;
                callback();
            }
        }
    }

    public void On_Disable()
    {
        timer = 0;
        isStartTiao = false;
    }
}
