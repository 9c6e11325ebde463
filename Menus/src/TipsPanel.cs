/*
 * An alert item that writes a tip into a Text component and destroys its own GameObject on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : UAlertTipItem
{
    public Text tips;

    public override void SetText(string tip)
    {
        tips.text = tip;        
    }

    void Update()
    {
    }

    public void SetDestroy()
    {
        DestroyObject(this.gameObject);
    }
}
