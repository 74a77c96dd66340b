/*
 * Runs a spot-the-waiter round. Populate places three characters and shuffles lineupArray so that
 * its first entry indexes the real waiter and the other two index decoys; it then labels the
 * buttons. Update keeps the characters fidgeting until a pick is made. ChosenCharacter scores a
 * button press, reveals the answer and hands off to getTheBill.HideLineUp. Cheat spends coins to
 * hide one decoy button. The chosen flag links these: Populate clears it and a scored pick sets
 * it, which stops the idle moves.
 */
using UnityEngine;

public class LineUp : MonoBehaviour
{
	public int difficulty = 1;
	
	public GetTheBill getTheBill;
	public Animation waiterAnim;
	
	public GameObject[] waiterButtons;
	
	/// <summary>
	/// Character indices in random order after each Populate: entry 0 is the real waiter and
	/// entries 1 and 2 are the decoys. The array is shuffled in place, so each round starts from
	/// the previous round's order.
	/// </summary>
	private int[] lineupArray = new int[]{0, 1, 2};
	public UILabel[] buttonLabel;
	
	public UISprite[] crossSprite;
	public UISprite[] buttonBackground;
	
	public GameObject handPointerObject;
	
	public MakeWaiter[] lineupCharacter;
	
	private bool chosen;
	
	/// <summary>
	/// Seconds until the next idle move. Update re-rolls it between 0 and 1 after each move.
	/// </summary>
	float timeBetweenMovement = 1.0f;
	float lookAroundTimer;
	
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	private uint cheatCost;

