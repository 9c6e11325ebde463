/*
 * Runs the revive offer shown when a role falls. Show sets the role and calls Init, which hides
 * every control and then RefreshPanel. RefreshPanel poses the model, starts the timed reveal in
 * ShowBtns, bumps the revive count and picks either stone or coin payment for that tier. ShowBtns
 * reveals the frame, the upgrade button and then the revive controls, unlocks clicks and starts
 * either the upgrade tutorial or the free-revive tutorial. Reviving, paid or free, resumes the
 * run, while going back ends it with the failure result screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameResurrectionPanel : UPanelBase<GameResurrectionPanel>,UiCommonInf
{
    private const string panelName = "GameResurrectionPanel";

    //角色模型全局
    public UIModelHelp uiModelHelp;

    /// <summary>
    /// Consecutive delays in ShowBtns. With the defaults, the revive controls appear 0.9 seconds
    /// after opening.
    /// </summary>
    public float waitTimeShowKuang = 0.3f;
    public float waitTimeShowUpBtn = 0.3f;
    public float waitTimeShowReliveBtn = 0.3f;

    public GameObject kuangObj;
    public GameObject upgradeBtn;

    //复活按钮，用于放在教程组件里面:移动教程专用
    public Transform resurrectParent;
    public GameObject resurrectBtn;
    public Text resurrectBtnText;
    public Text resurrectText;

    public GameObject resurrectByStoneBtn;
    public ShowCost resurectByStoneCost;
    public GameObject btnBack;

    private int roleId;

    private UPayItem upayItem;
    private bool beUseReliveStone;

    /// <summary>
    /// Set only by the free-revive tutorial, and it makes OnClickToResurrection skip payment.
    /// </summary>
    private bool beFreeRelive;

    public override void _OnEnable()
    {
        UIScene.instance.SetCameraDepth(1f);

    }

    private void OnDestroy()
    {
        if (uiModelHelp) uiModelHelp.RemoveRole();
    }

    public static void Show(int roleId)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.roleId = roleId;
        Instance.Init();
    }

    private void Init()
    {
        beFreeRelive = false;
        if (kuangObj.activeSelf) {
            kuangObj.SetActive(false);
        }
        if (upgradeBtn.activeSelf)
        {
            upgradeBtn.SetActive(false);
        }
        if (resurrectBtn.activeSelf)
        {
            resurrectBtn.SetActive(false);
        }
        btnBack.SetActive(false);
        resurrectText.gameObject.SetActive(false);
        resurrectByStoneBtn.SetActive(false);
        RefreshPanel();
        // ShowBtns yields at its first wait, so this lock takes effect before the coroutine later
        // sets canClick to true.
        canClick = false;
    }

    private void RefreshPanel() {
        RefreshModel();

        StartCoroutine("ShowBtns");
        // The count is bumped before the price lookup. The first revive uses tier 1, the second
        // tier 2, and every later one stays at tier 3 because of the clamp.
        GameResurrectManager.instance.SetReliveNum(GameResurrectManager.instance.GetReliveNum() + 1);
        upayItem = USDKUtils.UPay.GetPayConfigItem((int)ItemID.复活, GameResurrectManager.instance.GetReliveNum());
        resurectByStoneCost.RefreshCost(upayItem,PayReason.购买);
        // Stones are used only when the tier lists fragment prices and the player owns at least
        // the first entry's Count. Otherwise the coin price is shown.
        if (upayItem.priceInFragments != null && upayItem.priceInFragments.Count > 0 &&
            UDataSupport.Instance.GetItemCount(upayItem.priceInFragments[0].itemId) >= upayItem.priceInFragments[0].Count)
        {
            beUseReliveStone = true;
            resurrectText.text = string.Format("拥有{0}个复活石", UDataSupport.Instance.GetItemCount(upayItem.priceInFragments[0].itemId));
        }
        else {
            beUseReliveStone = false;

            resurrectText.text = string.Format("需消耗{0}{1}", upayItem.priceInCoin, "金币");
            resurrectBtnText.text = "复活";
        }
    }

    private IEnumerator ShowBtns() {

        // These are scaled-time waits, unlike the real-time waits on the result panel.
        yield return new WaitForSeconds(waitTimeShowKuang);
        kuangObj.SetActive(true);
        yield return new WaitForSeconds(waitTimeShowUpBtn);
        upgradeBtn.SetActive(true);
        yield return new WaitForSeconds(waitTimeShowReliveBtn);
        resurrectByStoneBtn.SetActive(beUseReliveStone);
        resurrectBtn.SetActive(!beUseReliveStone);
        resurrectText.gameObject.SetActive(true);
        btnBack.SetActive(true);
        canClick = true;
        
        // The upgrade tutorial takes priority while it is unfinished and the role is below level
        // 10. Otherwise the free-revive tutorial may run.
        if (!TeachManager.instance.CheckTeachOver(TeachType.免费升级1) && UDataSupport.Instance.GetItemLevel(roleId) < 10)
        {
            TeachPanel.Show(TeachType.免费升级1, UpgradeBtn, null);
        }
        else
        {
            SetTeachResurrect();
        }
    }
    /// <summary>
    /// 设置教程复活
    /// </summary>
    public void SetTeachResurrect() {
        // Runs only until the free-revive tutorial is finished. It switches the panel to a free
        // revive on the normal button and hides the price text.
        if (!TeachManager.instance.CheckTeachOver(TeachType.免费复活)) {
            TeachPanel.Show(TeachType.免费复活, ReaurrectBtn, null);

            beFreeRelive = true;
            beUseReliveStone = false;
            resurrectBtnText.text = "免费复活";
            resurrectByStoneBtn.SetActive(beUseReliveStone);
            resurrectBtn.SetActive(!beUseReliveStone);
            resurrectText.gameObject.SetActive(!beFreeRelive);
        }
    }
    private Transform UpgradeBtn() {
        return upgradeBtn.transform;
    }
    private Transform ReaurrectBtn() {
        return resurrectBtn.transform;
    }
    private void RefreshModel() {


        uiModelHelp.RefreshModel(ItemID.Role1, RoleDataManager.instance.GetJiJiaRole(roleId));
        uiModelHelp.RefreshLook(RoleDataManager.instance.GetRoleGrade(roleId), roleId, RoleDataManager.instance.GetRoleWear(roleId));
        uiModelHelp.RefreshUIAnim(RoleAnimType.UIRevive, false);
        uiModelHelp.SetShowRoleWeapon(false);
    }

    private bool canClick;

    public void OnClickToResurrection() {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_点击");

        // A free revive skips payment and returns the button to resurrectParent, because the
        // tutorial panel may hold it. A paid revive buys the revive item at the current tier and
        // revives only if the purchase succeeds.
        if (beFreeRelive)
        {
            DoRelive();

            if (UPanelBase<TeachPanel>.Instance != null)
            {
                resurrectBtn.transform.SetParent(resurrectParent);
                UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
            }
        }
        else
            PayManager.instance.Buy(null, (int)ItemID.复活, GameResurrectManager.instance.GetReliveNum(), true, true, (bool result) =>
            {
                if (result)
                {
                    DoRelive();
                }
            });
    }

    /// <summary>
    /// Setting saveRoleNum to 3 feeds the result panel's type 4 star condition.
    /// </summary>
    private void DoRelive() {
        Global.Instance.gameIns.Relive();
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
        GameRunPanel.Show(false);
        GameResultInfo.instance.saveRoleNum = 3;
    }
    /// <summary>
    /// Buys with the pay config found in RefreshPanel.
    /// </summary>
    public void OnClickToResurrectByStone() {
        if (!canClick) return;
        USoundManager.Play("UI_按钮_点击");
        PayManager.instance.Buy(upayItem, roleId, 1, true, true, (bool result) =>
        {
            GameTipsPanel.Show(GameTipType.提示字, "购买成功", true);
        });
    }

    public void OnClickToGoBack()
    {
        if (!canClick) return;
        // Also requires the back button to be visible, which only happens at the end of ShowBtns.
        if (!btnBack.activeInHierarchy) return;
        USoundManager.Play("UI_按钮_返回");
        USingletonMono<UPanelManager>.Instance.HidePanel(panelName);
        UIScene.instance.StartRecordGameRunTime(false);
        // When the gift offer is enabled and can be bought, it is shown first, and the failure
        // result screen opens after it closes.
        if (BeReliveControl.instance.beReliveControl && GiftHtlThreePanel_25.CheckCanBuy())
        {
            GiftHtlThreePanel_25.Show(false, (result) =>
            {
                GameResultPanel.Show(false);
            });
        }
        else {
            GameResultPanel.Show(false);
        }
    }

    public void OnClickToUpgrade()
    {
        USoundManager.Play("UI_按钮_购买");
        // Puts the button back under this panel before ending the tutorial, because the tutorial
        // may have moved it.
        upgradeBtn.transform.SetParent(transform);
        if (UPanelBase<TeachPanel>.Instance != null)
        {
            UPanelBase<TeachPanel>.Instance.SetTeachOver(true);
        }
        SimpleUpgradePanel.Show(roleId, true);
    }

    public override void _OnDisable()
    {
        UIScene.instance.SetCameraDepth(0f);
        // Stopping by name works only because ShowBtns was started by name in RefreshPanel.
        StopCoroutine("ShowBtns");
    }
}
