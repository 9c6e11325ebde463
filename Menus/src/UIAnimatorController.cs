/*
 * Plays a UI character's animations by setting the same named trigger on a main animator and, when
 * present, on a second driver animator. It also times the character's voice lines around these
 * animations. ShowRoleAnim is the entry point: it ignores calls while the object is inactive,
 * resets the driver's position, then sets the trigger for the requested type. Entering with UICome
 * starts a coroutine that plays the arrival voice after a delay and later allows the special idle
 * voice; beCanSpecialAudio is the flag they share. Some triggers are cleared shortly after being
 * set so that an unconsumed one does not fire later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimatorController : MonoBehaviour {

    /// <summary>
    /// This is cast to int to look up the role's worn outfit for the voice lines.
    /// </summary>
    public ItemID roleId;

    public Animator uiAnimator;
    public Animator driverAnimator;
    public UIRoleAudio uiRoleAudio;
    /// <summary>
    /// Seconds from UICome until the arrival voice plays.
    /// </summary>
    [HowinInspectorLabel("出场音效延迟")]
    public float delayComeAudio;

    /// <summary>
    /// Seconds after the arrival voice before UIIdleSpecial may play its voice. With values 1 and
    /// 2, that is 3 seconds after UICome.
    /// </summary>
    [HowinInspectorLabel("出场后点击音效延迟出现")]
    public float delayCanSpecialAudio;
    public AnimatorCorrect animatorCorrect;

    public GameObject[] weaponList;
    /// <summary>
    /// Maps animation types to whether weapons stay shown. CheckShowWeapon uses the first matching
    /// entry.
    /// </summary>
    public AnimaStateShowWeapon[] stateShowWeapon;

    public GameObject[] weaponEffect;
    public InitHideShowController initHideShow;
    /// <summary>
    /// The driver position captured in Awake and restored at the start of every ShowRoleAnim call.
    /// </summary>
    Vector3 initLocalPos;
    bool beShowTeamSpeakAudio = false;
    bool beHasHideWeapon = false;
    /// <summary>
    /// Set only by _DelayShowComeAudio. It gates the voice played with UIIdleSpecial.
    /// </summary>
    bool beCanSpecialAudio = false;
    IEnumerator DelayShowComeAudio;
    void Awake()
    {
        // Skipped without a driver, which leaves initLocalPos at zero. It is only used when a
        // driver exists.
        if (driverAnimator)
            initLocalPos = driverAnimator.transform.localPosition;
        if (initHideShow == null)
        {
            initHideShow = GetComponent<InitHideShowController>();
        }
    }

    void OnEnable()
    {
        beCanSpecialAudio = false;
        beShowTeamSpeakAudio = true;
        // This gives StopCoroutine in the UICome branch an enumerator even before any UICome has
        // been played.
        DelayShowComeAudio = _DelayShowComeAudio();
        if (initHideShow)
        {
            initHideShow.SetInitHide();
        }
    }
    IEnumerator DelayShowTeamSpeakAudio()
    {
        yield return new WaitForSeconds(2f);
        beShowTeamSpeakAudio = true;
    }

    /// <summary>
    /// Types with no entry in stateShowWeapon pass false to HideWeapon.
    /// </summary>
    void CheckShowWeapon(RoleAnimType type)
    {
        for (int i = 0; i < stateShowWeapon.Length; i++)
        {
            if (type == stateShowWeapon[i].animType)
            {
                HideWeapon(!stateShowWeapon[i].beShowWeapon);
                return;
            }
        }
        HideWeapon(false);
    }

    void HideWeapon(bool beHide)
    {
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void ShowRoleAnim(RoleAnimType type, bool beSetDriverPos = false)
    {
        // Calls are dropped while the object or a parent is inactive, since Unity cannot start
        // coroutines on an inactive object.
        if (uiAnimator == null || !gameObject.activeSelf || !gameObject.activeInHierarchy)
        {
            return;
        }
        CheckShowWeapon(type);
        if (driverAnimator)
        {
            driverAnimator.transform.localPosition = initLocalPos;
        }
        switch (type)
        {
            case RoleAnimType.UICome:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_COME);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_COME);

                // Stops any earlier arrival-voice run before starting a fresh one, so only the
                // latest UICome's voice sequence continues.
                StopCoroutine(DelayShowComeAudio);
                DelayShowComeAudio = _DelayShowComeAudio();
                StartCoroutine(DelayShowComeAudio);
                if (animatorCorrect)
                    animatorCorrect.Refresh();
                break;
            // UIComeCatain sets no trigger, though the weapon check and driver reset above still
            // run.
            case RoleAnimType.UIComeCatain:
                break;
            case RoleAnimType.UIIdleSpecial:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLESPECIAL);
                }
                var info = uiAnimator.GetCurrentAnimatorStateInfo(0);
                // The voice plays only after the arrival sequence has finished and while layer 0
                // is not already in UI_IdleSpecial, so repeated taps don't restart it.
                if (beCanSpecialAudio && !info.IsName("UI_IdleSpecial"))
                {
                    uiRoleAudio.PlayRoleSpeakAudio(RoleDataManager.instance.GetRoleWear((int)roleId), true, false);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLESPECIAL);
                // A string-based StopCoroutine stops ResetTrigger runs that were started by name,
                // so only the newest pending reset remains.
                StopCoroutine("ResetTrigger");
                StartCoroutine("ResetTrigger", RoleAnimParas.PLAYER_UI_IDLESPECIAL);
                break;

            case RoleAnimType.UIRevive:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_REVIVE);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_REVIVE);
                break;
            case RoleAnimType.UIBoxAppear:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_BOXAPPEAR);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_BOXAPPEAR);
                break;
            case RoleAnimType.UIBoxOpen:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_BOXOPEN);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_BOXOPEN);
                break;
            case RoleAnimType.UIWin:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_WIN);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_WIN);
                break;
            case RoleAnimType.UIFail:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_FAIL);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_FAIL);
                break;
            case RoleAnimType.UIMove:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_MOVE);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_MOVE);
                break;
            case RoleAnimType.UIComeMate:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_COMEMATE);
                    if(beSetDriverPos){
                        // This is applied after the reset to initLocalPos above, so the offset
                        // lasts only until the next ShowRoleAnim call.
                        driverAnimator.transform.localPosition = new Vector3(0,0.5f,0) ;
                    }
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_COMEMATE);
                break;
            case RoleAnimType.UIIdleWithoutWeapon:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLEWITHOUTWEAPON);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLEWITHOUTWEAPON);
                break;
            case RoleAnimType.UIIdleSpecialN:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLESPECIALN);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_IDLESPECIALN);
                StopCoroutine("ResetTrigger");
                StartCoroutine("ResetTrigger", RoleAnimParas.PLAYER_UI_IDLESPECIALN);
                break;
            case RoleAnimType.UIGiftCome:
                if (driverAnimator != null)
                {
                    driverAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_GIFTCOME);
                }
                uiAnimator.SetTrigger(RoleAnimParas.PLAYER_UI_GIFTCOME);
                StopCoroutine("ResetTrigger");
                StartCoroutine("ResetTrigger", RoleAnimParas.PLAYER_UI_GIFTCOME);
                break;
            default:
                // Types without a case throw rather than being ignored.
                throw new System.ArgumentOutOfRangeException("type", type, null);
        }
    }

    IEnumerator _DelayShowComeAudio()
    {
        // Cleared again here so the special idle voice stays blocked until this run finishes.
        // Stopping the run midway leaves it false.
        beCanSpecialAudio = false;
        yield return new WaitForSeconds(delayComeAudio);
        uiRoleAudio.PlayRoleSpeakAudio(RoleDataManager.instance.GetRoleWear((int)roleId), true, false);
        yield return new WaitForSeconds(delayCanSpecialAudio);
        beCanSpecialAudio = true;
    }

    IEnumerator ResetTrigger(string paras)
    {
        yield return new WaitForSeconds(0.1f);
        // After 0.1 seconds, GetBool reports whether the trigger is still pending, and only then
        // is it reset. This gives the animator a short window to consume it.
        if (uiAnimator != null && uiAnimator.gameObject.activeInHierarchy && uiAnimator.GetBool(paras))
        {
            uiAnimator.ResetTrigger(paras);
        }
    }

    public void SetWeaponEffect(bool show)
    {
        for (int i = 0; i < weaponEffect.Length; i++)
        {
            weaponEffect[i].SetActive(show);
        }

    }

    public void SetWeaponShow(bool show)
    {
        for (int i = 0; i < weaponList.Length; i++)
        {
            weaponList[i].SetActive(show);
        }
    }

    /// <summary>
    /// Defers the team voice check by one fixed-update step. The voice is skipped while layer 0 is
    /// in UI_IdleSpecialN.
    /// </summary>
    public void PlayerTeamSpecialSpeak(bool breakPre, bool playPre)
    {
        StartCoroutine(DelayShow(breakPre, playPre));
    }
    IEnumerator DelayShow(bool breakPre, bool playPre)
    {
        yield return new WaitForFixedUpdate();
        var info = uiAnimator.GetCurrentAnimatorStateInfo(0);
        if (!info.IsName("UI_IdleSpecialN"))
        {
            uiRoleAudio.PlayRoleTeamSpeakAudio(breakPre, playPre);
        }
    }

    [System.Serializable]
    public class AnimaStateShowWeapon
    {
        public RoleAnimType animType;
        public bool beShowWeapon;
    }

}


/// <summary>
/// 角色播放动画参数
/// </summary>

#region UI播放动画参数


public class RoleAnimParas
{
    /// <summary>
    /// Trigger names passed to SetTrigger and ResetTrigger. They must match the parameter names in
    /// the animators used above.
    /// </summary>
    public const string PLAYER_UI_COME = "UICome";
    public const string PLAYER_UI_COMECAPTAIN = "UIComeCaptain";
    public const string PLAYER_UI_IDLESPECIAL = "UIIdleSpecial";
    public const string PLAYER_UI_REVIVE = "UIRevive";
    public const string PLAYER_UI_BOXAPPEAR = "UIBoxAppear";
    public const string PLAYER_UI_BOXOPEN = "UIBoxOpen";
    public const string PLAYER_UI_WIN = "UIWin";
    public const string PLAYER_UI_FAIL = "UIFail";
    public const string PLAYER_UI_MOVE = "UIMove";
    public const string PLAYER_UI_COMEMATE = "UIComeMate";
    public const string PLAYER_UI_IDLEWITHOUTWEAPON = "UIIdleWithoutWeapon";
    public const string PLAYER_UI_IDLESPECIALN = "UIIdleSpecialN";
    public const string PLAYER_UI_GIFTCOME = "UIGiftCome";
    public RoleAnimParas()
    {
    }
}
#endregion
