// Stand-in for the mobile SDK (USDKUtils): prices and payments. Prices come from the pay config that
// ships with the SDK (Resources/SDK/PayConfig.txt). Coins (item 2), diamonds (item 1) and items paid
// as fragments are taken through UDataSupport.Instance; a real-money price goes to carrier billing,
// which answers unpaid unless a test has set CarrierBillingPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace USDKUtils
{
    public static class UPay
    {
        private const int DiamondId = 1;
        private const int CoinId = 2;

        /// <summary>
        /// One row of the pay config: the price of one unit (购买), of one level (升级), of one grade
        /// step (进阶) or of a whole one-key max level (一键满级).
        /// </summary>
        private class ConfigRow
        {
            public int count = 1;
            public int priceInFen;
            public int priceInCoin;
            public int priceInDiamond;
            public List<UPayFragment> priceInFragments = new List<UPayFragment>();
            public string giveReward = "";
        }

        private static Dictionary<string, ConfigRow> config;

        /// <summary>There is a way to pay (carrier billing), so the game's pay pages stay on.</summary>
        public static bool IsCanPay
        {
            get { return true; }
        }

        /// <summary>What carrier billing answers. Only a test sets it; the game always meets unpaid.</summary>
        public static bool CarrierBillingPaid { get; set; }

        private static void LoadConfig()
        {
            if (config != null)
                return;
            config = new Dictionary<string, ConfigRow>();
            TextAsset file = Resources.Load<TextAsset>("SDK/PayConfig");
            if (file == null)
            {
                Debug.LogError("SDK/PayConfig is missing");
                return;
            }
            string[] lines = file.text.Replace("\r", "").Split('\n');
            List<string> columns = new List<string>(lines[0].Split('\t'));
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                    continue;
                string[] cells = lines[i].Split('\t');
                Func<string, string> cell = name => columns.IndexOf(name) < cells.Length ? cells[columns.IndexOf(name)].Trim() : "";
                ConfigRow row = new ConfigRow();
                int.TryParse(cell("priceInFen"), out row.priceInFen);
                int.TryParse(cell("priceInCoin"), out row.priceInCoin);
                int.TryParse(cell("priceInDiamond"), out row.priceInDiamond);
                foreach (string pair in cell("priceInFragments").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split('_');
                    row.priceInFragments.Add(new UPayFragment(int.Parse(parts[0]), int.Parse(parts[1])));
                }
                if (!int.TryParse(cell("count"), out row.count) || row.count < 1)
                    row.count = 1;
                row.giveReward = cell("giveReward");
                config[cell("id") + "/" + cell("kind")] = row;
            }
        }

        /// <summary>
        /// The price of numberBuy of an item. For a role numberBuy is a level: 1 buys it, more prices
        /// the upgrade to that level, a negative number prices grade step -numberBuy; a one-key max
        /// level has a price of its own. Coin and diamond prices tell in priceInLess how much the
        /// player lacks. log: whether the SDK logs the price it gives.
        /// </summary>
        public static UPayItem GetPayConfigItem(int id, int numberBuy = 1, UDealPayReason reason = UDealPayReason.购买, bool log = true)
        {
            LoadConfig();
            string kind;
            int times;
            if (reason == UDealPayReason.一键满级)
            {
                kind = "一键满级";
                times = 1;
            }
            else if (numberBuy < 0)
            {
                kind = "进阶";
                times = -numberBuy;
            }
            else if (numberBuy > 1 && config.ContainsKey(id + "/升级"))
            {
                kind = "升级";
                times = numberBuy;
            }
            else
            {
                kind = "购买";
                times = numberBuy;
            }

            UPayItem item = new UPayItem();
            item.id = id;
            item.count = numberBuy;
            ConfigRow row;
            if (!config.TryGetValue(id + "/" + kind, out row))
            {
                Debug.LogWarning("No " + kind + " price for item " + id + " in SDK/PayConfig");
                return item;
            }
            // A row prices count units: the price of times units is scaled from it, in whole fen.
            item.priceInRMB = (int)Math.Round((double)row.priceInFen * times / row.count) / 100f;
            item.priceInCoin = (int)Math.Round((double)row.priceInCoin * times / row.count);
            item.priceInDiamond = (int)Math.Round((double)row.priceInDiamond * times / row.count);
            foreach (UPayFragment f in row.priceInFragments)
                item.priceInFragments.Add(new UPayFragment(f.itemId, f.Count * times));
            if (item.priceInCoin > 0)
                item.priceInLess = Math.Max(0, item.priceInCoin - UDataSupport.Instance.GetItemCount(CoinId));
            else if (item.priceInDiamond > 0)
                item.priceInLess = Math.Max(0, item.priceInDiamond - UDataSupport.Instance.GetItemCount(DiamondId));
            if (kind == "购买")
            {
                item.isBuy = 1;
                string reward = "";
                foreach (string entry in (row.giveReward.Length > 0 ? row.giveReward : "1$" + id + "$1$$").Split(new[] { "$$" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = entry.Split('$');
                    reward += item.isBuy + "$" + parts[1] + "$" + int.Parse(parts[2]) * numberBuy + "$$";
                }
                item.giveReward = reward;
            }
            if (log)
                Debug.Log("UPay: " + id + " x" + numberBuy + " (" + reason + ") costs RMB " + item.priceInRMB + ", coin " + item.priceInCoin + ", diamond " + item.priceInDiamond);
            return item;
        }

        /// <summary>
        /// Buys count of an item (priced from the config when item is null), gives what it names and
        /// answers (result, count, the item paid with: 0 for real money). With needCheckConfirm, a
        /// coin or diamond shortfall is offered for real money through ShowCurrencyConfirmDialog.
        /// showSdkTip: whether the SDK shows a tip of its own; the stand-in draws none.
        /// </summary>
        public static void Buy(UPayItem item, int itemId, int count, int chargePageId, bool needCheckConfirm, Action<UPayResult, int, int> callback, bool showSdkTip = true)
        {
            if (item == null)
                item = GetPayConfigItem(itemId, count);
            Pay(item, chargePageId, needCheckConfirm, (result, paidWith) =>
            {
                if (result.code == UPayResultCode.Success)
                    item.GiveReward();
                if (callback != null)
                    callback(result, count, paidWith);
            });
        }

        /// <summary>
        /// Pays an item's upgrade to level (priced from the config when item is null) and raises its
        /// level; a negative level is a grade step, which the game records itself.
        /// </summary>
        public static void Upgrade(UPayItem item, int itemId, int level, int chargePageId, Action<UPayResult, int, int> callback, bool showSdkTip = true)
        {
            if (item == null)
                item = GetPayConfigItem(itemId, level, UDealPayReason.升级);
            Pay(item, chargePageId, true, (result, paidWith) =>
            {
                if (result.code == UPayResultCode.Success && level > 0)
                    UDataSupport.Instance.UpgradeItemLevel(itemId, level);
                if (callback != null)
                    callback(result, level, paidWith);
            });
        }

        /// <summary>Pays a one-key max level (priced from the config when item is null) and raises the role to maxLevel.</summary>
        public static void QuickUpgrade(UPayItem item, int roleId, int maxLevel, int chargePageId, Action<UPayResult, int, int> callback, bool showSdkTip = true)
        {
            if (item == null)
                item = GetPayConfigItem(roleId, maxLevel, UDealPayReason.一键满级);
            Pay(item, chargePageId, true, (result, paidWith) =>
            {
                if (result.code == UPayResultCode.Success)
                    UDataSupport.Instance.UpgradeItemLevel(roleId, maxLevel);
                if (callback != null)
                    callback(result, maxLevel, paidWith);
            });
        }

        /// <summary>Fragments when the player holds them all, else coins, else diamonds, else real money.</summary>
        private static void Pay(UPayItem item, int chargePageId, bool needCheckConfirm, Action<UPayResult, int> done)
        {
            UDataSupport data = UDataSupport.Instance;
            List<UPayFragment> fragments = item.priceInFragments ?? new List<UPayFragment>();
            if (fragments.Count > 0 && fragments.TrueForAll(f => data.GetItemCount(f.itemId) >= f.Count))
            {
                foreach (UPayFragment f in fragments)
                    data.UseItemCount(f.itemId, f.Count);
                done(new UPayResult(UPayResultCode.Success, "支付成功"), fragments[0].itemId);
            }
            else if (item.priceInCoin > 0)
                PayInCurrency(CoinId, item.priceInCoin, chargePageId, needCheckConfirm, done);
            else if (item.priceInDiamond > 0)
                PayInCurrency(DiamondId, item.priceInDiamond, chargePageId, needCheckConfirm, done);
            else if (item.priceInRMB > 0)
                CarrierBilling(item.priceInRMB, paid => done(paid ? new UPayResult(UPayResultCode.Success, "支付成功") : new UPayResult(UPayResultCode.Fail, "支付失败"), 0));
            else
                done(new UPayResult(UPayResultCode.Fail, fragments.Count > 0 ? "碎片不足" : "没有价格"), 0);
        }

        private static void PayInCurrency(int currencyId, int price, int chargePageId, bool needCheckConfirm, Action<UPayResult, int> done)
        {
            UDataSupport data = UDataSupport.Instance;
            if (data.UseItemCount(currencyId, price))
            {
                done(new UPayResult(UPayResultCode.Success, "支付成功"), currencyId);
                return;
            }
            if (!needCheckConfirm)
            {
                done(new UPayResult(UPayResultCode.Fail, "余额不足"), currencyId);
                return;
            }
            int lack = price - data.GetItemCount(currencyId);
            UPayItem topUp = GetPayConfigItem(currencyId, lack);
            data.ShowCurrencyConfirmDialog(currencyId, lack, chargePageId, topUp.priceInRMB, "余额不足", ok =>
            {
                if (!ok)
                {
                    done(new UPayResult(UPayResultCode.Cancel, "取消支付"), currencyId);
                    return;
                }
                CarrierBilling(topUp.priceInRMB, paid =>
                {
                    if (paid)
                        topUp.GiveReward();
                    if (paid && data.UseItemCount(currencyId, price))
                        done(new UPayResult(UPayResultCode.Success, "支付成功"), currencyId);
                    else
                        done(new UPayResult(UPayResultCode.Fail, "支付失败"), currencyId);
                });
            });
        }

        /// <summary>A real-money charge goes to the carrier, which answers CarrierBillingPaid.</summary>
        private static void CarrierBilling(float priceInRMB, Action<bool> answer)
        {
            Debug.Log("Carrier billing of " + priceInRMB + " RMB: " + (CarrierBillingPaid ? "paid" : "unpaid"));
            answer(CarrierBillingPaid);
        }
    }
}
