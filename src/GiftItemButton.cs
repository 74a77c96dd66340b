/*
 * Shows one gift in a gift list. Populate reads the icon, rotation and price category from a row
 * of the gift table, then UpdateState picks one of three looks: owned, buyable or locked.
 * Selecting the button passes it and its gift to the gift screen.
 */
using UnityEngine;

public class GiftItemButton : MonoBehaviour
{
	public GiftScreen giftScreen;
	public UISprite background;
	public UISprite itemIcon;
    public UIGiftImageController imageController;
	public UILabel titleLabel;
	public UILabel amountOwnedLabel;
	public UILabel costLabel;
	public GameObject lockedParentGO;
	public GameObject costParentGO;
	public GameObject ownedParentGO;
	
	GiftItemInformation giftInfo;
	int priceCategory;
	int spreadsheetIndex;

    public GiftItemInformation GiftInfo
    {
        get { return giftInfo; }
    }
	
	public void Populate (GiftItemInformation itemInfo)
	{
		giftInfo = itemInfo;
		// Table rows are offset by one from itemNumber, so item 0 reads row 1.
		spreadsheetIndex = giftInfo.itemNumber + 1;

        string name = ConversationData.gift_information[spreadsheetIndex][4];

        titleLabel.text = giftInfo.name;
        itemIcon.spriteName = name;
        imageController.ForceUpdate();

        float rotation = 0.0f;

        // A rotation that fails to parse resets the icon to no rotation rather than keeping the
        // previous one.
        if (ToolBox.TryParseFloat(ConversationData.gift_information[spreadsheetIndex][5], out rotation))
            imageController.transform.rotation = Quaternion.Euler(0, 0, rotation);
        else
            imageController.transform.rotation = Quaternion.identity;
			
		// int.Parse throws if this column does not hold an integer.
		priceCategory = int.Parse(ConversationData.gift_information[spreadsheetIndex][6]);

        UpdateState();
	}
	
	public void UpdateState()
	{
		// All three groups are hidden first, so exactly one is shown by the branches below.
		NGUITools.SetActive(lockedParentGO, false);
		NGUITools.SetActive(costParentGO, false);
		NGUITools.SetActive(ownedParentGO, false);

		int amountOwned = giftInfo.owned;
		
		if(amountOwned > 0)
		{
			NGUITools.SetActive(ownedParentGO, true);
			amountOwnedLabel.text = amountOwned.ToString();
			background.spriteName = "button_green";
		}
		else
		{
			// Only categories 1 and 2 map to unlock flags. Any other category stays locked unless
			// the gift is owned.
			bool hasUnlockedCategory = false;
			switch(priceCategory)
			{
				case 1:
					hasUnlockedCategory = Progression.salonCheapGiftsUnlocked;
					break;
				
				case 2:
					hasUnlockedCategory = Progression.salonExpensiveGiftsUnlocked;
					break;
			}
			
			if(hasUnlockedCategory)
			{
				NGUITools.SetActive(costParentGO, true);
				costLabel.text = giftInfo.cost.ToString();
				background.spriteName = "button_pink";
			}
			else
			{
				NGUITools.SetActive(lockedParentGO, true);
				background.spriteName = "button_grey";
			}
		}
	}
	
	public void Selected()
	{
		giftScreen.GoToDetailScreen(this, giftInfo);
    }
}
