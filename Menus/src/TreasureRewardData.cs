/*
 * One treasure reward entry: its type, amount and chance value.
 */
using UnityEngine;
using System;

[Serializable]
public class TreasureRewardData
{
    public TreasureRewardType type;//物品类型
    public int num;//物品数量
    public int percent;//物品概率
}
