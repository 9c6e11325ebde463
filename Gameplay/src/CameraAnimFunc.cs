/*
 * Bridges camera shots to game systems: each public method forwards to one or more singletons such
 * as the UI, the enemy manager or the player controller, and several skip the call when the needed
 * boss or UI instance is null.
 */
using UnityEngine;
public class CameraAnimFunc : MonoBehaviour
{
    public void ShowBossNameUI()
    {
        if (Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.ShowBossNameUI();
            // Time is frozen only inside the null check, so a missing UI never pauses the game
            // here.
            GameControl.Instance.SetTimeScale(0.0f);
        }
    }

    public void ShowBossDown()
    {
        Boss boss = EnemyManager.Instance.GetBossBomb1();
        if (boss == null)
            return;
        boss.SetJumpDown();
    }

    public void ShowPlayerWinAnim()
    {
        PlayerControl.Instance.PlayWinAnim();
    }

    public void ShowCompleteUI()
    {
        if (Global.Instance.uiIns != null)
        {
            Global.Instance.uiIns.ShowCompleteUI();
        }
    }

    public void SetTimeScale(float t)
    {
        GameControl.Instance.SetTimeScale(t);
    }

    public void SetBossStageStarWolfShowFog()
    {
        BossStageStarWolf boss = EnemyManager.Instance.GetBossStageStarWolf();
        if (boss == null)
            return;
        boss.SetBossStageStarWolfShowFog();
    }

    public void SetBossStageStarWolfHideFog()
    {
        BossStageStarWolf boss = EnemyManager.Instance.GetBossStageStarWolf();
        if (boss == null)
            return;
        boss.SetBossStageStarWolfHideFog();
    }

    public void ShowRoleDialog(int index)
    {
        // index must be a valid position in playerList. The camera Animator is halted at speed 0
        // and a one-second BackgroundWorker callback sets it back to 1, holding the shot while the
        // dialog shows.
        Global.Instance.uiIns.SetRoleHeadDialog(PlayerControl.Instance.playerList[index].roleId);
        PlayerControl.Instance.playerList[index].Come();
        CameraAnimation.Instance.selfAnimator.speed = 0;
        TSingleton<BackgroundWorker>.Instance.Play(1.0f, () => CameraAnimation.Instance.selfAnimator.speed = 1.0f);
    }
}
