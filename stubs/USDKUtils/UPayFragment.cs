// Stand-in for the mobile SDK (USDKUtils): one item price paid in items (badges, fragments).

public class UPayFragment
{
    public int itemId;
    public int Count;

    public UPayFragment(int itemId, int count)
    {
        this.itemId = itemId;
        Count = count;
    }
}
