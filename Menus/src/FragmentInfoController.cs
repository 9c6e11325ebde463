/*
 * Shows an item's icon and owned count, and can keep its x position level with a target transform.
 * Refresh stores the item id and target and fills both widgets. While enabled, the
 * ItemCountChangeEvent listener calls Refresh again with the stored values, so the count stays
 * current. Update keeps x aligned with the target every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragmentInfoController : MonoBehaviour
{
    public Image fragmentImage;
    public Text fragmentNum;

    private int itemId;
    private Transform targetTF;
    private Transform thisTF;

    void Awake()
    {
        thisTF = transform;
    }

    void OnEnable()
    {
        // Added in OnEnable and removed in OnDisable, so counts refresh only while this object is
        // active.
        UGameEventDispatcher.addListener("ItemCountChangeEvent", new OnEvent(ItemCountChange));
    }

    void OnDisable()
    {
        UGameEventDispatcher.removeListener("ItemCountChangeEvent", new OnEvent(ItemCountChange));
    }

    public void ItemCountChange(object sender, UGameEvent evt)
    {
        Refresh(itemId,targetTF);
    }

    public void Refresh(int itemId, Transform _targetTF = null)
    {
        this.itemId = itemId;
        ImageUtil.SetSprite(fragmentImage, UDataManager.GetValueById<UDataItem>(itemId).icon);
        fragmentNum.text = string.Format(ULanguageManager.GetString("{0}个"), UDataSupport.Instance.GetItemCount(itemId));
        targetTF = _targetTF;
        if (targetTF)
        {
            // Only x follows the target; y and z keep this object's own values.
            thisTF.position = new Vector3(targetTF.position.x, thisTF.position.y, thisTF.position.z);
        }
        
    }

    void Update()
    {
        if (targetTF && targetTF.position!= thisTF.position)
        {
            thisTF.position = new Vector3(targetTF.position.x, thisTF.position.y, thisTF.position.z);
        }
    }


}
