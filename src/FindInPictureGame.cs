using System;
using UnityEngine;
using System.Collections;

//script for handling all tasks associated with the Find In Picture game, including clicking and game over tasks
public class FindInPictureGame : MonoBehaviour
{
	/// <summary>
	/// Signature used by AtlasCreated; no arguments are passed.
	/// </summary>
	public delegate void EventHandler();

	/// <summary>
	/// Raised only from OnChairSpriteAdded, at the same moment atlasReady turns true.
	/// </summary>
	public EventHandler AtlasCreated;

	public FindInPicture findInPicture;					//Reference to the game controller script
	public GameObject characterParent;					//The parent game object of all important game objects in the game
	public GameObject characterPrefab;					//The prefab used to create the character objects
	public GameObject timerObject;						//The object holding all Battery related information
	public FindInPictureCoin findCoin;						//A reference to the FindInPictureCoin script. Used to position the coin and start the minigame if clicked.
	public UIButton cheatButton;							//A reference to the cheat button so it can be disabled or enabled as needed
	public UILabel resultLabel;							//A reference to the label used to hold results text
	public UILabel timerLabel;							//A reference to the label that shows the time left on the timer
	public UILabel batteryLabel;						//A reference to the Battery label (in game) that shows the charge level
	public UILabel cheatButtonCoinLabel;					//A reference to the coin label on the cheat button
	public UISprite batteryFillSprite;					//A reference to the battery fill sprite which includes 3 color states
	public UISprite blankScreenSprite;					//Used as blank screen when the game has been lost
	public GameObject pictureParentObject;				//Parent object for the non-loading portion of this game
	public GameObject loadScreenParentObject;			//Parent object for the loading screen of the game
	public GameObject loadingParentObject;				//Object housing the loading screen progress bar, action button and message
	public GameObject viewPictureParentObject;			//Object housing the "View Picture" button
	public GameObject loadBarLeftObject;
	public GameObject loadBarMiddleObject;
	public GameObject loadBarRightObject;
	public FindInPictureTarget target;					//Reference to the FindInPictureTarget script, which keeps track of the target location
	public UIScrollView scrollView;						//The scroll view of the game which moves the character grid around.
	public GameObject cheatRegionObject;					//The maximum size of the cheat region (350x350)
	public UISprite[] signalBarTopSprite;				//Battery Timer

	//internal variables
	const int candidatePositionRadius = 325;			//The maximum distance from the center of the board a candidate can start

	/// <summary>
	/// charactersPerRow * numberOfRows (16 * 5 = 80 by default) is the tile count. It must be at
	/// least the number of characters made, or placing them never finishes.
	/// </summary>
	public int charactersPerRow = 16;					//The number of characters (number of columns) per row in the picture
	public int numberOfRows = 5;						//The number of characters (number of rows) in the picture
	public int spacingX = 50;							//Horizontal separation distance of the characters
	public int spacingY = 110;							//Vertical separation distance of the characters

	private Character[] characterArray;					//The primary character array. This is generated at the beginning of the game.
	private GameObject[] characterObjectArray;			//The array used to hold the GameObject of each character.
	private int numberOfCharactersToCreate = 1;			//The actual number of characters created. The total random amount depends on the difficulty of the date (1 small, 2 medium, 3 large)
	private int candidateIndex;							//The index where the candidate appears in the characterArray
	private uint cheatCost;								//The dynamic cost of the cheat

	private bool gameOver = false;						//Indicates whether or not the game is in its game over state
	private bool atlasReady = false;

	const float countdownStartTime = 15f;				//The timer only counts down this many seconds.
	private float countdownTimer;						//Timer used to keep track of the amount of time left before the game fails
	private int lastCoundownTimerInt;					//Holds the timer value of the previous second to the timer. Only modify the text of the countdown timer label when this value is changed.
	private bool useClockTick1;							//Determines whether to use ticking clock sound 1 or 2

