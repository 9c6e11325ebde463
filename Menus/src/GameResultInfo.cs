/*
 * Holds one run's result counters behind a lazily created shared instance.
 */
using UnityEngine;

public class GameResultInfo
{

    static GameResultInfo _instance;
    public static GameResultInfo instance
    {
        get
        {
            if (_instance == null)
            {
                // The parameterless constructor stores itself in _instance, so the result needs no
                // assignment here.
                new GameResultInfo();
            }
            return _instance;
        }
    }

    public GameResultInfo()
    {
        _instance = this;
    }


    //游戏时间
    public float gameTime;
    //击杀敌人数量
    public int killedEnemyNum;
    //被攻击数量
    public int beAttackedNum;
    //救了多少角色
    public int saveRoleNum;

    public void InitResultInfo()
    {
        gameTime = 0;
        killedEnemyNum = 0;
        beAttackedNum = 0;
        saveRoleNum = 3;
    }


    /// <summary>
    /// This constructor does not replace the shared instance.
    /// </summary>
    public GameResultInfo(float gameTime, int killedEnemyNum, int beAttackedNum)
    {
        this.gameTime = gameTime;
        this.killedEnemyNum = killedEnemyNum;
        this.beAttackedNum = beAttackedNum;
    }
}
