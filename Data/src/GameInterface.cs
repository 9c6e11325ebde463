using UnityEngine;
/// <summary>
/// game层接口
/// </summary>
public interface GameInterface {

    //使用技能
    bool StartSkill(PlayerType type);
    //获取技能的CD
    float GetSkillCd();
    //获取最大的CD
    float GetSkillMaxCd(PlayerType type);
    /// 获取角色数据
    UDataRole[] GetRoleData();
    //判断是否能使用技能
    bool CanUseSkill();
    //暂停游戏
    void PauseGame();
    //继续游戏
    void ResumeGame();
    //获取三个角色的trans
    Transform[] GetAllRoleTrans();

	//获取单个角色的trans
    Transform GetSingleRoleTrans(PlayerType type);

    //获取镜头与主角的距离
    float GetCameraDistance();

	//关闭警告UI的回调
    void BossWarningUIClosedCallBack();
	//关闭boss名字UI的回调
    void BossNameUICloseCallBack();

    /// <summary>
    /// CanUseCombine is meant to be checked before MechCombine is called.
    /// </summary>
    bool CanUseCombine();
    void MechCombine();
    ///加载进度
    float GetLoadingProgress();
    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="levelId"></param>
    void EnterGame(int levelId);
    /// <summary>
    /// 复活
    /// </summary>
    void Relive();
    /// <summary>
    /// 回到UI
    /// </summary>
    void BackToUI();

    //试玩角色之后的回调
    void TryRoleCallBack();

	//设置角色
    void SetPlayer(int[] idList);

	//跳过相机动画
    void SkipComeCamera();
	//人剑分离
    void PlayerMechSplit();
    void SkillTeachCallBack();

    /// <summary>
    /// Returns a count of enemies for the skill, as a plain int.
    /// </summary>
    int GetSkillEnemyNum();

    //重设曲线
    void ResetCurve();

	//技能模式移动结束
    void EndTeachMove();
	//技能模式攻击结束
    void EndTeachAttack();

    //金币增益
    float GetCoinUp();

    /// <summary>
    /// NeedLoad reports whether loading is still required.
    /// </summary>
    void FirstLoad();
    //是否需要重载
    bool NeedLoad();

    /// <summary>
    /// CanJieTi returns a bool; its name is used as it stands.
    /// </summary>
    bool CanJieTi();

	//角色是否在相机裁剪面的里面
	bool IsInCamera();
}