	//Battery/Signal Bar
	private UISprite currentSignalBar;
	private float signalTimer = 0f;						//How long left until the next signal toggle
	private bool signalFull = false;					//Determines whether it's the beginning or end of the signal

	//audio
	public float signalFlickerInterval = 0.75f;
	public GameObject chairObject;
	public AudioClip[] clockTickNormalAudio;
	public AudioClip[] clockTickAlertAudio;
	public AudioClip findCandidateAudio;
	public AudioClip kittyAppearAudio;

	/// <summary>
	/// The countdown runs only while gameOver is false. Populate sets it to true, so the clock
	/// stays frozen through loading until ViewPictureClicked clears it.
	/// </summary>
	void Update()
	{
		//Keep track of the game timer and signal flicker to make the battery visually diminish as the timer ticks down
		if(gameOver == false)
		{
			countdownTimer -= Time.deltaTime;

			if(countdownTimer <= 0.0f)
			{
				countdownTimer = 0.0f;
				// EndGame sets gameOver before its first yield, so this branch starts it only
				// once.
				StartCoroutine(EndGame(false));
			}

			// Above 10 seconds the colors stay as Populate left them, which is green.
			if(countdownTimer <= 5f)
			{
				timerLabel.color = Color.red;
				batteryFillSprite.color = Color.red;
			}
			else if(countdownTimer < 10f)
			{
				timerLabel.color = Color.yellow;
				batteryFillSprite.color = Color.yellow;
			}

			//check the number of seconds remaining
			int newTimerInt = (int)countdownTimer;
			//if the new number of seconds does not match the old number of seconds, then update and make the clock tick
			if(newTimerInt != lastCoundownTimerInt)
			{
				// Truncation shows 14 as soon as less than 15 seconds remain, and 0 during the
				// last second. The label, battery and tick update only when the whole second
				// changes.
				timerLabel.text = newTimerInt.ToString();
				lastCoundownTimerInt = newTimerInt;
				UpdateBattery(lastCoundownTimerInt);
				PlayClockTickAudio();
			}
		}

		//flicker signal bar timer to simulate signal diminish
		signalTimer += Time.deltaTime;
		// This sits outside the gameOver check, so the flicker keeps running after the round ends.
		if(signalTimer > signalFlickerInterval)
		{
			// A new bar is chosen only when turning on, so the bar that goes off is the one that
			// was last shown.
			signalFull = !signalFull;
			signalTimer = 0f;

			if(signalFull)
			{
				ChooseSignalBar();
			}

			NGUITools.SetActive(currentSignalBar.gameObject, signalFull);

			//choose a new amount of time where the signal flickers
			signalFlickerInterval = UnityEngine.Random.Range(0.25f, 1f);
		}
	}


	/// <summary>
	/// Populate the game at the start of each round, including several GameObject activities and the results scripts (so they can be placed at random locations)
	/// </summary>
	public void Populate()
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(timerObject, false);
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(pictureParentObject, false);
		NGUITools.SetActive(loadScreenParentObject, true);
		NGUITools.SetActive(loadingParentObject, true);
		NGUITools.SetActive(viewPictureParentObject, false);
		NGUITools.SetActive(cheatRegionObject, false);
		NGUITools.SetActive(resultLabel.gameObject, false);
		NGUITools.SetActive(blankScreenSprite.gameObject, false);

		//reset signal bar
		NGUITools.SetActive(signalBarTopSprite[0].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[1].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[2].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[3].gameObject, true);
		// ChooseSignalBar only ever turns bars off, so all four are turned back on each round. The
		// array needs four entries.
		currentSignalBar = signalBarTopSprite[3];

		scrollView.enabled = true;

		//make characters
		if(characterArray == null)
		{
			// EndGame clears characterArray, so a new crowd and a new atlas are built every round.
			MakeCharacters();
		}

		//update the load bar to reflect the current progress
		if(atlasReady)
		{
			// If the atlas is already finished, the first segment is lit now and LoadGame skips
			// its wait.
			UpdateLoadBar(1);
		}
		else	//atlas is still processing, it will check atlasReady before really loading the game
		{
			UpdateLoadBar(0);
		}

