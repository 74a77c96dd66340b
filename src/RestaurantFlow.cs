/*
 * Drives one restaurant date as a numbered sequence of stages, from the entrance dialogue through
 * conversations, mini games and the ending to the next screen. Populate prepares the characters,
 * resets per-date state and picks the middle and end mini games, then calls Flow with the current
 * stage. Each stage hands control to a conversation, fade, fruit machine or mini game component.
 * MoveFlowOn and FinishedFade move to the next stage by incrementing stageNumber and calling Flow
 * again. MoveFlowOn also checks the candidate's strikes and can divert into a flying item event,
 * and the remaining members give the components shared animation and sound helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RestaurantFlow : MonoBehaviour
{
	public FlowDate flowDate;
	public ConversationTools conversationTools;
	public UIPanel backgroundPanel;
	public UIPanel chairPanel;
	public UIPanel foregroundPanel;
	public UISprite tableSprite;
	public UISprite[] placeMat;

	public CharacterBody clientBody;
	public CharacterBody candidateBody;
	public CharacterBody exBody;
	public MakeWaiter waiter;

	public SpeechBubble clientBubble;
	public SpeechBubble candidateBubble;
	public SpeechBubble waiterBubble;
	public SpeechBubble exBubble;

	public FadeAnim fadeAnim;
	public DateScoring dateScoring;

	public UIButton nextButton;

	public FruitMachine fruitMachine;
	public WheelOfFortune wheelOfFortune;
	public ChoiceBubble choiceBubble;
	public Earpiece earpiece;
	public VocalTools vocalTools;

	public StartOfDate startOfDate;
	public EndOfDate endOfDate;
	public AkwardSilence akwardSilence;
	public AbandonDate abandonDate;

	public OccupationConversation occupationConversation;
	public InterestConversation interestConversation;
	public GuiltyPleasureConversation guiltyPleasureConversation;
	public BadHabitConversation badHabitConversation;
	public HoroscopeConversation horoscopeConversation;
	public PersonalityConversation personalityConversation;
	public PhysicalAppearanceConversation physicalAppearanceConversation;

	public RestaurantConversation restaurantConversation;
	public GiftConversation giftConversation;
	public WeatherConversation weatherConversation;
	public PhysicalPreferencesConversation physicalPreferencesConversation;
	public PunctualityConversation punctualityConversation;
	public MenuGame menuGame;
	public GetTheBill getTheBill;
	public SpiderGame spiderGame;
	public ExPartner exPartner;
	public SplitTheBill splitTheBill;
	public TipTheWaiter tipTheWaiter;
	public StifleAFart stifleAFart;
	public PhoneATaxi phoneATaxi;
	public ChildhoodMemoriesEvent childhoodMemoriesEvent;
	public FlirtingGame flirtingGame;
	public SpotTheDifference spotTheDifference;
	public ComplimentsToChef complimentsToTheChef;
	public DessertTrolley trolleyGame;
	public RememberName rememberName;
	public ChocolateBox chocolateBox;
	public FindInPicture findInPicture;
	public FindInTheDark findInTheDark;
	public TakeASelfie takeASelfie;
	public SprayPerfume sprayPerfume;
	
	public FlyingDateItemEvent flyingDateItemEvent;

	public PersonalityIcons clientPersIcons;
	public PersonalityIcons candidatePersIcons;

	public bool rainingOutside;

	/// <summary>
	/// Current position in the sequence handled by Flow; Populate starts from whatever value it
	/// holds and does not reset it.
	/// </summary>
	public int stageNumber;
	public string foodAssetName = string.Empty;
	public bool onPlate = true;

	/// <summary>
	/// Lateness limits in minutes; StartOfDate compares the client's lateness against
	/// extremelyLateTimeMins.
	/// </summary>
	public int slightlyLateTimeMins = 10;
	public int extremelyLateTimeMins = 30;

	public AudioClip moneyAudioClip;
	public AudioClip[] generalSelectAudioClips;
	public AudioClip genericHUDAppearAudioClip;
	public AudioClip[] positiveResultAudioClip;
	public AudioClip[] negativeResultAudioClip;
	/// <summary>
	/// Indices 0 and 1 serve a waiter with genderNumber 0 and indices 2 and 3 any other waiter, so
	/// the array needs at least four clips.
	/// </summary>
	public AudioClip[] waiterEnterAudioClip;

	/// <summary>
	/// Counts fruit machine conversations within one date to label the analytics parameters Convo1,
	/// Convo2 and so on; Populate sets it back to 1.
	/// </summary>
	private int conversationNumber = 1;

	/// <summary>
	/// Mini game ids fetched from Progression in Populate; ChooseDateEvent launches them at stages
	/// 10 and 13 and reads row id plus one of minigame_names.
	/// </summary>
	private int middleMiniGame;
	private int endMiniGame;
	/// <summary>
	/// These start at -1 and are set by ChooseDateEvent to the id that actually ran; Populate does
	/// not reset them.
	/// </summary>
	public int avatarDateMiddleMiniGame = -1;
	public bool avatarDateMiddleMiniGameSuccess = false;
	public int avatarDateEndMiniGame = -1;
	public bool avatarDateEndMiniGameSuccess = false;

	/// <summary>
	/// Must run once per date before any stage. The visited restaurant is stored at the candidate's
	/// current date count, so that array needs a slot at that index.
	/// </summary>
	public void Populate()
	{
		///Stats
		conversationNumber = 1;
		if(Top.client.clientUsedSalon)
		{
			Top.Stats.UpdateStat("Salon used");
		}
		if(Top.client.clientMinutesLate > 0)
		{
			Top.Stats.UpdateStat("Late for date");
		}
		///Stats

		clientBody.character = Top.client;
		candidateBody.character = Top.candidate;
		clientBody.GenerateCharacter();
		clientBody.charAnim.idleAnimate = true;
		candidateBody.GenerateCharacter();
		candidateBody.charAnim.idleAnimate = true;
		waiter.NewWaiter();
		Top.waiter = waiter.characterBody.character;
		NGUITools.SetActive(exBody.gameObject, false);

		// The static reference is set before conversationTools.Populate runs.
		ConversationTools.restaurantFlow = this;
		conversationTools.Populate();

		HideAll();
		fadeAnim.plates.HideAll();
		// Dessert state and scoring belong to a single date, so they are cleared here rather than
		// carried over from the previous one.
		trolleyGame.ateDessert = false;

		///<Reset things every date!!!>
		dateScoring.Reset();
		///</Reset things every date!!!>

		///Track candidate dates
		Top.candidate.candidateVisitedRestaurants[Top.candidate.candidateNoOfDates] = Top.dateVenue;

		///Assign and load mini game data
		middleMiniGame = Progression.GetMiniGame(true);
		endMiniGame = Progression.GetMiniGame(false);

		Flow(stageNumber);
	}

	public void HideAll()
	{
		conversationTools.HideAll();
		NGUITools.SetActive(nextButton.gameObject, false);
		NGUITools.SetActive(fruitMachine.gameObject, false);
	}

	/// <summary>
	/// Three or more candidate strikes end the date through AbandonTheDate instead of advancing.
	/// Otherwise a flying item can appear if the stage just finished lies between 4 and 12 and is
	/// not 7, the event can spawn, and the player has completed a date. In that case
	/// Random.Range(0, 10) returns 0 about one call in ten, the event is populated and stageNumber
	/// is not incremented here.
	/// </summary>
	public void MoveFlowOn()
	{
		if(dateScoring.candidateStrikes >= 3)
		{
			AbandonTheDate();
		}
		else
		{
			ConversationTools.inConversation = false;

			if(flyingDateItemEvent.CanSpawn() && stageNumber > 3 && stageNumber < 13 && stageNumber != 7 && Player.DatesCompleted() > 0)
			{
				int rand = UnityEngine.Random.Range(0, 10);
				if(rand == 0)
				{
					flyingDateItemEvent.Populate();
				}
				else
				{
					MoveFlowOnToNextStage();
				}
			}
			else
			{
				MoveFlowOnToNextStage();
			}
		}
	}

	public void MoveFlowOnToNextStage()
	{
		stageNumber++;
		Flow(stageNumber);
	}

	/// <summary>
	/// Sets the stage and starts its handler. In order: 0 is the entrance, 1 to 4 are opening
	/// conversations, 5 is the menu and 7 the waiter with dinner. The fruit machine runs at 6, 9
	/// and 12, fades at 8 and 11, mini games at 10 and 13, the ending at 14, and 15 leaves the
	/// screen. Any other value only logs a warning.
	/// </summary>
	public void Flow(int inner)
	{
		stageNumber = inner;
		
		switch(stageNumber)
		{
		case 0:
            startOfDate.StartDialogue();
            break;

		case 1:
            punctualityConversation.StartDialogue();
            break;
			
		case 2:
			restaurantConversation.StartDialogue();
			break;

		case 3:
			physicalPreferencesConversation.StartDialogue();
			break;

        case 4:
			giftConversation.StartDialogue();
            break;

        case 5:
			menuGame.StartDialogue();
            break;

		case 6:			
            fruitMachine.Populate();
            break;

        case 7:
			EnterWaiterWithDinner();
			break;

        case 8:
            // The fade targets this object; FinishedFade here then moves on to the next stage.
            fadeAnim.target = this.gameObject;
			string foodText = ConversationData.gameText["#restaurant08"];
            fadeAnim.Fade(foodText);
            break;

        case 9:
            fruitMachine.Populate();
            break;

        case 10:
			ChooseDateEvent();
			break;

        case 11:
			fadeAnim.target = this.gameObject;
			string dessertText = ConversationData.gameText["#restaurant09"];
			fadeAnim.Fade(dessertText);
			break;

		case 12:
			fruitMachine.Populate();
			break;

		case 13:
			ChooseDateEvent();
			break;

		case 14:
			endOfDate.StartDialogue();
			break;
			
		case 15:
			// Pending coroutines such as WaiterLine or StartFade are stopped before the screen
			// changes.
			StopAllCoroutines();
			flowDate.NextScreen();
			break;

		default:
			Debug.LogWarning("Incorrect innerStage: " + inner);
			break;
		}
	}

	/// <summary>
	/// Serves dinner under a cloche. The Next button appears only in WaiterLine, 1.2 seconds later,
	/// once the waiter's line is shown.
	/// </summary>
	void EnterWaiterWithDinner()
	{
		conversationTools.HideAll();
		waiter.Cloche();
		waiter.Enter();
		waiter.charAnim.ChangeExpression("default backward down");
		StartCoroutine(WaiterLine());
	}

	IEnumerator WaiterLine()
	{
		yield return new WaitForSeconds(1.2f);
		AnimWaiter("characterAnim_questioning_waiter");
		string waiterLine = ConversationData.gameText["#waiterCloche"];
		waiter.bubble.NextLine(waiterLine);
		NGUITools.SetActive(nextButton.gameObject, true);
	}

	/// <summary>
	/// Hides the Next button during the wait, so the player cannot advance before the fade starts.
	/// </summary>
	IEnumerator StartFade(string fadeText, float waitTime)
	{
		ConversationTools.HideNextButton();
		yield return new WaitForSeconds(waitTime);
		fadeAnim.target = this.gameObject;
		fadeAnim.Fade(fadeText);
	}

	public void FinishedFade()
	{
		MoveFlowOn();
	}

	/// <summary>
	/// Starts the conversation for the topic the fruit machine landed on. Personality and
	/// appearance topics share one component each and pass a variant number, 1 to 5 or 1 to 3.
	/// Stats are recorded before dispatch. A topic matching no branch starts nothing but still
	/// increments conversationNumber.
	/// </summary>
	public void ConversationChoice()
	{
		earpiece.Play();
		string slotName = fruitMachine.conversationTopic;
		///Stats
		Top.Stats.Analytics.AddDateCompleteParameter("Convo"+conversationNumber.ToString(), slotName);
		Top.Stats.UpdateStat(fruitMachine.conversationTopic);
		///Stats

		if(slotName == "Interest")
		{
			interestConversation.StartDialogue();
		}
		else if(slotName == "Occupation")
		{
			occupationConversation.StartDialogue();
		}
		else if(slotName == "Guilty Pleasure")
		{
			guiltyPleasureConversation.StartDialogue();
		}
		else if(slotName == "Bad Habit")
		{
			badHabitConversation.StartDialogue();
		}
		else if(slotName == "Horoscope")
		{
			horoscopeConversation.StartDialogue();
		}
		else if(slotName == "Weather")
		{
			weatherConversation.StartDialogue();
		}
		else if(slotName == "Active/Relaxed")
		{
			personalityConversation.StartDialogue(1);
		}
		else if(slotName == "Controlling/CareFree")
		{
			personalityConversation.StartDialogue(2);
		}
		else if(slotName == "Introvert/Extrovert")
		{
			personalityConversation.StartDialogue(3);
		}
		else if(slotName == "OldSchool/NewSchool")
		{
			personalityConversation.StartDialogue(4);
		}
		else if(slotName == "Romantic/Spicy")
		{
			personalityConversation.StartDialogue(5);
		}
		else if(slotName == "Hairstyle")
		{
			physicalAppearanceConversation.StartDialogue(1);
		}
		else if(slotName == "Face")
		{
			physicalAppearanceConversation.StartDialogue(2);
		}
		else if(slotName == "Clothes")
		{
			physicalAppearanceConversation.StartDialogue(3);
		}
		
		conversationNumber++;
	}

	/// <summary>
	/// Runs for stage 10 (the middle game) and stage 13 (the end game). The analytics name comes
	/// from the scheduled id even when a debug override starts a different event, and Progression
	/// advances only without the override. Middle ids 0 to 8, 15 and 17 and end ids 9 to 14 and 16
	/// have handlers; any other id logs a warning and starts nothing.
	/// </summary>
	void ChooseDateEvent()
	{
		switch(stageNumber)
		{
			case 10:
				int dateEvent1;
				// Column 1 of row id plus one, so id 0 reads row 1.
				string minigameName1 = ConversationData.minigame_names[middleMiniGame+1][1];
				///Stats
				Top.Stats.Analytics.AddDateCompleteParameter("Mini Game", minigameName1);
				Top.Stats.UpdateStat(minigameName1);
				///Stats
				if(!DebugPauseScreen.useDebugMidEvent)
				{
					dateEvent1 = middleMiniGame;
					Progression.AdvanceMiniGame(true);
				}
				else
				{
					dateEvent1 = DebugPauseScreen.midDateEvent;
				}
				
				switch(dateEvent1)
				{
					case 0:
						exPartner.StartDialogue();
						break;
					case 1:
						spiderGame.StartDialogue();
						break;
					case 2:
						stifleAFart.StartDialogue();
						break;
					case 3:
						childhoodMemoriesEvent.StartDialogue();
						break;
					case 4:
						flirtingGame.StartDialogue();
						break;
					case 5:
						spotTheDifference.StartDialogue();
						break;
					case 6:
						rememberName.StartDialogue();
						break;
					case 7:
						trolleyGame.StartDialogue();
						break;
					case 8:
						findInPicture.StartDialogue();
						break;
					case 15:
						findInTheDark.StartDialogue();
						break;
					case 17:
						sprayPerfume.StartDialogue();
						break;
					default:
						Debug.LogWarning("Wrong Event1:"+dateEvent1);
						break;
				}
				// Records the id that was actually started, including a debug override.
				avatarDateMiddleMiniGame = dateEvent1;
				break;
			case 13:
				int dateEvent2;
				string minigameName2 = ConversationData.minigame_names[endMiniGame+1][1];
				///Stats
				Top.Stats.Analytics.AddDateCompleteParameter("Mini Game", minigameName2);
				Top.Stats.UpdateStat(minigameName2);
				///Stats
				if(!DebugPauseScreen.useDebugEndEvent)
				{
					dateEvent2 = endMiniGame;
					Progression.AdvanceMiniGame(false);
				}
				else
				{
					dateEvent2 = DebugPauseScreen.endDateEvent;
				}

				switch(dateEvent2)
				{
					case 9:
						getTheBill.StartDialogue();
						break;
					case 10:
						phoneATaxi.StartDialogue();
						break;
					case 11:
						tipTheWaiter.StartDialogue();
						break;
					case 12:
						splitTheBill.StartDialogue();
						break;
					case 13:
						complimentsToTheChef.StartDialogue();
						break;
					case 14:
						chocolateBox.StartDialogue();
						break;
					case 16:
						takeASelfie.StartDialogue();
						break;
					default:
						Debug.LogWarning("Wrong Event2:"+dateEvent2);
						break;
				}
				avatarDateEndMiniGame = dateEvent2;
				break;
			default:
				Debug.LogWarning("Error with stage number: " + stageNumber);
				break;
		}
	}

	public void AkwardSilence()
	{
		print("Akward Silence");
		akwardSilence.StartDialogue();		
	}

	/// <summary>
	/// Starts the abandon dialogue, then reports which stage lost the date. The report is "Menu" at
	/// stage 5, the fruit machine topic at 6, 9 and 12, the mini game name at 10 and 13, and
	/// "Unknown" otherwise. The empty check therefore only filters out a null or empty topic or
	/// name.
	/// </summary>
	public void AbandonTheDate()
	{
		abandonDate.StartDialogue();
		///Stats
		string statName = null;
		switch(stageNumber)
		{
			case 5:
				statName = "Menu";
				break;
			case 6:
			case 9:
			case 12:
				statName = fruitMachine.conversationTopic;
				break;
			case 10:
				statName = ConversationData.minigame_names[middleMiniGame+1][1];
				break;
			case 13:
				statName = ConversationData.minigame_names[endMiniGame+1][1];
				break;
			default:
				statName = "Unknown";
				break;
		}
		if(!string.IsNullOrEmpty(statName))
		{
			Top.Stats.Analytics.DateFailed(statName);
		}
		///Stats
	}

	public void AnimClient(string animation)
	{
		ConversationTools.AnimClient(animation);
	}

	public void AnimCandidate(string animation)
	{
		ConversationTools.AnimCandidate(animation);
	}

	public void AnimWaiter(string animation)
	{
		ConversationTools.AnimWaiter(animation);
	}

	public void AnimExPartner(string animation)
	{
		ConversationTools.AnimExPartner(animation);
	}

	public void PlayMoneySoundEffect()
	{
		// Each sound helper plays through an AudioSource on this same object.
		GetComponent<AudioSource>().PlayOneShot(moneyAudioClip);
	}

	public void PlayGenericSelectSoundEffect()
	{
		// Integer Random.Range excludes its upper bound, so any clip in the array can be picked;
		// the array must not be empty.
		GetComponent<AudioSource>().PlayOneShot(generalSelectAudioClips[UnityEngine.Random.Range(0, generalSelectAudioClips.Length)]);
	}

	public void PlayGenericHUDAppearSoundEffect()
	{
		GetComponent<AudioSource>().PlayOneShot(genericHUDAppearAudioClip);
	}

	public void PlayPositiveResultSoundEffect()
	{
		GetComponent<AudioSource>().PlayOneShot(positiveResultAudioClip[UnityEngine.Random.Range(0, positiveResultAudioClip.Length)]);
	}

	public void PlayNegativeResultSoundEffect()
	{
		GetComponent<AudioSource>().PlayOneShot(negativeResultAudioClip[UnityEngine.Random.Range(0, negativeResultAudioClip.Length)]);
	}

	public void PlaySoundEffect(AudioClip clip)
	{
		GetComponent<AudioSource>().PlayOneShot(clip);
	}

	/// <summary>
	/// Assigns the clip to the source before playing, so StopSoundEffect acts on it.
	/// </summary>
	public void PlaySoundEffectStoppable(AudioClip clip)
	{
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().Play();
	}

	public void StopSoundEffect()
	{
		GetComponent<AudioSource>().Stop();
	}

	public void PlayWaiterEnterSoundEffect()
	{
		if(waiter.characterBody.character.genderNumber == 0)
		{
			// Range(0, 2) picks index 0 or 1, and Range(2, 4) picks 2 or 3.
			GetComponent<AudioSource>().PlayOneShot(waiterEnterAudioClip[UnityEngine.Random.Range(0, 2)]);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(waiterEnterAudioClip[UnityEngine.Random.Range(2, 4)]);
		}
	}
}
