/*
 * Tweens one Transform's local position and local rotation toward offsets from where it stands
 * when each move starts. Call SetTrans first. SetPosMove and SetRotMove then record their start
 * values, and each Update(dt) advances both moves independently. IsComplete turns true once
 * neither move is running.
 */
using UnityEngine;

/// <summary>
/// 对一个障碍的组件动画信息，只能实现一个（多动画一个逻辑）
/// </summary>
public class ObstacleMultAnimMoveVO
{
    Transform trans;
    Vector3 posstart;
    Vector3 posEnd;
    float posTime;
    bool isPos = false;
    float posTimeCurr = 0;
    Vector3 rotstart;
    Vector3 rotEnd;
    float rotTime;
    bool isRot = false;
    float rotTimeCurr = 0;

    public void SetTrans(Transform transVal)
    {
        trans = transVal;
    }

    public void SetPosMove(Vector3 endVec, float totalTime)
    {
        // A zero or negative duration is ignored and leaves any running move as it was, so the
        // later division by posTime never divides by zero.
        if (totalTime <= 0)
            return;

        isPos = true;
        posstart = trans.localPosition;
        // The target is relative to the start: start (0,1,0) plus endVec (2,0,0) gives an end of
        // (2,1,0).
        posEnd = endVec + posstart;
        posTime = totalTime;
        posTimeCurr = 0;
    }
    public void SetRotMove(Vector3 endVec, float totalTime)
    {
        if (totalTime <= 0)
            return;

        isRot = true;
        rotstart = trans.localRotation.eulerAngles;
        rotEnd = endVec + rotstart;
        rotTime = totalTime;
        rotTimeCurr = 0;
    }

    public void Update(float dt)
    {
        // If the transform is unset or destroyed, both moves are cancelled, so IsComplete reports
        // true.
        if(trans == null)
        {
            isPos = false;
            isRot = false;
            return;
        }

        if (isPos)
        {
            posTimeCurr += dt;

            // Vector3.Lerp clamps t to 1, so a last frame that overshoots the time still lands
            // exactly on posEnd.
            trans.localPosition = Vector3.Lerp(posstart, posEnd, posTimeCurr / posTime);
            if(posTimeCurr >= posTime)
            {
                isPos = false;
            }
        }
        if(isRot)
        {
            rotTimeCurr += dt;

            // The Euler angles are interpolated component by component rather than by the shortest
            // arc, so Y going from 0 to 270 sweeps the full 270 degrees.
            trans.localRotation = Quaternion.Euler( Vector3.Lerp(rotstart, rotEnd, rotTimeCurr / rotTime));
            if (rotTimeCurr >= rotTime)
            {
                isRot = false;
            }
        }
    }

    public bool IsComplete()
    {
        return !isRot && !isPos;
    }
}
