/*
 * Runs a phone-dialing minigame. Populate generates a random 6-, 7- or 10-digit number from
 * difficulty, resets the signal, waiter, cheat button and screen, and starts a battery drain
 * coroutine. Keypad presses go through NumberButton, which appends to enteredNo and reformats the
 * screen. Accept or an over-long entry calls CheckIfWon, which compares the entry against phoneNo.
 * A match calls phoneATaxi.Win, while each wrong guess lowers signalLevel, which Update redraws
 * through Signal, and dropping below 1 calls phoneATaxi.Lose. Populate must run before any input,
 * since it sets noOfDigits and phoneNo.
 */
using UnityEngine;
using System;
using System.Collections;

public class Phone: MonoBehaviour
{
	public PhoneATaxi phoneATaxi;
	/// <summary>
	/// Selects the digit count in GeneratePhoneNumber: 1 gives 6, 2 gives 7 and 3 gives 10. Any
	/// other value logs a warning and leaves phoneNo empty.
	/// </summary>
	public int difficulty = 1;
	
	public Animation phoneAnim;
	public AudioClip[] buttonPressAudio;
	public AudioClip winSFX;
	public AudioClip loseSFX;
	public MakeWaiter waiter;
	public SpeechBubble waiterBubble;
	
	public UIButton[] phoneButtons;
	public UISprite[] signalBars;
	public UILabel phoneScreen;
	
	public UILabel batteryLabel;
	public UISprite batteryFillSprite;
	
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	private uint cheatCost;
	
	/// <summary>
	/// Set by GeneratePhoneNumber. FillPhoneScreen uses it to choose separators, and NumberButton
	/// uses it to decide when to check the entry.
	/// </summary>
	private int noOfDigits = 0;
	private int[] phoneNumber;
	/// <summary>
	/// Holds the bare digits with no separators, so it can be compared directly with enteredNo.
	/// </summary>
	public string phoneNo;
	public string enteredNo = string.Empty;
	private float timer;
	private float flickerInterval;
	/// <summary>
	/// Also counts the remaining guesses: it starts at 3, and CheckIfWon decrements it on each
	/// wrong entry and loses once it drops below 1.
	/// </summary>
	public int signalLevel = 3; //0 to 3
	/// <summary>
	/// Flipped on each Signal call, so the highest visible bar blinks.
	/// </summary>
	private bool fullBars = true;
	
	private int batteryLevel;
	private int startBatteryLevel;
	
	public bool keypadEntry;
	
	public void Populate()
	{
		// Uses the same range as Signal, so the first flicker comes after 0.25 to 1.5 seconds.
		flickerInterval = UnityEngine.Random.Range(0.25f, 1.5f);
		signalLevel = 3;
		PhoneButtons(true);
		
		GeneratePhoneNumber();
		waiterBubble.Hide();
		
		//waiter and screen setup
		waiter.characterBody.character = Top.waiter;
		waiter.GenerateWaiter();
		waiter.characterBody.charAnim.characterAnimation.ExpressionChange("default player");
		phoneATaxi.restaurantFlow.waiterBubble.Hide();
		phoneATaxi.restaurantFlow.waiter.ExitDown();
		
		//cheat button
		cheatCost = PriceHelper.GetPriceFromHash("#price_phone_taxi_cheat");
		cheatCostLabel.text = cheatCost.ToString();
		NGUITools.SetActive(cheatButton.gameObject, false);
		
		//next button
		NGUITools.SetActive(phoneATaxi.restaurantFlow.nextButton.gameObject, false);
		ConversationTools.HideNextButton();
		
		//open the screen
		NGUITools.SetActive(gameObject, true);
		phoneAnim.Play();
		phoneATaxi.restaurantFlow.PlayGenericHUDAppearSoundEffect();
		
		//battery meter
		startBatteryLevel = UnityEngine.Random.Range(30, 95);
		batteryLevel = startBatteryLevel;
		batteryFillSprite.color = Color.green;
		UpdateBattery(batteryLevel);
		StartCoroutine(UpdateBatteryLevelCoroutine());
	}
	
