/*
 * Backpack screen that lays out one slot per configured BackPackItemAttr and keeps the shown
 * counts current. Show opens the panel through UPanelManager and then calls Init on the singleton.
 * Init first grows the slot list with prefab instances until it is as long as the attribute array,
 * then refreshes. RefreshPanel fills slot i from attribute i and hides any slots left over. While
 * enabled, the panel listens for ItemCountChangeEvent and refreshes on each one.
 */
using System.Collections.Generic;
using UnityEngine;
using USDKUtils;
using UnityEngine.UI;

public class BackPackPanel : UPanelBase<BackPackPanel>, UiCommonInf
{
    private const string panelName = "BackPackPanel";

    public const string kuangSpriteName = "ui_bc_kuang_";

    public BackPackItemAttr[] backPackItemAttrs;


    public List<BackPackItem> backPackItems;
    public BackPackItem backPackItemPrefab;
    public Transform backPackItemParent;

    public static bool beShowDetial = false;

    public override void _OnEnable()
    {
        UGameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
    }

    public override void _OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        RefreshPanel();
    }

    public static void Show()
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        UPanelBase<BackPackPanel>.Instance.Init();
    }

    void Init()
    {
        InitPanel();
        RefreshPanel();
    }

    void InitPanel()
    {
        int backPackItemAttrs_Length = this.backPackItemAttrs.Length;
        int backPackItems_Count = this.backPackItems.Count;
        if (backPackItemAttrs_Length > backPackItems_Count)
        {
            // The list only grows: 8 attributes and 5 existing slots create 3 new slots, while
            // surplus slots are kept and hidden by RefreshPanel.
            for (int i = 0; i < backPackItemAttrs_Length - backPackItems_Count; i++)
            {
                BackPackItem backPackItem = Instantiate(backPackItemPrefab, backPackItemParent, false);
                backPackItems.Add(backPackItem);
            }
        }
    }

    void RefreshPanel()
    {
        int loop = this.backPackItems.Count;
        int backPackItemAttrs_Length = this.backPackItemAttrs.Length;
        for (int i = 0; i < loop; i++)
        {
            if (i < backPackItemAttrs_Length)
            {
                this.backPackItems[i].Init(this.backPackItemAttrs[i]);
            }
            else
            {
                this.backPackItems[i].Hide();
            }
        }
    }

    public void OnClickToGoBack()
    {   
        // While the static beShowDetial flag is set, back clicks are ignored; this class never
        // sets it.
        if (beShowDetial) return;
        
        USoundManager.Play("UI_按钮_返回");
        this.HidePanelSelf(false);
    }

    public void OnClickToComfirm()
    {
        USoundManager.Play("UI_按钮_点击");
        this.HidePanelSelf(false);
    }
}
