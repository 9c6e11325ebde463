/*
 * Declares an enum of four level task boss values, numbered 1 to 4.
 */
using UnityEngine;


public enum LevelTaskBossType
{
    超级机器人 = 1,
    舞台巨星狼,
    超级大熊王,
    机械大螃蟹
}