	void GeneratePhoneNumber()
	{
		phoneNo = string.Empty;
		
		switch(difficulty)
		{
		case 1:
			noOfDigits = 6;
			phoneNumber = new int[noOfDigits];
			for(int i = 0; i < noOfDigits; i++)
			{
				phoneNumber[i] = UnityEngine.Random.Range(0, 10);
				phoneNo += (string.Empty + phoneNumber[i]);
			}
			// ResetNumber blanks the screen, so it has to run before the placeholder mask is
			// written.
			ResetNumber();
			phoneScreen.text = "xxxxxx";
			// ConversationTools gets a formatted copy with separators, while phoneNo keeps the
			// bare digits for comparison.
			ConversationTools.phoneNumber = string.Empty + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] + phoneNumber[3] + phoneNumber[4] + phoneNumber[5];
			break;
		
		case 2:
			noOfDigits = 7;
			phoneNumber = new int[noOfDigits];
			for(int i = 0; i < noOfDigits; i++)
			{
				phoneNumber[i] = UnityEngine.Random.Range(0, 10);
				phoneNo += (string.Empty + phoneNumber[i]);
			}
			ResetNumber();
			phoneScreen.text = "xxx-xxxx";
			ConversationTools.phoneNumber = string.Empty + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] + "-" + phoneNumber[3] + phoneNumber[4] + phoneNumber[5] + phoneNumber[6];
			break;
		
