/*
 * Runs one round of the perfume minigame. Populate resets the UI, builds the client's body, picks
 * a target spray time from the venue difficulty, and then shows the tutorial or the guide message.
 * While the round runs, Update makes the character glance around and change expression at random
 * intervals. FinishedButton scores the gap between PerfumeButton's sprayTimer and the target as a
 * result from 1 to 6, and ShowResultLabel shows that result before asking SprayPerfume to hide the
 * UI. Cheat lets the player pay coins to hear how far the current time is from the target.
 */
using UnityEngine;
using System.Collections;

public class PerfumeUI : MonoBehaviour
{
	///object references
	public SprayPerfume sprayPerfume;
	public PerfumeButton perfumeButton;
	public CharacterBody body;
	public GameObject playerUI;
	public TweenScale playerUITween;
	public AudioSource audioSource;
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	public TweenAlpha resultAlpha;
	public TweenPosition resultPosition;
	public UILabel resultLabel;
	public UILabel targetTimeLabel;
	public UILabel playerTimeLabel;
	
	//parameters
	public float targetTime;
	/// <summary>
	/// Copied from sprayTimer when the round ends, capped for display.
	/// </summary>
	public float playerTime;
	
	public UIButton finishedButton;
	bool lookAround = true;
	float timeBetweenMovement = 1;
	float lookAroundTimer;
	/// <summary>
	/// Set to 0 by Populate; FinishedButton sets it from 1 (closest) to 6 (far too much).
	/// </summary>
	public int result;

	/// <summary>
	/// The result colours are public so they can be changed on the component.
	/// </summary>
	public Color green = Color.green;
	public Color yellow = Color.yellow;
	public Color red = Color.red;

	//cheating
	public bool canCheat = true;
	/// <summary>
	/// Read from the price table in each Populate; unsigned, so it is cast to int for the coin
	/// check.
	/// </summary>
	uint cheatCost;
	/// <summary>
	/// Target times in seconds for each difficulty. Each array is shuffled in place and its first
	/// entry is used, so medium gives 6 or 7.
	/// </summary>
	float[] easyTimes = new float[2] {4f, 5f};
	float[] mediumTimes = new float[2]  {6f, 7f};
	float[] hardTimes = new float[2]  {8f, 9f};
	
	public void Populate()
	{
		//set these up
		NGUITools.SetActive(playerUI, false);
		NGUITools.SetActive(finishedButton.gameObject, false);
		NGUITools.SetActive(perfumeButton.gameObject, true);
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(perfumeButton.perfumeBottle, false);
		result = 0;
		lookAround = true;
		// Round state is reset here, and sprayTimer is zeroed below, because it otherwise keeps
		// the previous round's total.
		canCheat = true;

		//set this up
		perfumeButton.sprayTimer = 0;

		//set target/player times
		playerTime = 0;
		cheatCost = PriceHelper.GetPriceFromHash("#price_perfume_game_cheat");
		cheatCostLabel.text = cheatCost.ToString();
		
		NGUITools.SetActive(resultLabel.gameObject, false);

		NGUITools.SetActive(sprayPerfume.restaurantFlow.nextButton.gameObject, false);
		ConversationTools.HideNextButton();

		//body
		body.character = Top.client;
		body.GenerateCharacter();
		body.charAnim.idleAnimate = false;
		
		//target
		switch(Top.dateVenueDifficulty)
		{
		// Difficulty 1 to 3 picks the easy, medium or hard list; any other value logs a warning
		// and falls back to easy.
		case 1:
			ToolBox.ShuffleThisArray(ref easyTimes);
			targetTime = easyTimes[0];
			break;
		case 2:
			ToolBox.ShuffleThisArray(ref mediumTimes);
			targetTime = mediumTimes[0];
			break;
		case 3:
			ToolBox.ShuffleThisArray(ref hardTimes);
			targetTime = hardTimes[0];
			break;
		default:
			Debug.LogWarning("Error with venue difficulty: " + Top.dateVenueDifficulty);
			ToolBox.ShuffleThisArray(ref easyTimes);
			targetTime = easyTimes[0];
			break;
		}
		
		targetTimeLabel.text = targetTime.ToString("F0");
		
		NGUITools.SetActive(gameObject, true);
		sprayPerfume.restaurantFlow.PlayGenericHUDAppearSoundEffect();

		// The first time, the guide message waits until the tutorial ends, through
		// OnMessageFinished; later rounds show it at once.
		if(Player.tutorial.HasSeenMessage("#tutorial66") == false)
		{
			Top.ShowTutorialMessage("#tutorial66");
			Top.SetTutorialCallback (OnMessageFinished);
		}
		else
		{
			ShowKitty ();
		}
	}