		//start coroutine to show the actual game
		StartCoroutine(LoadGame(!atlasReady));

		//keep track of timer. Initialize timer variables.
		countdownTimer = countdownStartTime;
		// One above the start value (16 for 15 s), so the first running frame sees a changed
		// second, ticks and sets the label.
		lastCoundownTimerInt = (int)countdownTimer + 1;
		// Holds the countdown until the player presses View Picture.
		gameOver = true;
		UpdateBattery(lastCoundownTimerInt);
		timerLabel.color = Color.green;
		batteryFillSprite.color = Color.green;

		//set the cheat cost
		cheatCost = PriceHelper.GetPriceFromHash("#price_find_picture_cheat");
		cheatButtonCoinLabel.text = cheatCost.ToString();

		//randomly position and enable the bonus coin
		findCoin.Populate();
		findCoin.game = this;
		PositionBonusCoin();

		//check if player should see tutorial
		if(Player.tutorial.HasSeenMessage("#tutorial56") == false)
		{
			Top.ShowTutorialMessage("#tutorial56");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
		else
		{
			ShowKitty();
		}

		//play HUD Appear sound
		findInPicture.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}


	/// <summary>
	/// Chooses the appropriate signal bar based on the time left. Disables the other bars that don't make the screen getting darker appearance.
	/// </summary>
	void ChooseSignalBar()
	{
		// The 15 seconds split into four 3.75 s bands: above 11.25 uses bar 3, above 7.5 bar 2,
		// above 3.75 bar 1, then bar 0. Each band turns off the bar above it, and no bar is turned
		// back on here.
		if(countdownTimer > 11.25f)
		{
			currentSignalBar = signalBarTopSprite[3];
		}
		else if(countdownTimer > 7.5f)
		{
			NGUITools.SetActive(signalBarTopSprite[3].gameObject, false);
			currentSignalBar = signalBarTopSprite[2];
		}
		else if(countdownTimer > 3.75f)
		{
			NGUITools.SetActive(signalBarTopSprite[2].gameObject, false);
			currentSignalBar = signalBarTopSprite[1];
		}
		else if(countdownTimer > 0f)
		{
			NGUITools.SetActive(signalBarTopSprite[1].gameObject, false);
			currentSignalBar = signalBarTopSprite[0];
		}
		else
		{
			NGUITools.SetActive(signalBarTopSprite[0].gameObject, false);
		}
	}

	/// <summary>
	/// Make the characters necessary for this game, including the primary character array and character portraits used in the grid and the candidate's chair sprite
	/// </summary>
	public void MakeCharacters()
	{
		// Integer Random.Range excludes the upper bound. Difficulty 1 gives 55 to 64 characters, 2
		// gives 65 to 74, and anything else the full grid of 80.
		if(Top.dateVenueDifficulty == 1)
		{
			//easy difficulty has a random amount of characters from 55 - 65
			numberOfCharactersToCreate = UnityEngine.Random.Range(55, 65);
		}
		else if(Top.dateVenueDifficulty == 2)
		{
			//medium difficulty has a random amount of characters from 65 - 75
			numberOfCharactersToCreate  = UnityEngine.Random.Range(65, 75);
		}
		else
		{
			//hard difficulty has full amount of characters
			numberOfCharactersToCreate = charactersPerRow * numberOfRows;
		}

		//create character array based on the game difficulty
		characterArray = new Character[numberOfCharactersToCreate];
		//create a random index for the candidate's location
		candidateIndex = UnityEngine.Random.Range(0, numberOfCharactersToCreate);
		// The candidate is always one of the entries. Every other slot gets a new character of the
		// candidate's stereotype.
		for(int i = 0; i < characterArray.Length; i++)
		{
			if(i == candidateIndex)
			{
				characterArray[i] = Top.candidate;
			}
			else
			{
				characterArray[i] = Character.CreateInstance<Character>();
				characterArray[i].NewStereotypeCharacter(Top.candidate.stereotypeNumber);
			}
		}

		// Sized for the whole grid, not the character count, because every tile gets a chair even
		// when nobody sits in it.
		characterObjectArray = new GameObject[charactersPerRow * numberOfRows];

		//generate portraits of the characters available for this dialog, and their accompanying chair object
		Top.PortraitMaker.Reset();
		Top.PortraitMaker.characterScale = .55f;
		// Completion chain: characters added, then OnCharactersAdded adds the chair, then
		// OnChairSpriteAdded marks the atlas ready.
		Top.PortraitMaker.SpritesAdded = OnCharactersAdded;
		Top.PortraitMaker.ResetPanelClip();
		Top.PortraitMaker.AddCharactersToAtlas(characterArray, false, PrepareCharacter);

		// Only OnChairSpriteAdded sets this back to true.
		atlasReady = false;
	}
	
