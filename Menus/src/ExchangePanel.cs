/*
 * Redeems a typed gift code. After checking for a network connection, it sends the code through
 * the SDK. On success it closes the panel, applies each granted entry and shows a tip naming what
 * was gained. Each entry in the response's data list is a string of underscore-separated numbers,
 * and the first field picks the kind of grant.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ExchangePanel : UPanelBase<ExchangePanel>, UiCommonInf {
    public UnityEngine.UI.Text cdKeyText;
    public void OnClickToConfirm()
    {
        USoundManager.Play("UI_按钮_购买");
        if (!USDKUtils.UCommon.IsHaveInternet)
        {
            GameTipsPanel.Show(GameTipType.提示字, "请保持网络连接");
            return;
        }
        // The callback receives a success flag and the raw JSON text. On failure nothing is
        // granted and the panel stays open.
        USDKUtils.UCommon.GetCDKeyData(cdKeyText.text, (result, data) =>
        {
            Debug.LogError(data);
            if (result)
            {
                HidePanelSelf(true);
                string str = "恭喜获得";
                Dictionary<string, object> XMLInfoDic = Json.Deserialize(data) as Dictionary<string, object>;
                List<object> list = XMLInfoDic["data"] as List<object>;
                foreach (object n in list)
                {
                    string[] s = n.ToString().Split('_');
                    switch (int.Parse(s[0]))
                    {
                        //解锁关卡
                        case 3:
                            // Unlock entry: a second field of -1 sets the finished maximum one
                            // below the highest level id. Otherwise the third field is the target
                            // level, so 3_0_10 marks level 9 as finished. Both branches replace
                            // the tip text built so far.
                            if (int.Parse(s[1]) == -1)
                            {
                                LevelDataManager.instance.SetCurFinishedMaxLevelId(LevelDataManager.instance.GetMaxLevelId() - 1);
                                Debug.LogError("解锁关卡\t解锁全关卡");
                                str = "解锁全关卡";
                            }
                            else
                            {
                                LevelDataManager.instance.SetCurFinishedMaxLevelId(int.Parse(s[2]) - 1);
                                Debug.LogError("解锁关卡\t解锁到" + int.Parse(s[2]) + "关");
                                str = "解锁到第" + int.Parse(s[2]) + "关";
                            }
                            break;
                        //奖励道具
                        case 1:
                            // Item entry: the second field is the item id and the third is the
                            // count. So 1_7_50 adds 50 of item 7, unless 7 is one of the gift ids
                            // below.
                            int itemId = int.Parse(s[1]);
                            int itemNum = int.Parse(s[2]);
                            switch (itemId)
                            {
                                case 500://炸炸礼包
                                case 501://小喇叭礼包
                                case 510://战斗军备礼包
                                case 511://万套口袋
                                case 512://火焰局礼物
                                case 513://彩虹局礼物
                                case 514://现金礼物1
                                case 515://现金礼物2
                                    //礼包发放
                                    if (UDataSupportExternal.CheckGiftCanBuy(itemId))
                                    {
                                        USDKUtils.UPay.GetPayConfigItem(itemId, 1, UDealPayReason.礼品码兑换).GiveReward();
                                    }
                                    str += UDataSupport.Instance.GetItemName(itemId) + ",";
                                    break;
                                default:
                                    UDataSupport.Instance.AddItemCount(itemId, itemNum);
                                    str += itemNum + "个" + UDataSupport.Instance.GetItemName(itemId) + ",";
                                    break;
                            }
                            break;
                    }
                }
                GameTipsPanel.Show(GameTipType.提示字, str, false);
            }
        });
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(true);
    }
}
