// Stand-in for the mobile SDK (USDKUtils): the SDK's common calls. There is no server, no channel, no
// advert and no store page here: the game starts offline until it turns the mobile network on, a CD
// key finds no server, and the help and about texts ship with the SDK (Resources/SDK/Help.txt, About.txt).
using System;
using UnityEngine;

namespace USDKUtils
{
    public static class UCommon
    {
        /// <summary>The charge page of the carrier channel; no channel, no page.</summary>
        public static int TopChargePageId
        {
            get { return 0; }
        }

        private const string MobileNetKey = "USDK_MobileNet";

        /// <summary>
        /// False until the game turns the mobile network on (SetMobileNet). The phone keeps that
        /// setting, so later starts are online too; here it is kept with the saved data.
        /// </summary>
        public static bool IsHaveInternet
        {
            get { return PlayerPrefs.GetInt(MobileNetKey, 0) == 1; }
        }

        /// <summary>No account, so no special user.</summary>
        public static bool IsSpecialUser
        {
            get { return false; }
        }

        public static bool HaveMoreGame
        {
            get { return false; }
        }

        public static string HelpText
        {
            get { return ReadText("SDK/Help"); }
        }

        public static string AboutText
        {
            get { return ReadText("SDK/About"); }
        }

        private static string ReadText(string path)
        {
            TextAsset file = Resources.Load<TextAsset>(path);
            return file != null ? file.text : "";
        }

        /// <summary>Starts the carrier's pay service; there is no carrier.</summary>
        public static void InitOperator()
        {
            Debug.Log("UCommon.InitOperator: no carrier channel");
        }

        public static void SetMobileNet(bool open)
        {
            PlayerPrefs.SetInt(MobileNetKey, open ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>No adverts.</summary>
        public static void GetAdPage()
        {
        }

        /// <summary>No customer service page.</summary>
        public static void OpenKefu()
        {
            Debug.Log("UCommon.OpenKefu: no customer service");
        }

        /// <summary>No activity page.</summary>
        public static void ShowActivityPage(bool show)
        {
            Debug.Log("UCommon.ShowActivityPage: no activity page");
        }

        public static void StartMoreGame()
        {
            Debug.Log("UCommon.StartMoreGame: no more games");
        }

        /// <summary>Redeems a CD key on the server; with no server every key fails.</summary>
        public static void GetCDKeyData(string cdKey, Action<bool, string> callback)
        {
            if (callback != null)
                callback(false, "");
        }
    }
}
