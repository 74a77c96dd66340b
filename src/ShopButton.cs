/*
 * Fills one shop entry from a row of ConversationData.progression_unlocks and draws it in one of
 * three looks. A purchased item shows green with a tick, an unlocked item shows pink with its coin
 * cost and an optional new badge, and a locked item shows grey with a lock. Populate chooses the
 * look from the stored state, the player's level and any dependency. UpdateState redraws from
 * Progression.shopItemState alone, and BuyItem hands the entry and its index to shopScreen.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour 
{
	public ShopScreen shopScreen;
	public UISprite background;
	public UISprite itemIcon;
	public UISprite unlockIcon;
	public UILabel buttonText;
	public UILabel costLabel;
	public UILabel levelLabel;
	public GameObject newIconGameObject;
	
	private int itemIndex;
	
	public int levelUnlock;
	public string itemName;
	public string itemDescription;
	public int itemCost;
	
	public void Populate(int itemNumber, ShopItemState shopItemState)
	{
		bool itemPurchased = shopItemState == ShopItemState.Purchased ? true : false;
		
		itemIndex = itemNumber;
		// Row itemNumber + 1 holds this item: column 0 is the unlock level, 2 the name text id, 4
		// the cost, 5 the icon sprite and 6 the description text id. Column 7, when present, is
		// the index of a required item.
		levelUnlock = int.Parse(ConversationData.progression_unlocks[itemNumber+1][0]);
		string itemNameID = ConversationData.progression_unlocks[itemNumber+1][2];
		itemName = ConversationData.gameText[itemNameID];
		string itemDescriptionID = ConversationData.progression_unlocks[itemNumber+1][6];
		itemDescription = ConversationData.gameText[itemDescriptionID];
		itemCost = int.Parse(ConversationData.progression_unlocks[itemNumber+1][4]);
		buttonText.text = itemName;
		costLabel.text = itemCost + string.Empty;
		levelLabel.text = levelUnlock + string.Empty;
		itemIcon.spriteName = string.Empty + ConversationData.progression_unlocks[itemNumber+1][5];
		itemIcon.MakePixelPerfect();
		NGUITools.SetActive(newIconGameObject, false);
		
		bool dependencyLocked = CheckDependencyLocked(itemNumber);
		
		if (itemPurchased)
		{
			ItemPurchased();
		}
		else if (!dependencyLocked && (levelUnlock <= Player.level || Player.gameCompletedCount > 0))
		{
			ItemUnlocked(shopItemState == ShopItemState.UnlockedNew);
		}
		else 
		{
			ItemLocked(levelUnlock > Player.level);
		}
	}
	
	public void BuyItem()
	{
		shopScreen.BuyScreen(this, itemIndex);
	}
	
	/// <summary>
	/// Redraws from the stored state without re-checking level or dependency.
	/// </summary>
	public void UpdateState()
	{
		ShopItemState shopItemState = Progression.shopItemState[itemIndex];
		
		if (shopItemState == ShopItemState.Purchased)
		{
			ItemPurchased();
		}
		else if (shopItemState == ShopItemState.Locked)
		{
			ItemLocked(levelUnlock > Player.level);
		}
		else
		{
			ItemUnlocked(shopItemState == ShopItemState.UnlockedNew);
		}
	}
	
	private void ItemPurchased()
	{
		background.spriteName = "button_green";
		unlockIcon.spriteName = "accept";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject, false);
		NGUITools.SetActive(levelLabel.gameObject, false);
		NGUITools.SetActive(newIconGameObject, false);
	}

	private void ItemUnlocked(bool isNew)
	{
		background.spriteName = "button_pink";
		unlockIcon.spriteName = "coin";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject, true);
		NGUITools.SetActive(levelLabel.gameObject, false);
		if(isNew)
		{
			NGUITools.SetActive(newIconGameObject, true);		
		}
		else
		{
			NGUITools.SetActive(newIconGameObject, false);
		}		
	}
	
	private void ItemLocked(bool levelLocked)
	{
		background.spriteName = "button_grey";
		unlockIcon.spriteName = "locked_icon";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject, false);
		NGUITools.SetActive(levelLabel.gameObject, levelLocked);
	}
	
	/// <summary>
	/// Returns true only when the row has an eighth column and the item it names is not yet
	/// purchased; rows with seven or fewer columns have no dependency.
	/// </summary>
	private bool CheckDependencyLocked(int itemNumber)
	{
		if (ConversationData.progression_unlocks[itemNumber+1].Length >= 8) 
		{
			int otherItemNumber = int.Parse(ConversationData.progression_unlocks[itemNumber+1][7]);
			
			if(Progression.shopItemState[otherItemNumber] != ShopItemState.Purchased)
			{
				return true;
			}
		}
		return false;
	}
}
