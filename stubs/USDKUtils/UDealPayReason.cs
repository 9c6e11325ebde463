// Stand-in for the mobile SDK (USDKUtils): why the game prices or pays for an item. The SDK keeps it
// with the order; a one-key max level is priced on its own (see UPay.GetPayConfigItem).

public enum UDealPayReason
{
    购买 = 1,
    升级,
    进阶,
    一键满级,
    礼品码兑换,
    其他
}
