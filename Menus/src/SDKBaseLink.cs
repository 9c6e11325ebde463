/*
 * Takes a JSON object with string keys and checks each known key in turn, so one message can grant
 * several rewards. Keys 1 to 10 each grant their item once; keys 12 to 17 carry a count of how
 * many times to grant. Every grant goes through GetReward into USDKUtils.UPay. In the editor with
 * beTest set, Start feeds testStr through the same path.
 */
using LitJson;
using UnityEngine;

public class SDKBaseLink : MonoBehaviour
{
    public bool beTest;
    public string testStr;

    private void Start()
    {
        if (beTest && Application.isEditor)
        {
            MissionOrders(testStr);
        }
    }

    public void MissionOrders(string value)
    {
        print("SendMesage == " + value);
        JsonData data = JsonMapper.ToObject(value);
        // A null result ends the call before any reward is granted.
        if (data == null) return;

        print("漏单信息 == " + data.ToString());

        // Any value other than the text "0" counts, so {"2":5} still grants item 501 only once.
        if (data.ContainsKey("1") && !data["1"].ToString().Equals("0"))
        {
            GetReward(500, 1);
        }
        if (data.ContainsKey("2") && !data["2"].ToString().Equals("0"))
        {
            GetReward(501, 1);
        }
        if (data.ContainsKey("3") && !data["3"].ToString().Equals("0"))
        {
            GetReward(510, 1);
        }
        if (data.ContainsKey("4") && !data["4"].ToString().Equals("0"))
        {
            GetReward(511, 1);
        }
        if (data.ContainsKey("5") && !data["5"].ToString().Equals("0"))
        {
            GetReward(512, 1);
        }
        if (data.ContainsKey("6") && !data["6"].ToString().Equals("0"))
        {
            GetReward(513, 1);
        }
        if (data.ContainsKey("7") && !data["7"].ToString().Equals("0"))
        {
            GetReward(514, 1);
        }
        if (data.ContainsKey("8") && !data["8"].ToString().Equals("0"))
        {
            GetReward(1008, 1);
        }
        if (data.ContainsKey("9") && !data["9"].ToString().Equals("0"))
        {
            GetReward(1006, 1);
        }
        if (data.ContainsKey("10") && !data["10"].ToString().Equals("0"))
        {
            GetReward(1009, 1);
        }
        if (data.ContainsKey("12") && !data["12"].ToString().Equals("0"))
        {
            // Here the value is a count: int.Parse throws if it is not an integer, and a negative
            // count grants nothing because the loop in GetReward does not run. For example,
            // {"13":2} grants item 523 twice.
            int _value = int.Parse(data["12"].ToString());
            GetReward(522, _value);
        }
        if (data.ContainsKey("13") && !data["13"].ToString().Equals("0"))
        {
            int _value = int.Parse(data["13"].ToString());
            GetReward(523, _value);
        }
        if (data.ContainsKey("14") && !data["14"].ToString().Equals("0"))
        {
            int _value = int.Parse(data["14"].ToString());
            GetReward(524, _value);
        }
        if (data.ContainsKey("15") && !data["15"].ToString().Equals("0"))
        {
            int _value = int.Parse(data["15"].ToString());
            GetReward(525, _value);
        }
        if (data.ContainsKey("16") && !data["16"].ToString().Equals("0"))
        {
            int _value = int.Parse(data["16"].ToString());
            GetReward(526, _value);
        }
        if (data.ContainsKey("17") && !data["17"].ToString().Equals("0"))
        {
            int _value = int.Parse(data["17"].ToString());
            GetReward(515, _value);
        }
    }
    /// <summary>
    /// Calls GetPayConfigItem and GiveReward num times. The second argument is 900, 300, 20, 60000
    /// or 250000 for items 526, 525, 524, 522 and 523, and 1 for every other item.
    /// </summary>
    private void GetReward(int itemId, int num)
    {
        for (int i = 0; i < num; i++)
        {
            if (itemId == 526)
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 900, UDealPayReason.其他).GiveReward();
            }
            else if (itemId == 525)
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 300, UDealPayReason.其他).GiveReward();
            }
            else if (itemId == 524)
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 20, UDealPayReason.其他).GiveReward();
            }
            else if (itemId == 522)
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 60000, UDealPayReason.其他).GiveReward();
            }
            else if (itemId == 523)
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 250000, UDealPayReason.其他).GiveReward();
            }
            else
            {
                USDKUtils.UPay.GetPayConfigItem(itemId, 1, UDealPayReason.其他).GiveReward();
            }
        }
    }
}
