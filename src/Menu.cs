/*
 * Builds and runs the restaurant menu minigame. CandidatePreferences must run first with the
 * venue's food table: it picks one dish that suits the date candidate and four other distinct
 * dishes, shuffles them onto five buttons and draws them. ShowMenu then shows the waiter and the
 * menu, and places a tutorial hand pointer on the best dish when the player has completed no
 * dates. FoodButton passes the chosen dish and its score to MenuGame and closes the menu.
 * QuestionButton shows a dish's description, charging coins the first time a dish is revealed and
 * recording it in Progression for the reveal achievements.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public MenuGame menuGame;
	public Animation menuAnim;

	public UILabel[] buttonText;
	public UILabel[] questionCostLabel;
	public UISprite[] foodSprite;
	public UISprite[] plateSprite;
	public UISprite[] questionButtonBackground;
	public UISprite[] questionButtonIcon;
	public GameObject[] questionButtonCoin;

	public GameObject handPointerObject;

	public MakeWaiter waiter;
	public SpeechBubble waiterBubble;
	public UISprite flagSprite;
	public UIButton hideWaiterBubbleButton;

	/// <summary>
	/// Row index into menuFood for each dish slot; rows start at 1, so the Progression reveal flags
	/// use foodNumber - 1.
	/// </summary>
	int[] foodNumber;
	string[] foodName;
	string[] foodKey;
	string[] foodDescription;
	/// <summary>
	/// Score handed to MenuGame.ClientOrder when the dish in that slot is ordered; slot 0 is always
	/// 1 and the other slots range from -1 to 1.
	/// </summary>
	public int[] foodScore;

	bool[] isPlate;
	string[] foodAssetName;

	/// <summary>
	/// Column of menuFood holding the fussy flag; for a fussy candidate, Correct rejects rows with
	/// 1 here and ScoreFood scores them -1.
	/// </summary>
	int fussyColumn = 7;

	/// <summary>
	/// Button position that shows slot 0, the dish from Correct; the tutorial pointer and the
	/// tutorial-only click check both use it.
	/// </summary>
	int highestScoringButtonIndex;

	/// <summary>
	/// Venue food table; row 0 holds labels and each later row is one dish, read here as column 0
	/// name, 2 hot or cold, 3 to 6 meat-type flags (6 also checked for vegetarians), 9 sprite, 10
	/// plate or bowl, 11 key and 12 description text key.
	/// </summary>
	string[][] menuFood;

	// Shuffled so the buttons are randomly ordered each game
	int[] menuOrder = new int[] {
		0,1,2,3,4
	};

	/// <summary>
	/// Coin cost of revealing a dish; CandidatePreferences overwrites it from the price table, so
	/// 10 only applies before that call.
	/// </summary>
	uint revealDishCost = 10;

	public void CandidatePreferences (ref string[][] restaurantFood) {
		NGUITools.SetActive (hideWaiterBubbleButton.gameObject, false);
		menuFood = restaurantFood;
		
		// Stores the venue-specific value from RestaurantFussyDialog as MenuGame's one-element
		// fussyConv array.
		menuGame.fussyConv = new int[] { RestaurantFussyDialog() };
		
		foodNumber = new int[5];
		foodName = new string[5];
		foodKey = new string[5];
		foodDescription = new string[5];
		foodScore  = new int[5];
		foodNumber = new int[5];
		foodAssetName = new string[5];
		isPlate = new bool[5];

		// Slot 0 must be filled first: Correct sets MenuGame.meatType and hotOrCold, which
		// ScoreFood reads when RandomFood scores slots 1 to 4.
		foodName[0] = Correct (ref foodKey[0], ref foodDescription[0], ref foodScore[0], ref foodAssetName[0], ref isPlate[0], ref foodNumber[0]);
		// RandomFood redraws any row already used by an earlier slot, so the five dishes are
		// distinct rows.
		foodName[1] = RandomFood (ref foodKey[1], ref foodDescription[1], ref foodScore[1], ref foodAssetName[1], ref isPlate[1], ref foodNumber[1]);
		foodName[2] = RandomFood (ref foodKey[2], ref foodDescription[2], ref foodScore[2], ref foodAssetName[2], ref isPlate[2], ref foodNumber[2]);
		foodName[3] = RandomFood (ref foodKey[3], ref foodDescription[3], ref foodScore[3], ref foodAssetName[3], ref isPlate[3], ref foodNumber[3]);
		foodName[4] = RandomFood (ref foodKey[4], ref foodDescription[4], ref foodScore[4], ref foodAssetName[4], ref isPlate[4], ref foodNumber[4]);

		// Shuffle order of buttons (menu items)
		ToolBox.ShuffleThisArray (ref menuOrder);

		// Find highest scoring food so we know what to tutorialize
		for (int i=0; i<menuOrder.Length; i++) {
			// menuOrder[i] is the slot drawn on button i; for example, after a shuffle to
			// {3,0,4,1,2}, slot 0 is on button 1, so highestScoringButtonIndex becomes 1.
			if (menuOrder[i] == 0) {
				highestScoringButtonIndex = i;
				break;
			}
		}

		FillMenu ();

		revealDishCost = PriceHelper.GetPriceFromHash ("#price_menu_reveal");

		foreach (UILabel tempLabel in questionCostLabel) {
			tempLabel.text = revealDishCost + string.Empty;
		}
	}

	/// <summary>
	/// Draws button i from slot menuOrder[i]. A dish already revealed at this venue gets a green
	/// tick with no coin; an unrevealed one gets a pink question mark with the coin cost.
	/// </summary>
	void FillMenu () {
		for (int i=0; i<5; i++) {
			buttonText[i].text = ToolBox.UpperCaseFirst (foodName[menuOrder[i]]);
			foodSprite[i].spriteName = foodAssetName[menuOrder[i]];
			if (isPlate[menuOrder[i]]) {
				plateSprite[i].spriteName = "Plates/plates";
			} else {
				plateSprite[i].spriteName = "Plates/bowl";
			}

			// Reveal flags are indexed by zero-based venue and zero-based dish, hence the -1 on
			// both Top.dateVenue and the 1-based row number.
			if (Progression.restaurantFoodCollected[Top.dateVenue-1, foodNumber[menuOrder[i]]-1]) {
				NGUITools.SetActive (questionButtonCoin[i], false);
				questionButtonBackground[i].spriteName = "button_green";
				questionButtonIcon[i].spriteName = "accept";
			} else {
				NGUITools.SetActive (questionButtonCoin[i], true);
				questionButtonBackground[i].spriteName = "button_pink";
				questionButtonIcon[i].spriteName = "Question";
			}

			questionButtonBackground[i].MakePixelPerfect ();
			questionButtonIcon[i].MakePixelPerfect ();
		}
	}

	/// <summary>
	/// Expects CandidatePreferences to have filled the menu. Builds this menu's waiter from
	/// Top.waiter, sends the restaurant flow's waiter away and hides the next button until a dish
	/// is chosen.
	/// </summary>
	public void ShowMenu () {

		waiterBubble.Hide ();

		// Get Character Data
		waiter.characterBody.character = Top.waiter;
		waiter.GenerateWaiter ();

		// Set Animations - Idle Animation 
		waiter.characterBody.charAnim.characterAnimation.ExpressionChange ("default player");

		menuGame.restaurantFlow.waiter.ExitDown ();

		NGUITools.SetActive (menuGame.restaurantFlow.nextButton.gameObject, false);
		NGUITools.SetActive (gameObject, true);

		// If no dates are completed, then we're on the first restaurant ever, and we're tutorializing the game.
		bool tutorial = false;
		if (Player.DatesCompleted () == 0) {
			tutorial = true;
		}
		
		if (tutorial) {
			NGUITools.SetActive (handPointerObject, true);
			// Keeps the pointer's x and moves it 90 units above the question button of the Correct
			// dish.
			handPointerObject.transform.localPosition = new Vector3 (handPointerObject.transform.localPosition.x,
			                                                             questionButtonBackground[highestScoringButtonIndex].transform.localPosition.y + 90.0f,
			                                                             0.0f);
		} else {
			NGUITools.SetActive (handPointerObject, false);
		}

		menuAnim.Play ();
		menuGame.restaurantFlow.PlayGenericHUDAppearSoundEffect ();
	}

	/// <summary>
	/// Click handler; the button's GameObject name must be its 1-based position, so "3" selects
	/// button index 2 and the dish in slot menuOrder[2].
	/// </summary>
	public void FoodButton (GameObject go) {

		int scoreToUse = 0;

		string foodItem = go.name;
		int firstFood = int.Parse(foodItem) - 1;

		// If no dates are completed, then we're on the first restaurant ever, and we're tutorializing the game.
		bool tutorial = false;
		if (Player.DatesCompleted () == 0) {
			tutorial = true;
		}

		// Outside the tutorial any button is accepted; in the tutorial only the button holding the
		// Correct dish is, and other clicks show a hint from Kitty instead.
		if (!tutorial || firstFood == highestScoringButtonIndex) {
			menuGame.chosenFood = foodName[menuOrder[firstFood]];
			menuGame.chosenFoodKey = foodKey[menuOrder[firstFood]];
			scoreToUse = foodScore[menuOrder[firstFood]];
			
			menuGame.restaurantFlow.foodAssetName = foodAssetName[menuOrder[firstFood]];
			menuGame.restaurantFlow.onPlate = isPlate[menuOrder[firstFood]];
			
			// The name, key, sprite and plate flag are stored on MenuGame and the flow before the
			// score is passed on; the menu is then closed.
			menuGame.ClientOrder(scoreToUse);
			
			menuGame.restaurantFlow.waiter.EnterUp ();
			NGUITools.SetActive (gameObject, false);
			
			NGUITools.SetActive (menuGame.restaurantFlow.nextButton.gameObject, true);
			menuGame.restaurantFlow.PlayGenericSelectSoundEffect ();
		} else {
			KittyMessageUI tempUI = KittyMessageUI.MakeDefault ();
			tempUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowHUD ("#kittymenugame01", tempUI);
		}
	}

	/// <summary>
	/// Uses the same 1-based name convention as FoodButton, with three outcomes: free if already
	/// revealed, charged and recorded if the player can pay, otherwise a not-enough-coins message.
	/// </summary>
	public void QuestionButton (GameObject go) {
		string foodItem = go.name;
		int firstFood = int.Parse(foodItem) - 1;

		string description = foodDescription[menuOrder[firstFood]];
		
		if (Progression.restaurantFoodCollected[Top.dateVenue-1, foodNumber[menuOrder[firstFood]]-1]) {
			// Comment
			waiterBubble.NextLine (description);
			// Animation
			waiter.characterBody.charAnim.anim.Stop ();
			// Stopping first makes the questioning clip restart even if it is already playing.
			waiter.characterBody.charAnim.anim.Play ("characterAnim_questioningPlayer");
			menuGame.restaurantFlow.vocalTools.PlayOther ("characterAnim_questioningPlayer", Top.waiter);
			NGUITools.SetActive (hideWaiterBubbleButton.gameObject, true);
		} else if (Player.HasEnoughCoins ((int)revealDishCost)) {
			// Comment
			waiterBubble.NextLine (description);
			// Animation
			waiter.characterBody.charAnim.anim.Stop ();
			waiter.characterBody.charAnim.anim.Play ("characterAnim_questioningPlayer");
			menuGame.restaurantFlow.vocalTools.PlayOther ("characterAnim_questioningPlayer", Top.waiter);
			NGUITools.SetActive (hideWaiterBubbleButton.gameObject, true);
			// Take Coins
			Top.RemoveCoinsFromPlayer (revealDishCost);

			// Record in the Journal
			Progression.restaurantFoodCollected[Top.dateVenue-1, foodNumber[menuOrder[firstFood]]-1] = true;
			// The flag is set before the achievement check so the dish just revealed counts, and
			// FillMenu then redraws its button as revealed.
			CheckMenuRevealAchievement ();
			menuGame.restaurantFlow.PlayMoneySoundEffect ();
			// Reset Sprite Colour
			FillMenu ();
		} else {
			// Nothing is charged or recorded on this path, and any open description bubble is
			// hidden.
			KittyMessageUI tempUI = KittyMessageUI.MakeDefault ();
			tempUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins",tempUI);

			waiterBubble.Hide ();
		}
	}

	public void HideWaiterBubble () {
		print ("Hidden!");
		waiterBubble.Hide ();
		NGUITools.SetActive (hideWaiterBubbleButton.gameObject, false);
	}

	/// <summary>
	/// Picks the dish that suits the candidate, writes its details through the ref parameters and
	/// sets MenuGame.meatType and hotOrCold from it. Whenever a row breaks a fussy or vegetarian
	/// rule, it starts again by recursion.
	/// </summary>
	string Correct (ref string foodKey, ref string description, ref int score, ref string foodSpriteName, ref bool plate, ref int currentFoodNumber) {
		score = 1;
		// Integer Random.Range excludes its maximum, so rows 1 to menuFood.Length - 1 can be
		// drawn.
		int foodNumber = Random.Range (1, menuFood.Length); // Start at 1, the labels in the array are at 0
		currentFoodNumber = foodNumber;
		
		if (int.Parse (menuFood[foodNumber][fussyColumn]) == 1 && Top.candidate.fussyEater) {
			return Correct (ref foodKey, ref description, ref score, ref foodSpriteName, ref plate, ref currentFoodNumber);
			
		} else if (Top.candidate.vegetarian) {
			// Vegetarian candidates only take rows with column 6 set, and for them meatType is
			// fixed to 6 without running the meat-type checks below.
			if (int.Parse (menuFood[foodNumber][6]) == 1) {
				
				menuGame.meatType = 6;
				menuGame.hotOrCold = int.Parse (menuFood[foodNumber][2]);
				string descriptionString = menuFood [foodNumber] [12];
				description = ConversationData.gameText [descriptionString];
				foodSpriteName = menuFood[foodNumber][9];
				if (menuFood[foodNumber][10] == "plate") {
					plate = true;
				} else {
					plate = false;
				}
				foodKey = menuFood[foodNumber][11];
				return menuFood[foodNumber][0];
				
			} else {
				return Correct (ref foodKey, ref description, ref score, ref foodSpriteName, ref plate, ref currentFoodNumber);
			}
			
		} else {
			// A non-vegetarian candidate gets a column-6 dish when the roll is 0 to 14 out of 0 to
			// 99, about 15% of the time; the loops redraw until the row matches that choice.
			bool vegStatus = (Random.Range (0,100) < 15);
			if (vegStatus) {
				while (int.Parse (menuFood[foodNumber][6]) != 1) {
					foodNumber = Random.Range (1, menuFood.Length); // Start at 1, the labels in the array are at 0
					currentFoodNumber = foodNumber;
				}
			} else {
				while (int.Parse (menuFood[foodNumber][6]) == 1) {
					foodNumber = Random.Range (1, menuFood.Length); // Start at 1, the labels in the array are at 0
					currentFoodNumber = foodNumber;
				}
			}
			// The fussy rule is checked again because the redraw loops only look at column 6.
			if (int.Parse (menuFood[foodNumber][fussyColumn]) == 1 && Top.candidate.fussyEater) {
				return Correct (ref foodKey, ref description, ref score, ref foodSpriteName, ref plate, ref currentFoodNumber);
			}
		}
		// meatType becomes the first of columns 3 to 6 set to 1; a row with none set only logs a
		// warning and leaves meatType as it was.
		if (int.Parse (menuFood[foodNumber][3]) == 1) {
			menuGame.meatType = 3;
		} else if (int.Parse (menuFood[foodNumber][4]) == 1 ) {
			menuGame.meatType = 4;
		} else if (int.Parse (menuFood[foodNumber][5]) == 1 ) {
			menuGame.meatType = 5;
		} else if (int.Parse (menuFood[foodNumber][6]) == 1 ) {
			menuGame.meatType = 6;
		} else {
			Debug.LogWarning("Error in Meat Type");
		}
		
		menuGame.hotOrCold = int.Parse (menuFood[foodNumber][2]);
		string description2 = menuFood [foodNumber][12];
		description = ConversationData.gameText [description2];
		foodSpriteName = menuFood[foodNumber][9];
		if (menuFood[foodNumber][10] == "plate") {
			plate = true;
		} else {
			plate = false;
		}
		foodKey = menuFood[foodNumber][11];
		return menuFood[foodNumber][0];
	}

	string RandomFood (ref string foodKey, ref string description, ref int score, ref string foodSpriteName, ref bool plate, ref int currentFoodNumber) {
		int foodNumber = Random.Range (1, menuFood.Length); // Start at 1, the labels in the array are at 0
		
		for (int n=0; n<5; n++) {
			// this.foodNumber is the slot array hidden by the local. Unfilled slots hold 0 and
			// rows start at 1, so they never match; a used row restarts the draw.
			if (foodNumber == this.foodNumber[n]) {
				return RandomFood (ref foodKey, ref description, ref score, ref foodSpriteName, ref plate, ref currentFoodNumber);
			}
		}
		
		currentFoodNumber = foodNumber;
		
		score = ScoreFood (foodNumber);
		
		string description2 = menuFood [foodNumber][12];
		description = ConversationData.gameText [description2];
		foodSpriteName = menuFood[foodNumber][9];
		if (menuFood[foodNumber][10] == "plate") {
			plate = true;
		} else {
			plate = false;
		}
		foodKey = menuFood[foodNumber][11];
		return menuFood[foodNumber][0];
	}

	/// <summary>
	/// Scores a row against the candidate and the Correct dish. A fussy or vegetarian clash gives
	/// -1; otherwise a match in both temperature and meat type gives 1, a match in either one gives
	/// 0, and no match gives -1. For example, with hotOrCold 1 and meatType 4, a row with column 2
	/// = 0 and column 4 = 1 scores 0.
	/// </summary>
	int ScoreFood (int foodNumber) {
		
		if ((int.Parse (menuFood[foodNumber][fussyColumn]) == 1 && Top.candidate.fussyEater) ||
		    (int.Parse (menuFood[foodNumber][6]) != 1 && Top.candidate.vegetarian)) {
			return -1;
		} else {
			if (int.Parse (menuFood[foodNumber][2]) == menuGame.hotOrCold) {
				// Correct food pref.
				if (int.Parse (menuFood[foodNumber][3]) == 1 && menuGame.meatType == 3) {
					return 1;
				} else if (int.Parse (menuFood[foodNumber][4]) == 1 && menuGame.meatType == 4) {
					return 1;
				} else if (int.Parse (menuFood[foodNumber][5]) == 1 && menuGame.meatType == 5) {
					return 1;
				} else if (int.Parse (menuFood[foodNumber][6]) == 1 && menuGame.meatType == 6) {
					return 1;
				}
				return 0;
			} else {
				if (int.Parse (menuFood[foodNumber][3]) == 1 && menuGame.meatType == 3) {
					return 0;
				} else if (int.Parse (menuFood[foodNumber][4]) == 1 && menuGame.meatType == 4) {
					return 0;
				} else if (int.Parse (menuFood[foodNumber][5]) == 1 && menuGame.meatType == 5) {
					return 0;
				} else if (int.Parse (menuFood[foodNumber][6]) == 1 && menuGame.meatType == 6) {
					return 0;
				}
				return -1;
			}
		}
	}

	/// <summary>
	/// Maps Top.dateVenue 1 to 15 to the value MenuGame.fussyConv receives; any other venue logs a
	/// warning and falls back to 10.
	/// </summary>
	int RestaurantFussyDialog () {
		switch (Top.dateVenue) {
		case 1:
			return 11;
		case 2:
			return 12;
		case 3:
			return 12;
		case 4:
			return 8;
		case 5:
			return 13;
		case 6:
			return 7;
		case 7:
			return 9;
		case 8:
			return 7;
		case 9:
			return 10;
		case 10:
			return 10;
		case 11:
			return 9;
		case 12:
			return 13;
		case 13:
			return 9;
		case 14:
			return 13;
		case 15:
			return 7;
		}
		Debug.LogWarning("Wrong Venue Number");
		return 10;
	}

	/// <summary>
	/// Unlocks the current venue's achievement once all 20 of its dishes are revealed. Then, if
	/// #achievement17 is still locked, it unlocks that too once all 15 venues have every dish
	/// revealed.
	/// </summary>
	void CheckMenuRevealAchievement () {
		// All 20 dishes at current venue unlocked?
		bool allDishesAtVenueRevealed = true;

		for (int i=0; i<20; i++) {
			// Bool for each dish is false
			if (Progression.restaurantFoodCollected[Top.dateVenue-1, i] == false) {
				allDishesAtVenueRevealed = false;
				break;
			}
		}

		if (allDishesAtVenueRevealed) {
			// Only venues 1 to 12 have a per-venue achievement, read from
			// ConversationData.achievements at the venue number itself rather than venue - 1.
			if (Top.dateVenue <= 12) {
				int venueLocalID = Top.dateVenue;
				string venueIDString = ConversationData.achievements[venueLocalID][0];

				Top.UnlockAchievement(venueIDString);
			}

			// Have all restaurants been finished?
			if (!Player.achievementManager.IsUnlocked("#achievement17")) {
				
				bool allRestaurantsDishesRevealed = true;

				for (int j=0; j<15; j++) {
					// Skip current restaurant
					if (j == Top.dateVenue-1) {
						// The current venue was already found complete above, so it is skipped.
						continue;
					}

					for (int i=0; i<20; i++) {
						// Bool for each dish is false
						if (Progression.restaurantFoodCollected[j, i] == false) {
							allRestaurantsDishesRevealed = false;
							break;
						}
					}

					// Early exit once a restaurant is incomplete
					if (!allRestaurantsDishesRevealed) { break; }
				}

				if (allRestaurantsDishesRevealed) {
					Top.UnlockAchievement("#achievement17");
				}
			}
		}
	}

}
