/*
 * Runs a skill button's cooldown. Init picks the normal or combined button and icon by role and
 * resets the cooldown state. After StartSkill succeeds, StartCD fills both masks and the SkillCD
 * coroutine drains them over the game's max cooldown. OnEnable restarts the coroutine, so a
 * cooldown interrupted by deactivation resumes from the stored timer. SetUnUse keeps the button
 * locked because beUnUse stops that restart, and On_Disable clears the state.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillCDController : MonoBehaviour
{
    public Transform nomalSkillBtn;
    public Transform htSkillBtn;

    public Image roleSkillIcon;
    public Image roleSkillIcon_special;

    private float CD;

    public Image CDMask;
    public Image HTCDMask;

    private bool isCDing = false;
    private PlayerType playerType = PlayerType.NONE;

    public GameObject effect;

    private bool beUnUse;

    public bool IsCDing
    {
        get { return isCDing; }
    }

    float timer = 0;

    [NonSerialized]
    public int roleId;

    Transform initParent;
    Vector3 initLocalPos;

    void Awake()
    {
        initParent = transform.parent;
        initLocalPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    public void Init(int _roleId, bool ht)
    {
        roleId = _roleId;
        // && binds tighter than ||, so this is (1009 and ht) or 1010. Role 1009 without ht uses
        // the special icon only when it is assigned; every other role uses the normal icon.
        if (roleId == 1009 && ht || roleId == 1010)
        {
            nomalSkillBtn.gameObject.SetActive(false);
            htSkillBtn.gameObject.SetActive(true);
        }
        else if (roleId == 1009 && roleSkillIcon_special != null)
        {
            nomalSkillBtn.gameObject.SetActive(true);
            htSkillBtn.gameObject.SetActive(false);
            if (roleSkillIcon != null)
                roleSkillIcon.gameObject.SetActive(false);
            roleSkillIcon_special.gameObject.SetActive(true);
            ImageUtil.SetSprite(roleSkillIcon_special, RoleDataManager.instance.GetRoleIconSprite(roleId));
        }
        else
        {
            nomalSkillBtn.gameObject.SetActive(true);
            htSkillBtn.gameObject.SetActive(false);
            if (roleSkillIcon != null)
            {
                if (roleSkillIcon != null)
                    roleSkillIcon.gameObject.SetActive(true);
                ImageUtil.SetSprite(roleSkillIcon, RoleDataManager.instance.GetRoleIconSprite(roleId));
            }

            if (roleSkillIcon_special != null)
                roleSkillIcon_special.gameObject.SetActive(false);
        }

        isCDing = false;
        CDMask.gameObject.SetActive(false);
        HTCDMask.gameObject.SetActive(false);
        effect.SetActive(false);
        timer = 0;
        beUnUse = false;
    }

    public void SetPlayerType(PlayerType _playerType)
    {
        playerType = _playerType;
    }

    public void SetUnUse()
    {
        // isCDing makes clicks return early, and beUnUse stops OnEnable from restarting the
        // coroutine, so the button stays full-masked.
        isCDing = true;
        beUnUse = true;
        CDMask.fillAmount = 1;
        HTCDMask.fillAmount = 1;
        CDMask.gameObject.SetActive(true);
        CDMask.gameObject.SetActive(true);
        effect.SetActive(false);
    }

    public void OnEnable()
    {
        if (beUnUse) return;
        // If no cooldown is running, the loop exits at once because isCDing is false.
        StartCoroutine(SkillCD());
    }

    /// <summary>
    /// Not a Unity callback because of its name, so it runs only when called. It resets the
    /// cooldown and shows the ready effect.
    /// </summary>
    public void On_Disable()
    {
        isCDing = false;
        CDMask.gameObject.SetActive(false);
        HTCDMask.gameObject.SetActive(false);
        effect.SetActive(true);
        timer = 0;
    }


    public void StartCD()
    {
        isCDing = true;
        CDMask.fillAmount = 1;
        HTCDMask.fillAmount = 1;
        HTCDMask.gameObject.SetActive(true);
        CDMask.gameObject.SetActive(true);
        effect.SetActive(false);
        // The cooldown length is re-read on each start for the current player type.
        CD = TSingleton<Global>.Instance.gameIns.GetSkillMaxCd(playerType);
        // The coroutine starts only while the run panel and skill controller are active; otherwise
        // OnEnable starts it later.
        if (UPanelBase<GameRunPanel>.Instance != null && UPanelBase<GameRunPanel>.Instance.gameObject.activeSelf && UPanelBase<GameRunPanel>.Instance.skillController.gameObject.activeSelf)
        {
            StartCoroutine(SkillCD());
        }
    }

    IEnumerator SkillCD()
    {
        while (isCDing)
        {
            timer += Time.deltaTime;
            // Once the timer passes CD, the cooldown still waits for CanUseSkill with the masks at
            // zero fill. E.g. with CD 10 and timer 4, the fill is 0.6.
            if (timer >= CD && TSingleton<Global>.Instance.gameIns.CanUseSkill())
            {
                timer = 0;
                isCDing = false;
                CDMask.gameObject.SetActive(false);
                HTCDMask.gameObject.SetActive(false);
                break;
            }
            CDMask.fillAmount = Mathf.Max(0, (1 - timer / CD));
            HTCDMask.fillAmount = Mathf.Max(0, (1 - timer / CD));
            yield return null;
        }
    }

    public void OnClickToSkillBtn()
    {
        // Clicks are refused when the run panel disallows them or a cooldown is running.
        if (UPanelBase<GameRunPanel>.Instance && !UPanelBase<GameRunPanel>.Instance.BeCanClickSkill())
        {
            return;
        }
        if (IsCDing)
        {
            return;
        }
        bool beUsed = TSingleton<Global>.Instance.gameIns.StartSkill(playerType);
        if (beUsed)
        {
            StartCD();
            // During the combined-skill teaching step, a successful use finishes the teach and
            // hides its highlight transform after reparenting it.
            if (TeachPanel.Instance != null && TeachPanel.Instance.gameObject.activeSelf &&
                TeachPanel.Instance.GetCurTeach() == TeachType.合体机甲技能)
            {
                TeachPanel.Instance.SetTeachOver(true);
                TSingleton<Global>.Instance.gameIns.SkillTeachCallBack();
                UPanelBase<GameRunPanel>.Instance.skillController.teachHTSkillTF.SetParent(
                    UPanelBase<GameRunPanel>.Instance.skillController.transform);
                UPanelBase<GameRunPanel>.Instance.skillController.teachHTSkillTF.gameObject
                    .SetActive(false);
            }
        }
    }
}