	void Update ()
	{
		if(lookAround == true)
		{
			lookAroundTimer += Time.smoothDeltaTime;
			
			// Each time the timer passes the current interval, it resets and picks a new interval
			// of 0.75 to 2 s.
			if(lookAroundTimer > timeBetweenMovement)
			{
				
				lookAroundTimer = 0;
				timeBetweenMovement = Random.Range(0.75f, 2.0f);
				int i = Random.Range(0, 2);
				
				// Five equally likely moves: three change the gaze with the default face, and two
				// only change the expression.
				int j = Random.Range(0, 5);
				if(j == 0)
				{
					body.charAnim.ChangeExpression("default");
					body.charAnim.LookForwards();
				}
				else if(j == 1)
				{
					body.charAnim.ChangeExpression("default");
					body.charAnim.LookBackwards();
				}
				else if(j == 2)
				{
					body.charAnim.ChangeExpression("default");
					body.charAnim.LookAtPlayer();
				}
				else if(j == 3)
				{
					body.charAnim.ChangeExpression("default player");
				}
				else if(j == 4)
				{
					body.charAnim.ChangeExpression("worried player");
				}
			}
		}
	}

	public void FinishedButton()
	{
		perfumeButton.HideMousePointer(true);

		NGUITools.SetActive(finishedButton.gameObject, false);
		NGUITools.SetActive(perfumeButton.gameObject, false);
		NGUITools.SetActive(perfumeButton.perfumeBottle, false);
		NGUITools.SetActive(cheatButton.gameObject, false);
		canCheat = false;
		Top.Kitty.ForceHide();

		playerTime = perfumeButton.sprayTimer;
		// Times above 100 are shown as 99.9; exactly 100 is kept.
		if(playerTime > 100)
		{
			playerTime = 99.9f;
		}
		playerTimeLabel.text = playerTime.ToString ("F1");

		//get the delta
		float deltaT = Mathf.Abs(targetTime - playerTime);
			// The bands are inclusive. With a target of 6, a time of 6.5 gives a delta of 0.5 and
			// result 2, and 7.2 gives 1.2 and result 4. A time of 4.2 gives 1.8, beyond 1.54 and
			// under the target, so result 5.
			if(deltaT <= 0.04f)
			{
				result = 1;
			}
			else if (deltaT <=0.54f)
			{
				result = 2;
			}
			else if (deltaT <=1.04f)
			{
				result = 3;
			}
			else if (deltaT <=1.54f)
			{
				result = 4;
			}
			else if (playerTime < targetTime)
			{
				result = 5;
			}
			else
			{
				result = 6;
			}

		StartCoroutine(ShowResultLabel());
	}


