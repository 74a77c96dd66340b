using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimonSays : MonoBehaviour
{
	public ComplimentsToChef complimentsToChef;			// Main script for this game. Controls turning on/off
	private KittyMessageUI kittyMessageNormalUI;		// Behaviours for Kitty Messages in the game.
	
	public UIButton[] button;							// The array of buttons that the player has to press in sequence
	public UIButton cheatButton;						// Used to cheat in the game, replays the sequence for coins
	public UILabel answerLabel;							// The correct/incorrect label that shows after selecting a compliment on the button
	public UILabel cheatCostLabel;						// The cost of the cheat label
	
	public AudioClip chefEnterAudio;					// The cooking sfx that plays when the chef enters
	public AudioClip[] highlightSubjectAudio;			// The audio that plays when flashing sequentially on the button to show what whats order to click in
	private bool useHighlightAudio1;					// The system allowing for the flashing AudioClips to alternate between the two sounds
	
	private int[] buttonSequence;						// The sequence which the player has to press in
	private int numberInSequence;						// Used to compare the player input with the buttonSequence
	private uint cheatCost;								// The cost for cheating
	
	private string clientLineHash = string.Empty;		// Used for Kitty's follow up animation based on which button the player presses
	private string clientAnim = string.Empty;			// Which animation Kitty does
	private string voiceHash = string.Empty;			// The voice of kitty based on the client's speech voice
	private bool correctSequence = true;				// Determines if the player won at the end
	/// <summary>
	/// Indexed by button position: entry i is the row in ConversationData.compliments_to_chef for
	/// button i's correct reply, and the row after it holds the wrong reply. It also forms the
	/// "#complimentbutton" text keys, so it needs at least as many entries as there are buttons.
	/// </summary>
	private int[] lineNumbers = {9, 11, 13, 15, 17, 19, 21, 23, 25};	// The offset for the unique lines needed for Kittys Animation	
	
	// Populates everything for this puzzle
	public void Populate()
	{
		kittyMessageNormalUI = KittyMessageUI.MakeDefault();
		kittyMessageNormalUI = KittyMessageUI.MakeHUD();
		kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;
		
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(cheatButton.gameObject, false);
		numberInSequence = 0;
		ResetButtons();
		string buttonHash = "#complimentbutton";
		// Colliders stay off until EndFlashing, so the player cannot press anything while the
		// sequence is being shown.
		for(int i = 0; i < button.Length; i++)
		{
			button[i].GetComponent<Collider>().enabled = false;
			string buttonHashAndNumber = buttonHash + lineNumbers[i];
			button[i].GetComponentInChildren<UILabel>().text = ConversationData.gameText[buttonHashAndNumber];
		}
		
		// For the sequence, how long it longs depends on the difficultly level
		switch(complimentsToChef.difficultyLevel)
		{
		case 1:
			buttonSequence = new int[5];
			break;
		case 2:
			buttonSequence = new int[6];
			break;
		case 3:
			buttonSequence = new int[7];
			break;
		default:
			Debug.LogWarning("Error with Difficulty Level: " + complimentsToChef.difficultyLevel);
			break;
		}
		
		// Each pick is rerolled while its value is already in the array, so no button repeats. The
		// length must stay below the nine values Random.Range(0, 9) can return, or the reroll
		// never ends.
		for(int i = 0; i < buttonSequence.Length; i++)
		{
			// The buttonSequence is a int array which stored the numbers of the buttons that the player has
			// to press on. 
			buttonSequence[i] = NewButtonNumber(buttonSequence);
		}
		cheatCost = PriceHelper.GetPriceFromHash("#price_compliment_chef_cheat");
		cheatCostLabel.text = cheatCost.ToString();
		
		// Depending what voice player has, we need to use this for kitty lines about food at the end.
		if(Top.client.speechVoice == 0)
			voiceHash = "a";
		else if(Top.client.speechVoice == 1)
			voiceHash = "b";
		else if(Top.client.speechVoice == 2)
			voiceHash = "c";
		else if(Top.client.speechVoice == 3)
			voiceHash = "d";
		else if(Top.client.speechVoice == 4)
			voiceHash = "e";
		
		// On the first play, StartGame waits for the tutorial callback. Otherwise it runs straight
		// away.
		if(Player.tutorial.HasSeenMessage("#tutorial59") == false)
		{
			Top.ShowTutorialMessage("#tutorial59");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
		else
		{
			StartGame();
		}
	
		// Animation for the buttons to come on when the puzzle starts
		GetComponent<Animation>().Play("enterButtons");
		complimentsToChef.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}
	
	
	// If this cheat is clicked, the sequence is flashed again
	public void CheatButtonClicked()
	{
		// If the player has enough cash, take it off and continue with the puzzle
		if(Player.HasEnoughCoins((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer(cheatCost);
			complimentsToChef.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Compliment Chef");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);
			Top.Kitty.ForceHide();
			// The cheat button is hidden until EndFlashing shows it again, so one replay cannot be
			// bought twice while it is still playing.
			NGUITools.SetActive(cheatButton.gameObject, false);
			foreach(UIButton b in button)
				b.GetComponent<Collider>().enabled = false;
			FlashSequence();
		}
		else
		{
			// If not, play this message
			KittyMessageUI normalUI = KittyMessageUI.MakeDefault();
			normalUI.position = KittyMessageScreenPosition.MiddleCenter;	
			// When the "not enough coins" comment closes, OnMessageFinished shows the repeat
			// prompt again.
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", normalUI);
		}
	}
	
	// This function is recursive, is determines the next number of the sequence, it checks against previous
	// numbers to make sure a button sequence doesnt have the same button number twice
	private int NewButtonNumber(int[] sequence)
	{
		int newButton = Random.Range(0, 9);
		
		// check against previous numbers
		for(int i = 0 ; i < sequence.Length; i++)
		{
			if(newButton == sequence[i])
			{
				return NewButtonNumber(sequence);
			}
		}

		return newButton;
	}
	
	// The initial "watch this" flashing sequence
	public void FlashSequence()
	{
		//Redmine #12905 - NextButton should be hide when kitty is talking (difference: android v2 and other)
		ConversationTools.HideNextButton();
		// This is so the effect is not immediate and intimidating to player
		for(int i = 0; i< buttonSequence.Length; i++)
		{
			// Button k lights up after k seconds, so the flashes are one second apart. For a
			// length of 5 they fire at 0, 1, 2, 3 and 4 seconds.
			StartCoroutine(FlashButton(i, buttonSequence[i]));
		}
		// Fires a quarter second after the last flash has had its full second, e.g. at 5.25s for a
		// length of 5.
		StartCoroutine(EndFlashing(buttonSequence.Length + 0.25f));
	}
	
	// This is called repeatedly for each button in pay back order from above, each wait for 1 second
	// This plays a super simple animation and also plays audio.
	private IEnumerator FlashButton(float waitTime, int buttonNumber)
	{
		yield return new WaitForSeconds(waitTime);
	
		// ColourButton resets every button first, so only the current button stays lit.
		ColourButton(buttonNumber, true);
		button[buttonNumber].GetComponent<Animation>().Play();
		PlayHighlightAudio();
	}

	// This happens once all the flashing is done. Plays reset message and re activates all the buttons as clickable
	private IEnumerator EndFlashing(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		ShowKittyRepeatMessage();
		ResetButtons();
		// Input is re-enabled only here, after the whole sequence has played.
		for(int i = 0; i < button.Length; i++)
		button[i].GetComponent<Collider>().enabled = true;
		
		NGUITools.SetActive(cheatButton.gameObject, true);
	}
	
	// This is used to choose the colour of the clickable button. Currently "green" and "red"
	// red is used as the incorrect colour state
	private void ColourButton(int buttonNumber, bool correct)
	{			
		// Clearing all buttons first leaves exactly one coloured button.
		ResetButtons();
		if(correct)
			button[buttonNumber].GetComponentInChildren<UISprite>().spriteName = "button_green";		
		else
			button[buttonNumber].GetComponentInChildren<UISprite>().spriteName = "button_red";
	}

	// Resets the buttons back to pink, also resets the answer label
	private void ResetButtons()
	{
		foreach(UIButton b in button)
			b.GetComponentInChildren<UISprite>().spriteName = "button_pink";
		
		NGUITools.SetActive(answerLabel.gameObject, false);
	}
	
	// This is called on click button input. Stores the number of the buttons into the press answer variable
	public void PressButton(GameObject go)
	{
		Top.Kitty.ForceHide();
		NGUITools.SetActive(cheatButton.gameObject, false);
		// Buttons must be named "Button1", "Button2" and so on, which maps to a zero-based index,
		// e.g. "Button3" becomes 2. Any other name makes int.Parse throw.
		int pressAnswer = int.Parse(go.name.Replace("Button", string.Empty)) - 1;
		
		bool lineCorrect = pressAnswer == buttonSequence[numberInSequence];
		ColourButton(pressAnswer, lineCorrect);
		
		if(lineCorrect == true)
		{
			correctSequence = true;	

			clientLineHash = ConversationData.compliments_to_chef[lineNumbers[pressAnswer]][0];		// This is the bubble text on correct button press answer
			clientAnim = ConversationData.compliments_to_chef[lineNumbers[pressAnswer]][2];				// kitty animation for correct button answer
			answerLabel.text = ConversationData.gameText["#restaurant02"];	// Correct
			answerLabel.color = Color.green;
		}
		else
		{			
			correctSequence = false;
			
			// A wrong press reads the row one past the button's correct-reply row.
			clientLineHash = ConversationData.compliments_to_chef[lineNumbers[pressAnswer] + 1][0];	// clientLineHash is the bubble TEXT. Its off set by 1 from the correct sequence
			clientAnim = ConversationData.compliments_to_chef[lineNumbers[pressAnswer] + 1][2];		// clientAnim is the kittys anim to play
			answerLabel.text = ConversationData.gameText["#restaurant03"];		// Incorrect
			answerLabel.color = Color.red;
		}
		
		NGUITools.SetActive(answerLabel.gameObject, false);
		// voiceHash suffixes the line key with the client's voice letter. It stays empty if
		// speechVoice is outside 0 to 4.
		string txt = ConversationData.gameText[clientLineHash + voiceHash];	// This makes the correct chefLine
		
		complimentsToChef.restaurantFlow.clientBubble.NextLine(txt);
		ConversationTools.AnimClient("characterAnim_" + clientAnim);          // This retrieves the correct Kitty Anim

		//Redmine #12905 - NextButton should be hide when kitty is talking (difference: android v2 and other)
		ConversationTools.HideNextButton();
		complimentsToChef.restaurantFlow.PlayGenericSelectSoundEffect();
		complimentsToChef.restaurantFlow.earpiece.Play();
		numberInSequence ++;
		
		// This determines if the player has finished the sequence, or has "lost"
		if(numberInSequence >= buttonSequence.Length || lineCorrect == false)
		{
			// Input is turned off before the 1.5s delay, so no presses land while the result is
			// pending.
			foreach(UIButton b in button)
				b.GetComponent<Collider>().enabled = false;
			
			StartCoroutine(EndOfGame());
		}
	}
	
	private IEnumerator EndOfGame()
	{
		yield return new WaitForSeconds(1.5f);
		if(correctSequence)
		{
			complimentsToChef.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			complimentsToChef.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		// This drops any pending "not enough coins" callback so it cannot reopen the repeat prompt
		// after the game ends.
		Top.Kitty.MessageFinished = null;
		NGUITools.SetActive(answerLabel.gameObject, false);
		GetComponent<Animation>().Play("exitButtons");
		complimentsToChef.winGame = correctSequence;
		Top.Stats.Analytics.MiniGamePlayed("Compliment Chef", correctSequence);
		if(correctSequence == false)
		{
			Progression.miniGamesFailed[13] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		NGUITools.SetActive(complimentsToChef.restaurantFlow.nextButton.gameObject, true);
	}
	
	
	private void StartGame()
	{
		string msg = ConversationData.gameText["#kittychef01"];
		string expression = Top.Kitty.GetHUDExpression("#kittychef01");
		Top.Kitty.ShowTitleMessage(msg, expression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();

		NGUITools.SetActive(complimentsToChef.restaurantFlow.nextButton.gameObject, true);
	}

	private void ShowKittyRepeatMessage()
	{
		string msg = ConversationData.gameText["#kittychef02"];
		string expression = Top.Kitty.GetHUDExpression("#kittychef02");
		Top.Kitty.ShowTitleMessage(msg, expression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}
	
	void OnTutorialComplete(string hash)
	{
		// The callback is cleared so a later tutorial message does not restart this game.
		Top.SetTutorialCallback(null);
		StartGame();
	}
	
	// This function is for when the player wants to cheat without enough coins
	void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		if(hash == "#kitty_not_enough_coins")
		{
			ShowKittyRepeatMessage();
		}
	}
	
	public void PlayHighlightAudio()
	{
		// Alternates between which audioclip to play
		if(useHighlightAudio1 == true)
			complimentsToChef.restaurantFlow.PlaySoundEffect(highlightSubjectAudio[0]);
		else
			complimentsToChef.restaurantFlow.PlaySoundEffect(highlightSubjectAudio[1]);
		
		// Each flash switches clips, so consecutive buttons alternate between the two sounds.
		useHighlightAudio1 = !useHighlightAudio1;
	}
}
