/*
 * Shop screen built on two parallel tab arrays: selectObj holds the highlight objects and panelObj
 * the pages, and one index switches both. Show opens the panel by name, stores the requested tab
 * on the opened instance and runs Init, which selects the tab and fills the coin and diamond
 * texts. While the panel is enabled, every ItemCountChangeEvent refreshes the currency texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店界面
/// </summary>
public class ShopPanel : UPanelBase<ShopPanel>, UiCommonInf
{
    private const string panelName = "ShopPanel";

    public ScrollRect scrollRect;

    public GameObject[] selectObj;
    public GameObject[] panelObj;

    public Text coinNum;
    public Text diamondNum;

    private int whichPanel;

    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    /// <summary>
    /// 货币数量变更事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshCurrency();
    }

    /// <summary>
    /// 显示商店界面
    /// </summary>
    /// <param name="showWhichPanel"> 显示哪个界面（0：不显示；1：道具商店；2：礼包商店）</param>
    public static void Show(int showWhichPanel)
    {
        UPanelManager.Instance.OpenPanel(panelName);
        UPanelBase<ShopPanel>.Instance.whichPanel = showWhichPanel;
        UPanelBase<ShopPanel>.Instance.Init();
    }

    private void Init()
    {
        RefreshPanel();
        RefreshCurrency();
    }

    private void RefreshCurrency()
    {
        coinNum.text = UDataSupport.Instance.CoinCount.ToString();
        diamondNum.text = UDataSupport.Instance.DiamondCount.ToString();
    }

    private void RefreshPanel()
    {
        // A request of 1 selects index 1 and a request of 2 selects index 0. Any other value, such
        // as 0, leaves the tabs as they already are.
        if (whichPanel == 1)
        {
            OnClickToSelectPanel(1);
        }
        else if (whichPanel == 2)
        {
            OnClickToSelectPanel(0);
        }
    }

    public void OnClickToSelectPanel(int index)
    {
        USoundManager.Play("UI_按钮_购买");
        // Hiding everything first leaves exactly one highlight and one page active; index must be
        // valid in both arrays.
        for (int i = 0, iMax = selectObj.Length; i < iMax; i++)
        {
            selectObj[i].SetActive(false);
        }

        for (int i = 0, iMax = panelObj.Length; i < iMax; i++)
        {
            panelObj[i].SetActive(false);
        }

        selectObj[index].SetActive(true);
        panelObj[index].SetActive(true);
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(false);
    }
}