	public void Populate()
	{
		lookAroundTimer = 0;
		
		chosen = false;
		
		// Each character gets a random vertical offset between 400 and 450, so the three stand at
		// uneven heights.
		lineupCharacter[0].transform.localPosition = new Vector3(0, Random.Range(400f,450f), 0);
		lineupCharacter[1].transform.localPosition =  new Vector3(0, Random.Range(400f,450f), 0);
		lineupCharacter[2].transform.localPosition =  new Vector3(0, Random.Range(400f,450f), 0);
		
		// Colliders are turned back on here because ChosenCharacter turns them off when it reveals
		// the answer.
		lineupCharacter[0].transform.parent.GetComponent<Collider>().enabled = true;
		lineupCharacter[1].transform.parent.GetComponent<Collider>().enabled = true;
		lineupCharacter[2].transform.parent.GetComponent<Collider>().enabled = true;
		
		buttonBackground[0].spriteName = "button_pink";
		buttonBackground[1].spriteName = "button_pink";
		buttonBackground[2].spriteName = "button_pink";
		
		NGUITools.SetActive(crossSprite[0].gameObject, false);
		NGUITools.SetActive(crossSprite[1].gameObject, false);
		NGUITools.SetActive(crossSprite[2].gameObject, false);
		
		// The price is fetched each round and kept in cheatCost, which Cheat later checks and
		// charges.
		cheatCost = PriceHelper.GetPriceFromHash("#price_remember_waiter_cheat");
		cheatCostLabel.text = cheatCost.ToString();
		
		NGUITools.SetActive(cheatButton.gameObject, true);
		NGUITools.SetActive(waiterButtons[0], true);
		NGUITools.SetActive(waiterButtons[1], true);
		NGUITools.SetActive(waiterButtons[2], true);
		
		ToolBox.ShuffleThisArray(ref lineupArray);
		
		// Whichever character lands in lineupArray[0] takes on Top.waiter and is rebuilt from it.
		lineupCharacter[lineupArray[0]].characterBody.character = Top.waiter;
		lineupCharacter[lineupArray[0]].GenerateWaiter();
		
		// Difficulty sets how the two decoys are made. At 1 they are fully new. At 2 they are new
		// and of a gender picked from the waiter's genderNumber (0 maps to Male, anything else to
		// Female). At 3 they are derived from the waiter. Any other value leaves the decoys as
		// they were.
		if(difficulty == 1)
		{
			lineupCharacter[lineupArray[1]].NewWaiter();
			lineupCharacter[lineupArray[2]].NewWaiter();
		} 
		else if(difficulty == 2)
		{
			lineupCharacter[lineupArray[1]].NewWaiterOfGender((Top.waiter.genderNumber == 0) ? Gender.Male : Gender.Female);
			lineupCharacter[lineupArray[2]].NewWaiterOfGender((Top.waiter.genderNumber == 0) ? Gender.Male : Gender.Female);
		} 
		else if(difficulty == 3)
		{
			lineupCharacter[lineupArray[1]].NewWaiterBasedOn(Top.waiter);
			lineupCharacter[lineupArray[2]].NewWaiterBasedOn(Top.waiter);
		}
		
		buttonLabel[lineupArray[0]].text = lineupCharacter[lineupArray[0]].characterBody.character.firstName;
		buttonLabel[lineupArray[1]].text = lineupCharacter[lineupArray[1]].characterBody.character.firstName;
		buttonLabel[lineupArray[2]].text = lineupCharacter[lineupArray[2]].characterBody.character.firstName;
		
		NGUITools.SetActive(getTheBill.restaurantFlow.nextButton.gameObject, false);
		NGUITools.SetActive(gameObject, true);

		waiterAnim.Play();

		// On the first date only, the cheat button is hidden and the hand pointer sits 140 units
		// above the correct button's parent.
		if(Player.DatesCompleted() == 0)
		{
			NGUITools.SetActive(handPointerObject, true);
			NGUITools.SetActive(cheatButton.gameObject, false);

			Vector3 j = buttonLabel[lineupArray[0]].transform.parent.localPosition + new Vector3(0,140,0);
			handPointerObject.transform.localPosition = j;
		}
		else
		{
			NGUITools.SetActive(handPointerObject, false);
		}

		ShowKitty();
		
		getTheBill.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	void Update()
	{
		if(!chosen)
		{
			// smoothDeltaTime keeps one slow frame from making the timer jump.
			lookAroundTimer += Time.smoothDeltaTime;
			if(lookAroundTimer > timeBetweenMovement)
			{
				lookAroundTimer = 0;
				timeBetweenMovement = Random.Range(0f,1f);
				
				// r picks any of the three characters, real or decoy, and a picks one of six idle
				// moods with equal chance.
				int r = Random.Range(0,3);
				int a = Random.Range(0,6);
				
				if(a == 0)
				{
					lineupCharacter[r].charAnim.ChangeExpression("default");
				}
				else if(a == 1)
				{
					lineupCharacter[r].charAnim.ChangeExpression("default");
					lineupCharacter[r].charAnim.LookBackwards();
				}
				else if(a == 2)
				{
					lineupCharacter[r].charAnim.ChangeExpression("default");
					lineupCharacter[r].charAnim.LookAtPlayer();
				}
				else if(a == 3)
				{
					lineupCharacter[r].charAnim.ChangeExpression("worried");
				}
				else if(a == 4)
				{
					lineupCharacter[r].charAnim.ChangeExpression("worried backward");
				}
				else if(a == 5)
				{
					lineupCharacter[r].charAnim.ChangeExpression("worried player");
				}
			}
		}
	}
	
	public void ChosenCharacter( GameObject go )
	{
		// Buttons are named "Button N" with N from 1 to 3, so N - 1 is the character index.
		// Example: if lineupArray is {2, 0, 1}, the waiter is character 2 and only "Button 3"
		// scores as correct.
		int thisID = int.Parse(go.name.Replace("Button ", string.Empty));
		bool continueGameAfterClick = false;
		if(thisID == (lineupArray[0] + 1))
		{
			print("Correct!");
			lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("ecstatic");
			lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
			lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");
			getTheBill.spottedCorrectly = true;
			Top.Stats.Analytics.MiniGamePlayed("Spot the Waiter", true);
			continueGameAfterClick = true;
			getTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else if(Player.DatesCompleted() == 0)
		{
			// On the first date a wrong pick is not scored. The kitty shows a hint,
			// continueGameAfterClick stays false and the lineup stays open for another try. When
			// the hint ends, OnMessageFinished brings the title message back.
			KittyMessageUI info = KittyMessageUI.MakeDefault();
			info.position = KittyMessageScreenPosition.MiddleCenter;
			
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowHUD("#kittyremwaiter01", info);
		} 
		else
		{
			print("Wrong!");
			lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("distraught");
			lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
			lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");
			
			// This runs after the decoys are reset to default, so the wrongly picked character
			// ends up worried.
			lineupCharacter[thisID-1].charAnim.ChangeExpression("worried");
			getTheBill.spottedCorrectly = false;
			
			Top.Stats.Analytics.MiniGamePlayed("Spot the Waiter", false);
			
			Progression.miniGamesFailed[9] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
			
			continueGameAfterClick = true;
			
			getTheBill.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		
		if(continueGameAfterClick)
		{ 
			// Setting chosen stops Update's idle moves, so the reveal expressions stay in place.
			chosen = true;
			
			lineupCharacter[lineupArray[0]].charAnim.LookAtPlayer();
			lineupCharacter[lineupArray[1]].charAnim.LookAtPlayer();
			lineupCharacter[lineupArray[2]].charAnim.LookAtPlayer();

			// The marks follow the characters, not the pressed button: accept goes on the real
			// waiter and cancel on both decoys.
			crossSprite[lineupArray[0]].spriteName = "accept";
			crossSprite[lineupArray[1]].spriteName = "cancel";
			crossSprite[lineupArray[2]].spriteName = "cancel";

			// This runs after the sprite names change, so each cross takes the size of its new
			// sprite.
			crossSprite[0].MakePixelPerfect();
			crossSprite[1].MakePixelPerfect();
			crossSprite[2].MakePixelPerfect();

			NGUITools.SetActive(crossSprite[lineupArray[0]].gameObject, true);
			NGUITools.SetActive(crossSprite[lineupArray[1]].gameObject, true);
			NGUITools.SetActive(crossSprite[lineupArray[2]].gameObject, true);

			buttonBackground[lineupArray[0]].spriteName = "button_green";
			buttonBackground[lineupArray[1]].spriteName = "button_red";
			buttonBackground[lineupArray[2]].spriteName = "button_red";
			
			// With the colliders off, no further taps land while the reveal is shown.
			lineupCharacter[0].transform.parent.GetComponent<Collider>().enabled = false;
			lineupCharacter[1].transform.parent.GetComponent<Collider>().enabled = false;
			lineupCharacter[2].transform.parent.GetComponent<Collider>().enabled = false;

			NGUITools.SetActive(handPointerObject, false);

			NGUITools.SetActive(cheatButton.gameObject, false);

			Top.Kitty.ForceHide(true);
			
			StartCoroutine(getTheBill.HideLineUp(2));
		}			
	}

	public void Cheat()
	{
		// On success the button at lineupArray[2], one decoy, is hidden, which leaves the real
		// waiter and one decoy. The cheat button is hidden too, so the cheat can only be bought
		// once per round.
		if(Player.HasEnoughCoins((int)cheatCost))
	    {
	        Debug.Log("Cheat");
	        Top.RemoveCoinsFromPlayer(cheatCost);
			
			getTheBill.restaurantFlow.PlayMoneySoundEffect();
			
			Top.Stats.Analytics.CheatUsed("Waiter Lineup");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
			
			NGUITools.SetActive(waiterButtons[lineupArray[2]], false);
			NGUITools.SetActive(cheatButton.gameObject, false);
	    }
	    else 
	    {
	        // Without enough coins the kitty explains, and OnMessageFinished brings the title
	        // message back afterwards.
	        Debug.Log("No Cheat");

			KittyMessageUI info = KittyMessageUI.MakeDefault();
			info.position = KittyMessageScreenPosition.MiddleCenter;
			
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", info);
	    }
	}

	/// <summary>
	/// Shows the round's title message from the kitty at a fixed HUD position, scaled to 0.85.
	/// </summary>
	void ShowKitty()
	{
		Vector3 p = new Vector3(-20f, 292.0f, 0.0f);
		string text = ConversationData.gameText["#kittyremwaiter02"];
		string expr = Top.Kitty.GetHUDExpression("#kittyremwaiter02");

		Top.Kitty.ShowTitleMessage(text, expr, p);
		Top.Kitty.SetScale(0.85f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	void OnMessageFinished(string hash)
	{
		// The handler unhooks itself, so it runs once for each hint shown.
		Top.Kitty.MessageFinished = null;
		ShowKitty();
	}
}
