// Stand-in for the mobile SDK (USDKUtils): the player's account. There is no account.

namespace USDKUtils
{
    public static class UUser
    {
        public static string UID
        {
            get { return ""; }
        }
    }
}
