using System;
using UnityEngine;

[Serializable]
public enum GameTipType
{
    /// <summary>
    /// The position of each entry is its value, so new tips go at the end.
    /// </summary>
    提示字,
    升级成功,
    购买成功,
    进阶成功,//addtional
    战队开启,
    在线奖励开启,
    关卡未解锁,
    攻击提升, //addtional
    防御提升, //addtional
    金币加成, //addtional
    生命提升, //addtional
    角色对话框_长条,
    角色对话框_圆,
    免疫伤害, //addtional
    战力提升  //addtional
}