	/// <summary>
	/// Controls what happens when the player clicks on the candidate, which is end of a successful game
	/// </summary>
	public void CandidateClicked()
	{
		// Ignores clicks before View Picture is pressed and after the round has ended.
		if(gameOver == true)
		{
			return;
		}

		// Scrolls the panel so the candidate's tile comes to the center. The 100 downward shift
		// mirrors the 100 upward shift of the cheat region.
		Vector3 center = -target.targetTransform.localPosition - new Vector3(0f, 100f, 0f);
		SpringPanel.Begin(pictureParentObject, center, 4f);
		StartCoroutine(EndGame(true));
		findInPicture.restaurantFlow.PlaySoundEffect(findCandidateAudio);
	}

	/// <summary>
	/// Start the game scene after player presses initial view picture button
	/// </summary>
	public void ViewPictureClicked()
	{
		NGUITools.SetActive(pictureParentObject, true);
		NGUITools.SetActive(loadScreenParentObject, false);

		//force any kitty messages to hide
		Top.Kitty.ForceHide();
		gameOver = false;

		NGUITools.SetActive(timerObject, true);
		NGUITools.SetActive(cheatButton.gameObject, true);

		// Strength 20000 makes the spring reset the scroll to the origin almost at once, unlike
		// the slow 4 used when the candidate is found.
		SpringPanel.Begin(pictureParentObject, Vector3.zero, 20000f);

		findInPicture.restaurantFlow.PlayGenericSelectSoundEffect();
	}


	/// <summary>
	/// Called when the cheat button is pressed. The cost is dynamically determined by a price in the price hash file relative to the amount pressed.
	/// </summary>
	public void CheatButtonPressed()
	{
		// cheatCost is a uint, and this cast assumes it fits in an int.
		if(Player.HasEnoughCoins((int)cheatCost) == true)
		{
			Top.RemoveCoinsFromPlayer(cheatCost);

			// Hiding the button allows one purchase per round; only ViewPictureClicked shows it
			// again.
			NGUITools.SetActive(cheatButton.gameObject, false);
			
			NGUITools.SetActive(cheatRegionObject, true);
			// The region is centered 100 above the candidate's tile, then jittered by up to 150
			// horizontally and 120 vertically, so its center does not mark the tile exactly.
			Vector3 cheatRegionCenter = target.targetTransform.localPosition;
			cheatRegionCenter.y += 100f;

			//give the cheat region a random offset within some interval
			cheatRegionCenter.x += UnityEngine.Random.Range(-150f, 150f);
			cheatRegionCenter.y += UnityEngine.Random.Range(-120f, 120f);

			cheatRegionObject.transform.localPosition = cheatRegionCenter;

			findInPicture.restaurantFlow.PlayMoneySoundEffect();

			//log stats
			Top.Stats.Analytics.CheatUsed("Find in Picture");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
		}
		else
		{
			KittyMessageUI message = KittyMessageUI.MakeDefault();
			message.position = KittyMessageScreenPosition.MiddleCenter;

			Top.Kitty.ShowComment("#kitty_not_enough_coins", message);
		}
		
	}


