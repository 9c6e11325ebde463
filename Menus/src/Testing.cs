/*
 * Startup object kept across scene loads. It publishes itself as the static instance and installs
 * UDataSupportImpl. It opens either the loading panel or the splash panel, starts the UI
 * background music if not already playing, and sets the UI implementation.
 */
using UnityEngine;
public class Testing : MonoBehaviour
{
    public bool lookLevelCamera;

    private static Testing _instance;
    public static Testing instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);

        UDataSupport.Instance = new UDataSupportImpl();

		if(SiGePanel.beHasShowSiGe) {
			USingletonMono<UPanelManager>.Instance.OpenPanel("LoadingUIPanel", null, true);
		}
		else {
			SiGePanel.Show();
		}

        USoundManager.LoadScene("UI");

		if(!USoundManager.IsPlaying ("UI_背景")) {
            USoundManager.Play("UI_背景");
        }

        TSingleton<Global>.Instance.SetUIInterface(new UIImplementation());
    }
}
