/*
 * Gives a UI panel's root Canvas a sorting order from two static counters, one for pop-ups and one
 * for normal panels, so each panel opened later stacks above earlier ones of the same kind. Awake
 * records the authored sortingOrder of every child Renderer and nested Canvas. On open, each child
 * is set to its recorded value plus the root order, which keeps effects and sub-canvases above the
 * panel in their authored relative order. OnEnable applies the order after a short real-time
 * delay. OnDisable reverses the counter only if that delay finished. Both register or unregister
 * the panel's back handler with UIScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SetRootLayerController : MonoBehaviour {
    //弹出面板计数，用来控制根目录下的弹出面板的绘条层级
    private static int popUpRootLayerIndex;
    //普通面板计数，用来控制根目录下的普通面板的绘条层级
    private static int normalRootLayerIndex;

    /// <summary>
    /// 面板是否是弹窗，弹窗的话，层级会被提高
    /// </summary>
    [HowinInspectorLabel("是否是弹窗")]
    public bool bePopUp;

    //根目录的canvas
    private Canvas mCanvas;
    private GraphicRaycaster mGraphicRaycaster;

    private UiCommonInf uiCommonInf;


    void Awake() {
        layerList.Clear();

        mCanvas = GetComponent<Canvas>();
        mGraphicRaycaster = GetComponent<GraphicRaycaster>();
        if (mGraphicRaycaster == null) {
            mGraphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();
        }

        // Passing true includes inactive children, so objects hidden at load still get their
        // authored order recorded.
        Renderer[] rrList = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rrList.Length; i++) {
            layerList.Add(new SaveLayer(rrList[i].gameObject, rrList[i].sortingOrder));
        }

        Canvas[] cvList = GetComponentsInChildren<Canvas>(true);
        for (int i = 0; i < cvList.Length; i++) {
            // The root canvas is left out because its order comes from the counters, not from a
            // recorded value.
            if (cvList[i].gameObject != this.gameObject) {
                layerList.Add(new SaveLayer(cvList[i].gameObject, cvList[i].sortingOrder));
            }
        }

        uiCommonInf = GetComponent<UiCommonInf>();
    }
    void OnDestroy() {
        layerList.Clear();
        layerList = null;
    }

    void OnEnable() {
        // The order is applied one short real-time wait later, not at once.
        StartCoroutine(Delay());
        if (uiCommonInf != null)
        {
            UIScene.instance.SetEscape(uiCommonInf.OnClickToGoBack, true);
        }
    }

    IEnumerator Delay() {
        yield return new WaitForSecondsRealtime(0.01f);
        SetPanelDepthOrder(gameObject, true, bePopUp);
        // If the panel is disabled before the wait ends, the counter was never raised. This flag
        // stops OnDisable from lowering it.
        depthApplied = true;
    }

    private bool depthApplied;

    void OnDisable() {
        if (depthApplied) {
            SetPanelDepthOrder(gameObject, false, bePopUp);
            depthApplied = false;
        }
        if (uiCommonInf != null)
        {
            UIScene.instance.SetEscape(uiCommonInf.OnClickToGoBack, false);
        }
        //清空飘字（我们游戏使用飘字只为了显示错误提示，所以可以这样使用）
        GameTipsPanel.Clear();
    }

    /// <summary>
    /// 设置面板显示位置
    /// </summary>
    /// <param name="obj">要设置显示位置的面板</param>
    /// <param name="beOpen">控制面板开关</param>
    /// <param name="bePopup">是否是弹出窗口</param>
    public void SetPanelDepthOrder(GameObject obj, bool beOpen, bool bePopup = false) {
        if (mCanvas == null) {
            mCanvas = obj.GetComponent<Canvas>();
        }
        if (mGraphicRaycaster == null) {
            mGraphicRaycaster = obj.gameObject.AddComponent<GraphicRaycaster>();
        }

        if (beOpen) {
            if (bePopup)
                popUpRootLayerIndex++;
            else
                normalRootLayerIndex++;
        } else {
            if (bePopup)
                popUpRootLayerIndex--;
            else
                normalRootLayerIndex--;
        }

        if (bePopup) {
            // Example: with popUpBaseRootLayer 100 and rootLayerInterval 10, the second open
            // pop-up gets 100 + 2 * 10 = 120.
            mCanvas.sortingOrder = UIScene.instance.popUpBaseRootLayer + popUpRootLayerIndex * UIScene.instance.rootLayerInterval;
        } else {
            mCanvas.sortingOrder = UIScene.instance.normalBaseRootLayer + normalRootLayerIndex * UIScene.instance.rootLayerInterval;
        }

        //刷新有渲染组件的层级，子画布也要刷新
        if (beOpen) {
            Renderer[] rrList = obj.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rrList.Length; i++) {
                // Example: a particle recorded at 3 under a root order of 120 becomes 123.
                rrList[i].sortingOrder = GetRendererLayer(rrList[i].gameObject) + (beOpen ? mCanvas.sortingOrder : 0);
            }
            Canvas[] cvList = GetComponentsInChildren<Canvas>(true);
            for (int i = 0; i < cvList.Length; i++) {
                if (cvList[i].gameObject != this.gameObject) {
                    cvList[i].sortingOrder = GetRendererLayer(cvList[i].gameObject) + (beOpen ? mCanvas.sortingOrder : 0);
                }
            }
        }
    }

    /// <summary>
    /// Pairs a child object with the sortingOrder it had when Awake ran.
    /// </summary>
    private class SaveLayer {
        public GameObject obj;
        public int sortLayer;

        public SaveLayer(GameObject _render, int _layer) {
            obj = _render;
            sortLayer = _layer;
        }
    }

    private List<SaveLayer> layerList = new List<SaveLayer>();
    private int GetRendererLayer(GameObject obj) {
        for (int i = 0, max = layerList.Count; i < max; i++) {
            if (obj == layerList[i].obj) {
                return layerList[i].sortLayer;
            }
        }
        // An object not recorded in Awake falls back to 1, just above the root canvas.
        return 1;
    }

    /// <summary>
    /// Used after a child is moved, as the merge button is, to put it back on the layers relative
    /// to this panel's current root order.
    /// </summary>
    public void RefreshRendererLayer(GameObject obj, int baseLayer = -1) {
        Renderer[] rrList = obj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rrList.Length; i++) {
            // A baseLayer of -1 means each child keeps its recorded offset. Any other value puts
            // every child at that same offset above the root.
            if (baseLayer == -1) {
                rrList[i].sortingOrder = GetRendererLayer(rrList[i].gameObject) + mCanvas.sortingOrder;
            } else {
                rrList[i].sortingOrder = baseLayer + mCanvas.sortingOrder;
            }
        }
        Canvas[] cvList = obj.GetComponentsInChildren<Canvas>(true);
        for (int i = 0; i < cvList.Length; i++) {
            if (cvList[i].gameObject != this.gameObject) {
                if (baseLayer == -1) {
                    cvList[i].sortingOrder = GetRendererLayer(cvList[i].gameObject) + mCanvas.sortingOrder;
                } else {
                    cvList[i].sortingOrder = baseLayer + mCanvas.sortingOrder;
                }
            }
        }
    }
}
