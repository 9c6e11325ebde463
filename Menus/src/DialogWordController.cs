/*
 * Shows dialog text typewriter-style. SetDialogStr stores the string, hides the text and arms a
 * delay of delayShowTime. Update counts down that delay, then reveals the text and adds one
 * character every intervalWordTime until the string is complete. SetEnd shows the full text at
 * once. beIgnoreTime picks unscaled time, so typing continues while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWordController : MonoBehaviour
{
    public Text dialogText;
    public float delayShowTime = 0;
    public float intervalWordTime;
    public bool beIgnoreTime = false;
    public bool canClickToEnd = false;

    private string dialogStr;
    private int wordIndex = 0;
    private float curTime = 0;
    [System.NonSerialized]
    public bool beDialogAni = false;

    private bool beDelay;

    public void SetDialogStr(string str)
    {
        this.dialogStr = str;
        wordIndex = 0;
        dialogText.gameObject.SetActive(false);
        // wordIndex is 0 here, so this clears any earlier text before the new dialog appears.
        dialogText.text = dialogStr.Substring(0, wordIndex);
        beDialogAni = true;

        beDelay = true;
        curTime = delayShowTime;
    }

    public void SetEnd()
    {
        beDialogAni = false;
        dialogText.text = dialogStr;
        dialogText.gameObject.SetActive(true);
    }

    void Update()
    {
        if (!beDialogAni) return;

        curTime -= beIgnoreTime ? Time.unscaledDeltaTime : Time.deltaTime;

        if (beDelay)
        {
            if (curTime<=0)
            {
                beDelay = false;
                dialogText.gameObject.SetActive(true);
                curTime = intervalWordTime;
            }
        }
        else
        {
            if (curTime <= 0)
            {
                curTime = intervalWordTime;
                // At most one character per frame, however far curTime fell below zero, so a long
                // frame does not skip characters.
                wordIndex++;

                // For "Hi": the first tick shows "H"; the second makes wordIndex 2, which equals
                // the length, so the full text is shown and typing ends.
                if (wordIndex >= dialogStr.Length)
                {
                    dialogText.text = dialogStr;
                    if (beDialogAni)
                    {
                        SetEnd();
                    }
                }
                else
                {
                    dialogText.text = dialogStr.Substring(0, wordIndex);
                }
            }
            // Checked only after the delay. && binds tighter than ||, so a new first touch or a
            // left mouse press ends typing, each only when canClickToEnd is set.
            if (canClickToEnd && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began ||
                canClickToEnd && Input.GetMouseButtonDown(0))
            {
                if (beDialogAni)
                {
                    SetEnd();
                }
            }
        }

    }
}
