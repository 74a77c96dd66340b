/*
 * Runs a lineup round in which the player must pick the real date candidate out of three darkened
 * characters. Populate shuffles lineupArray, builds decoys according to difficulty, darkens all
 * three characters and shows the kitty or a tutorial. Update plays random idle movements until a
 * pick is made. Cheat can spend coins to hide one decoy's button. ChosenCharacter scores the pick
 * and, on a miss, swaps Top.candidate for the wrong character. It then reveals the result and asks
 * findInDark to hide the lineup after three seconds.
 */
using UnityEngine;

public class FindInDarkLineUp : MonoBehaviour {

	public FindInTheDark findInDark;
	public Animation waiterAnim;
	public UIAtlas characterAtlas_1;
	public UIAtlas characterAtlas_1_DARK;
	public UIAtlas characterAtlas_maleClothes;
	public UIAtlas characterAtlas_maleClothes_DARK;
	public UIAtlas characterAtlas_femaleClothes;
	public UIAtlas characterAtlas_femaleClothes_DARK;
	public GameObject[] waiterButtons;
	public UILabel[] buttonLabel;
	public UISprite[] crossSprite;
	public UISprite[] buttonBackground;
	public CharacterBody[] lineupCharacter;
	
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	uint cheatCost;
	
	public int difficulty = 1; //#Difficulties, easy normal hard.
	/// <summary>
	/// Holds a permutation of slot indexes. After each shuffle, entry 0 gives the candidate's slot
	/// and entries 1 and 2 give the decoys' slots. The array is shuffled in place, so each round
	/// starts from the previous round's order.
	/// </summary>
	int[] lineupArray = {0,1,2};
	bool chosen = false; 
	float lookAroundTimer = 0.0f;
	/// <summary>
	/// Seconds until the next idle movement. Update re-rolls it between 0 and 1 after each
	/// movement.
	/// </summary>
	float timeBetweenMovement = 1.0f;
	
