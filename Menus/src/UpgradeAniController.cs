/*
 * Drives the animation of the upgrade tip item that GameTipsPanel reuses. OnEnable hides both
 * animation objects, so each reuse of the item starts hidden. ShowUpFightAni shows the upgrade
 * animation, chooses the word sprite, restarts the fight animation by turning it off and back on,
 * and writes the current and added power.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeAniController : MonoBehaviour
{
    /// <summary>角色阶位</summary>
    public string upgradeSprite;

    /// <summary>装备阶位</summary>
    public string upgradeSprite1;

    public GameObject upgradeAni;

    public GameObject upgreadeFightAni;

    /// <summary>升级进阶字的图片</summary>
    public Image upgradeWordImage;

    /// <summary>当前战力的艺术字体</summary>
    public ShowDrawNum curFightNum;

    /// <summary>增加战力的艺术字体</summary>
    public ShowDrawNum addFightNum;

    void OnEnable()
    {
        if (upgradeAni)
            upgradeAni.SetActive(false);
        if (upgreadeFightAni)
            upgreadeFightAni.SetActive(false);
    }


    public void ShowUpgradeAni()
    {
        // Turned off first so that turning it back on starts the animation again even when it is
        // already visible.
        if (upgradeAni.activeSelf)
            upgradeAni.SetActive(false);
        if (upgradeAni)
            upgradeAni.SetActive(true);
        // This path always uses upgradeSprite1.
        if (upgradeWordImage)
            ImageUtil.SetSprite(upgradeWordImage, upgradeSprite1);
    }

    public void ShowUpFightAni(bool beUpGrade, int curF, int addF)
    {
        if (upgradeAni)
            upgradeAni.SetActive(true);
        if (upgradeWordImage)
        {
            // GameTipsPanel passes true only for 进阶成功, which selects upgradeSprite1; otherwise
            // upgradeSprite is used.
            if(beUpGrade)
                ImageUtil.SetSprite(upgradeWordImage, upgradeSprite1);
            else
                ImageUtil.SetSprite(upgradeWordImage, upgradeSprite);
        }
        // The off-then-on toggle re-enables the object even if it was already active, so its
        // animation plays again for every call.
        if (upgreadeFightAni)
            upgreadeFightAni.SetActive(false);
        if (upgreadeFightAni)
            upgreadeFightAni.SetActive(true);

        if (curFightNum)
            curFightNum.Show(curF,false);
        if (addFightNum)
            addFightNum.Show(addF,false);
    }
}