		case 3:
			noOfDigits = 10;
			phoneNumber = new int[noOfDigits];
			for(int i = 0; i < noOfDigits; i++)
			{
				phoneNumber[i] = UnityEngine.Random.Range(0, 10);
				phoneNo += (string.Empty + phoneNumber[i]);
			}
			ResetNumber();
			phoneScreen.text = "(xxx)-xxx-xxxx";
			ConversationTools.phoneNumber = "(" + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] + ")-" + phoneNumber[3] + phoneNumber[4] + phoneNumber[5] + "-" + phoneNumber[6] + phoneNumber[7] + phoneNumber[8] + phoneNumber[9];
			break;
		// noOfDigits keeps whatever value it held before, and phoneNo stays empty.
		default:
			Debug.LogWarning("error with difficulty Number: " + difficulty);
			break;
		}
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		if (timer > flickerInterval)
		{
			Signal(signalLevel);
		}
	}
	
	/// <summary>
	/// Redraws bars 0 through signalLevel and blinks the highest of them. With level 2, bars 0 to 2
	/// are active, bar 3 is hidden, and bar 2 is shown or hidden by fullBars on alternate calls.
	/// </summary>
	void Signal(int signalLevel)
	{
		//reset flicker values
		timer = 0;
		flickerInterval = UnityEngine.Random.Range(0.25f, 1.5f);
		fullBars = !fullBars;
		
		
		UISprite barToFlicker = signalBars[3];
		
		switch(signalLevel)
		{
			case 3:
			barToFlicker = signalBars[3];
			NGUITools.SetActive(signalBars[0].gameObject, true);
			NGUITools.SetActive(signalBars[1].gameObject, true);
			NGUITools.SetActive(signalBars[2].gameObject, true);
			NGUITools.SetActive(signalBars[3].gameObject, true);	
			break;
			
			case 2:
			barToFlicker = signalBars[2];
			NGUITools.SetActive(signalBars[0].gameObject, true);
			NGUITools.SetActive(signalBars[1].gameObject, true);
			NGUITools.SetActive(signalBars[2].gameObject, true);
			NGUITools.SetActive(signalBars[3].gameObject, false);
			break;
			
			case 1:
			barToFlicker = signalBars[1];
			NGUITools.SetActive(signalBars[0].gameObject, true);
			NGUITools.SetActive(signalBars[1].gameObject, true);
			NGUITools.SetActive(signalBars[2].gameObject, false);
			NGUITools.SetActive(signalBars[3].gameObject, false);
			break;
			
			case 0:
			barToFlicker = signalBars[0];
			NGUITools.SetActive(signalBars[0].gameObject, true);
			NGUITools.SetActive(signalBars[1].gameObject, false);
			NGUITools.SetActive(signalBars[2].gameObject, false);
			NGUITools.SetActive(signalBars[3].gameObject, false);
			break;
			
			// For an out-of-range level the bars keep their current states and only bar 0 blinks.
			default:
			barToFlicker = signalBars[0];
			Debug.LogWarning("error with signal level: " + signalLevel);
			break;
		}
		
		if (fullBars)
		{
			NGUITools.SetActive(barToFlicker.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(barToFlicker.gameObject, false);
		}
	}
	
	/// <summary>
	/// Disabling the colliders is what blocks keypad taps once the game is won or lost.
	/// </summary>
	void PhoneButtons(bool on)
	{
		keypadEntry = on;
		
		for(int i = 0; i < phoneButtons.Length; i++)
		{
			phoneButtons[i].GetComponent<Collider>().enabled = on;
		}
	}
	
	public void Accept()
	{
		// An empty entry is ignored, but a partial one is still checked and can cost a signal bar.
		if(enteredNo.Length > 0)
		{
			CheckIfWon();
		}
	}
	
	public void Cancel()
	{
		if(enteredNo.Length > 0)
		{
			enteredNo = enteredNo.Remove(enteredNo.Length -1);
			FillPhoneScreen();
		}
	}
	
	
	/// <summary>
	/// The button's GameObject name must be a number string. A non-numeric name makes int.Parse
	/// throw, and a number above 9 only logs a warning.
	/// </summary>
	public void NumberButton(GameObject go)
	{	
		phoneATaxi.restaurantFlow.StopSoundEffect();
		waiterBubble.Hide();
		// Any key press offers the cheat again; CheckIfWon and Cheat hide it.
		NGUITools.SetActive(cheatButton.gameObject, true);
		
		string text = go.name;
		int number = int.Parse(text);
		
		enteredNo += number;
		FillPhoneScreen();
		
		// The sound is chosen by keypad column: 1, 4 and 7 use clip 2; 2, 5, 8 and 0 use clip 1;
		// 3, 6 and 9 use clip 0.
		switch(number)
		{
			case 1:
			case 4:
			case 7:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[2]);
			break;
			
			case 0:
			case 2:
			case 5:
			case 8:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[1]);
			break;
			
			case 3:
			case 6:
			case 9:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[0]);
			break;
			
			default:
			Debug.LogWarning("Error with button number: " + number);
			break;
		}
		
		// An entry one digit longer than the number is checked at once. A longer entry is cleared
		// and the digit is replayed as the start of a fresh entry. CheckIfWon empties enteredNo,
		// so the next entry after a check starts from scratch.
		if(enteredNo.Length > noOfDigits + 1)
		{
			ResetNumber();
			NumberButton(go);
		}
		else if(enteredNo.Length > noOfDigits)
		{
			CheckIfWon();
		}
	}
	
	
	/// <summary>
	/// Follows the same flow as the GameObject overload, for callers that already have the digit.
	/// </summary>
	public void NumberButton(int buttonNumber)
	{	
		phoneATaxi.restaurantFlow.StopSoundEffect();
		waiterBubble.Hide();
		NGUITools.SetActive(cheatButton.gameObject, true);
		
		enteredNo += buttonNumber;
		FillPhoneScreen();
		
		switch(buttonNumber)
		{
			case 1:
			case 4:
			case 7:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[2]);
			break;
			
			case 0:
			case 2:
			case 5:
			case 8:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[1]);
			break;
			
			case 3:
			case 6:
			case 9:
			phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[0]);
			break;
			
			default:
			Debug.LogWarning("Error with button number: " + buttonNumber);
			break;
		}
		
		if(enteredNo.Length > noOfDigits + 1)
		{
			ResetNumber();
			NumberButton(buttonNumber);
		}
		else if(enteredNo.Length > noOfDigits)
		{
			CheckIfWon();
		}
	}
	
	public void ResetNumber()
	{
		enteredNo = string.Empty;
		phoneScreen.text = enteredNo;
		phoneScreen.color = Color.white;
	}
	
	/// <summary>
	/// Inserts a separator before a digit only once that digit exists. For 10 digits, "1234"
	/// becomes "(123)-4", and the 7th digit gets a dash before it. For 7 digits, "1234" becomes
	/// "123-4". Six-digit entries are shown unformatted.
	/// </summary>
	void FillPhoneScreen()
	{
		string fillnumber = string.Empty;
		for(int i = 0; i < enteredNo.Length; i++)
		{
			if (noOfDigits == 10)
			{
				switch(i)
				{
					case 3:
					fillnumber = "(" + fillnumber + ")-";
					break;
					
					case 6:
					fillnumber += "-";
					break;
				}
			}
			else if (noOfDigits == 7)
			{
				switch(i)
				{
					case 3:
					fillnumber += "-";
					break;
				}
			}
			fillnumber += enteredNo[i];
		}
		
		phoneScreen.text = fillnumber;
		phoneScreen.color = Color.white;
	}
	
	/// <summary>
	/// Hides the cheat button, because the attempt it would help with has ended.
	/// </summary>
	void CheckIfWon()
	{
		NGUITools.SetActive(cheatButton.gameObject, false);
		
		if(enteredNo == phoneNo)
		{
			phoneScreen.text = ConversationData.gameText["#spotgame01"].ToString();
			phoneScreen.color = Color.green;
			PhoneButtons(false);
			waiter.characterBody.charAnim.characterAnimation.ExpressionChange("ecstatic player");
			phoneATaxi.Win();
			phoneATaxi.restaurantFlow.PlaySoundEffect(winSFX);
		}
		else
		{
			phoneScreen.text = ConversationData.gameText["#spotgame02"].ToString();
			phoneScreen.color = Color.red;
			phoneATaxi.restaurantFlow.PlaySoundEffectStoppable(loseSFX);
			
			// With 3 starting bars, the first two misses call Wrong, and the third drops the level
			// to 0 and calls Lose.
			signalLevel--;
			
			if (signalLevel < 1)
			{
				PhoneButtons(false);
				waiter.characterBody.charAnim.characterAnimation.ExpressionChange("distraught player");
				phoneATaxi.Lose();
			}
			else
			{
				phoneATaxi.Wrong();
			}
		}
		
		// The result text stays on screen until the next digit overwrites it through
		// FillPhoneScreen.
		enteredNo = string.Empty;  //reset without clearing screen
	}
	
	/// <summary>
	/// Charges cheatCost and shows the waiter's bubble. The button then stays hidden until the next
	/// digit press.
	/// </summary>
	public void Cheat()
	{
		if (Player.HasEnoughCoins((int)cheatCost))
		{
			UnityEngine.Debug.Log("Cheat");
			Top.RemoveCoinsFromPlayer(cheatCost);
			phoneATaxi.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Phone Taxi");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
			
			waiterBubble.ShowBubble(true);
			NGUITools.SetActive(cheatButton.gameObject, false);
		}
		else
		{
			UnityEngine.Debug.Log("No Cheat");
			KittyMessageUI message = KittyMessageUI.MakeDefault();
			message.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", message);
			Top.Kitty.MessageFinished = null;
		}
	}
	
	void UpdateBattery(int percent)
	{
		batteryLabel.text = percent.ToString() + "%";
		// For example, 57 shows "57%" with the fill at 0.57.
		batteryFillSprite.fillAmount = (percent / 100f);
	}
	
	/// <summary>
	/// Drains one percent every 20 to 60 seconds and stops after 10 points, for example from 60
	/// down to 50.
	/// </summary>
	IEnumerator UpdateBatteryLevelCoroutine()
	{
		while(batteryLevel > startBatteryLevel - 10)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(20f, 60f));
			batteryLevel--;
			UpdateBattery(batteryLevel);
		}
	}
}
