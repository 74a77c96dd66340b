/*
 * Runs the menu-ordering scene as a numbered dialogue, the same way the other restaurant
 * mini-games do. StartDialogue loads the venue's menu preferences, fills the temperature and meat
 * words in ConversationTools and starts at sequence 0, where the waiter walks in. Sequences 3 and
 * 4 are skipped unless the candidate is vegetarian or a fussy eater. Sequence 5 opens the menu and
 * waits until ClientOrder records how well the chosen food was liked. That score selects the
 * reaction lines before the scene hands control back to restaurantFlow.
 */
using UnityEngine;
using System.Collections;
using KKCharAnim;

public class MenuGame : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
		
	public Menu menu;

	private int[] waiter = new int[]{ 1 };
	
	private int[] start = new int[]{ 2, 3, 4};
	
	/// <summary>
	/// Public single-entry line array played at sequence 4 for fussy eaters; its line index is set
	/// from outside this class.
	/// </summary>
	public int[] fussyConv = new int[1];

	private int[] vegetarian = new int[]{ 5};
	private int[] order = new int[]{ 14, 15};
	private int[] reactionR = new int[]{ 16 };
	private int[] reactionY = new int[]{ 17 };
	private int[] reactionG = new int[]{ 18, 19 };
	
	public string chosenFoodKey = string.Empty;
	/// <summary>
	/// ClientOrder copies chosenFood into ConversationTools.selectedFood before the order lines are
	/// spoken.
	/// </summary>
	public string chosenFood = string.Empty;

	private int lineNumber;
	private int dialogueSequence;
	private bool akwardSilence;
	private bool waiterGone;
	/// <summary>
	/// Set by ClientOrder. At sequence 7, 1 selects reactionG, 0 selects reactionY and -1 selects
	/// reactionR.
	/// </summary>
	public int likeFood;
	/// <summary>
	/// 1 selects the #menugame01 text and any other value selects #menugame02.
	/// </summary>
	public int hotOrCold;
	/// <summary>
	/// Only 3 to 6 map to a text; any other value logs a warning and leaves
	/// ConversationTools.meatType as it was.
	/// </summary>
	public int meatType;
	public void StartDialogue()
	{

		dialogueSequence = 0;
		lineNumber = 0;
		akwardSilence=false;
		waiterGone = false;


		ConversationTools.NewConversation(ref ConversationData.menuGame,gameObject);
		NGUITools.SetActive(menu.gameObject, false);

		// Runs before the temperature and meat words are read, and loads the venue's preferences
		// into the menu.
		SwitchRestaurantMenu(Top.dateVenue);
		if(hotOrCold == 1)
		{
			ConversationTools.foodTemperature = ConversationData.gameText["#menugame01"];
		}else{
			ConversationTools.foodTemperature = ConversationData.gameText["#menugame02"];
		}
		switch(meatType)
		{
			case 3:
				ConversationTools.meatType = ConversationData.gameText["#menugame03"];
				break;
			case 4:
				ConversationTools.meatType = ConversationData.gameText["#menugame04"];
				break;
			case 5:
				ConversationTools.meatType = ConversationData.gameText["#menugame05"];
				break;
			case 6:
				ConversationTools.meatType = ConversationData.gameText["#menugame06"];
				break;
			default:
				Debug.LogWarning("error with meat type");
				break;
		}
		NextLine();
	}
	
	private void SayLine(int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;	
		} else {
			// With this flag set, the end of any line array sends the dialogue to sequence 75
			// instead of the next sequence.
			if(akwardSilence)
			{
				dialogueSequence = 75;
				lineNumber = 0;
				NextLine();
			}
			else{
				NextSequence();	
			}	
		}
	}
	
	private void NextSequence()
	{
		dialogueSequence ++;
		lineNumber = 0;
		NextLine();		
	}
	
	public void NextLine()
	{
		switch (dialogueSequence)
		{
			// EnterWaiter hides the next button. Its coroutine then moves to sequence 1 after one
			// second, so the first waiter line plays without a click.
			case 0 :
				EnterWaiter();
				break;
			
			case 1 :
				SayLine(waiter);
				break;
			
			case 2:
				restaurantFlow.waiter.charAnim.ChangeExpression("default forward down");
				SayLine(start);
				break;
			
			// A candidate who is not vegetarian falls straight through to sequence 4 within the
			// same call.
			case 3:
				if (Top.candidate.vegetarian == true)
				SayLine(vegetarian);
				else{
					NextSequence();
				}
				break;
			
			case 4:
				if (Top.candidate.fussyEater == true)
				SayLine(fussyConv);
				else{
					NextSequence();
				}
				break;
			
			// The dialogue waits here until ClientOrder calls NextSequence.
			case 5:
				menu.ShowMenu();
				Top.ShowTutorialMessage("#tutorial49");
				break;
			
			case 6:
				restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
				SayLine(order);
				break;
			case 7:
				// Runs on each NextLine in this sequence, and the waiterGone guard keeps the exit
				// to one.
				ExitWaiter();
				if (likeFood == 1) {
					SayLine(reactionG);
				} else if (likeFood == 0) {
					SayLine(reactionY);
				} else if (likeFood == -1) {
					SayLine(reactionR);
				} else {
					
					print ("error in food score");
				}
				break;
				
			case 8:
				EndOfDialogue();
				break;

			// Akward silence sequence.
			case 75:
				AkwardSilence();
				break;
				
			default :
				print ("error in conversation sequence");
				break;
		}
	}

	public void EndOfDialogue()
	{

		restaurantFlow.MoveFlowOn();
	}//end of dialogue

	public void AkwardSilence()
	{
		print("Akward");


		restaurantFlow.AkwardSilence();
	}

	private void EnterWaiter()
	{
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		restaurantFlow.waiter.Note();
		restaurantFlow.waiter.Enter();
		restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
		StartCoroutine(WaiterEnteredSequence());
	}
	
	private void ExitWaiter()
	{
		if (!waiterGone)
		{
			waiterGone = true;
			restaurantFlow.waiter.charAnim.ChangeExpression("default");
			restaurantFlow.waiter.Neutral();
			restaurantFlow.waiter.Exit();
		}
	}

	
	/// <summary>
	/// Only a positive score is reported to analytics as a win, so a neutral 0 counts the same as a
	/// dislike. NextSequence then moves from 5 to the order lines at 6.
	/// </summary>
	public void ClientOrder(int like)
	{
		likeFood = like;

		if(likeFood > 0)
		{
			Top.Stats.Analytics.MiniGamePlayed("Menu",true);
		}else{
			Top.Stats.Analytics.MiniGamePlayed("Menu",false);
		}
		ConversationTools.selectedFood = chosenFood;
		restaurantFlow.earpiece.Play();

		NextSequence();	
	}

	private IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		
		dialogueSequence ++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}

	/// <summary>
	/// Maps venue numbers 1 to 15 to a cuisine's preference data and flag sprite. Any other number
	/// logs a warning, skips loading preferences and leaves the flag sprite unchanged, though it is
	/// still resized below.
	/// </summary>
	private void SwitchRestaurantMenu (int restaurantNumber)
	{
		switch (restaurantNumber)
		{
			case 1:
			menu.CandidatePreferences(ref ConversationData.british);
			menu.flagSprite.spriteName = "flag_british";
			break;
			
			case 2:
			menu.CandidatePreferences(ref ConversationData.french);
			menu.flagSprite.spriteName = "flag_french";
			break;
			
			case 3:
			menu.CandidatePreferences(ref ConversationData.american);
			menu.flagSprite.spriteName = "flag_american";
			break;
			
			case 4:
			menu.CandidatePreferences(ref ConversationData.italian);
			menu.flagSprite.spriteName = "flag_italian";
			break;
			
			case 5:
			menu.CandidatePreferences(ref ConversationData.chinese);
			menu.flagSprite.spriteName = "flag_chinese";
			break;
			
			case 6:
			menu.CandidatePreferences(ref ConversationData.caribbean);
			menu.flagSprite.spriteName = "flag_jamacian";
			break;
			
			case 7:
			menu.CandidatePreferences(ref ConversationData.spanish);
			menu.flagSprite.spriteName = "flag_spanish";
			break;
			
			case 8:
			menu.CandidatePreferences(ref ConversationData.indian);
			menu.flagSprite.spriteName = "flag_indian";
			break;
			
			case 9:
			menu.CandidatePreferences(ref ConversationData.german);
			menu.flagSprite.spriteName = "flag_german";
			break;
			
			case 10:
			menu.CandidatePreferences(ref ConversationData.japanese);
			menu.flagSprite.spriteName = "flag_japanese";
			break;
			
			case 11:
			menu.CandidatePreferences(ref ConversationData.greek);
			menu.flagSprite.spriteName = "flag_greek";
			break;
			
			case 12:
			menu.CandidatePreferences(ref ConversationData.swedish);
			menu.flagSprite.spriteName = "flag_swedish";
			break;
			
			case 13:
			menu.CandidatePreferences(ref ConversationData.australian);
			menu.flagSprite.spriteName = "flag_australian";
			break;
			
			case 14:
			menu.CandidatePreferences(ref ConversationData.southAfrican);
			menu.flagSprite.spriteName = "flag_southafrican";
			break;
			
			case 15:
			menu.CandidatePreferences(ref ConversationData.thai);
			menu.flagSprite.spriteName = "flag_thai";
			break;
			
			default :
			Debug.LogWarning("Wrong Venue Number");	
			break;
		}
		
		menu.flagSprite.MakePixelPerfect();
	}
}