	public void Populate() {
		lookAroundTimer = 0;
		chosen = false;
		// Colliders on the bodies' parents are re-enabled here and disabled after a pick, so a
		// finished round takes no further clicks on the characters.
		lineupCharacter[0].transform.parent.GetComponent<Collider>().enabled = true;
		lineupCharacter[1].transform.parent.GetComponent<Collider>().enabled = true;
		lineupCharacter[2].transform.parent.GetComponent<Collider>().enabled = true;
		buttonBackground[0].spriteName = "button_pink";
		buttonBackground[1].spriteName = "button_pink";
		buttonBackground[2].spriteName = "button_pink";
		NGUITools.SetActive(crossSprite[0].gameObject, false);
		NGUITools.SetActive(crossSprite[1].gameObject, false);
		NGUITools.SetActive(crossSprite[2].gameObject, false);
		
		// Stored in cheatCost so Cheat charges the same amount the label shows.
		cheatCost = PriceHelper.GetPriceFromHash("#price_find_in_the_dark_cheat");
		cheatCostLabel.text = cheatCost.ToString();
		NGUITools.SetActive(cheatButton.gameObject,true);
		
		NGUITools.SetActive(waiterButtons[0],true);
		NGUITools.SetActive(waiterButtons[1],true);
		NGUITools.SetActive(waiterButtons[2],true);
		
		ToolBox.ShuffleThisArray(ref lineupArray);
		
		
		lineupCharacter[lineupArray[0]].character = Top.candidate;
		lineupCharacter[lineupArray[0]].GenerateCharacter();
		
		
		// For a difficulty other than 1, 2 or 3, no branch runs and the decoy slots keep whatever
		// characters they already hold.
		if(difficulty == 1) {
			//Completely Random Other Two Character
			lineupCharacter[lineupArray[1]].character = ScriptableObject.CreateInstance<Character>();
			lineupCharacter[lineupArray[2]].character = ScriptableObject.CreateInstance<Character>();
			
			lineupCharacter[lineupArray[1]].character.NewRandomCharacter();
			lineupCharacter[lineupArray[2]].character.NewRandomCharacter();
			
			lineupCharacter[lineupArray[1]].GenerateCharacter();
			lineupCharacter[lineupArray[2]].GenerateCharacter();
		} else if(difficulty == 2) {
			//Same Gender Others
			lineupCharacter[lineupArray[1]].character = ScriptableObject.CreateInstance<Character>();
			lineupCharacter[lineupArray[2]].character = ScriptableObject.CreateInstance<Character>();
			
			lineupCharacter[lineupArray[1]].character.NewGenderCharacter((Gender)Top.candidate.genderNumber);
			lineupCharacter[lineupArray[2]].character.NewGenderCharacter((Gender)Top.candidate.genderNumber);
			
			lineupCharacter[lineupArray[1]].GenerateCharacter();
			lineupCharacter[lineupArray[2]].GenerateCharacter();
		} else if(difficulty == 3) {
			//Similar Stereotypes but Cooler Colours.
			lineupCharacter[lineupArray[1]].character = ScriptableObject.CreateInstance<Character>();
			lineupCharacter[lineupArray[2]].character = ScriptableObject.CreateInstance<Character>();
			
			lineupCharacter[lineupArray[1]].character.NewSpecificCharacter(Top.candidate.genderNumber,Top.candidate.stereotypeNumber, 2, 3); //Colours 2-3
			lineupCharacter[lineupArray[2]].character.NewSpecificCharacter(Top.candidate.genderNumber,Top.candidate.stereotypeNumber, 2, 3);
			
			lineupCharacter[lineupArray[1]].GenerateCharacter();
			lineupCharacter[lineupArray[2]].GenerateCharacter();
		}
		// Darkening runs only after all three bodies are generated, and it covers every slot
		// including the candidate's.
		DarkenCharacter(lineupCharacter[0]);
		DarkenCharacter(lineupCharacter[1]);
		DarkenCharacter(lineupCharacter[2]);

		lineupCharacter[0].charAnim.SnapPlayer();
		lineupCharacter[1].charAnim.SnapPlayer();
		lineupCharacter[2].charAnim.SnapPlayer();

		// Names stay hidden until ChosenCharacter writes the result texts.
		buttonLabel[lineupArray[0]].text = "? ? ?"; 
		buttonLabel[lineupArray[1]].text = "? ? ?";
		buttonLabel[lineupArray[2]].text = "? ? ?";
		
		NGUITools.SetActive(findInDark.restaurantFlow.nextButton.gameObject, false);
		NGUITools.SetActive(this.gameObject, true);
		waiterAnim.Play();
		findInDark.restaurantFlow.PlayGenericHUDAppearSoundEffect();
		// On first play the tutorial shows first and OnMessageFinished brings up the kitty title
		// afterwards. Otherwise the kitty appears at once.
		if(!Player.tutorial.HasSeenMessage("#tutorial65")) {
			Top.ShowTutorialMessage("#tutorial65");
			Top.SetTutorialCallback(OnMessageFinished);
		} else {
			ShowKitty();
		}
	}
	
