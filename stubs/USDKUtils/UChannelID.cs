// Stand-in for the mobile SDK (USDKUtils): the carrier channel the game was published on. There is no
// carrier channel here.

namespace USDKUtils
{
    public static class UChannelID
    {
        public static bool IsCM
        {
            get { return false; }
        }

        public static bool IsCMMM
        {
            get { return false; }
        }

        public static bool IsCT
        {
            get { return false; }
        }

        public static bool IsCU
        {
            get { return false; }
        }
    }
}
