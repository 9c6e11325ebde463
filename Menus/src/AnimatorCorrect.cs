/*
 * Makes an Animator apply its current state at once, then holds it disabled for interTM seconds
 * before a DOTween sequence turns it back on. Refresh runs on enable when beRefreshEnable is set,
 * and after Play or SetTrigger in the two helpers.
 */
using UnityEngine;
using DG.Tweening;

public class AnimatorCorrect : MonoBehaviour
{
    public Animator thisAni;
    public float interTM;
    public bool beRefreshEnable = true;

    void Awake()
    {
        if (thisAni == null)
        {
            thisAni = GetComponent<Animator>();
        }
    }

    void OnEnable()
    {
        if (thisAni == null)
        {
            thisAni = GetComponent<Animator>();
        }

        if (beRefreshEnable)
        {
            Refresh();
        }
    }

    private void SetUpdate()
    {
        DOTween.Sequence().AppendInterval(interTM).AppendCallback(() =>
        {
            thisAni.enabled = true;
        }).Play();
    }

    public void Refresh()
    {
        thisAni.enabled = false;
        // Update(0) evaluates the pose right away while the animator is disabled, so the new state
        // shows before playback resumes.
        thisAni.Update(0f);
        SetUpdate();
    }

    public void RefreshPlay(string aniName)
    {
        thisAni.Play(aniName);
        Refresh();
    }

    public void RefreshTrigger(string trigger)
    {
        thisAni.SetTrigger(trigger);
        Refresh();
    }

}