	/// <summary>
	/// Random.Range(0,3) and Random.Range(0,6) exclude their upper bound, so one of the three
	/// characters gets one of six movements. Types 0 to 2 use the default face, with 1 and 2 also
	/// turning it backwards or toward the player. Types 3 to 5 use worried expressions.
	/// </summary>
	void Update() {
		if(!chosen) {
			lookAroundTimer += Time.smoothDeltaTime;
			
			if(lookAroundTimer > timeBetweenMovement) {
				lookAroundTimer = 0;
				timeBetweenMovement = Random.Range(0.0f,1.0f);
				int whichCharacter = Random.Range(0,3);
				int movementType = Random.Range(0,6);
				if(movementType == 0) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("default");
				} else if(movementType == 1) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("default");
					lineupCharacter[whichCharacter].charAnim.LookBackwards();
				} else if(movementType == 2) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("default");
					lineupCharacter[whichCharacter].charAnim.LookAtPlayer();
				} else if(movementType == 3) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("worried");
				} else if(movementType == 4) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("worried backward");
				} else if(movementType == 5) {
					lineupCharacter[whichCharacter].charAnim.ChangeExpression("worried player");	
				}
				
			}
		}
	}

	/// <summary>
	/// Buttons are named "Button 1" to "Button 3", so the parsed number is one more than a slot
	/// index. Example: with lineupArray {2,0,1} the candidate stands in slot 2, so only "Button 3"
	/// is correct. Pressing "Button 1" is a miss that makes slot 0's character the new candidate.
	/// </summary>
	public void ChosenCharacter(GameObject go) {
		int chosenNumber = int.Parse(go.name.Replace("Button ",string.Empty));
		bool action = false;
		if(chosenNumber == lineupArray[0]+1) {
			print ("Correct!");
			lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("ecstatic");
			lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
			lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");
			BrightenCharacter(lineupCharacter[lineupArray[0]]);
			findInDark.spottedSuccessfully = true;
			action = true;
			findInDark.restaurantFlow.PlayPositiveResultSoundEffect();
		} else {
			print("Wrong!");
			lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("distraught");
			lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
			lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");
			// The picked decoy turns worried while the real candidate looks distraught. Both are
			// brightened so the player sees whom they confused.
			lineupCharacter[chosenNumber-1].charAnim.ChangeExpression("worried");
			BrightenCharacter(lineupCharacter[lineupArray[0]]);
			BrightenCharacter(lineupCharacter[chosenNumber-1]);
			findInDark.spottedSuccessfully = false; 
			// Records this mini-game as failed in the shared progress table, then checks the
			// failure achievement.
			Progression.miniGamesFailed[15] = true; Progression.CheckAndUnlockMiniGameFailedAchievement();
			action = true;
			findInDark.restaurantFlow.PlayNegativeResultSoundEffect();
			// The real candidate ends up in storedCandidate and is shown, frozen, on exBody. The
			// restaurant continues with the wrongly picked character as Top.candidate on
			// candidateBody, darkened like the lineup.
			findInDark.storedCandidate = ScriptableObject.CreateInstance<Character>();
			findInDark.storedCandidate = Top.candidate;
			findInDark.restaurantFlow.exBody.character = findInDark.storedCandidate;
			findInDark.restaurantFlow.exBody.GenerateCharacter();
			findInDark.restaurantFlow.exBody.charAnim.idleAnimate = false;
			
			Top.candidate = lineupCharacter[chosenNumber-1].character;
			findInDark.restaurantFlow.candidateBody.character = lineupCharacter[chosenNumber-1].character;
			findInDark.restaurantFlow.candidateBody.GenerateCharacter();
			DarkenCharacter(findInDark.restaurantFlow.candidateBody);
		}
		// Both branches set action, so this reveal always runs. The candidate's slot gets the
		// accept mark and a green background, and the decoys get the cancel mark and red.
		// Character clicks, the cheat button and the kitty are then taken away.
		if(action) {
			chosen = true;
			lineupCharacter[lineupArray[0]].charAnim.LookAtPlayer();
			lineupCharacter[lineupArray[1]].charAnim.LookAtPlayer();
			lineupCharacter[lineupArray[2]].charAnim.LookAtPlayer();
			crossSprite[lineupArray[0]].spriteName = "accept";
			crossSprite[lineupArray[1]].spriteName = "cancel";
			crossSprite[lineupArray[2]].spriteName = "cancel";
			crossSprite[0].MakePixelPerfect();
			crossSprite[1].MakePixelPerfect();
			crossSprite[2].MakePixelPerfect();
			NGUITools.SetActive(crossSprite[lineupArray[0]].gameObject, true);
			NGUITools.SetActive(crossSprite[lineupArray[1]].gameObject, true);
			NGUITools.SetActive(crossSprite[lineupArray[2]].gameObject, true);
			buttonBackground[lineupArray[0]].spriteName = "button_green";
			buttonBackground[lineupArray[1]].spriteName = "button_red";
			buttonBackground[lineupArray[2]].spriteName = "button_red";
			buttonLabel[lineupArray[0]].text = ConversationData.gameText["#spotgame01"];
			buttonLabel[lineupArray[1]].text = ConversationData.gameText["#spotgame02"];
			buttonLabel[lineupArray[2]].text = ConversationData.gameText["#spotgame02"];
			lineupCharacter[0].transform.parent.GetComponent<Collider>().enabled = false;
			lineupCharacter[1].transform.parent.GetComponent<Collider>().enabled = false;
			lineupCharacter[2].transform.parent.GetComponent<Collider>().enabled = false;
			NGUITools.SetActive(cheatButton.gameObject,false);
			Top.Kitty.ForceHide(true);
		}
		// HideLineUp receives a three-second delay, so the result stays readable before the lineup
		// goes.
		StartCoroutine(findInDark.HideLineUp(3.0f));
	}
	
	/// <summary>
	/// Hides the waiter button of the decoy in slot lineupArray[2], leaving two buttons. It also
	/// hides the cheat button, so the cheat works once per round. Without enough coins the kitty
	/// comments, and OnMessageFinished restores the title message when that comment ends.
	/// </summary>
	public void Cheat() {
		if(Player.HasEnoughCoins((int)cheatCost)) {
			Debug.Log("Cheat");
			Top.RemoveCoinsFromPlayer(cheatCost);
			findInDark.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Find in the Dark");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating",(float)cheatCost);
			NGUITools.SetActive(waiterButtons[lineupArray[2]],false);
			NGUITools.SetActive(cheatButton.gameObject,false);
		} else {
			Debug.Log("No Cheat");
			KittyMessageUI message = KittyMessageUI.MakeDefault();
			message.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", message);
		}
	}
	
	void ShowKitty() {
		Vector3 position = new Vector3(-20, 292, 0.0f);
		string message = ConversationData.gameText["#kittyfindInDark"];
		string expression = Top.Kitty.GetHUDExpression("#kittyfindInDark");
		Top.Kitty.ShowTitleMessage(message, expression, position);
		Top.Kitty.SetScale(0.85f);
		
		Top.Kitty.MakeCurrentMessageGlitzy();
	}
	
	//For refreshing the kitty.
	void OnMessageFinished(string hash) {
		// Cleared so that later kitty messages do not trigger this refresh again.
		Top.Kitty.MessageFinished = null;
		ShowKitty();
	}
	
	/// <summary>
	/// Silhouettes a body by moving each sprite group to the dark atlases and tinting it black.
	/// Clothes use the male dark atlas when genderNumber is 0 and the female one for any other
	/// value.
	/// </summary>
	public void DarkenCharacter(CharacterBody body) {
		
		foreach(UISprite sprite in body.skin) {
			sprite.atlas = characterAtlas_1_DARK; 
			sprite.color = new Color(0,0,0);
		}
		foreach(UISprite sprite in body.makeup) {
			sprite.atlas = characterAtlas_1_DARK; 
			sprite.color = new Color(0,0,0);
		}
		foreach(UISprite sprite in body.hair) {
			sprite.atlas = characterAtlas_1_DARK; 
			sprite.color = new Color(0,0,0);
		}
		foreach(UISprite sprite in body.facialHair) {
			sprite.atlas = characterAtlas_1_DARK; 
			sprite.color = new Color(0,0,0);
		}
		foreach(UISprite sprite in body.headWear) {
			sprite.atlas = characterAtlas_1_DARK; 
			sprite.color = new Color(0,0,0);
		}
		
		if(body.character.genderNumber == 0) {
			foreach(UISprite sprite in body.clothes) {
				sprite.atlas = characterAtlas_maleClothes_DARK; 
				sprite.color = new Color(0,0,0);
			}
		} else {
			foreach(UISprite sprite in body.clothes) {
				sprite.atlas = characterAtlas_femaleClothes_DARK; 
				sprite.color = new Color(0,0,0);
			}	
		}
		
	}
	
	/// <summary>
	/// Returns the same groups to the normal atlases, using the same gender rule. Colours are not
	/// reset here. GenerateCharacter runs last to rebuild the body on the restored atlases.
	/// </summary>
	public void BrightenCharacter(CharacterBody body) {
		foreach(UISprite sprite in body.skin) {
			sprite.atlas = characterAtlas_1; 
		}
		foreach(UISprite sprite in body.makeup) {
			sprite.atlas = characterAtlas_1; 
		}
		foreach(UISprite sprite in body.hair) {
			sprite.atlas = characterAtlas_1; 
		}
		foreach(UISprite sprite in body.facialHair) {
			sprite.atlas = characterAtlas_1; 
		}
		foreach(UISprite sprite in body.headWear) {
			sprite.atlas = characterAtlas_1; 
		}
		
		if(body.character.genderNumber == 0) {
			foreach(UISprite sprite in body.clothes) {
				sprite.atlas = characterAtlas_maleClothes; 
			}
		} else {
			foreach(UISprite sprite in body.clothes) {
				sprite.atlas = characterAtlas_femaleClothes; 
			}	
		}
		body.GenerateCharacter();
	}
}