	/// <summary>
	/// Updates the load bar.
	/// This is just one of three levels to show progress
	/// </summary>
	/// <param name="stage">Stage.</param>
	void UpdateLoadBar(int stage)
	{
		// Stage 0 clears all three, 1 lights the left, 2 the left and middle, and 3 all three.
		NGUITools.SetActive(loadBarLeftObject, false);
		NGUITools.SetActive(loadBarMiddleObject, false);
		NGUITools.SetActive(loadBarRightObject, false);

		if(stage >= 1)
		{
			NGUITools.SetActive(loadBarLeftObject, true);
		}

		if(stage >= 2)
		{
			NGUITools.SetActive(loadBarMiddleObject, true);
		}

		if(stage == 3)
		{
			NGUITools.SetActive(loadBarRightObject, true);
		}
	}


	/// <summary>
	/// Called when the characters are added to the portrait atlas.
	/// only managed to get the chair to show up by doing it this way. 
	/// Handlers can only be removed/readded after the sprites are added though making it impossible to just have it keep showing up.
	/// </summary>
	void OnCharactersAdded()
	{
		Top.PortraitMaker.ResetPanelClip();
		Top.PortraitMaker.AddObjectToAtlas(chairObject, "chair", 1f);

		// Swapping the handler sends the chair's completion to OnChairSpriteAdded instead of back
		// into this method.
		Top.PortraitMaker.SpritesAdded = OnChairSpriteAdded;
	}


	/// <summary>
	/// Called when the chair has been successfully added to the atlas.
	/// Calls any atlas atlasCreated events and sets the atlasReady bool. This signals that the rest of the game can begin loading.
	/// </summary>
	private void OnChairSpriteAdded()
	{
		// Clearing the handler stops any later atlas build from calling back into this game.
		Top.PortraitMaker.TurnOff();

		Top.PortraitMaker.SpritesAdded = null;
		
		atlasReady = true;
		if(AtlasCreated != null)
		{
			AtlasCreated.Invoke();
		}
	}
	
