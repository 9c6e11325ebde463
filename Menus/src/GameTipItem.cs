/*
 * Shows a tip with an optional number and text, then checks its animator's first layer every
 * frame. Once the current state's normalized time reaches 1, or at once when no animator is set,
 * it runs its completion callback one time and deactivates itself. GameTipAttr pairs a tip type
 * with the prefab that gets cloned for it.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 游戏上显示的文本
 */

public class GameTipItem : MonoBehaviour
{
    public GameTipType tipType;
    public Animator tipAni;
    public ShowDrawNum tipNum;
    public Text tipText;
    System.Action aniOverBack;

    /// <summary>
    /// 表面是否已经被使用
    /// </summary>
    [System.NonSerialized]
    public bool beHasUse;

    public void Init(System.Action back,int num=0, string tip="")
    {
        aniOverBack = back;
        if (tipNum !=null)
        {
            tipNum.Show(num, false);
        }
        // A null tip keeps the previous text, but the default empty string still replaces it.
        if (tipText != null && tip != null)
        {
            tipText.text = tip;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (tipAni == null)
        {
            if (aniOverBack != null)
            {
                aniOverBack();
                aniOverBack = null;
            }
            gameObject.SetActive(false);
        }
        else if(tipAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            if (aniOverBack!=null)
            {
                aniOverBack();
                aniOverBack = null;
            }
            gameObject.SetActive(false);
        }
    }
}

[System.Serializable]
public class GameTipAttr
{
    public GameTipType tipType;
    public GameObject gameTip;
}
