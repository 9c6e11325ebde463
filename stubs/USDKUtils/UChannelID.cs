// Stand-in for the mobile SDK (USDKUtils): the carrier channel the game was published on. There is no
// carrier channel here (a test may set the CU channel).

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

        /// <summary>Not the CU channel; only a test sets it, to see what the game does on that channel.</summary>
        public static bool IsCU { get; set; }
    }
}
