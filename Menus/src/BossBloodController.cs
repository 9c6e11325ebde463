/*
 * Draws a boss health bar made of stacked layers: a red bottom layer, zero or more middle layers
 * cloned from three templates, and a green top layer. RefreshBossBlood builds the layer list the
 * first time it is called for a boss, empties layers as the remaining count drops, and sets the
 * fill of the layer in use. ResetBossBlood clears the list and the clones. The remaining layer
 * count is also shown as a number with a shake animation each time it changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossBloodController : MonoBehaviour
{
    public Image greenBlood;
    public Image redBlood;
    public Image[] middleBlood;

    public ShowDrawNum bloodNumImage;

    public Transform midTiaoParent;
    public Animator animator;
    /// <summary>
    /// Ordered bottom to top (red, middles, green), so index tiaoNum - 1 is always the layer
    /// currently being drained.
    /// </summary>
    private List<Image> tiaoLst = new List<Image>();
    private int curTiaoNum = 0;

    private string bossName = "";

    public void SetOnDisable()
    {
        bossName = "";
        ResetBossBlood(true);
    }

    public void RefreshBossBlood(string _bossName, int tiaoNum,float percent)
    {
        // A different boss name drops the old layers, so the block below rebuilds them for this
        // boss.
        if (!bossName.Equals(_bossName))
        {
            bossName = _bossName;
            ResetBossBlood(false);
        }

        if (tiaoLst.Count == 0)
        {
            curTiaoNum = tiaoNum;
            redBlood.fillAmount = 1;
            tiaoLst.Add(redBlood);
            if (tiaoNum > 2)
            {
                // With tiaoNum 6 this makes 4 clones from templates 0, 1, 2, 0 (via i % 3); the
                // list then holds red, four middles and green, six entries matching tiaoNum.
                for (int i = 0; i < tiaoNum - 2; i++)
                {
                    var _image = Instantiate(middleBlood[i % 3], midTiaoParent, false);
                    _image.gameObject.SetActive(true);
                    _image.fillAmount = 1;
                    tiaoLst.Add(_image);
                }
            }
            if (tiaoNum > 1)
            {
                greenBlood.fillAmount = 1;
                tiaoLst.Add(greenBlood);
            }
            if (!bloodNumImage.gameObject.activeSelf)
            {
                bloodNumImage.gameObject.SetActive(true);
            }
            bloodNumImage.Show(tiaoNum, true);
            animator.SetTrigger("shakeNum");
        }

        if (tiaoNum != curTiaoNum)
        {
            // Zero layers left returns here, before tiaoLst[tiaoNum - 1] would use index -1.
            if (tiaoNum == 0)
            {
                return;
            }
            // Empties every layer that ran out before switching to the current one.
            for (int i = curTiaoNum - 1; i >= tiaoNum; i--)
            {
                // For example, going from 4 layers to 2 zeroes indices 3 and 2, whatever fill they
                // still showed.
                tiaoLst[i].fillAmount = 0;
            }
            curTiaoNum = tiaoNum;
            if (!bloodNumImage.gameObject.activeSelf)
            {
                bloodNumImage.gameObject.SetActive(true);
            }
            bloodNumImage.Show(tiaoNum, true);
            animator.SetTrigger("shakeNum");
        }

        tiaoLst[tiaoNum - 1].fillAmount = percent;

        // Once the red bottom layer is empty the whole bar is reset and hidden.
        if (tiaoLst[0].fillAmount==0)
        {
            ResetBossBlood(true);
        }
    }

    /// <summary>
    /// With beRestart the object always ends inactive; with false its active state is left as it
    /// was. Middle templates are zeroed too, since clones are copied from them.
    /// </summary>
    public void ResetBossBlood(bool beRestart)
    {
        if (beRestart)
        {
            if (!gameObject.activeSelf) gameObject.SetActive(true);
        }
        tiaoLst.Clear();

        UDataSupportExternal.DeleteAllChildren(midTiaoParent);
        redBlood.fillAmount = 0;
        greenBlood.fillAmount = 0;

        if (beRestart)
        {
            gameObject.SetActive(false);
        }

        for (int i = 0; i < middleBlood.Length; i++)
        {
            middleBlood[i].fillAmount = 0;
        }
        
    }
}
