// Stand-in for the mobile SDK (USDKUtils): the data backend the SDK's pay code reads and changes.
// The game fills it (UDataSupportImpl) and sets Instance at start.
using System;

public abstract class UDataSupport
{
    public static UDataSupport Instance { get; set; }

    public abstract int CurrentGameLevel { get; }

    public abstract bool IsGaming { get; }

    public abstract int PassedGameLevel { get; }

    public abstract void AddItemCount(int itemId, int addCount);

    public abstract bool UseItemCount(int itemId, int useCount);

    public abstract int GetItemCount(int itemId);

    public abstract int GetItemLevel(int itemId);

    public abstract string GetItemName(int itemId);

    public abstract string GetPakcageData();

    public abstract void OpenLevel(int levelTo);

    public abstract void ShowCurrencyConfirmDialog(int itemId, int count, int chargeId, float money, string message, Action<bool> callback);

    public abstract void UpgradeItemLevel(int itemId, int levelUp);

    /// <summary>The coins held: item 2.</summary>
    public int CoinCount => GetItemCount(2);

    /// <summary>The diamonds held: item 1.</summary>
    public int DiamondCount => GetItemCount(1);
}
