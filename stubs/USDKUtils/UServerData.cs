// Stand-in for the mobile SDK (USDKUtils): the flags a server would send. There is no server, so each
// flag is the default the game gives, but "datetime", today's date as the server sends it (yyyy-MM-dd).
using System;
using System.Globalization;

namespace USDKUtils
{
    public static class UServerData
    {
        public static bool GetServerParamB(string key, bool defaultValue)
        {
            return defaultValue;
        }

        public static string GetServerParamS(string key, string defaultValue)
        {
            return key == "datetime" ? DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : defaultValue;
        }
    }
}
