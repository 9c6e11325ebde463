// Stand-in for the mobile SDK (USDKUtils): the SDK's mail box. There is no mail: a listener hears a
// count of 0 at once, and the mail dialog has nothing to show.
using System;
using UnityEngine;

namespace USDKUtils
{
    public static class UMail
    {
        public static void SetMailCountListener(Action<int> listener)
        {
            if (listener != null)
                listener(0);
        }

        public static void ShowMailDialog(string type)
        {
            Debug.Log("UMail.ShowMailDialog: no mail");
        }
    }
}