	/// <summary>
	/// Instantiate the character prefabs and position them in a grid pattern using the generated texture
	/// </summary>
	private void SetupCharacterSprites()
	{
		//go to the back, left corner of the picture
        Vector3 backLeftCornerPosition = new Vector3(-398, -626, 0);
		
        // Tiles start at (-398, -626) and step 50 in x and 110 in y, so columns span -398 to 352
        // and rows span -626 to -186.
        for (int row = 0; row < numberOfRows; row++)
		{
            for (int col = 0; col < charactersPerRow; col++)
			{
                int idx = (row * charactersPerRow) + col;
                GameObject clone = NGUITools.AddChild(characterParent, characterPrefab);
                clone.transform.localPosition = backLeftCornerPosition + new Vector3(col * spacingX, row * spacingY, 0);
				FindInPictureCharacter script = clone.GetComponent<FindInPictureCharacter>();
				script.characterSprite.spriteName = "none";
				script.chairSprite.spriteName = "chair";
				// Depth falls by 2 per tile, so later rows draw behind earlier ones. Tile 0's
				// chair is at 400 and tile 1's at 398.
				script.chairSprite.depth = 400 - (idx * 2);
				script.chairSprite.MakePixelPerfect();
				script.chairSprite.transform.localScale = new Vector3(1.6f, 1.5f, 1f);
				script.chairSprite.transform.localPosition = new Vector3(0f, 30f, 0f);
				characterObjectArray[idx] = clone;
            }
        }


		//SETUP THE CANDIDATE

		int randomIndex = 0;
		int tempIndex = 0;
		GameObject testObj = null;

		//randomly choose a tile on the board. Discard if too close to center horizontally or vertically
		while( testObj == null )
		{
			// A tile qualifies if its x or its y lies beyond ±325. With the defaults that is rows
			// 0 to 2 (y -626, -516, -406) or columns 0, 1 and 15 (x -398, -348, 352). If the
			// spacing changes so that no tile qualifies, this loop never ends.
			tempIndex = UnityEngine.Random.Range(0, (charactersPerRow * numberOfRows));
			testObj = characterObjectArray[tempIndex];

			bool xTestResult = testObj.transform.localPosition.x < -candidatePositionRadius;
			if(xTestResult == false)
			{
				xTestResult = ( testObj.transform.localPosition.x > candidatePositionRadius );
			}

			bool yTestResult = testObj.transform.localPosition.y < -candidatePositionRadius;
			if(yTestResult == false)
			{
				yTestResult = ( testObj.transform.localPosition.y > candidatePositionRadius );
			}

			//If tile is too close to center horizontally or vertically, then the test object is unset to move onto the next loop execution
			if( !xTestResult && !yTestResult )
			{
				testObj = null;
			}
		}

		// The candidate is placed first, so its tile is already taken when the others are
		// scattered.
		SetupCharacter(testObj, characterArray[candidateIndex], tempIndex);

		// Both the click check and the cheat region work from this transform.
		target.targetTransform = testObj.transform;

		//SETUP THE REST OF THE CHARACTERS
		while( randomIndex < numberOfCharactersToCreate )
		{
			if(randomIndex == candidateIndex)
			{
				randomIndex++;
				continue;
			}

			//attempt to insert a character at a random position on the grid. If position is occupied, then retry
			tempIndex = UnityEngine.Random.Range(0, (charactersPerRow * numberOfRows));
			testObj = characterObjectArray[tempIndex];

			// An occupied tile returns false and the same character is retried on another random
			// tile, so this needs at least as many tiles as characters.
			if(SetupCharacter(testObj, characterArray[randomIndex], tempIndex))
			{
				randomIndex++;
			}
		}
	}








