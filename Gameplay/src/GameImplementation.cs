/*
 * Acts as the GameInterface facade, forwarding each request to scene singletons such as
 * PlayerControl, GameControl, FingerControl, PoolManager and the three
 * PlayerMain/PlayerLeft/PlayerRight members. Queries read flags and values from those singletons,
 * and commands set a field or call the singleton method that does the work. StartSkill and
 * CanUseCombine check state before acting. Time is controlled two ways: PauseGame and ResumeGame
 * write Time.timeScale directly, while the UI callbacks go through GameControl's RecoveryTimeScale
 * or SetTimeScale. SetPlayer stores the team id list that NeedLoad later compares against
 * PoolManager's loaded ids.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class GameImplementation : GameInterface
{
    /// <summary>
    /// Returns true once every gate passes, even if the chosen member is null or dead and no
    /// StartSkill call is made, so true means "not blocked" rather than "skill started".
    /// </summary>
    public bool StartSkill(PlayerType type)
    {
        if (PlayerControl.Instance == null
            || PlayerControl.Instance.isSprint
            || GameControl.Instance.isHeTi
            || !PlayerControl.Instance.isComeAniEnd
            || !GameControl.Instance.isInGame
            || !FingerControl.Instance.GetCanControl()
            || GameControl.Instance.isGameWin
            || PlayerControl.Instance.isRelive)
            return false;

        // One member already in a skill or dead blocks every member's skill; null slots in
        // playerList are skipped.
        for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
        {
            if (PlayerControl.Instance.playerList[i] != null && (PlayerControl.Instance.playerList[i].isInSkill || PlayerControl.Instance.playerList[i].isDead))
                return false;
        }
        if(type == PlayerType.队长 && PlayerMain.Instance != null && !PlayerMain.Instance.isDead) PlayerMain.Instance.StartSkill();
        else if(type == PlayerType.左&& PlayerLeft.Instance != null&& !PlayerLeft.Instance.isDead) PlayerLeft.Instance.StartSkill();
        else if(type == PlayerType.右 && PlayerRight.Instance != null&& !PlayerRight.Instance.isDead) PlayerRight.Instance.StartSkill();
        
        return true;
    }

    public float GetSkillCd()//暂时只取得主角的技能CD
    {
        return PlayerMain.Instance.GetSkillCD();
    }

    /// <summary>
    /// -1 is returned when the type has no live instance, so callers can tell "no member" apart
    /// from a real cooldown.
    /// </summary>
    public float GetSkillMaxCd(PlayerType type)
    {
        if (type == PlayerType.队长 && PlayerMain.Instance != null)return PlayerMain.Instance.GetSkillMaxCD();
        else if (type == PlayerType.左 && PlayerLeft.Instance != null) return PlayerLeft.Instance.GetSkillMaxCD();
        else if (type == PlayerType.右 && PlayerRight.Instance != null)return PlayerRight.Instance.GetSkillMaxCD();
        else return -1;
    }


    /// <summary>
    /// Entry i of the result corresponds to playerList[i], and the array length equals the list
    /// count.
    /// </summary>
    public UDataRole[] GetRoleData()
    {
        UDataRole[] data = new UDataRole[PlayerControl.Instance.playerList.Count];
        for (int i = 0; i < PlayerControl.Instance.playerList.Count; i++)
        {
            data[i] = PlayerControl.Instance.playerList[i].GetCurData();
        }
        return data;
    }

    public bool CanUseSkill()
    {
        return true;
    }

    public void PauseGame()
    {
        Time.timeScale = 0;

    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public Transform[] GetAllRoleTrans()
    {
        // Same ordering as GetRoleData: slot i holds the transform of playerList[i].
        Transform[] list = new Transform[PlayerControl.Instance.playerList.Count];

        for (int i = 0; i < list.Length; i++)
        {
            list[i] = PlayerControl.Instance.playerList[i].myTF;
        }
        return list;
    }

    public Transform GetSingleRoleTrans(PlayerType type)
    {
        // Any type other than 队长 or 左 falls through to PlayerRight.
        if(type == PlayerType.队长) return PlayerMain.Instance.myTF;
        else if(type == PlayerType.左) return PlayerLeft.Instance.myTF;
        else return PlayerRight.Instance.myTF;
    }

    public float GetCameraDistance()
    {
        // Measured from the PlayerControl object's position, not from a single member.
        return Vector3.Distance(PlayerControl.Instance.transform.position, CameraFollow.Instance.cam.transform.position);
    }

    public void BossWarningUIClosedCallBack()
    {
        // Input and time scale are restored first, then any queued camera animation is played once
        // and cleared so a later close does not replay it.
        FingerControl.Instance.SetCanControl(true);
        GameControl.Instance.RecoveryTimeScale();
        if (GameControl.Instance.curCamaraAnimData != null)
        {
            GameControl.Instance.StartCameraAnimation(GameControl.Instance.curCamaraAnimData.type, GameControl.Instance.curCamaraAnimData.target.position, 0);
            GameControl.Instance.curCamaraAnimData = null;
        }
    }
    public void BossNameUICloseCallBack()
    {
        GameControl.Instance.RecoveryTimeScale();

    }

    public bool CanUseCombine()
    {
        // Requires the first captain skill to be 变形 and mAngryValue strictly above
        // mechCombineNeedValue; with both at 100 this returns false.
        if (PlayerControl.Instance.captainSkillData != null && PlayerControl.Instance.captainSkillData[0].type == CaptainSkillType.变形 && PlayerMain.Instance.mAngryValue > PlayerControl.Instance.mechCombineNeedValue && !PlayerMain.Instance.isDead)
        {
            return true;
        }
        return false;
    }

    public void MechCombine()
    {
        // Ignored while isHeTi is already set, so a second call cannot restart the combine.
        if (GameControl.Instance.isHeTi) return;
        GameControl.Instance.RecoveryTimeScale();
        FingerControl.Instance.SetCanControl(true);
        PlayerControl.Instance.StartMechCombine();
    }

    public float GetLoadingProgress()
    {
        return GameControl.Instance.loadedPercent; 
    }

    public void EnterGame(int levelId)
    {
        GameControl.Instance.levelId = levelId;
        GameControl.Instance.EnterGame();
    }

    public void Relive()
    {
        GameControl.Instance.Relive();
    }

    public void BackToUI()
    {
        // isInGame is cleared before pools and music are released and GameControl switches back,
        // with a full GC as the last step.
        GameControl.Instance.isInGame = false;
        PoolManager.Instance.ReleaseAll();
        SoundManager.StopBgm();
        GameControl.Instance.BackToUI();
        System.GC.Collect();
    }

    public void TryRoleCallBack()
    {
        // Level 3 tries all roles; every other level tries a single one.
        if(GameControl.Instance.levelId == 3) PlayerControl.Instance.TryRoleAll();
        else PlayerControl.Instance.TryRole();
    }

    public void SetPlayer(int[] idList)
    {
        GameControl.Instance.CreatList = idList;
    }

    public void SkipComeCamera()
    {
        // Any running camera animation is stopped before DerictStart, so the skip works whether or
        // not one exists.
        if (CameraAnimation.Instance != null) CameraAnimation.Instance.StopAnimation();
        PlayerControl.Instance.DerictStart();
    }

    public void PlayerMechSplit()
    {
        PlayerControl.Instance.PlayerMechSplit();
    }

    public void SkillTeachCallBack()
    {
        GameControl.Instance.SetTimeScale(1f);
    }

    public int GetSkillEnemyNum()
    {
        // Returns 0 when GameControl is absent instead of throwing.
        if (GameControl.Instance == null) return 0;
        else return GameControl.Instance.enemyNum;
    }

    public void ResetCurve()
    {
        if (CurvedShaderManager.Instance != null) CurvedShaderManager.Instance.SetCurvedNormal(true);
    }

    public void EndTeachMove()
    {
        GameControl.Instance.EndMoveTeach();
    }
    public void EndTeachAttack()
    {
        GameControl.Instance.EndAttackTeach();

    }

    public float GetCoinUp()
    {
        // 0 means no bonus when PlayerControl is absent.
        if (PlayerControl.Instance != null) return PlayerControl.Instance.addCoinUp;
        return 0;
    }

    public void FirstLoad()
    {
        GameControl.Instance.LoadResources();
    }

    public bool NeedLoad()
    {
        int[] list = GameControl.Instance.CreatList;
        // Returns true at the first id in CreatList missing from playerBulletLoadList; an empty
        // list returns false.
        for (int i = 0; i < list.Length; i++)
        {
            if (!PoolManager.Instance.playerBulletLoadList.Contains(list[i])) return true;
        }
        return false;

    }
    public bool CanJieTi()
    {
        // && binds tighter than ||, so this blocks when PlayerMain exists and is in a skill, or
        // when jumping, sprinting, or a camera animation is active.
        if(PlayerMain.Instance != null && PlayerMain.Instance.isInSkill || (PlayerControl.Instance.isJump || PlayerControl.Instance.isSprint || GameControl.Instance.cameraAnimation.isActiveAndEnabled)) return false;
        return true;
    }

    public bool IsInCamera()
    {
        // False when GameControl or its cameraAnimation is missing, otherwise whether that
        // animation component is active and enabled.
        if (GameControl.Instance == null) return false;
        if (GameControl.Instance.cameraAnimation == null) return false;
        return GameControl.Instance.cameraAnimation.isActiveAndEnabled;
    }


}
