// Stand-in for the mobile SDK (USDKUtils): a priced item, as UPay.GetPayConfigItem gives it or as the
// game fills one. giveReward names what a payment gives: entries "isBuy$itemId$count", each ended by "$$".
using System.Collections.Generic;

public class UPayItem
{
    public int id;
    public int count;
    public int isBuy;
    public float priceInRMB;
    public int priceInCoin;
    public int priceInDiamond;
    /// <summary>How much of the coin or diamond price the player lacks now.</summary>
    public int priceInLess;
    public List<UPayFragment> priceInFragments = new List<UPayFragment>();
    public string giveReward = "";

    /// <summary>Gives the items that giveReward names, through UDataSupport.Instance.</summary>
    public void GiveReward()
    {
        foreach (string entry in (giveReward ?? "").Split(new[] { "$$" }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split('$');
            int itemId, num;
            if (parts.Length >= 3 && int.TryParse(parts[1], out itemId) && int.TryParse(parts[2], out num))
                UDataSupport.Instance.AddItemCount(itemId, num);
        }
    }
}
