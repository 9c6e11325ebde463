// Stand-in for the mobile SDK: the manager that holds the SDK of the channel the game runs on.

public class USDKManager
{
    private static USDKManager instance;

    public static USDKManager Instance
    {
        get
        {
            if (instance == null)
                instance = new USDKManager();
            return instance;
        }
    }

    public USDKInstance sdkInstance = new USDKInstance();
}