	void ShowKitty()
	{
		//position
		Vector3 position = new Vector3(-20,292,0);
		
		//data
		string title = ConversationData.gameText["#kittyperfume01"] + "";
		string expression =  Top.Kitty.GetHUDExpression("#kittyperfume01");
		
		//set and display
		Top.Kitty.ShowTitleMessage(title, expression, position);
		Top.Kitty.SetScale(0.85f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	void OnMessageFinished(string hash)
	{
		//clear callback
		Top.Kitty.MessageFinished = null;

		// The callback is cleared first, so this handler runs only once per message.
		ShowKitty ();
	}

	IEnumerator ShowResultLabel()
	{
		// The score appears in stages: the player time panel after 1 s, then the verdict 2 s
		// later. Looking around stops so that random moves do not replace the verdict expression.
		yield return new WaitForSeconds(1);

		NGUITools.SetActive(playerUI, true);
		playerUITween.ResetToBeginning();
		playerUITween.PlayForward();
		sprayPerfume.restaurantFlow.PlayGenericHUDAppearSoundEffect();

		lookAround = false;



		yield return new WaitForSeconds(2);

		//show result label
		switch(result)
		{
			case 1:
				resultLabel.color = green;
				resultLabel.text = ConversationData.gameText["#perfumeGame01"];
				body.charAnim.ChangeExpression("ecstatic player");
				break;
			case 2:
				resultLabel.color = green;
				resultLabel.text = ConversationData.gameText["#perfumeGame02"];
				body.charAnim.ChangeExpression("happy player");
				break;
			case 3:
				resultLabel.color = green;
				resultLabel.text = ConversationData.gameText["#perfumeGame03"];
				body.charAnim.ChangeExpression("content player");
				break;
			case 4:
				resultLabel.color = yellow;
				resultLabel.text = ConversationData.gameText["#perfumeGame04"];
				body.charAnim.ChangeExpression("default player");
				break;
			case 5:
				resultLabel.color = red;
				resultLabel.text = ConversationData.gameText["#perfumeGame05"];
				body.charAnim.ChangeExpression("worried player");
				break;
			case 6:
				resultLabel.color = red;
				resultLabel.text = ConversationData.gameText["#perfumeGame10"];
				body.charAnim.ChangeExpression("distraught player");
				break;
		}
		
		NGUITools.SetActive(resultLabel.gameObject, true);
		resultAlpha.ResetToBeginning();
		resultPosition.ResetToBeginning();
		resultAlpha.PlayForward();
		resultPosition.PlayForward();

		// Results 1 to 3 play the positive sound and 4 to 6 the negative one.
		if(result <= 3)
		{
			sprayPerfume.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			sprayPerfume.restaurantFlow.PlayNegativeResultSoundEffect();
		}

		// Hides the whole perfume UI 3.5 s after the verdict appears.
		StartCoroutine (sprayPerfume.HidePerfumeUI(3.5f));
	}

	public void Cheat()
	{
		if(Player.HasEnoughCoins((int)cheatCost) == true)
		{
			Debug.Log("Cheat");
			
			Top.RemoveCoinsFromPlayer(cheatCost);
			sprayPerfume.restaurantFlow.PlayMoneySoundEffect();
			
			Top.Stats.Analytics.CheatUsed("Perfume Game");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);

			//comment
			string comment = string.Empty;

			string kittyType = string.Empty;
			//get the delta
			playerTime = perfumeButton.sprayTimer;
			// Reads the live timer, so cheating mid-round reports the current gap without ending
			// the round.
			if(playerTime > 100)
			{
				playerTime = 99.9f;
			}
			float deltaT = Mathf.Abs(targetTime - playerTime);
			
			// A gap of half a second or less either way counts as right; otherwise the side of the
			// target picks the message.
			if(deltaT <= 0.5f)
			{
				comment = ConversationData.gameText["#kitty_perfume_cheat_just_right"] + "";
				kittyType = "positive";
			}
			else if (playerTime < targetTime)
			{
				comment = ConversationData.gameText["#kitty_perfume_cheat_not_enough"] + "";
				kittyType = "neutral";
			}
			else
			{
				comment = ConversationData.gameText["#kitty_perfume_cheat_too_much"] + "";
				kittyType = "negative";
			}

			// The placeholder gets the gap rounded to whole seconds: a target of 7 with a timer of
			// 4.4 gives 2.6, shown as "3".
			comment = comment.Replace("@perfumeSeconds", deltaT.ToString ("F0"));

			KittyMessageUI ui = KittyMessageUI.MakeDefault();
			ui.position = KittyMessageScreenPosition.MiddleCenter;
			
			Top.Kitty.ShowMessage(comment, kittyType);
			// With the callback cleared, the guide message is not shown again after this comment.
			Top.Kitty.MessageFinished = null;

			NGUITools.SetActive(cheatButton.gameObject, false);
			canCheat = false;
			NGUITools.SetActive(perfumeButton.perfumeBottle, false);

		}
		else
		{
			Debug.Log("No Cheat");
			KittyMessageUI ui = KittyMessageUI.MakeDefault();
			ui.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", ui);
			// After the not-enough-coins comment, OnMessageFinished clears this callback and shows
			// the guide message again.
			Top.Kitty.MessageFinished = OnMessageFinished;
			NGUITools.SetActive(perfumeButton.perfumeBottle, false);
		}
	}
}
