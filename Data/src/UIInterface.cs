/*
 * Declares the methods an implementing class provides to the game side. Most show or close
 * screens, effects and buttons, or refresh wave, task, health and skill displays. A few are
 * queries that return level ids or a bool.
 */
using UnityEngine;
/// <summary>
/// UI层接口
/// </summary>
public interface UIInterface  {

	//游戏完成
    void GameComplete();

	//游戏失败
    void GameFail(int roleId);

    //BOSS来临
    void ShowBossWarningUI();

	//Boss出现的UI
    void ShowBossNameUI();

	//试玩角色的UI
    void ShowTryRoleUI(bool isWolf);

	//显示合体按钮
    void ShowHeTiBtn();

	//显示合体ui
    bool ShowHeTiUI();
    void ShowCompleteUI();

    void ShowBossAttck5Effect();

    //展示上下窗
    void ShowlittleWindow();
    void CloseLittleWindow();

    void ShowBtn();
    void CloseBtn();

    //显示技能屏幕特效
    void ShowSkillScreenEffect(int i);
    void CloseSkillScreenEffect();

    void ShowSkillWord(int itemId);

    /// <summary>
    /// beLastWave flags whether num refers to the final enemy wave.
    /// </summary>
    void RefreshEnemyWave(int num, bool beLastWave);
    void RefreshGameTopTask(int num);
    /// <summary>
    /// hpPercent is the remaining health fraction for the role identified by playerType and roleId.
    /// </summary>
    void RefreshRoleHp(PlayerType playerType,int roleId, float hpPercent);
    //刷新角色技能
    void RefreshRoleSkill(PlayerType playerType, int roleId);

    void ShowBuff(int buffType, int num);
    //通过这个方法来获取玩家可以玩的最大的关卡
    int GetCurFinishedMaxLevelId();

    int GetCurChallengedLevelId();

    bool  ShowSkillUITeach();

    void SetTeachMove(bool teach);
    void SetTeachAttack(bool teach);

	//角色头像是否有对话框
    void SetRoleHeadDialog(int roleId);

    void GameRunBeginCameraOver();

    //显示游戏目标
    void ShowGameTarget();
}
