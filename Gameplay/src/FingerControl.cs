/*
 * Turns left-mouse input in the Windows editor, or the first touch on Android, into calls on
 * PlayerControl that start and end attacks, move by screen deltas and start auto attack on
 * release. Update gates this each frame. While the player isn't ready, the game isn't running,
 * time is paused, the game is won, a camera animation plays or control is off, it ends both attack
 * modes and marks the logic interrupted. During that time it only tracks whether a press is held.
 * On the next ungated frame, the platform handler uses that mark to reset movement and restart the
 * attack from the current pointer position. SetCanControl and Reset let other code switch control
 * and clear press state.
 */
using UnityEngine;
/// <summary>
/// 手指控制相关
/// </summary>
public class FingerControl : TSingleton< FingerControl>
{
    /// <summary>
    /// 是否触摸
    /// </summary>
    public bool isTouch;
    public float skillInvertal = 1.0f;
    private float mSkillInvertal = 0.0f;
    private int skillTouchCount;
    private bool isCanControl = true;
    private UnityEngine.Vector3 lastMousePos;
    private UnityEngine.Vector2 curTouchPos;
    public string clickEffect = "Glow_dianji";
    /// <summary>
    /// Set on every gated frame and consumed once by the next handler call, so the resume steps run
    /// only on the first frame after a gated stretch.
    /// </summary>
    private bool isInterruptLogic = false;

    private void Start()
    {
        isTouch = false;
        // Registers with GameControl so other code can reach this component there.
        GameControl.Instance.fingerControl = this;
    }


    private void Update()
    {
        // Any one of these conditions stops input handling for the frame. Attacks are ended on
        // every such frame, so the resume branch has to start them again.
        if (PlayerControl.Instance == null || !PlayerControl.Instance.isComeAniEnd || !GameControl.Instance.isInGame || GameControl.Instance.isHeTi || !this.isCanControl || Time.timeScale == 0 || GameControl.Instance.isGameWin || isCameraAni())
        {
            isInterruptLogic = true;
            if (PlayerControl.Instance != null && PlayerControl.Instance.isAutoAttack) PlayerControl.Instance.EndAutoAttack();
            if (PlayerControl.Instance != null && PlayerControl.Instance.isAttack) PlayerControl.Instance.EndAttack();
            // Tracking the held press while gated tells the resume branch whether the player is
            // still pressing.
            if (Input.GetMouseButton(0) || Input.touchCount > 0) isTouch = true;
            else isTouch = false;
        }
        else
        {
            // Only these two platforms have a handler; elsewhere no input is read, though the
            // interval timer still advances.
            if (Application.platform == RuntimePlatform.WindowsEditor) OnWindowsControl();
            else if (Application.platform == RuntimePlatform.Android) OnAndroidControl();
            this.mSkillInvertal += Time.deltaTime;
        }
    }

