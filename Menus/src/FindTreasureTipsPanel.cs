/*
 * Tip panel that shows nomal for index 0 and special for any other index. Show opens the panel,
 * stores the index on the singleton instance and then refreshes which object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class FindTreasureTipsPanel : UPanelBase<FindTreasureTipsPanel>, UiCommonInf
{
    public static string panelName = "FindTreasureTipsPanel";

    public GameObject nomal;
    public GameObject special;

    int index;

    public static void Show(int index)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);

        UPanelBase<FindTreasureTipsPanel>.Instance.index = index;
        UPanelBase<FindTreasureTipsPanel>.Instance.Refresh();
    }

    void Refresh()
    {
        nomal.SetActive(index == 0);
        special.SetActive(index != 0);
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_点击");
        this.HidePanelSelf(true);
    }
}
