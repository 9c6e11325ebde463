// Stand-in for the mobile SDK (USDKUtils): the answer to a payment.

public class UPayResult
{
    public UPayResultCode code;
    public string message;

    public UPayResult(UPayResultCode code, string message)
    {
        this.code = code;
        this.message = message;
    }
}
