// Stand-in for the mobile SDK (USDKUtils): the phone's SIM card. There is no card.

namespace USDKUtils
{
    public static class UPhoneCard
    {
        public static bool IsCMCard
        {
            get { return false; }
        }
    }
}
