/*
 * Plays the result screen's star reveal. Init hides every star and records how many were earned,
 * then Refresh starts one staggered coroutine per earned star that shows the star, then its
 * particle effect, then a sound.
 */
using UnityEngine;
using System.Collections;

public class ResultStarController : MonoBehaviour
{
    public float intervalShowTime;//间隔展示时间

    /// <summary>
    /// starListParticle must be at least as long as starList, because both are indexed together.
    /// </summary>
    public GameObject[] starList;
    public GameObject[] starListParticle;
    [System.NonSerialized]
    public int starNum;
    public void Init(int num) {
        starNum = num;
        for (int i = 0; i < starList.Length; i++) {
            starList[i].SetActive(false);
            starListParticle[i].SetActive(false);
        }
    }
    public void Refresh() {
        // Each earned star waits 0.3 seconds plus one interval per earlier star. With
        // intervalShowTime at 0.5, the stars appear at 0.3, 0.8 and 1.3 seconds, each with
        // particles 0.2 seconds later.
        float delayTM = 0.3f;
        for (int i = 0; i < starList.Length; i++)
        {
            if (i < starNum){
                StartCoroutine(ShowStar(i, delayTM));
                delayTM += intervalShowTime;
            }
         }
    }

    IEnumerator ShowStar(int index, float delayTM) {
        starList[index].SetActive(false);
        yield return new WaitForSecondsRealtime(delayTM);
        starList[index].SetActive(true);
        yield return new WaitForSecondsRealtime(0.2f);
        starListParticle[index].SetActive(true);
        // Index 2 and above all play the third-star sound.
        if (index == 0){
            USoundManager.Play("UI_结算_一星");
        }
        else if (index == 1){
            USoundManager.Play("UI_结算_二星");
        }
        else
        {
            USoundManager.Play("UI_结算_三星");
        }
    }
}
