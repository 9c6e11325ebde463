/*
 * Declares two enums, gift push paths and gift push types. Each starts with None at 0.
 */
using UnityEngine;

public enum GiftPushPath // path  
{
    None,
    每日登陆界面关闭,
    选择队长界面,
    组成战队界面,
    地图界面,
    结算界面
}

public enum GiftPushType // gift表里面的id
{
    None,
    黄金VIP,
    王者至尊VIP,
    双VIP合体界面,
    草原三侠降临,
    狼族英勇战队,
    喜羊羊战神合体,
    灰太狼的奖励,
    青青草原的福利,
    小灰灰,
    灰太狼,
    机甲喜羊羊
}
