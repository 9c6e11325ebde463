/*
 * Declares an enum of fifteen teach values, numbered 0 to 14.
 */
using UnityEngine;

public enum TeachType
{
    机甲集气 = 0,
    合体机甲技能,
    移动,
    自动攻击,
    免费复活,
    免费升级1,
    免费升级2,
    战队开启,
    村长教学,
    在线奖励,
    免费升级返回,
    切换左队员蓝色指引,
    切换右队员蓝色指引,
    快速切换左队员,
    快速切换右队员
}
