/*
 * Runs the shop, which has a category screen, a scrolling list of item buttons for one category,
 * and a buy screen for one item. Items are indices into Progression.shopItemState, and each
 * category is an inclusive index range held in shopStart and shopEnd; an item's data sits one row
 * further on in ConversationData.progression_unlocks. Opening a category builds buttons sorted by
 * unlock level and clears the new flag for its range. Buying checks coins, marks the item
 * purchased with its side effects, spends the coins, opens items whose dependency is now met and
 * refreshes the buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShopScreen : MonoBehaviour {
	public MainMenu1 mainMenu;
	public GameObject shopItems;
	public GameObject buyScreen;
	public ShopCategoryScreen categoryScreen;
	public GameObject shopButtonPrefab;
	public List<ShopButton> shopButtonList;
	public UIGrid grid;
	public UIScrollBar scrollBar;
   	public UIScrollView scrollView;

    public UILabel buyScreenTitle;
    public UILabel buyScreenBodyText;
    public UILabel buyScreenCostLabel;
    public UILabel buyScreenLevelLabel;
    public UISprite buyScreenCostIcon;
    public UISprite buyScreenBigIcon;
    public UIButton buyScreenButton;
    public UISprite buyScreenButtonBackground;
    public UILabel buyScreenButtonLabel;
    public UILabel buyScreenRestaurantLabel;

    /// <summary>
    /// Set by BuyScreen and read by BuyItem; together with buyScreenItemCost it carries the open
    /// item between the two.
    /// </summary>
    private int buyScreenItemNumber;
    public int buyScreenItemCost;
    int shopEnd = 1;
    /// <summary>
    /// Stays true until the first BackToCategories after Populate, so opening the shop does not
    /// play the back sound.
    /// </summary>
    bool initialPopulate = true;
    public AudioClip[] selectionAudio;

	/// <summary>
	/// The button whose buy screen is open; BuyItem clears it after refreshing the buttons.
	/// </summary>
	ShopButton selectedShopButton;
	int shopStart;

	public void Populate() {
		NGUITools.SetActive(gameObject, true);

		// Hides the template button; MakeShopButtons activates each clone on its own.
		NGUITools.SetActive(shopButtonPrefab.gameObject, false);
		initialPopulate = true;

		BackToCategories();

		grid.Reposition();
		
		scrollView.ResetPosition();
		scrollBar.value = 0;
		scrollBar.ForceUpdate();
		scrollView.UpdateScrollbars();
	}
	
	public void FillRestaurantButtons() {
		Top.ShowTutorialMessage("#tutorial45");
		
		// Both bounds are inclusive, so this category covers the twelve items 11 to 22, the ones
		// UnlockItem maps to restaurants.
		shopStart = 11;
		shopEnd = 22;
		ShowShopItemsImpl();
	}
	
	public void FillSalonButtons() {
		Top.ShowTutorialMessage("#tutorial47");
		
		shopStart = 24;
		shopEnd = 30;
		ShowShopItemsImpl();
	}

	public void FillBlackBookButtons() {
		Top.ShowTutorialMessage("#tutorial46");

		shopStart = 32;
		shopEnd = 37;
		ShowShopItemsImpl();
	}

	void ShowShopItemsImpl() {
		ShowShopItems(shopStart, shopEnd);
	}

	/// <summary>
	/// Buttons are built before UpdateShopItemStates runs, so they are populated with the
	/// UnlockedNew state, which that call then turns into Unlocked for the whole range.
	/// </summary>
	void ShowShopItems(int start, int end) {
        MakeShopButtons(start, end);
		UpdateShopItemStates(start, end);
		
		NGUITools.SetActive(shopItems.gameObject, true);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, false);

		grid.Reposition();

		scrollView.ResetPosition();
		scrollBar.value = 0;
		scrollBar.ForceUpdate();
		scrollView.UpdateScrollbars();

		PlaySelectionAudio();
	}
	
	public void BackToCategories() {
		// Empties the list by destroying every sibling of the template whose name differs from the
		// template's; MakeShopButtons renames clones to numbers, and the template is kept by its
		// name. Destroy takes effect at the end of the frame.
		foreach(Transform child in shopButtonPrefab.transform.parent) {
			if (child.gameObject.name != shopButtonPrefab.name) {
				Destroy(child.gameObject);
			}
		}
		shopButtonList.Clear();

		NGUITools.SetActive(shopItems.gameObject, false);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, true);
		
		// Each category gets a new marker if any item in the given inclusive range is still
		// UnlockedNew.
		categoryScreen.SetRestaurantNewIconVisible(CheckForNewItem(11, 19));
		categoryScreen.SetBlackBookNewIconVisible(CheckForNewItem(31, 36));
		categoryScreen.SetSalonNewIconVisible(CheckForNewItem(23, 29));
		categoryScreen.SetUtilityNewIconVisible(CheckForNewItem(58, 62));
	
		if (!initialPopulate) {
			mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
		} else {
			initialPopulate = false;
		}
	}

	bool CheckForNewItem(int startIndex, int endIndex) {
		for (int i = startIndex; i < endIndex+1; ++i) {
			if (Progression.shopItemState[i] == ShopItemState.UnlockedNew) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Expects shopButtonList to be empty, as BackToCategories leaves it, because the button for
	/// item i is read back at position i - startIndex. Each clone is named by that offset and given
	/// its item number and state.
	/// </summary>
	public void MakeShopButtons(int startIndex, int endIndex) {
        for (int i = startIndex; i < endIndex+1; ++i) {
			int count = i - startIndex;
            GameObject shopButtonInstance = (GameObject) Instantiate(shopButtonPrefab);
            shopButtonList.Add(shopButtonInstance.GetComponent<ShopButton>());
            shopButtonInstance.name = count.ToString();
			shopButtonList[count].Populate(i, Progression.shopItemState[i]);

		}

		// Sorting by levelUnlock before parenting appends the clones as siblings in level order;
		// OrderBy keeps items with equal levels in index order.
		shopButtonList = shopButtonList.OrderBy(item => item.levelUnlock).ToList();

        for (int i = 0; i < shopButtonList.Count; i++) {
            GameObject go = shopButtonList[i].gameObject;
            // Clones are re-parented under the template's parent and reset to unit scale and zero
            // position; grid.Reposition in ShowShopItems then places them.
            go.transform.parent = shopButtonPrefab.transform.parent;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            NGUITools.SetActive (go, true);
        }
    }
 	
	public void BuyScreen(ShopButton sender, int itemNumber) {
        NGUITools.SetActive(buyScreenRestaurantLabel.gameObject, false);

		buyScreenItemNumber = itemNumber;
		// The item's row is read by column: 0 unlock level, 2 title key, 4 coin cost, 5 icon
		// sprite name and 6 body text key. When the row has eight or more columns, column 7 holds
		// the index of an item that must be purchased first. Item 11, for example, reads row 12.
		int levelUnlock = int.Parse(ConversationData.progression_unlocks[itemNumber + 1][0]);
		string title = ConversationData.progression_unlocks[itemNumber + 1][2];
		buyScreenTitle.text = ConversationData.gameText[title];
		string bodyText = ConversationData.progression_unlocks[itemNumber + 1][6];
		buyScreenBodyText.text = ConversationData.gameText[bodyText];
		buyScreenItemCost = int.Parse(ConversationData.progression_unlocks[itemNumber + 1][4]);
		buyScreenBigIcon.spriteName = string.Empty + ConversationData.progression_unlocks[itemNumber + 1][5];
		buyScreenBigIcon.MakePixelPerfect();
		buyScreenCostLabel.text = buyScreenItemCost + string.Empty;
		buyScreenLevelLabel.text = levelUnlock + string.Empty;
		
		bool dependencyUnlocked = false;
		// dependencyUnlocked ends up true when the required item is not yet purchased, and then
		// the buy button is locked.
		if (ConversationData.progression_unlocks[itemNumber + 1].Length >= 8) {
			int dependency = int.Parse(ConversationData.progression_unlocks[itemNumber + 1][7]);
			if (Progression.shopItemState[dependency] != ShopItemState.Purchased) {
				dependencyUnlocked = true;
			}
		}

		 // Only items whose title key contains restaurant get the difficulty label.
		 if (ConversationData.progression_unlocks[itemNumber + 1][2].Contains("restaurant")) {
            SetupRestaurantLabel(itemNumber);
         } else {
            NGUITools.SetActive(buyScreenRestaurantLabel.gameObject, false);
         }
        
         
		// There are three outcomes. An item already purchased gets a green button with its
		// collider off. A locked item gets a grey button, also inert. Otherwise a pink button
		// showing the coin cost can be clicked.
		if (Progression.shopItemState[itemNumber] == ShopItemState.Purchased) {
			buyScreenButtonBackground.spriteName = "button_green";
			buyScreenButtonLabel.text = ConversationData.gameText["#shopButtonText1"] + string.Empty; 
			NGUITools.SetActive(buyScreenCostIcon.gameObject, false);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, false);
			NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			NGUITools.SetActive(buyScreenButton.gameObject, true);
			buyScreenButton.GetComponent<Collider>().enabled = false;
		}
		else if ((Player.level < levelUnlock && Player.gameCompletedCount == 0) || dependencyUnlocked) {
			// Level is enforced only before the game has been completed once. At level 3 with an
			// unlock level of 5 and no completion, the item is locked; after one completion it can
			// be bought, unless its dependency is still unpurchased.
			buyScreenButtonBackground.spriteName = "button_grey";
			buyScreenButtonLabel.text = ConversationData.gameText["#shopButtonText2"] + string.Empty;
			buyScreenCostLabel.text = levelUnlock + string.Empty;
			buyScreenCostIcon.spriteName = "locked_icon";
			buyScreenCostIcon.MakePixelPerfect();
			NGUITools.SetActive(buyScreenCostIcon.gameObject, true);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, false);
			// The level label is hidden when the lock comes from the dependency rather than the
			// level.
			if (dependencyUnlocked) {
				NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			} else {
				NGUITools.SetActive(buyScreenLevelLabel.gameObject, true);
			}
			NGUITools.SetActive(buyScreenButton.gameObject, true);	
			buyScreenButton.GetComponent<Collider>().enabled = false;
		}
		else {
            buyScreenButtonBackground.spriteName = "button_pink";
			buyScreenButtonLabel.text = ConversationData.gameText["#shopButtonText3"] + string.Empty;
			buyScreenCostIcon.spriteName = "coin";
			buyScreenCostIcon.MakePixelPerfect();
			NGUITools.SetActive(buyScreenCostIcon.gameObject, true);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, true);
			NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			NGUITools.SetActive(buyScreenButton.gameObject, true);
			buyScreenButton.GetComponent<Collider>().enabled = true;
			sender.UpdateState();
		}
		
		selectedShopButton = sender;
		NGUITools.SetActive(shopItems.gameObject, false);
		NGUITools.SetActive(buyScreen.gameObject, true);

		PlaySelectionAudio();
	}

	/// <summary>
	/// Order matters here: UnlockItem marks the item purchased before UpdateDependencyUnlocks scans
	/// for items that depended on it, and the buttons are refreshed after both.
	/// </summary>
	public void BuyItem() {
		if (Player.HasEnoughCoins(buyScreenItemCost)) {
            UnlockItem(buyScreenItemNumber);
			Top.RemoveCoinsFromPlayer((uint)buyScreenItemCost);
			mainMenu.audioSource.PlayOneShot(mainMenu.moneyAudio);
			UpdateDependencyUnlocks();
			if (selectedShopButton != null) {
				for (int i = 0; i < shopButtonList.Count; i++) {
					shopButtonList[i].UpdateState();
				}
				selectedShopButton = null;
			}
			Top.Stats.UpdateStat("Coins spent in Shop", buyScreenItemCost);
			Top.Stats.Analytics.ShopItemPurchased(buyScreenTitle.text, Player.CombinedLevel());
			// Clears new flags in the open category only; dependents unlocked in other ranges keep
			// UnlockedNew, so their category shows the new marker.
			UpdateShopItemStates(shopStart, shopEnd);
			CloseBuyItem();
		} 
		else {
			KittyMessageUI kMessage = KittyMessageUI.MakeDefault();
			kMessage.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kMessage);
		}
	}

	public void CloseBuyItem() {
		NGUITools.SetActive(shopItems.gameObject, true);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, false);

		mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
	}

	public void UpdateShopItemStates(int start, int end) {
		for (int i = start; i < end+1; i++) {
			//Moves items that are new to just unlocked
			if (Progression.shopItemState[i] == ShopItemState.UnlockedNew) {
				Progression.shopItemState[i] = ShopItemState.Unlocked;
			}
		}
	}

    /// <summary>
    /// Row i of progression_unlocks describes item i - 1. A locked item becomes UnlockedNew once
    /// the player level reaches its unlock level and the item named in column 7 is purchased. Rows
    /// whose first column does not parse as a number, or that have fewer than eight columns, are
    /// left alone.
    /// </summary>
    public void UpdateDependencyUnlocks() {
        for (int i = 0; i < ConversationData.progression_unlocks.Length; i++) {
            int levelUnlock = 0;
            if (int.TryParse(ConversationData.progression_unlocks[i][0], out levelUnlock)) {
                if (Player.level >= levelUnlock) {
                    int index = i - 1;
                    if (Progression.shopItemState[index] == ShopItemState.Locked && ConversationData.progression_unlocks[i].Length >= 8) {
                        int dependency = int.Parse(ConversationData.progression_unlocks[i][7]);
                        if (Progression.shopItemState[dependency] == ShopItemState.Purchased) {
                            Progression.shopItemState[index] = ShopItemState.UnlockedNew;
                        }
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Static, so it can run without a shop screen. The side effects run only on an item's first
	/// purchase: restaurant items add their restaurant number, salon items turn on the salon and
	/// one service, and black book items add six to the database size and rebuild it. Any other
	/// number is still marked Purchased and only logs a warning.
	/// </summary>
	public static void UnlockItem(int itemNumber) {
		if (Progression.shopItemState[itemNumber] != ShopItemState.Purchased) {
			Progression.shopItemState[itemNumber] = ShopItemState.Purchased;
			switch(itemNumber) {
				case 11:
                    Progression.restaurantsUnlocked.Add(2);
					print("french");
					break;
				case 12:
                    Progression.restaurantsUnlocked.Add(4);
					print("italian");
					break;
				case 13:
                    Progression.restaurantsUnlocked.Add(7);
					print("spanish");
					break;
				case 14:
                    Progression.restaurantsUnlocked.Add(9);
					print("german");
					break;
				case 15:
                    Progression.restaurantsUnlocked.Add(11);
					print("greek");
					break;
				case 16:
                    Progression.restaurantsUnlocked.Add(8);
					print("indian");
					break;
				case 17:
                    Progression.restaurantsUnlocked.Add(10);
					print("japanese");
					break;
				case 18:
                    Progression.restaurantsUnlocked.Add(5);
					print("chinese");
					break;
				case 19:
                    Progression.restaurantsUnlocked.Add(12);
					print("swedish");
					break;
                case 20:
                    Progression.restaurantsUnlocked.Add(13);
	                print("australian");
	                break;
                case 21:
                    Progression.restaurantsUnlocked.Add(14);
	                print("south african");
	                break;
                case 22:
                    Progression.restaurantsUnlocked.Add(15);
	                print("thai");
	                break;
                case 24:
					Progression.salonUnlocked = true;
					Progression.salonHairStylistUnlocked = true;
					print("salon: hair stylist");
					break;
				case 25:
					Progression.salonUnlocked = true;
					Progression.salonStylistUnlocked = true;
					print("salon: stylist");
					break;
				case 26:
					Progression.salonUnlocked = true;
					Progression.salonColouristUnlocked = true;
					print("salon: colourist");
					break;
				case 27:
					Progression.salonUnlocked = true;
					Progression.salonBarberUnlocked = true;
					print("salon: facial hair");
					break;
				case 28:
					Progression.salonUnlocked = true;
					Progression.salonMakeupArtistUnlocked = true;
					print("salon: makeup");
					break;
				case 29:
					Progression.salonUnlocked = true;
					Progression.salonCheapGiftsUnlocked = true;
					print("salon: cheap gifts: " + itemNumber);
					break;
				case 30:
					Progression.salonUnlocked = true;
					Progression.salonExpensiveGiftsUnlocked = true;
					print("salon: expensive gifts: " + itemNumber);
					break;
			 	case 32:
			 	case 33:
			 	case 34:
			 	case 35:
			 	case 36:
			 	case 37:
			 		Progression.databaseSize += 6;
					CreateCharacters.MakeDatabase(false);
			 		print("black book: " + itemNumber);
			 		break;
				default:
                    Debug.LogWarning("Error with item number");
					break;
			}
		}

        // This runs even for an item already purchased. The mini game value comes from the
        // restaurant count: with four restaurants unlocked, (4 - 3) + 1 gives 2.
        if (itemNumber >= 11 && itemNumber <= 22) {
            int missionUnlock = (Progression.restaurantsUnlocked.Count - 3) + 1;
            Progression.UnlockMiniGames(missionUnlock);
        }
	}

	void PlaySelectionAudio() {
		mainMenu.PlaySelectionSFX();
	}

    /// <summary>
    /// Uses the same item-to-restaurant mapping as UnlockItem, and any other item number reads
    /// restaurant row 0. Column 2 of the restaurant row holds the difficulty; a value other than
    /// the three handled keeps the label's previous text and colour but still shows the label.
    /// </summary>
    void SetupRestaurantLabel(int itemNumber) {
        int restaurantIndex = 0;
        switch(itemNumber) {
            case 11:
                restaurantIndex = 2;
                break;
            case 12:
                restaurantIndex = 4;
                break;
            case 13:
                restaurantIndex = 7;
                break;
            case 14:
                restaurantIndex = 9;
                break;
            case 15:
                restaurantIndex = 11;
                break;
            case 16:
                restaurantIndex = 8;
                break;
            case 17:
                restaurantIndex = 10;
                break;
            case 18:
                restaurantIndex = 5;
                break;
            case 19:
                restaurantIndex = 12;
                break;
            case 20:
                restaurantIndex = 13;
                break;
            case 21:
                restaurantIndex = 14;
                break;
            case 22:
                restaurantIndex = 15;
                break;
        }
        
        string difficulty = ConversationData.restaurant_names[restaurantIndex][2];
        if (difficulty == "Easy") {
            buyScreenRestaurantLabel.color = Color.green;
            buyScreenRestaurantLabel.text = ConversationData.gameText["#restaurantDifficulty1"];
        } else if (difficulty == "Medium") {
            buyScreenRestaurantLabel.color = Color.yellow;
            buyScreenRestaurantLabel.text = ConversationData.gameText["#restaurantDifficulty2"];
        } else if (difficulty == "Hard") {
            buyScreenRestaurantLabel.color = Color.red;
            buyScreenRestaurantLabel.text = ConversationData.gameText["#restaurantDifficulty3"];
        }

        NGUITools.SetActive(buyScreenRestaurantLabel.gameObject, true);
    }
}