    /// <summary>
    /// windows版手势操作
    /// </summary>
    private void OnWindowsControl()
    {
        // The right button is checked before the interrupt and left-button logic and does not
        // depend on them.
        if (Input.GetMouseButtonDown(1))
        {
            PlayerControl.Instance.StartMechCombine();
        }

        if (isInterruptLogic)
        {
            if (isTouch)
            {
                // Clears movement, restarts the attack and re-anchors lastMousePos so the first
                // drag after resuming is measured from now, not from before the pause.
                PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, true);
                PlayerControl.Instance.ResetPos();
                PlayerControl.Instance.EndAttack();
                lastMousePos = UnityEngine.Input.mousePosition;
                if (isCanControl) PlayerControl.Instance.StartAttack();
            }
            isInterruptLogic = false;
        }

        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            // If the press was already tracked during a gated stretch, the anchor and the
            // FingerEffect event are skipped and only the attack logic runs.
            if (!isTouch)
            {
                lastMousePos = UnityEngine.Input.mousePosition;
                UGameEventDispatcher.dispatcherEvent(null, new FingerEffect(new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, UnityEngine.Input.mousePosition.z)));
                isTouch = true;
            }
            if (isCanControl) PlayerControl.Instance.StartAttack();
            if (PlayerControl.Instance.isAutoAttack) PlayerControl.Instance.EndAutoAttack();
        }
        if (UnityEngine.Input.GetMouseButton(0) && isTouch)
        {
            if (PlayerControl.Instance.isAutoAttack) PlayerControl.Instance.EndAutoAttack();
            if (!PlayerControl.Instance.isAttack) PlayerControl.Instance.StartAttack();
            if (isCanControl)
            {
                // The first OnMove argument is clamped to the screen, but the delta uses the raw
                // position. With a screen width of 1080, the mouse at x 1100 and the last position
                // at x 1000, OnMove gets x 1080 and a delta of 100. The next anchor is then 1080.
                if (UnityEngine.Input.mousePosition != this.lastMousePos)
                {
                    var mpos = UnityEngine.Input.mousePosition;
                    if (mpos.x > UnityEngine.Screen.width) mpos.x = UnityEngine.Screen.width;
                    if (mpos.x < 0) mpos.x = 0;
                    if (mpos.y > UnityEngine.Screen.height) mpos.y = UnityEngine.Screen.height;
                    if (mpos.y < 0) mpos.y = 0;
                    PlayerControl.Instance.OnMove(mpos, lastMousePos, UnityEngine.Input.mousePosition - lastMousePos, false);
                    if (PlayerControl.Instance.isOrigin) PlayerControl.Instance.StartManualMove();
                    lastMousePos = mpos;
                }
                else PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, false);
            }
        }
        else if (UnityEngine.Input.GetMouseButtonUp(0) || !UnityEngine.Input.GetMouseButton(0))
        {
            // This branch runs on every frame the left button is up, not only on release. The
            // isAutoAttack check keeps auto attack from being started again each idle frame.
            if (isCanControl)
            {
                PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, true);
                PlayerControl.Instance.ResetPos();
                if (GameControl.Instance.isCanAutoAttack && !PlayerControl.Instance.isAutoAttack && !GameControl.Instance.isGameWin && !isCameraAni()) PlayerControl.Instance.StartAutoAttack();
                else if (!GameControl.Instance.isCanAutoAttack && PlayerControl.Instance.isAttack)
                {
                    PlayerControl.Instance.EndAttack();
                }
            }
            isTouch = false;
        }
    }

    /// <summary>
    /// 安卓版手势操作
    /// </summary>
    private void OnAndroidControl()
    {
        if (isInterruptLogic)
        {
            // Android resumes only if a touch still exists, since touch 0 is read for the new
            // anchor.
            if (isTouch && UnityEngine.Input.touchCount > 0)
            {
                PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, true);
                PlayerControl.Instance.ResetPos();
                PlayerControl.Instance.EndAttack();
                curTouchPos = UnityEngine.Input.GetTouch(0).position;
                if (isCanControl) PlayerControl.Instance.StartAttack();
            }
            isInterruptLogic = false;
        }

        // Only touch 0 is read, and its phase picks the branch; the effect event here carries a z
        // of 0.
        if (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began)
        {
            if (!isTouch)
            {
                curTouchPos = UnityEngine.Input.GetTouch(0).position;
                isTouch = true;
                UGameEventDispatcher.dispatcherEvent(null, new FingerEffect(new UnityEngine.Vector3(UnityEngine.Input.GetTouch(0).position.x, UnityEngine.Input.GetTouch(0).position.y, 0)));
            }
            if (isCanControl) PlayerControl.Instance.StartAttack();
            if (PlayerControl.Instance.isAutoAttack) PlayerControl.Instance.EndAutoAttack();
        }
        if (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved)
        {
            if (PlayerControl.Instance.isAutoAttack) PlayerControl.Instance.EndAutoAttack(); 
            if (isCanControl)
            {
                if(UnityEngine.Input.GetTouch(0).position != curTouchPos)
                {
                    // The delta is measured from the previous touch position, which then becomes
                    // the new anchor.
                    PlayerControl.Instance.OnMove(UnityEngine.Input.GetTouch(0).position, curTouchPos, UnityEngine.Input.GetTouch(0).position - curTouchPos, false);
                    if (PlayerControl.Instance.isOrigin) PlayerControl.Instance.StartManualMove(); 
                    curTouchPos = UnityEngine.Input.GetTouch(0).position;
                }
                PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, false);
            }
        }
        // && binds tighter than ||, so this means touch 0 has ended or there are no touches at
        // all. It therefore runs on every frame without a touch. A Stationary or Canceled phase
        // matches none of these three branches.
        if (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended || UnityEngine.Input.touchCount == 0)
        {
            if (isCanControl)
            {
                PlayerControl.Instance.OnMove(UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, true);
                PlayerControl.Instance.ResetPos();
                if (GameControl.Instance.isCanAutoAttack && !PlayerControl.Instance.isAutoAttack && !GameControl.Instance.isGameWin && !isCameraAni()) PlayerControl.Instance.StartAutoAttack();
                else if (!GameControl.Instance.isCanAutoAttack)
                {
                    // Unlike the Windows branch, this ends the attack without checking isAttack
                    // first.
                    PlayerControl.Instance.EndAttack();
                }
            }
            isTouch = false;
        }
    }

    /// <summary>
    /// 设置是否可操作
    /// </summary>
    /// <param name="flag"></param>
    public void SetCanControl(bool flag)
    {
        this.isCanControl = flag;
        if (!flag)
        {
            // Losing control ends both attack modes at once rather than waiting for the next gated
            // Update.
            PlayerControl.Instance.EndAutoAttack();
            PlayerControl.Instance.EndAttack();
        }
        // Regaining control with a press held restarts the attack and re-anchors so the first move
        // has no jump; off the Windows editor this reads touch 0 when a touch exists.
        if (flag && isTouch && !isCameraAni())
        {
            PlayerControl.Instance.StartAttack();
            if (Application.platform == RuntimePlatform.WindowsEditor) lastMousePos = UnityEngine.Input.mousePosition;
            else if (UnityEngine.Input.touchCount > 0) curTouchPos = UnityEngine.Input.GetTouch(0).position;
        }
    }

    public bool GetCanControl()
    {
        return isCanControl;
    }

    /// <summary>
    /// Clears only the local flags and calls nothing on PlayerControl, so any attack in progress is
    /// left as it is.
    /// </summary>
    public void Reset()
    {
        isInterruptLogic = false;
        isTouch = false;
    }

    private bool isCameraAni()
    {
        // A camera animation counts as playing while its GameObject is active in itself. With no
        // animation assigned, input is never gated for this reason.
        if (GameControl.Instance.cameraAnimation != null)
        {
            return GameControl.Instance.cameraAnimation.gameObject.activeSelf;
        }
        return false;
    }
}
