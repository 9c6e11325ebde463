/*
 * Implements UIInterface as the bridge from gameplay code to the in-game UI. Most calls forward to
 * the GameRunPanel singleton and do nothing when it does not exist. Many also set the UI camera
 * depth through UIScene: 1 while an overlay or effect shows, and 0 when the normal view returns.
 * CloseBtn and ShowBtn work as a pair. CloseBtn records which of the boss blood, HeTi and skill
 * controllers were active and then hides them; ShowBtn restores exactly those states. Game end
 * goes to GameResultPanel on a win or GameResurrectionPanel on a loss.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using USDKUtils;

public class UIImplementation : UIInterface
{
    /// <summary>
    /// Saved visibility of the boss blood bar, filled by CloseBtn and applied by ShowBtn; SetInit
    /// resets all three saved flags to false.
    /// </summary>
    public bool isbossBloodShow;
    private bool isHetiBtnShow;
    private bool isRoleSkillsBtnShow;

    /// <summary>
    /// Static, so it outlasts any single instance; the move tutorial gets true as its last
    /// TeachPanel.Show argument only on the first call.
    /// </summary>
    public static bool hasTeachMove;

    public void SetInit()
    {
        isbossBloodShow = false;
        isHetiBtnShow = false;
        isRoleSkillsBtnShow = false;
    }

    public void CloseBtn()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            // When beSpecialHideCommonBtn is set, nothing is saved or hidden, so the flags keep
            // their earlier values for the next ShowBtn.
            if (!UPanelBase<GameRunPanel>.Instance.beSpecialHideCommonBtn)
            {
                isbossBloodShow = UPanelBase<GameRunPanel>.Instance.bossBloodController.gameObject.activeSelf;
                isHetiBtnShow = UPanelBase<GameRunPanel>.Instance.heTiController.gameObject.activeSelf;
                isRoleSkillsBtnShow = UPanelBase<GameRunPanel>.Instance.skillController.gameObject.activeSelf;

                UPanelBase<GameRunPanel>.Instance.bossBloodController.gameObject.SetActive(false);
                UPanelBase<GameRunPanel>.Instance.heTiController.gameObject.SetActive(false);
                UPanelBase<GameRunPanel>.Instance.skillController.gameObject.SetActive(false);
                UPanelBase<GameRunPanel>.Instance.HideCommonUI();
            }            
        }
    }

    public void ShowBtn()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.bossBloodController.gameObject.SetActive(isbossBloodShow);
            UPanelBase<GameRunPanel>.Instance.heTiController.gameObject.SetActive(isHetiBtnShow);
            UPanelBase<GameRunPanel>.Instance.skillController.gameObject.SetActive(isRoleSkillsBtnShow);

            // ShowSkillBtn(false) runs only when the skill controller was visible before CloseBtn.
            if (isRoleSkillsBtnShow) {
                UPanelBase<GameRunPanel>.Instance.ShowSkillBtn(false);
            }
            UPanelBase<GameRunPanel>.Instance.ShowCommonUI();
        }
        // The depth reset runs even when GameRunPanel is missing.
        UIScene.instance.SetCameraDepth(0);
    }

    public void ShowlittleWindow()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            // Turning the mask off and then on makes it re-enable even if it was already active,
            // so its enable-time behaviour runs again; the warning, win and attack effects below
            // use the same toggle.
            UPanelBase<GameRunPanel>.Instance.skillShowMask.SetActive(false);
            UPanelBase<GameRunPanel>.Instance.skillShowMask.SetActive(true);

            UIScene.instance.SetCameraDepth(1);
        }
    }
    public void GameRunBeginCameraOver()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.skipBtn.SetActive(false);
        }
    }

    public void ShowGameTarget()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.DelayShowTarget();
        }
    }

    public void CloseLittleWindow()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.skillShowMask.SetActive(false);
        }            
    }

    public void GameComplete()
    {
        // GameRunPanel is hidden, run-time recording stops and the win is marked before any result
        // UI appears.
        USingletonMono<UPanelManager>.Instance.HidePanel<GameRunPanel>(false);
        UIScene.instance.StartRecordGameRunTime(false);
        if(UPanelBase<GameRunPanel>.Instance)
            UPanelBase<GameRunPanel>.Instance.beGameWin = true;
        // After CheckTryPushGift calls back, the result panel opens in one of two ways: as the
        // completion callback of the level-end story dialog, or directly when
        // StoryDialogPanel.Show returns false. In both cases the activeSelf check stops a second
        // copy opening.
        TryPushControl.instance.CheckTryPushGift(()=> {
            if(!StoryDialogPanel.Show(LevelDataManager.instance.GetCurChallengedLevelId(), ItemID.Role1, DialogPath.关卡结束, Vector3.zero, true, () => {
                if (!UPanelBase<GameResultPanel>.Instance || !UPanelBase<GameResultPanel>.Instance.gameObject.activeSelf)
                    GameResultPanel.Show(true);
            }))
            {
                if (!UPanelBase<GameResultPanel>.Instance || !UPanelBase<GameResultPanel>.Instance.gameObject.activeSelf)
                    GameResultPanel.Show(true);
            }            
        });
    }

    public void GameFail(int roleId)
    {
        USingletonMono<UPanelManager>.Instance.HidePanel<GameRunPanel>(false);
        GameResurrectionPanel.Show(roleId);
    }

    public void ShowBossWarningUI()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.warningObj.SetActive(false);
            UPanelBase<GameRunPanel>.Instance.warningObj.SetActive(true);
            USoundManager.Play("UI_BOSS_预警");
        }
    }

    public void ShowBossNameUI()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.SetShowBossName();
            UIScene.instance.SetCameraDepth(1);
        }
    }

    public void ShowTryRoleUI(bool wolf)
    {
        if (!wolf)
        {
            TryPanel.Show();
        }
        else {
            UIScene.instance.SetCameraDepth(1);
            // Same pattern as GameComplete: GiftHtlThreePanel_25 opens after the dialog finishes,
            // or at once when StoryDialogPanel.Show returns false.
            if (!StoryDialogPanel.Show(LevelDataManager.instance.GetCurChallengedLevelId(), ItemID.Role1, DialogPath.狼族战队试用前, Vector3.zero, true, () => {
                GiftHtlThreePanel_25.Show(true);
            }))
            {
                GiftHtlThreePanel_25.Show(true);
            }
            // saveRoleNum is set to 3 as soon as the dialog or gift panel is requested, not when
            // it closes.
            GameResultInfo.instance.saveRoleNum = 3;            
        }
    }

    public void ShowCompleteUI()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.winObj.SetActive(false);
            UPanelBase<GameRunPanel>.Instance.winObj.SetActive(true);
            UIScene.instance.SetCameraDepth(1);
        }
    }

    public bool ShowHeTiUI()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            // Opens the 机甲集气 tutorial unless that tutorial is already visible. Returns true only
            // when it opens one, and false when GameRunPanel is absent or the tutorial is already
            // showing.
            if(UPanelBase<TeachPanel>.Instance == null || !UPanelBase<TeachPanel>.Instance.gameObject.activeSelf || UPanelBase<TeachPanel>.Instance.teachType != TeachType.机甲集气)
            {
                TeachPanel.Show(TeachType.机甲集气, UPanelBase<GameRunPanel>.Instance.ShowTryHetiBtn, null,true);
                return true;
            }                
        }
        return false;
    }

    public bool ShowSkillUITeach() {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            // Uses the same guard as ShowHeTiUI, for the 合体机甲技能 tutorial, and passes
            // ShowTryHTSkillBtn as the first callback.
            if ( UPanelBase<TeachPanel>.Instance == null || !UPanelBase<TeachPanel>.Instance.gameObject.activeSelf || UPanelBase<TeachPanel>.Instance.teachType != TeachType.合体机甲技能)
            {
                TeachPanel.Show(TeachType.合体机甲技能, UPanelBase<GameRunPanel>.Instance.ShowTryHTSkillBtn, null, true);
                return true;
            }                
        }
        return false;
    }

    public void ShowHeTiBtn()
    {
    }

    public void ShowBossAttck5Effect()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.attack5Effect.SetActive(false);
            UPanelBase<GameRunPanel>.Instance.attack5Effect.SetActive(true);
            UIScene.instance.SetCameraDepth(1);
        }
    }

    public GameObject CreatUIPlayer(int itemId)
    {
        // The loader is always looked up with ItemID.Role1; itemId only chooses the model it
        // loads.
        return UIModelLoadHelp.GetUiModelLoadHelp(ItemID.Role1).LoadModel(itemId);
    }

    public void ShowSkillScreenEffect(int i)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.ShowSkillScreenEffect(i);
            UIScene.instance.SetCameraDepth(1);
        }
    }

    public void CloseSkillScreenEffect()
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.CloseSkillScreenEffect();
            UIScene.instance.SetCameraDepth(0);
        }
    }

    public void ShowSkillWord(int itemId)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.ShowSkillNameWord(itemId);
        }
    }

    public void RefreshGameTopTask(int num)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.RefreshGameTopTask(num);
        }
    }

    public void RefreshEnemyWave(int num, bool beLastWave)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.RefreshEnemyWave(num, beLastWave);
        }
    }

    public void RefreshRoleHp(PlayerType playerType, int roleId, float hpPercent)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.roleHPController.RefreshRoleHp(playerType, roleId, hpPercent);
        }
    }

    public void RefreshRoleSkill(PlayerType playType, int roleId)
    {
        if (UPanelBase<GameRunPanel>.Instance)
        {
            UPanelBase<GameRunPanel>.Instance.skillController.RefreshRoleSkill(playType, roleId);
        }
    }

    public void ShowBuff(int buffType,int num)
    {
        // buffType values 0 to 4 each map to one tip type; any other value shows no tip.
        if(buffType == 0)
        {
            GameTipsPanel.Show(GameTipType.攻击提升, "", true);
        }
        else if(buffType == 1)
        {
            GameTipsPanel.Show(GameTipType.防御提升, "", true);
        }
        else if(buffType == 2)
        {
            GameTipsPanel.Show(GameTipType.金币加成, "", true);
        }
        else if (buffType == 3)
        {
            GameTipsPanel.Show(GameTipType.生命提升, "", true);
        }
        else if (buffType == 4)
        {
            GameTipsPanel.Show(GameTipType.免疫伤害, "", true);
        }
    }

    public int GetCurFinishedMaxLevelId()
    {
        return LevelDataManager.instance.GetCurFinishedMaxLevelId();
    }

    public int GetCurChallengedLevelId()
    {
        return LevelDataManager.instance.GetCurChallengedLevelId();
    }

    public void SetTeachMove(bool teach)
    {
        if (teach)
        {
            // The completion callback ends the move tutorial in the game instance. The last
            // argument is true only on the first call, because hasTeachMove is set right after.
            TeachPanel.Show(TeachType.移动, null, () =>
            {
                Global.Instance.gameIns.EndTeachMove();
            },!hasTeachMove);
            if (!hasTeachMove)
            {
                hasTeachMove = true;
            }                
        }
        else
        {
            // With teach false, an existing TeachPanel is marked as finished; if none exists,
            // nothing happens.
            if (UPanelBase<TeachPanel>.Instance != null)
            {
                UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
            }
        }
    }

    public void SetTeachAttack(bool teach)
    {
        if (teach)
        {
            TeachPanel.Show(TeachType.自动攻击, null, () =>
            {
                Global.Instance.gameIns.EndTeachAttack();
            }, true);
        }
        else
        {
            if (UPanelBase<TeachPanel>.Instance != null)
            {
                UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
            }
        }
    }

    public void SetRoleHeadDialog(int roleId)
    {
        // Depth is raised before the null check, so it stays at 1 even when the role has no tip.
        UIScene.instance.SetCameraDepth(1);
        RoleTipWordStr roleTip = StoryDialogManager.instance.GetRoleTipWordAttr(roleId, DialogPath.第一个开场镜头);
        if (roleTip == null)
            return;
        // Existing tips are cleared first. A 头顶长条对话 dialog uses the long-bar style and any other
        // uses the round one. The leader gets its own anchor position.
        GameTipsPanel.Clear();
        GameTipType tipType = GameTipType.角色对话框_圆;
        if (roleTip.dialogType == DialogType.头顶长条对话)
        {
            tipType = GameTipType.角色对话框_长条;
        }
        if (RoleDataManager.instance.LeaderId == roleId)
        {
            GameTipsPanel.Show(tipType, roleTip.dialogStr, roleTip.anchorPosV3_Leader);
        }
        else
        {
            GameTipsPanel.Show(tipType, roleTip.dialogStr, roleTip.anchorPosV3);
        }
    }
}
