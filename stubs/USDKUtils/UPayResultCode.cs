// Stand-in for the mobile SDK (USDKUtils): how a payment ended.

public enum UPayResultCode
{
    Success,
    Fail,
    Cancel
}
