/*
 * Animates and pays out the result screen's treasure box. Init stores the level and resets the box
 * and reward slots, then Refresh drops the box from 1000 units above its resting spot. When the
 * drop ends, it plays Land, sets AniOver and shows a pointing finger the first time ever.
 * SetOpenBox plays Open and runs the caller's callback when that animation ends. GetReward hides
 * the box and fills up to three slots (coins with bonuses, badge, diamond), adding each granted
 * item to the player's stock.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ResultTreasureBoxController : MonoBehaviour
{
    public GameObject treasureBoxObj;
    public Transform treasureBox;
    public Animator boxAni;
    public AnimatorEventController boxAniEvent;
    public GameObject treasureTips;
    public ObjRewardItem[] dropItems;

    [HowinInspectorLabel("宝箱掉落时间")]
    public float boxDownTime = 0.5f;

    public TeachFingerRect teasureTeachRect;
    /// <summary>
    /// Stored in player prefs with a default of 1, so the finger appears on the first drop only,
    /// and Refresh clears it.
    /// </summary>
    public bool BeShowTeachFinger
    {
        get {
            return (UPlayerUtils.GetInt("ResultTreasureBoxFinger", 1) == 0 ? false : true);
        }
        set {
            UPlayerUtils.Save("ResultTreasureBoxFinger", value ? 1 : 0);
        }
    }


    private UDataLevel uDataLevel;
    private int levelId;


    [System.NonSerialized]
    public bool AniOver;

    private void Awake()
    {
        // Captures the resting position once, so every Refresh can start from the same point above
        // it.
        initBoxPos = new Vector3(treasureBox.localPosition.x, treasureBox.localPosition.y, treasureBox.localPosition.z);
    }

    public void Init(UDataLevel _udataLevel, int _levelId) {
        uDataLevel = _udataLevel;
        levelId = _levelId;
        
        treasureBoxObj.SetActive(true);
        treasureTips.SetActive(true);
        for (int i = 0; i < dropItems.Length; i++) {
            dropItems[i].gameObject.SetActive(false);
        }
        AniOver = false;
    }

    private Vector3 initBoxPos;
    public void Refresh() {
        treasureBox.localPosition = initBoxPos + new Vector3(0f, 1000f, 0f);
        // SetUpdate(true) makes the drop tween ignore Time.timeScale.
        treasureBox.DOLocalMove(initBoxPos, boxDownTime).SetUpdate(true).OnComplete(()=> {
            boxAni.Play("Land", -1, 0);
            AniOver = true;
            if (BeShowTeachFinger){
                BeShowTeachFinger = false;
                TeachFingerController.instance.SetTeachFinger(transform, teasureTeachRect);
            }
        });
    }

    public void SetOpenBox(Action backAC)
    {
        USoundManager.Play("UI_宝箱_打开");
        treasureTips.SetActive(false);
        boxAni.Play("Open", -1, 0);

        TeachFingerController.instance.SetEndTeachFinger();
            // The callback waits for the Open animation's end event.
            boxAniEvent.SetEndAnimatorCall(()=> {
                if (backAC!=null ) backAC();
            });
    }

    public void GetReward() {
            treasureBoxObj.SetActive(false);
            for (int i = 0; i < dropItems.Length; i++)
            {
                S_DataItem showData = null;
                if (i == 0)
                {
                    showData = LevelDataManager.instance.GetGameResultRewardCoin(levelId);

                    // The bonus is a fraction added to the base coin count. For example, with 100
                    // base coins, both VIP items owned (0.05 + 0.15) and a coin bonus of 0.1,
                    // upNum is 0.3 and the total becomes 130. Fractions are truncated by the int
                    // cast.
                    float upNum = 0f;
                    if (UDataSupport.Instance.GetItemCount((int)ItemID.VIP1) > 0){
                        upNum += 0.05f;
                    }
                    if (UDataSupport.Instance.GetItemCount((int)ItemID.VIP2) > 0)
                    {
                        upNum += 0.15f;
                    }
                    upNum += Global.Instance.gameIns.GetCoinUp();

                    if (showData != null) {
                        showData.itemNum += (int)(upNum * showData.itemNum);
                    }
                }
                else if (i == 1)
                {
                    showData = LevelDataManager.instance.GetGameResultRewardBadge(levelId);
                }
                else if (i == 2)
                {
                    showData = LevelDataManager.instance.GetGameResultRewardDiamond(levelId);
                }

                // A slot with no reward, including any slot past index 2, is hidden.
                if (showData != null)
                {
                    dropItems[i].gameObject.SetActive(true);
                    dropItems[i].Init(UDataManager.GetValueById<UDataItem>((int)showData.itemEnum).icon, showData.itemNum);
                    UDataSupport.Instance.AddItemCount((int)showData.itemEnum, showData.itemNum);
                }
                else { 
                    dropItems[i].gameObject.SetActive(false);
                }
            }
    }
}
