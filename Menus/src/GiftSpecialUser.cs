/*
 * Prompt panel that shows a caller-supplied message and a title picture chosen from an item id and
 * count, then reports the player's choice through an optional bool callback. Show stores the
 * arguments on the instance before Init, so RefreshPanel reads the new values. Buy reports true
 * and back reports false, each at most once, since the callback is cleared after it runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftSpecialUser : UPanelBase<GiftSpecialUser>, UiCommonInf
{
    private const string panelName = "GiftSpecialUser";

    public Text desInlackCurrency;
    public Image titleImage;
    public TitleSprite[] titleSprites;
    [Serializable]
    public class TitleSprite
    {
        public ItemID itemId;
        public string titleSprite;
    }
    private int itemId;
    private int count;

    private System.Action<bool> calllback;

    private string message; 

    public static void Show(int itemId, int count, string message,
        System.Action<bool> callback = null)
    {
        USingletonMono<UPanelManager>.Instance.OpenPanel(panelName);
        Instance.itemId = itemId;
        Instance.count = count;
        Instance.calllback = callback;
        Instance.message = message;
        Instance.Init();
    }

    private void Init()
    {

        // Only z is changed, to -3000; x and y keep their current values.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3000);
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        desInlackCurrency.text = message;

        string titleSprite = GetTitleSprite(itemId);
		if (titleSprite.Equals(""))
		{
			titleImage.gameObject.SetActive(false);
			// When itemId has no entry of its own, the id and count pairs below pick another entry
			// instead; for example, itemId 1 with count 300 looks up 525, and any other pair
			// leaves the title empty.
			if (itemId == 1 && count == 20)
			{
				titleSprite = GetTitleSprite(524);	
			}
			else if (itemId == 1 && count == 300)
			{
				titleSprite = GetTitleSprite(525);				
			}
			else if (itemId == 1 && count == 900)
			{
				titleSprite = GetTitleSprite(526);				
			}
			else if (itemId == 2 && count == 60000)
			{
				titleSprite = GetTitleSprite(522);				
			}
			else if (itemId == 2 && count == 250000)
			{
				titleSprite = GetTitleSprite(523);				
			}			
					
		}
		titleImage.gameObject.SetActive(true);
		ImageUtil.SetSprite(titleImage, titleSprite);
	}

	private string GetTitleSprite(int _itemId)
	{
		// Returns the first entry whose itemId matches, or an empty string when none does.
		for (int i = 0; i < titleSprites.Length; i++)
		{
			if((int)titleSprites[i].itemId == _itemId)
			{
				return titleSprites[i].titleSprite;					
			}			
		}

		return "";		
	}
	
    public void OnClickToBuy()
    {
        USoundManager.Play("UI_按钮_购买");
        if (calllback != null)
        {
            calllback(true);
            calllback = null;
        }

        HidePanelSelf(true);
    }

    public void OnClickToGoBack()
    {
        USoundManager.Play("UI_按钮_返回");
        HidePanelSelf(true);
         if (calllback != null)
        {
            calllback(false);
            calllback = null;
        }       
    }
}
