/*
 * Tip object that destroys itself showTime seconds after Start; subclasses show the text.
 */
using UnityEngine;

/// <summary>
/// 飘字提示：显示一段文字，showTime秒后销毁自己
/// </summary>
public class UAlertTipItem : MonoBehaviour
{
    public float showTime = 2f;

    void Start()
    {
        Destroy(gameObject, showTime);
    }

    public virtual void SetText(string tip)
    {
    }
}
