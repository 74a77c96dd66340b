using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Handles all interaction with the Gift List and Gift Item screens
/// </summary>
public class GiftScreen : MonoBehaviour 
{
	// Variables for gift data

	public SalonScreen salonScreen;
	public GameObject listParentGO;
	public GameObject detailParentGO;
	public GameObject categoriesParentGO;
	public GameObject giftItemPrefab;

	public UIGrid grid;
	public UIScrollBar scrollBar;
	public UIButton sortNameButton;
	public UIButton sortCostButton;
	/// <summary>
	/// Starting false means the first SortName call switches to ascending.
	/// </summary>
	private bool nameSortAscending = false;
	private bool costSortAscending = false;

	/// <summary>
	/// Zero matches neither category 1 nor 2, so the first PopulateList call always builds the
	/// list.
	/// </summary>
	private int listCategory = 0;

	public UISprite detailItemSprite;
	public UISprite detailItemButtonBackgroundSprite;
	public UILabel detailItemTitleLabel;
	public UILabel detailItemDescriptionLabel;
	public UILabel detailItemInformationLabel;
	public UILabel detailItemCostLabel;
	public UIGiftImageController detailGiftImageController;
	public GameObject detailButtonBuyParent;
	public GameObject detailButtonTakeOnDateParent;

	private GiftItemInformation detailGiftInfo;

	private List<GiftItemButton> giftButtons = new List<GiftItemButton>();
	private List<GiftItemInformation> giftInformationList = new List<GiftItemInformation>();
	
	/// <summary>
	/// Method called by NGUI to puopulate the categories screen
	/// </summary>
	public void PopulateCategories()
	{
		NGUITools.SetActive (detailParentGO, false);
		NGUITools.SetActive (listParentGO, false);
		NGUITools.SetActive (categoriesParentGO, true);
	}

	/// <summary>
	/// Populates a cheap only ( 1 ) or an expensive only ( 2 ) list screen
	/// </summary>
	private void PopulateList( int category )
	{
		NGUITools.SetActive (detailParentGO, false);
		NGUITools.SetActive (categoriesParentGO, false);
		NGUITools.SetActive (listParentGO, true);

		// The list is rebuilt only when the category changes. Reopening the same category keeps
		// the existing buttons, order and sort state.
		if (category != listCategory)
		{
			listCategory = category;

			for(int h=0; h<giftButtons.Count; h++)
				NGUITools.Destroy(giftButtons[h].gameObject);

			giftButtons.Clear();
			giftInformationList.Clear();

			detailGiftInfo = null;

			// The prefab stays hidden as a template. Each clone is switched on in
			// MakeGiftItemButton.
			NGUITools.SetActive (giftItemPrefab, false);

			for(int i=0; i<Progression.giftsOwned.Length; i++)
			{
				GiftItemInformation giftInformation = MakeGiftItem(i);
				
				if (giftInformation != null)
				{
					giftInformationList.Add(giftInformation);
				}
			}

			// Buttons are only made here, one per gift. UpdateGiftList fills them in after
			// sorting, so the two lists must stay the same length and button i shows gift i.
			for (int i=0; i<giftInformationList.Count; i++)
			{
				giftButtons.Add( MakeGiftItemButton(i) );
			}
			
			// SortName flips the name direction before sorting, so the first build sorts A to Z
			// and later rebuilds flip from the last state. It also plays the sort sound and fills
			// the buttons.
			SortName();
			
			grid.Reposition();
			
			// This resets the bar to the top before the delayed refresh.
			scrollBar.value = 0.0f;
			
			// The scroll view is refreshed one frame later, after the grid has laid out its
			// children.
			StartCoroutine(UpdateScrollViewDelayed());
		}
	}
	
