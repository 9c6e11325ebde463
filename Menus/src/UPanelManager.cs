/*
 * Opens panels by name from prefabs under Resources/UI/Panel and caches each instance under the UI
 * canvas, so later opens only reactivate it. Hiding deactivates a panel and keeps it cached unless
 * it is destroyed; after that, the next open loads the prefab again. Tips are separate,
 * short-lived instances placed under the tip root.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板管理：面板的预设按类名放在Resources/UI/Panel/下，第一次打开时实例化到UI根节点
/// （UIScene的canvas）下，隐藏后保留，再次打开时直接显示。飘字提示放在UIScene的tipRoot下
/// </summary>
public class UPanelManager : USingletonMono<UPanelManager>
{
    private const string panelPath = "UI/Panel/";
    private const string tipName = "TipsPanel";

    //按名字保存打开过的面板
    private Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

    /// <summary>
    /// 飘字提示的根节点
    /// </summary>
    public Transform TipRoot
    {
        get { return UIScene.instance.tipRoot; }
    }

    /// <summary>
    /// 打开面板：放在UI根节点下；beTop为true时放到最前面
    /// </summary>
    public void OpenPanel(string panelName, Transform parent = null, bool beTop = false)
    {
        GameObject panel;
        // A cached panel that was destroyed elsewhere compares equal to null, so it is loaded
        // again and the cache entry is replaced.
        if (panels.TryGetValue(panelName, out panel) && panel != null)
        {
            panel.SetActive(true);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>(panelPath + panelName);
            if (prefab == null)
            {
                HowinLog.Error("没有面板：" + panelName);
                return;
            }
            panel = Instantiate(prefab, UIScene.instance.canvas.transform, false);
            panel.name = panelName;
            panel.SetActive(true);
            panels[panelName] = panel;
        }
        if (beTop)
        {
            // Moving the panel to the last sibling draws it above the other panels under the same
            // parent.
            panel.transform.SetAsLastSibling();
        }
    }

    public void OpenPanel<T>(Transform parent = null, bool beTop = false) where T : UPanelBase<T>
    {
        OpenPanel(typeof(T).Name, parent, beTop);
    }

    /// <summary>
    /// 隐藏面板；beDestroy为true时销毁
    /// </summary>
    public void HidePanel(string panelName, bool beDestroy = false)
    {
        GameObject panel;
        if (!panels.TryGetValue(panelName, out panel) || panel == null)
        {
            return;
        }
        panel.SetActive(false);
        if (beDestroy)
        {
            Destroy(panel);
            // The panel is removed from the cache so the next OpenPanel creates a fresh copy.
            panels.Remove(panelName);
        }
    }

    public void HidePanel<T>(bool beDestroy = false) where T : UPanelBase<T>
    {
        HidePanel(typeof(T).Name, beDestroy);
    }

    /// <summary>
    /// 销毁所有面板
    /// </summary>
    public void DestroyAllPanel()
    {
        foreach (GameObject panel in panels.Values)
        {
            if (panel != null)
            {
                Destroy(panel);
            }
        }
        panels.Clear();
    }

    /// <summary>
    /// 显示一条飘字提示
    /// </summary>
    public void ShowTips(string tip)
    {
        // Each call creates a new tip from the TipsPanel prefab; UAlertTipItem removes it after
        // its showTime.
        GameObject tipObj = Instantiate(Resources.Load<GameObject>(panelPath + tipName), TipRoot, false);
        tipObj.SetActive(true);
        tipObj.GetComponent<UAlertTipItem>().SetText(tip);
    }
}
