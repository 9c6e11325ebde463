/*
 * Slides a dialog RectTransform between its starting anchored position and an offset taken from a
 * serialized list keyed by DialogShowAniType, then runs a one-shot callback when the tween ends.
 * Awake records the rest position, and SetDialogAniType computes every move relative to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StoryDialogContext : MonoBehaviour
{
    /// <summary>
    /// One entry per animation type: the offset added to the rest position and the tween length in
    /// seconds.
    /// </summary>
    [Serializable]
    public class DialogMove
    {
        public DialogShowAniType type;
        public Vector3 moveLocalPosV3;
        public float moveTime;
    }

    public RectTransform dialogContext;
    public List<DialogMove> dialogMoveList;


    Vector3 initLocalPos;

    Action aniOver;

    // Use this for initialization
    void Awake()
    {
        // Captured once, so every later move is relative to where the rect sat at Awake.
        initLocalPos = new Vector3(dialogContext.anchoredPosition3D.x, dialogContext.anchoredPosition3D.y, dialogContext.anchoredPosition3D.z);
    }

    /// <summary>
    /// Linear scan that returns the first entry whose type matches, so later duplicates are
    /// ignored; null means no entry.
    /// </summary>
    public DialogMove GetDialogMove(DialogShowAniType type)
    {
        int num = dialogMoveList.Count;
        for (int i = 0; i < num; i++)
        {
            if (dialogMoveList[i].type == type)
            {
                return dialogMoveList[i];
            }
        }
        return null;
    }

    public void SetDialogAniType(DialogShowAniType type,bool moveIn,Action _aniOver)
    {
        aniOver = _aniOver;
        DialogMove move = GetDialogMove(type);
        // With no animation, the callback runs at once and synchronously, through the same
        // completion path as a tween.
        if(type == DialogShowAniType.None || move == null)
        {
            if (aniOver != null)
            {
                aniOver();
                aniOver = null;
            }
        }
        else
        {
            // Moving in goes from rest+offset to rest, and moving out goes from rest to
            // rest+offset. For example, an offset of (0,-300,0) moving in starts 300 below rest
            // and ends at rest.
            DoAniMove(initLocalPos+(moveIn?move.moveLocalPosV3:Vector3.zero), initLocalPos + (moveIn ? Vector3.zero : move.moveLocalPosV3) , move.moveTime);
        }
    }

    void DoAniMove(Vector3 initPos,Vector3 endPos,float time)
    {
        // Snaps to the start point so the tween always begins at initPos, wherever the rect
        // currently is.
        dialogContext.anchoredPosition3D = initPos;
        // The callback is cleared after it runs so it fires once, and SetUpdate(true) runs the
        // tween on unscaled time, so it still plays while Time.timeScale is 0.
        dialogContext.DOAnchorPos3D(endPos,time).OnComplete(delegate(){
            if (aniOver != null)
            {
                aniOver();
                aniOver = null;
            }
        }).SetUpdate(true);
    }

    void DoAniScale(Vector3 initV3,Vector3 endV3)
    {
        dialogContext.transform.localScale = initV3;
        dialogContext.transform.DOScale(endV3.x, 0.5f).OnComplete(delegate(){
            if (aniOver != null)
            {
                aniOver();
                aniOver = null;
            }
        }).SetUpdate(true);
    }
}