	// waits for 1 frame to update the scroll bars and reset the position.
	// need to wait for 1 frame because the grid does not update immediately after calling grid.Reposition(), so the scroll view needs to wait for this.
	private System.Collections.IEnumerator UpdateScrollViewDelayed()
	{
		yield return new WaitForEndOfFrame();
		UIScrollView scrollView = grid.GetComponentInParent<UIScrollView>();
		scrollView.UpdateScrollbars(true);
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// Creates a new GiftItemButton as a child of the grid
	/// </summary>
	public GiftItemButton MakeGiftItemButton(int index)
	{
		//create the new prefab as a child of the grid
		GameObject newGiftItemParent = NGUITools.AddChild(grid.gameObject, giftItemPrefab);
		// The clone is named after its build index, not after the gift it ends up showing once
		// sorted.
		newGiftItemParent.name = index.ToString();
				
		GiftItemButton button = newGiftItemParent.GetComponent<GiftItemButton>();
		
		//show the prefab
		NGUITools.SetActive (newGiftItemParent, true);
		
		return button;
	}
	
	/// <summary>
	/// Updates the GiftItemButton using the passed in GiftItemInformation
	/// </summary>
	public void UpdateGiftItemButton(GiftItemButton button, GiftItemInformation giftInfo)
	{
		button.Populate(giftInfo);
	}
	
	/// <summary>
	/// Method called by NGUI to return to the gift list
	/// </summary>
	public void ReturnToListScreen()
	{
		salonScreen.audioSource.PlayOneShot( salonScreen.backSFX );

		ResetDetailItemAndUpdateButton();

		NGUITools.SetActive (detailParentGO, false);
		NGUITools.SetActive (listParentGO, true);
	}
	
	/// <summary>
	/// Method called by NGUI to go to the cheap list
	/// </summary>
	public void GoToCheapGiftList()
	{
		PopulateList(1);

		salonScreen.audioSource.PlayOneShot( salonScreen.selectSFX[ salonScreen.ClipSFX() ] );
	}

	/// <summary>
	/// Method called by NGUI to go to the expensive list
	/// </summary>
	public void GoToExpensiveGiftList()
	{
		PopulateList(2);

		salonScreen.audioSource.PlayOneShot( salonScreen.selectSFX[ salonScreen.ClipSFX() ] );
	}

	/// <summary>
	/// Method called by NGUI to go back from the list screen
	/// </summary>
	public void GoBackFromList()
	{
		salonScreen.audioSource.PlayOneShot( salonScreen.backSFX );

		// The category screen is only reachable when both tiers are unlocked. With one tier, back
		// skips straight to the salon.
		if (Progression.salonCheapGiftsUnlocked && Progression.salonExpensiveGiftsUnlocked)
			PopulateCategories();
		else
			BackToSalon();
	}

	/// <summary>
	/// Method called by NGUI to go back to the salon
	/// </summary>
	public void BackToSalon()
	{
		salonScreen.audioSource.PlayOneShot( salonScreen.backSFX );

		salonScreen.ReturnToHomeScreen();
	}
	
	/// <summary>
	/// Method called by NGUI to sort the list by name
	/// </summary>
	public void SortName()
	{
		nameSortAscending = !nameSortAscending;
		
		if (nameSortAscending)
		{
			giftInformationList.Sort(CompareNameAZ);
		}
		else
		{
			giftInformationList.Sort(CompareNameZA);
		}
		
		UpdateSortButtonUI(sortNameButton, true, nameSortAscending);
		UpdateSortButtonUI(sortCostButton, false, costSortAscending);

		UpdateGiftList();

		salonScreen.audioSource.PlayOneShot( salonScreen.sortSFX[ salonScreen.ClipSFX() ] );
	}
	
	/// <summary>
	/// Method called by NGUI to sort the list by cost
	/// </summary>
	public void SortCost()
	{
		costSortAscending = !costSortAscending;
		
		if (costSortAscending)
		{
			giftInformationList.Sort(CompareCostAscending);
		}
		else
		{
			giftInformationList.Sort(CompareCostDescending);
		}
		
		
		UpdateSortButtonUI(sortNameButton, false, nameSortAscending);
		UpdateSortButtonUI(sortCostButton, true, costSortAscending);

		UpdateGiftList();

		salonScreen.audioSource.PlayOneShot( salonScreen.sortSFX[ salonScreen.ClipSFX() ] );
	}
	
	/// <summary>
	/// Updates the sprite and the arrow for the name and cost sort buttons depending on the situation
	/// </summary>
	private void UpdateSortButtonUI(UIButton button, bool isCurrentSortButton, bool ascending)
	{
		UISprite spr = button.GetComponent<UISprite>();
		// The sort button prefab must have children named "up" and "down", or this throws.
		GameObject upArrow = button.transform.FindChild("up").gameObject;
		GameObject downArrow = button.transform.FindChild("down").gameObject;
		
		if (isCurrentSortButton)
		{
			spr.spriteName = "button_green";
			
			NGUITools.SetActive(upArrow, ascending);
			NGUITools.SetActive(downArrow, !ascending);
		}
		else
		{
			spr.spriteName = "button_pink";
			
			// An inactive sort button shows both arrows. Only the active one shows its direction.
			NGUITools.SetActive(upArrow, true);
			NGUITools.SetActive(downArrow, true);
		}
	}
	
	/// <summary>
	/// Uses the sorted information list to repopulate the gift buttons after the sorting is complete
	/// </summary>
	private void UpdateGiftList()
	{
		// This assumes giftButtons and giftInformationList have the same count, as PopulateList
		// builds them.
		for (int i=0; i<giftButtons.Count; i++)
		{
			UpdateGiftItemButton(giftButtons[i], giftInformationList[i]);
		}
	}

	/// <summary>
	/// Switches to the detail screen
	/// </summary>
	public void GoToDetailScreen(GiftItemButton sender, GiftItemInformation giftInfo)
	{
		NGUITools.SetActive (listParentGO, false);

		SetupDetailScreen(giftInfo);

		NGUITools.SetActive (detailParentGO, true);

		salonScreen.audioSource.PlayOneShot( salonScreen.selectSFX[ salonScreen.ClipSFX() ] );
	}



	/// <summary>
	/// Makes a new GiftItemInformation using data from the gift information table if it is the right category
	/// </summary>
	private GiftItemInformation MakeGiftItem(int itemNumber)
	{
		// Table rows sit one above the gift index, so gift 0 is read from row 1 and
		// giftsOwned[itemNumber] lines up with row itemNumber + 1.
		int i = itemNumber + 1;

		// Column 6 holds the category, 1 for cheap or 2 for expensive, and must parse as an int or
		// this throws.
		int category = int.Parse(ConversationData.gift_information[i][6]);

		if (category == listCategory)
		{
			// A gift in the shown category is listed only while its tier is unlocked. Otherwise it
			// is left out like a gift from the other category.
			if ( ( category == 1 && Progression.salonCheapGiftsUnlocked )
			   || ( category == 2 && Progression.salonExpensiveGiftsUnlocked ) )
			{
				GiftItemInformation info = new GiftItemInformation();
				info.itemNumber = itemNumber;
				string key = ConversationData.gift_information[i][0];
				info.name = ConversationData.gameText[key];
				info.category = ConversationData.gift_information[i][1];
				info.cost = int.Parse(ConversationData.gift_information[i][7]);
				info.owned = Progression.giftsOwned[ itemNumber ];
				return info;
			}				
			else
				return null;
		}
		else
			return null;
	}
	
	/// <summary>
	/// Sets the detail screen up to show a gift
	/// </summary>
	private void SetupDetailScreen(GiftItemInformation giftInfo)
	{
		int i = giftInfo.itemNumber + 1;

		// This compares references. The same gift skips reloading its title, image and
		// description, but the owned count below is always refreshed.
		if (detailGiftInfo != giftInfo)
		{
			detailGiftInfo = giftInfo;
			detailItemTitleLabel.text = detailGiftInfo.name;
			detailItemCostLabel.text = detailGiftInfo.cost.ToString();
			
			// set the image info
			string imageKey = ConversationData.gift_information[i][4];
			detailItemSprite.spriteName = imageKey;
			detailGiftImageController.ForceUpdate();
			
			// set the image rotation
			float angle = 0.0f;
			// A cell that does not parse as a float leaves the image unrotated.
			if( ToolBox.TryParseFloat(ConversationData.gift_information[i][5], out angle) )
			{
				detailGiftImageController.transform.rotation = Quaternion.Euler(0.0f,0.0f,angle);
			}
			else
				detailGiftImageController.transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
			
			// set the full name and description of the item
			string fullNameKey = ConversationData.gift_information[i][21];
			detailItemDescriptionLabel.text = ConversationData.gameText[fullNameKey];
		}

		int cat = int.Parse(ConversationData.gift_information[i][6]);
		int owned = giftInfo.owned;
		string stext = ConversationData.gameText["#salonText10"];
		detailItemInformationLabel.text = stext + ": " + owned.ToString();
        
		
		// A gift that is not owned and whose category is locked matches neither branch, so the
		// buttons keep whatever state they last had.
		if (owned > 0)
		{
			// if we own it, it says 'Take on a Date'
			NGUITools.SetActive(detailButtonTakeOnDateParent, true);
			NGUITools.SetActive(detailButtonBuyParent, false);
			detailItemButtonBackgroundSprite.spriteName = "button_green";
		}
		else if ( ( cat == 1 && Progression.salonCheapGiftsUnlocked )
		       || ( cat == 2 && Progression.salonExpensiveGiftsUnlocked ) )
		{
			NGUITools.SetActive(detailButtonTakeOnDateParent, false);
			NGUITools.SetActive(detailButtonBuyParent, true);
			detailItemButtonBackgroundSprite.spriteName = "button_pink";
		}
	}

	private void ResetDetailItemAndUpdateButton()
	{
		// This refreshes the list button for the gift being left, so a purchase shows in the list,
		// before the detail reference is cleared.
		GiftItemButton giftItemButton = giftButtons.Find(obj => obj.GiftInfo == detailGiftInfo);
		if (giftItemButton != null)
			giftItemButton.UpdateState();
		
		detailGiftInfo = null;
	}

	public void DetailButtonPressed()
	{
		// An owned gift, with a count of at least one, is taken on the date. Otherwise the button
		// buys one more.
		if ( detailGiftInfo.owned > 0 )
		{
			SelectDetailItem();

		}
		else
		{
			BuyDetailItem();

		}

	}

	/// <summary>
	/// Buys an item in the detail screen
	/// </summary>
	private void BuyDetailItem()
	{
		if (detailGiftInfo.itemNumber >= 0 && detailGiftInfo.itemNumber < Progression.giftsOwned.Length)
		{
			if( Player.HasEnoughCoins ( detailGiftInfo.cost ) )
			{
				// The coin check runs first, so the cast to uint only sees a cost the player can
				// pay.
				Top.RemoveCoinsFromPlayer( (uint) detailGiftInfo.cost );
				
				Progression.giftsOwned[ detailGiftInfo.itemNumber ] += 1;
				
				// Copying the new count back lets the detail screen show it. SetupDetailScreen
				// then skips the image reload because detailGiftInfo is still the same object.
				detailGiftInfo.owned = Progression.giftsOwned[ detailGiftInfo.itemNumber ];
				SetupDetailScreen(detailGiftInfo);
				salonScreen.flowDatingAgency.audioSource.PlayOneShot( salonScreen.flowDatingAgency.moneyAudio );
			}
			else
			{
				KittyMessageUI options = KittyMessageUI.MakeDefault ();
				options.position = KittyMessageScreenPosition.MiddleCenter;

				Top.Kitty.ShowComment ("#kitty_not_enough_coins", options);
			}
				
		}
		
	}
	
	/// <summary>
	/// Selects the item for a date in the detail screen
	/// </summary>
	private void SelectDetailItem()
	{
		// The gift number must be stored before the reset below sets detailGiftInfo to null.
		Top.dateGiftNumber = detailGiftInfo.itemNumber;
		ResetDetailItemAndUpdateButton();
		salonScreen.ReturnToHomeScreen();

		Top.Stats.Analytics.SalonUsed( "Gift" );

		salonScreen.audioSource.PlayOneShot( salonScreen.chooseSFX );
	}
	
	#region item comparison methods
	private int CompareNameAZ(GiftItemInformation info1, GiftItemInformation info2)
	{
		return String.Compare(info1.name, info2.name);
	}
	
	private int CompareNameZA(GiftItemInformation info1, GiftItemInformation info2)
	{
		return String.Compare(info2.name, info1.name);
	}
	
	/// <summary>
	/// Equal costs return 0, and List.Sort does not keep the order of equal items, so gifts with
	/// the same price may swap places between sorts.
	/// </summary>
	private int CompareCostAscending(GiftItemInformation info1, GiftItemInformation info2)
	{
		if (info1.cost > info2.cost)
			return 1;
		else if (info1.cost < info2.cost)
			return -1;
		else
			return 0;
	}
	
	private int CompareCostDescending(GiftItemInformation info1, GiftItemInformation info2)
	{
		if (info2.cost > info1.cost)
			return 1;
		else if (info2.cost < info1.cost)
			return -1;
		else
			return 0;
	}
	#endregion
}
