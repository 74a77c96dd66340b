/*
 * Runs a wheel-of-fortune minigame whose result decides whether a lie counts as good or bad.
 * Populate reads the coin rewards and the respin price, shows the wheel and subscribes to the
 * arrow's peg event. Reset fills the twelve segments from a shuffled odds table. A drag on the
 * wheel or the spin button calls SpinWheel, which sets a velocity that Update decays each frame,
 * and each peg release samples the wheel angle into wheelValue. Once the wheel and the arrow have
 * both stopped, Update shows the outcome and enables the large button, whose handler turns
 * wheelValue into GoodLie or BadLie and messages the target.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using AssemblyCSharp;

public class WheelOfFortune : MonoBehaviour
{
	//Public members
	public RestaurantFlow		restaurantFlow;
	public Animation			wheelAnim;
	/// <summary>
	/// Receives the "GoodLie", "BadLie" or "CancelLie" message through SendMessage; replaced on
	/// every Populate.
	/// </summary>
	public GameObject			target;
	public GameObject			tapIcon;

	public AudioSource			wheelAudio;
	public AudioClip			backAudio;
	public AudioClip			appearAudio;
	public AudioClip			startRotationAudio;
	public AudioClip			goodOutcomeAudio;
	public AudioClip			badOutcomeAudio;
	
	//Wheel components
	public WheelOfFortuneWheel	wheel;
	public WheelOfFortuneArrow	wheelArrow;
	
	//Buttons
	public UIButton				tickButton;
	public UIButton				crossButton;
	public UIButton				backButton;
	public UIButton 			largeWheelButton;
	public UIButton 			cheatButton;
	public UILabel 				cheatCostLabel;
	public GameObject 			spinWheelButton;
	
	//Sprites
	public UISprite				wheelIcon;
	public UISprite 			wheelCenter;
	
	//Segments
	public WheelOfFortuneSegment[]	segment;
	
	//Lights
	public UISprite[]			leftArrowSprites;
	public UISprite[]			rightArrowSprites;
	
	public UISprite[]			heartSprites;
	
	//Messages
	private const string		goodLieMessage= "GoodLie";
	private const string		badLieMessage = "BadLie";
	private const string		cancelLieMessage = "CancelLie";
	
	//Gameplay
	private string[] 			segmentName;
	/// <summary>
	/// The slot under the arrow, updated only when the arrow leaves a peg, so the last peg release
	/// before the stop decides the result; Reset does not clear it.
	/// </summary>
	private string				wheelValue;
	private	bool				wheelSpun;
	/// <summary>
	/// Arms the one-time result block in Update; cleared when the result is shown and set again by
	/// Reset.
	/// </summary>
	private bool				start = true;
	/// <summary>
	/// Allows one paid respin per Populate; once set, a bad result no longer offers the cheat
	/// button.
	/// </summary>
	private bool 				hasRespun;
	
	/// <summary>
	/// While true, the arrow lights keep animating; cleared once the player drags the wheel or
	/// presses the spin button.
	/// </summary>
	private bool				kittyOnscreen 	= true;
	
	/// <summary>
	/// Signed spin rate, applied as velocity / 2 degrees per second; positive counts as
	/// counter-clockwise in SpinWheel.
	/// </summary>
	private float				wheelVelocity;
	
	/// <summary>
	/// Defaults only; Populate overwrites both from the scoring row when it exists.
	/// </summary>
	private int					normalCoins 	= 1;
	private int 				jackpotCoins 	= 5;
	
	private uint 				cheatCost 		= 0;
	private WheelDirection		wheelDirection;
	
	//Lights
	private WheelArrowAnimation	arrowAnimationType;
	private Color				arrowOffColor		= new Color(0.5f, 0.35f, 0.42f);
	/// <summary>
	/// Indices of the two light chasers in the arrow sprite arrays; -1 means that chaser is dark
	/// for this step.
	/// </summary>
	private int 				arrowAnimationStage = 0;
	private int 				arrowAnimationStage2  = -1;
	
	private Color				heartOffColor = new Color(0.44f, 0.45f, 0.25f);
	private int 				heartsAnimationStage = 0;
	
	/// <summary>
	/// Read by WheelOfFortuneArrow on each peg contact to learn the spin direction from the sign.
	/// </summary>
	public 		float 			WheelVelocity 
	{ 
		get
		{
			return this.wheelVelocity;
		}
	}
	
	/************************** Initial Setup ***************************/
	
	/// <summary>
	/// Populate with the values associated with the current venue
	/// </summary>
	/// <param name="targt">
	/// A <see cref="GameObject"/>
	/// </param>
	public void Populate(GameObject targt)
	{		
		// On the first visit the tutorial is shown, and OnTutorialMessageFinished then shows the
		// kitty intro without delay.
		if(!Player.tutorial.HasSeenMessage("#tutorial30"))
		{
			Top.ShowTutorialMessage("#tutorial30");
			Top.SetTutorialCallback(OnTutorialMessageFinished);
		}
		
		//Remove next button from under the menu as player can go straight to radial wheel
		if(restaurantFlow != null)
		{
			NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		}
		
		target = targt;
		
		int difficulty 	= Top.dateVenueDifficulty;
		
		NGUITools.SetActive(backButton.gameObject, true);
		
		string[] 	rowFromID;
		
		// The column used equals the difficulty, so with difficulty 3 the amount comes from
		// rowFromID[3]; a missing row keeps the previous value, and int.Parse throws on
		// non-numeric text.
		rowFromID = ConversationData.GetRowFromID("#date_score_wof01", ConversationData.date_event_scoring);
		
		if(rowFromID != null)
		{
			normalCoins 	= int.Parse(rowFromID[1 + (difficulty - 1)]);
		}
		
		rowFromID = ConversationData.GetRowFromID("#date_score_wof02", ConversationData.date_event_scoring);
		
		if(rowFromID != null)
		{
			jackpotCoins	= int.Parse(rowFromID[1 + (difficulty - 1)]);
		}
		
		cheatCost				= PriceHelper.GetPriceFromHash("#price_wof_respin");
		cheatCostLabel.text		= cheatCost.ToString();
		
		// Cleared before Reset because Reset reads it to pick the intro delay, which is 0.5 s on a
		// fresh visit.
		hasRespun 				= false;
		NGUITools.SetActive(tickButton.gameObject, false);
		NGUITools.SetActive(crossButton.gameObject, false);
		// Activated before Reset because Unity does not start coroutines on an inactive object.
		NGUITools.SetActive(this.gameObject, true);		
		
		wheelArrow.Reset();
		Reset();
		wheelAnim.Play();
		// From here each peg release runs CheckWheelPosition, which keeps wheelValue current
		// during a spin.
		wheelArrow.MovedPastPegEvent += OnWheelArrowMovedPastPeg;
		wheelAudio.PlayOneShot(appearAudio);
	}
	
	/// <summary>
	/// Returns the wheel to an unspun state with fresh segments; CheatButtonClicked also calls it
	/// for a respin.
	/// </summary>
	public void Reset()
	{
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(spinWheelButton, false);
		// SpinWheel disables this collider so the wheel cannot be dragged mid-spin; it is
		// re-enabled here.
		wheel.GetComponent<Collider>().enabled = true;
		
		wheelVelocity 			= 0;
		NGUITools.SetActive(tapIcon, false);
		// Hidden and moved off screen until a result is ready to collect.
		SetLargeWheelButtonEnabled(false);
		
		wheel.transform.localEulerAngles 	= new Vector3(0, 0, 0);
		wheelSpun 				= false;
		
		start					= true;
		kittyOnscreen			= true;
		
		FillWheelSegments();
		wheelArrow.Reset();

		// Setting the mode to Off means the next UpdateArrowAnimations restarts the light
		// sequence, since kittyOnscreen is true again.
		arrowAnimationType		= WheelArrowAnimation.Off;
		// Stops the heart flashing, the light sequence and any pending intro before a new intro is
		// queued.
		StopAllCoroutines();
		TurnOffAllArrows();
		
		TurnOnAllHearts(true);
		
		if(!Top.IsKittyMessageOpen())
		{
			if(!hasRespun)
			{
				// After a paid respin the intro appears at once; otherwise it waits 0.5 s.
				StartCoroutine(ShowStartKitty(0.5f));
			}
			else
			{
				StartCoroutine(ShowStartKitty(0));
			}
		}
	}
	
	/********************************* Gameplay *************************************/
	
	void Update()
	{
		//Spin
		if(wheelVelocity > 5 || wheelVelocity < -5)
		{
			// Spinning lasts while the speed magnitude exceeds 5, and the back button stays hidden
			// from then on.
			NGUITools.SetActive(backButton.gameObject, false);
			
			// Rotation and decay share one factor, so the total turn is about the start speed
			// minus 5 degrees: a spin at -1100 turns about 1095 degrees and drops below 5 after
			// about 10.8 s.
			wheel.transform.Rotate(Vector3.forward, wheelVelocity / 2 * Time.smoothDeltaTime);
			wheelVelocity -= wheelVelocity / 2 * Time.smoothDeltaTime;
			wheelSpun = true;
		}
		else
		{
			// Snapping to exactly zero lets the stop check below use equality.
			wheelVelocity = 0;
		}
		
		//Stopped
		if (wheelVelocity == 0 && wheelSpun && !wheelArrow.IsMoving && start)
		{			
			// Runs once per spin: the wheel must be at zero, the arrow must have finished its
			// return swing, and start must still be set.
			start = false;
			
			if(wheelValue == "Bad Lie")
			{
				// A bad result dims the hearts and offers the paid respin only if none has been
				// used.
				TurnOnAllHearts(false);
				
				if(!hasRespun)
				{
					NGUITools.SetActive(cheatButton.gameObject, true);
				}
				
				wheelAudio.PlayOneShot(badOutcomeAudio);
			}
			else
			{
				// Every other result flashes the hearts until a later Reset stops all coroutines.
				StartCoroutine(HeartsFlashAnimation(0.4f));
				wheelAudio.PlayOneShot(goodOutcomeAudio);
			}
			
			ShowKittyResultMessage();
			
			NGUITools.SetActive(tapIcon, true);
			// The result is collected through the large button, which calls
			// LargeWheelButtonPressed.
			SetLargeWheelButtonEnabled(true);
		}
		
		UpdateArrowAnimations();
		
		//Inform kitty
		if(kittyOnscreen && wheel.IsDragging)
		{
			// The first drag hides the kitty and clears kittyOnscreen, which also lets the lights
			// switch off once the wheel has spun.
			if(Top.Kitty != null)
			{
				Top.Kitty.ForceHide(true);
			}
			
			kittyOnscreen			= false;
		}
	}
	
	/// <summary>
	/// Also shown again after the not-enough-coins comment closes, so the result text returns.
	/// </summary>
	public void ShowKittyResultMessage()
	{
		if(Top.Kitty != null)
		{
			string w = GetWheelValueFromSpreadsheet();

			if(wheelValue == "Bad Lie")
			{
				Top.Kitty.ShowBubbleBelowMessage(w, "negative", new Vector3(5,-50,0));
				Top.Kitty.SetScale(0.95f);
				Top.Kitty.SetBubbleBelowMessageToNegativeColour();
			}
			else
			{
				Top.Kitty.ShowBubbleBelowMessage(w, "positive",  new Vector3(5,-50,0));
				Top.Kitty.SetScale(0.95f);
			}
		}
	}
	
	/// <summary>
	/// Called by WheelOfFortuneWheel on release and by SpinWheelButton; a speed of magnitude 5 or
	/// less is zeroed by the next Update with no spin.
	/// </summary>
	public void SpinWheel(float speed)
	{
		NGUITools.SetActive(spinWheelButton, false);
		NGUITools.SetActive(backButton.gameObject, false);
		
		wheelVelocity = speed;
		wheel.GetComponent<Collider>().enabled = false;
		
		if(speed > 0)
		{
			wheelDirection = WheelDirection.Counter_Clockwise;
		}
		else
		{
			wheelDirection = WheelDirection.Clockwise;
		}
		
		wheelAudio.PlayOneShot(startRotationAudio);
	}
	
	/****************************** Bad Lie button functions *********************************/
	
	public void GoodLie()
	{
		// Both outcomes count one lie in the date score and differ only in the stat name and the
		// message sent to target.
		restaurantFlow.dateScoring.AddALie();
		Top.Stats.UpdateStat("Good Lies");

		NGUITools.SetActive(this.gameObject, false);
		
		if(Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		
		// The object is already inactive, so the receiver can take over the screen.
		target.SendMessage(goodLieMessage);
	}
	
	public void BadLie()
	{
		restaurantFlow.dateScoring.AddALie();
		Top.Stats.UpdateStat("Bad Lies");
		
		NGUITools.SetActive(this.gameObject, false);
		
		if(Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		
		target.SendMessage(badLieMessage);
	}
	
	/// <summary>
	/// Cancel the wof back to the Date Menu
	/// </summary>
	public void CancelLie()
	{
		NGUITools.SetActive(this.gameObject, false);
		
		if(Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		
		target.SendMessage(cancelLieMessage);
		((AudioSource)restaurantFlow.GetComponent(typeof(AudioSource))).PlayOneShot(backAudio);
	}
	
	/// <summary>
	/// Any value other than the three good names, including a null before any peg release, counts
	/// as a bad lie; coin rewards are added after GoodLie has sent its message.
	/// </summary>
	public void LargeWheelButtonPressed()
	{
		if(wheelValue == "Good Lie")
		{
			GoodLie();
		}
		else if(wheelValue == "Coins")
		{
			GoodLie();
			Top.AddCoinsToPlayer((uint)normalCoins);
			restaurantFlow.PlayMoneySoundEffect();
		}
		else if(wheelValue == "Jackpot")
		{
			GoodLie();
			Top.AddCoinsToPlayer((uint)jackpotCoins);
			restaurantFlow.PlayMoneySoundEffect();
		}
		else
		{
			BadLie();
		}
		
		restaurantFlow.earpiece.Play();
	}
	
	public void CheatButtonClicked()
	{
		// On success, hasRespun makes Reset show the intro without delay and stops a later bad
		// result from offering another respin.
		if(Player.HasEnoughCoins((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer(cheatCost);
			restaurantFlow.PlayMoneySoundEffect();
			
			Top.Kitty.ForceHide();
			hasRespun = true;
			Reset();
			NGUITools.SetActive(cheatButton.gameObject, false);
			
			Top.Stats.Analytics.CheatUsed("Wheel of Fortune");
			Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
		}
		else
		{			
			KittyMessageUI	kMsgUI	= KittyMessageUI.MakeDefault();
			kMsgUI.position 		= KittyMessageScreenPosition.MiddleCenter;
			
			// OnMessageFinished clears this callback and shows the result again.
			Top.Kitty.MessageFinished = OnMessageFinished;
			
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kMsgUI);
		}
	}
	
	/*********************************** Gameplay helpers ************************************/
	
	private void CheckWheelPosition() 
	{
	
		// Maps the angle in [0, 360) to one of twelve 30-degree slots: an angle of 95 gives slot
		// 3, and 330 or more gives slot 11.
		float wheelPos = wheel.transform.localEulerAngles.z;
	
		int 	position;
		if (wheelPos < 30)
		{
			position = 0;
		}
		else if (wheelPos < 60)
		{
			position = 1;
		}
		else if (wheelPos < 90)
		{
			position = 2;
		}	
		else if (wheelPos < 120)
		{
			position = 3;
		}	
		else if (wheelPos < 150)
		{
			position = 4;
		}	
		else if (wheelPos < 180)
		{
			position = 5;
		}	
		else if (wheelPos < 210)
		{
			position = 6;
		}	
		else if (wheelPos < 240)
		{
			position = 7;
		}	
		else if (wheelPos < 270)
		{
			position = 8;
		}	
		else if (wheelPos < 300)
		{
			position = 9;
		}	
		else if (wheelPos < 330)
		{
			position = 10;
		}	
		else
		{
			position = 11;
		}
		
		wheelValue = segmentName[position];
		
		// Sets the hub icon and lamp; coins and jackpot share the coin icon, and anything
		// unrecognised gets the bad look.
		if (wheelValue == "Coins" || wheelValue == "Jackpot")
		{
			wheelIcon.spriteName = "coin";
			wheelCenter.spriteName = "good_lamp";
		} 
		else if (wheelValue == "Good Lie")
		{
			wheelIcon.spriteName = "good_icon";
			wheelCenter.spriteName = "good_lamp";
		} 
		else 
		{
			wheelIcon.spriteName = "bad_icon";
			wheelCenter.spriteName = "bad_lamp";
		}
	}
	
	/// <summary>
	/// Handler for the arrow's MovedPastPegEvent.
	/// </summary>
	private void OnWheelArrowMovedPastPeg()
	{
		CheckWheelPosition();
	}
	
	//Returns the text for the current wheel result from the spreadsheet associated with the key
	private string GetWheelValueFromSpreadsheet()
	{
		// Coin texts replace "@Coins" with the reward, so a text "Win @Coins" with normalCoins 3
		// becomes "Win 3"; an unmatched value is returned unchanged.
		if (wheelValue == "Good Lie")
		{
			return ConversationData.gameText["#wof01"];
		} 
		else if (wheelValue == "Bad Lie")
		{
			return ConversationData.gameText["#wof02"];
		} 
		else if (wheelValue == "Coins")
		{
			string s = ConversationData.gameText["#wof03"];
			s = s.Replace("@Coins", normalCoins.ToString());
			
			return s;
		}		
		else if (wheelValue == "Jackpot")
		{
			string s = ConversationData.gameText["#wof04"];
			s = s.Replace("@Coins", jackpotCoins.ToString());
			
			return s;
		}	
		
		return wheelValue;
	}
	
	private string GetKittyExpressionFromSpreadsheet()
	{
		// Looks up the kitty expression for the four result keys and falls back to "neutral".
		if (wheelValue == "Good Lie")
		{
			return Top.Kitty.GetHUDExpression("#wof01");
		} 
		else if (wheelValue == "Bad Lie")
		{
			return Top.Kitty.GetHUDExpression("#wof02");
		} 
		else if (wheelValue == "Coins")
		{			
			return Top.Kitty.GetHUDExpression("#wof03");
		}		
		else if (wheelValue == "Jackpot")
		{					
			return Top.Kitty.GetHUDExpression("#wof04");
		}				
		
		return "neutral";
	}
	
	private void FillWheelSegments()
	{
		// Codes in the odds tables are 0 bad, 1 good, 2 coins and 3 jackpot, twelve per table, one
		// for each slot.
		segmentName = new string[12];
		
		// Odds
		int[] 	items;
		// The default table holds 4 bad, 5 good, 2 coins and 1 jackpot; success levels 2, 3 and 4
		// raise the bad count to 5, 7 and 8.
		int [] 	defaultItems = { 0, 0, 0, 0, 1, 1, 1, 1, 1, 2, 2, 3 };	
		int [] 	scoreItems1 = { 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 3 };
		int [] 	scoreItems2 = { 0, 0, 0, 0, 0, 0, 0, 1, 1, 2, 2, 3 };
		int [] 	scoreItems3 = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 2, 3 };
		
		// Calculate odds
		
		if (Top.candidate != null)
		{
			if (Player.DatesCompleted() == 0)
			{
				// A player with no completed dates gets 10 good and 2 coin slots, so a bad lie
				// cannot land.
				items = new int [] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2 };
			}
			else if (Top.candidate.successLevel == 2) 
			{
				items = scoreItems1;
			} 
			else if (Top.candidate.successLevel == 3) 
			{
				items = scoreItems2;
			} 
			else if (Top.candidate.successLevel == 4) 
			{
				items = scoreItems3;
			} 
			else
			{
				items = defaultItems;
			}
		}
		else
		{
			items = defaultItems;
		}
		
		// The shuffle decides which slot gets each code; the loop then needs at least twelve
		// segment entries.
		ToolBox.ShuffleThisArray(ref items);
		
		for (int ct = 0; ct < 12; ct++)
		{
			if (items[ct] == 0)
			{
				//Bad
				segment[ct].SetupAsBad();
				segmentName[ct] = "Bad Lie";
			}
			else if (items[ct] == 1)
			{
				//Good
				segment[ct].SetupAsGood();
				segmentName[ct] = "Good Lie";
			} 
			else if (items[ct] == 2)
			{
				//Coins
				segment[ct].SetupAsCoins(normalCoins, false);
				segmentName[ct] = "Coins";
			}
			else if (items[ct] == 3)
			{
				//Jackpot
				segment[ct].SetupAsCoins(jackpotCoins, true);
				segmentName[ct] = "Jackpot";
			}
		}
	}
	
	/// <summary>
	/// When disabled, the button is also moved to x = 5000, well off screen; enabling brings it
	/// back to the local origin.
	/// </summary>
	private void SetLargeWheelButtonEnabled(bool enable)
	{
		NGUITools.SetActive(largeWheelButton.gameObject, enable);
		
		if(enable)
		{
			largeWheelButton.transform.localPosition 	= Vector3.zero;
		}
		else
		{
			largeWheelButton.transform.localPosition 	= new Vector3(5000, 0 , 0);
		}
	}
	
	/************************ Kitty *************************/
	
	private void OnTutorialMessageFinished(string hash)
	{
		// The callback is cleared first so it fires once.
		Top.SetTutorialCallback(null);
		StartCoroutine(ShowStartKitty(0));
	}
	
	private IEnumerator ShowStartKitty(float delay)
	{
		// A Reset during this wait stops the coroutine, so a stale intro never appears.
		yield return new WaitForSeconds(delay);
		
		if(Top.Kitty != null)
		{
			string eString = ConversationData.gameText["#kittygame03"];
			string eStyle  = Top.Kitty.GetHUDExpression("#kittygame03");
			
			Top.Kitty.ShowTitleMessage(eString, eStyle, new Vector3(0, 245, 0));
			Top.Kitty.SetScale(0.95f);
			Top.Kitty.MakeCurrentMessageGlitzy();	
		}
	}
	
	/************************ Lights ************************/
	
	private void UpdateArrowAnimations()
	{
		// Lights chase until the wheel has spun and the kitty has gone; the mode field keeps each
		// switch to a single start or stop.
		if(wheelSpun && !kittyOnscreen)
		{
			if(arrowAnimationType != WheelArrowAnimation.Off)
			{
				arrowAnimationType = WheelArrowAnimation.Off;
				// Stops every coroutine on this component, including a pending intro.
				StopAllCoroutines();
				TurnOffAllArrows();
			}
		}
		else
		{
			if(arrowAnimationType != WheelArrowAnimation.Sequence)
			{
				arrowAnimationType = WheelArrowAnimation.Sequence;
				arrowAnimationStage = 0;
				arrowAnimationStage2 = -1;
				StartCoroutine(ArrowSequenceAnimation(0.3f));
			}
		}
	}
	
	//Turns on each arrow sequentially 
	private IEnumerator ArrowSequenceAnimation(float interval)
	{
		// Two chasers step through the arrays, the second starting when the first reaches index 3;
		// with six sprites the lit sets per step are
		// {0},{1},{2},{3,0},{4,1},{5,2},{3},{0,4},{1,5},{2}, then repeat from {3,0}.
		while(true)
		{
			TurnOffAllArrows();
			
			if(arrowAnimationStage > -1)
			{
				leftArrowSprites[arrowAnimationStage].color 	= Color.white;
				rightArrowSprites[arrowAnimationStage].color 	= Color.white;
			}
			
			if(arrowAnimationStage2 == -1 && arrowAnimationStage == 3)
			{
				arrowAnimationStage2 = 0;
			}
			
			arrowAnimationStage++;
			
			if(arrowAnimationStage2 > -1)
			{
				leftArrowSprites[arrowAnimationStage2].color 	= Color.white;
				rightArrowSprites[arrowAnimationStage2].color 	= Color.white;
				arrowAnimationStage2++;
			}
			
			if(arrowAnimationStage == leftArrowSprites.Length)
			{
				arrowAnimationStage = -1;
				
			}
			
			if(arrowAnimationStage2 == leftArrowSprites.Length)
			{
				arrowAnimationStage2 = -1;
				
			}
			
			yield return new WaitForSeconds(interval);
		}
	}
	
	private void TurnOffAllArrows()
	{
		// Indexes rightArrowSprites with the left array's length, so both arrays must be at least
		// that long.
		for(int c = 0; c < leftArrowSprites.Length; c++)
		{
			leftArrowSprites[c].color 	= arrowOffColor;
			rightArrowSprites[c].color 	= arrowOffColor;
		}
	}
	
	private IEnumerator HeartsFlashAnimation(float interval)
	{
		while(true)
		{
			TurnOnAllHearts(false);
			// Alternates the first and second halves; with 5 hearts, halfHearts is 2, so hearts
			// 0–1 and then hearts 2–4 light up.
			int halfHearts = heartSprites.Length / 2;
			
			if(heartsAnimationStage == 0)
			{
				for (int i = 0; i < halfHearts; i++)
				{
					heartSprites[i].color = Color.white;
				}
			}
			else
			{
				for (int i = halfHearts; i < heartSprites.Length; i++)
				{
					heartSprites[i].color = Color.white;
				}
			}
			
			heartsAnimationStage++;
			
			
			if(heartsAnimationStage > 1)
			{
				heartsAnimationStage = 0;
			}
			
			yield return new WaitForSeconds(interval);
		}
	}
	
	private void TurnOnAllHearts(bool on)
	{
		Color turnColor = Color.white;
		
		if(!on)
		{
			turnColor = heartOffColor;
		}
		
		for (int i = 0; i < heartSprites.Length; i++)
		{
			heartSprites[i].color = turnColor;
		}
	}
	
	/************************** Async complete *************************/
	
	private void OnMessageFinished(string hash)
	{
		// Cleared first so later kitty messages do not call back here.
		Top.Kitty.MessageFinished = null;
		
		if(hash == "#kitty_not_enough_coins")
		{
			ShowKittyResultMessage();
		}
	}
	
	public void SpinWheelButton()
	{
		if(Top.Kitty != null)
		{
			Top.Kitty.ForceHide(true);
		}
		
		kittyOnscreen			= false;		
		
		// Unity's integer Range excludes the maximum, so the speed is -1250 to -1001 and this
		// button always spins clockwise.
		int speed = UnityEngine.Random.Range(-1250, -1000);
		SpinWheel(speed);
	}
}
