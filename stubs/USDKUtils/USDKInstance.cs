// Stand-in for the mobile SDK: the channel SDK's calls. There is no account to log in to; exiting asks
// the application to quit.
using UnityEngine;

public class USDKInstance
{
    public void Login()
    {
        Debug.Log("USDKInstance.Login: no account");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>The SDK's pause page (adverts); there is none.</summary>
    public void OnGamePause()
    {
    }
}