	/// <summary>
	/// Fills an empty tile and returns true, or returns false with no change if the tile is taken.
	/// randomIndex is the tile index and is used only for depth.
	/// </summary>
	private bool SetupCharacter(GameObject go, Character character, int randomIndex)
	{
		//check to see if the tile is already occupied. Only setup the tile if it's not occupied
		FindInPictureCharacter script = go.GetComponent<FindInPictureCharacter>();
		if(script.HasCharacter == false)
		{
			//set the sprite name
			string newSpriteName = string.Format("{0}_{1}", character.firstName, character.lastName);
			// NGUI resolves sprites by name, so this must match the name the character's sprite
			// was added under.
			script.characterSprite.spriteName = newSpriteName;
			// Sits 3 above its own chair and also above the previous tile's chair: tile 1's
			// character is at 401, over tile 0's chair at 400.
			script.characterSprite.depth = 400 - (randomIndex * 2) + 3;
			script.characterSprite.MakePixelPerfect();

			//give the sprite a random offset
			script.characterSprite.transform.localPosition += new Vector3(0, UnityEngine.Random.Range(0f, 20f), 0);

			//give the sprite a random rotation
			script.characterSprite.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5f, 2f));
			return true;
		}

		return false;
	}

	/// <summary>
	/// Generates a random position to place the bonus coin on the board
	/// </summary>
	private void PositionBonusCoin()
	{
		// Starts at zero, which is inside the excluded band, so each loop below picks at least
		// once.
		Vector3 testPosition = Vector3.zero;

		//pick random values until the values are not in the 'central' region of the board
		float horizontalSpacing = 400f;
		float verticalSpacing = 490f + 90f;		//kitty height, margin between the portrait prefab
		
		// Unlike the candidate, the coin must lie outside ±325 on both axes (x drawn from ±400, y
		// from ±580), so it always lands in a corner area.
		while(testPosition.x > -candidatePositionRadius && testPosition.x < candidatePositionRadius)
		{
			testPosition.x = UnityEngine.Random.Range(-horizontalSpacing, horizontalSpacing);
		}
		while(testPosition.y > -candidatePositionRadius && testPosition.y < candidatePositionRadius)
		{
			testPosition.y = UnityEngine.Random.Range(-verticalSpacing, verticalSpacing);
		}

		findCoin.SetPosition(testPosition);
	}

	/// <summary>
	/// Fill out the results label 
	/// </summary>
	/// <param name="gameSuccess">If set to <c>true</c> game success.</param>
	private void SetupResultLabel(bool gameSuccess)
	{
		if(gameSuccess == true)
		{
			resultLabel.text = ConversationData.gameText["#restaurant04"];
			resultLabel.color = Color.green;
			resultLabel.effectColor = new Color(0f, 0.35f, 0.07f);
		}
		else
		{
			resultLabel.text = ConversationData.gameText["#restaurant19"];
			resultLabel.color = Color.red;
			resultLabel.effectColor = new Color(0.35f, 0f, 0f);
		}
	}


	/// <summary>
	/// Prepares each of the characters in the scene.
	/// Randomly picks an expression and eye direction for each one.
	/// </summary>
	/// <param name="charBody">Char body.</param>
	private void PrepareCharacter(CharacterBody charBody)
	{
		// Ten outcomes with "stunned" listed twice, so it comes up 20% of the time and each other
		// expression 10%.
		int randomExpression = UnityEngine.Random.Range(0, 10);
		string expressionString = "default";
		
		switch( randomExpression) 
		{
		case 0:
			expressionString = "default";
			break;
		case 1:
			expressionString = "happy";
			break;
		case 2:
			expressionString = "stunned";
			break;
		case 3:
			expressionString = "ecstatic";
			break;
		case 4:
			expressionString = "worried";
			break;
		case 5:
			expressionString = "surprised";
			break;
		case 6:
			expressionString = "talking";
			break;
		case 7:
			expressionString = "stunned";
			break;
		case 8:
			expressionString = "disbelief";
			break;
		case 9:
			expressionString = "wondering";
			break;
		default:
			break;
		}
		
		charBody.charAnim.ChangeExpression(expressionString);
		
		// Values run 0 to 99: 90 to 99 (10%) look at the player, 0 (1%) closes the eyes, and the
		// rest (89%) look forward.
		int eyeOption = UnityEngine.Random.Range(0, 100);
		if(eyeOption >= 90)
		{
			charBody.charAnim.SnapPlayer();
		}
		else if(eyeOption == 0) 
		{
			charBody.charAnim.EyesClosed();
		}
		else {	
			charBody.charAnim.SnapForward();
		}

	}


	
	/// <summary>
	/// Shows the kitty message when the game starts
	/// </summary>
	private void ShowKitty()
	{
		string text = ConversationData.gameText["#kittyfindpicture01"];
		string expression = Top.Kitty.GetHUDExpression("#kittyfindpicture01");
		Top.Kitty.ShowTitleMessage(text, expression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
		findInPicture.restaurantFlow.PlaySoundEffect(kittyAppearAudio);
	}

	/// <summary>
	/// Callback used when the tutorial message is complete
	/// </summary>
	/// <param name="hash">Hash.</param>
	private void OnTutorialComplete(string hash)
	{
		Top.SetTutorialCallback(null);

		ShowKitty();
	}

	/// <summary>
	/// Updates the battery.
	/// Change the battery label text and the amount that is filled in the radial meter
	/// </summary>
	/// <param name="percent">Percent.</param>
	private void UpdateBattery(int percent)
	{
		batteryLabel.text = percent.ToString() + "%";
		// Dividing by 100f avoids integer division, which would give 0 for every value below 100.
		batteryFillSprite.fillAmount = percent / 100f;
	}

	/// <summary>
	/// Plays the clock tick audio.
	/// One during normal time, another one during the times under 5 seconds.
	/// </summary>
	void PlayClockTickAudio()
	{
		// Uses the same 5 second threshold as the red color. Each clip array needs at least two
		// entries.
		if(countdownTimer <= 5f)
		{
			if(useClockTick1)
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickAlertAudio[0]);
			}
			else
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickAlertAudio[1]);
			}
		}
		else
		{
			if(useClockTick1)
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickNormalAudio[0]);
			}
			else
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickNormalAudio[1]);
			}
		}

		useClockTick1 = !useClockTick1;
	}

	/// <summary>
	/// Loads the game, waiting for the texture to load and various time stamps to get on and off
	/// </summary>
	/// <returns>The game.</returns>
	/// <param name="waitForCharacters">If set to <c>true</c> wait for characters.</param>
	IEnumerator LoadGame(bool waitForCharacters)
	{
		//wait for atlas to be done if it's not yet done
		if(waitForCharacters)
		{
			// Polls every quarter second until OnChairSpriteAdded sets atlasReady.
			while(!atlasReady)
			{
				yield return new WaitForSeconds(.25f);
			}

			UpdateLoadBar(1);
		}


		// Even with the atlas ready, loading takes 2 seconds of fixed waits (0.5 + 0.5 + 1), so
		// each bar stage is shown.
		yield return new WaitForSeconds(.5f);

		Top.PortraitMaker.UpdateAtlasTexture();

		UpdateLoadBar(2);

		yield return new WaitForSeconds(.5f);

		//manually add the characters to the picture
		SetupCharacterSprites();

		UpdateLoadBar(3);

		yield return new WaitForSeconds(1f);

		NGUITools.SetActive(loadingParentObject, false);
		NGUITools.SetActive(viewPictureParentObject, true);
	}

	/// <summary>
	/// Handles game end scenarios, for both game success and fails
	/// </summary>
	/// <returns>The game.</returns>
	/// <param name="gameSuccess">If set to <c>true</c> game success.</param>
	IEnumerator EndGame(bool gameSuccess)
	{
		// Set before the first yield, so Update and CandidateClicked stop at once and EndGame
		// cannot start twice.
		gameOver = true;
		//set labels
		SetupResultLabel(gameSuccess);

		if(gameSuccess == true)
		{
			findInPicture.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			findInPicture.restaurantFlow.PlayNegativeResultSoundEffect();
			
			//show black screen to indicate failure, and hide the grid behind
			NGUITools.SetActive(blankScreenSprite.gameObject, true);
			NGUITools.SetActive(pictureParentObject.gameObject, false);
		}

		scrollView.enabled = false;
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(cheatRegionObject, false);

		//show result label
		NGUITools.SetActive(resultLabel.gameObject, true);

		TweenAlpha ta = resultLabel.GetComponent<TweenAlpha>();
		if(ta != null)
		{
			// Restarts the fade from its beginning even if it last ran in reverse.
			ta.PlayForward();
			ta.ResetToBeginning();
			ta.PlayForward();
		}

		TweenPosition tp = resultLabel.GetComponent<TweenPosition>();
		if(tp != null)
		{
			tp.ResetToBeginning();
			tp.PlayForward();
		}

		//wait for one time unit
		yield return new WaitForSeconds(1.25f);

		if(ta != null)
		{
			ta.PlayReverse();
		}

		yield return new WaitForSeconds(.5f);

		//hide label
		NGUITools.SetActive(resultLabel.gameObject, false);

		yield return new WaitForSeconds(.25f);
		//destroy character objects
		
		if(characterObjectArray != null)
		{
			// Every grid object is destroyed, occupied or not; SetupCharacterSprites makes new
			// ones next round.
			for(int i = 0; i < characterObjectArray.Length; i++)
			{
				UnityEngine.Object.Destroy(characterObjectArray[i]);
			}
		}
		//destroy character array to re-create the picture
		characterArray = null;

		// The result is reported after cleanup, 2 seconds (1.25 + 0.5 + 0.25) after the round
		// ended.
		findInPicture.GameResult(gameSuccess);
	}

}
