/*
 * Base class for panels. Each subclass keeps a static handle to its last awakened instance and
 * forwards Unity's lifecycle calls to overridable hooks. Panels are opened and hidden through
 * UPanelManager by their class name.
 */
using UnityEngine;

/// <summary>
/// 面板的基类：Instance是这个面板最后醒来的对象；面板由UPanelManager按类名打开和隐藏。
/// 子类用_Awake、_OnEnable、_OnDisable代替Awake、OnEnable、OnDisable
/// </summary>
public class UPanelBase<T> : MonoBehaviour where T : UPanelBase<T>
{
    private static T instance;

    public static T Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Instance is set before _Awake runs, so subclass setup can already use it.
        instance = (T)this;
        _Awake();
    }

    void OnEnable()
    {
        _OnEnable();
    }

    void OnDisable()
    {
        _OnDisable();
    }

    public virtual void _Awake()
    {
    }

    public virtual void _OnEnable()
    {
    }

    public virtual void _OnDisable()
    {
    }

    /// <summary>
    /// 隐藏自己；beDestroy为true时销毁，下次打开时重新创建
    /// </summary>
    public void HidePanelSelf(bool beDestroy = false)
    {
        USingletonMono<UPanelManager>.Instance.HidePanel(typeof(T).Name, beDestroy);
    }

    /// <summary>
    /// 打开另一个面板；beHideSelf为true时隐藏自己，beDestroySelf为true时同时销毁自己
    /// </summary>
    public void ShowPanel<TPanel>(bool beHideSelf, bool beDestroySelf) where TPanel : UPanelBase<TPanel>
    {
        // The other panel opens before this one hides, so hiding or destroying this panel cannot
        // affect that open.
        USingletonMono<UPanelManager>.Instance.OpenPanel<TPanel>();
        if (beHideSelf)
        {
            HidePanelSelf(beDestroySelf);
        }
    }
}
