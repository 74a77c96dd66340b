/*
 * Runs the phone-a-taxi scene as a numbered dialogue around the Phone mini-game. Sequences 0 to 2
 * bring in the waiter. Sequence 3 opens the phone and redirects ConversationTools to the phone's
 * waiter, with a one-time tutorial that blocks keypad entry until its callback. Sequences 4 to 6
 * each play one line with the next button hidden, and Wrong advances them. Win and Lose wait four
 * seconds, restore the restaurant waiter and jump to the win block (20 to 23) or the lose block
 * (10 to 13); each block ends in MoveFlowOn.
 */
using UnityEngine;
using System.Collections;
using KKCharAnim;

public class PhoneATaxi : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	public Phone phone;
	
	private int lineNumber;
	private int dialogueSequence;
	
	private int[] intro = new int[] { 1, 2};
	private int[] waiter = new int[] { 3 };
	private int[] phone1 = new int[] { 4 };
	private int[] phone2 = new int[] { 5 };
	private int[] phone3 = new int[] { 6 };
			
	private int[] lose1 = new int[] { 7, 8};
	private int[] lose2 = new int[] { 9};
	
	private int[] win1 = new int[] { 10, 11};
	private int[] win2 = new int[] { 12};
	
	
	public void StartDialogue()
	{
		NGUITools.SetActive(phone.gameObject,false);
		
		dialogueSequence = 0;
		lineNumber = 0;
		phone.difficulty = Top.dateVenueDifficulty;
		
		ConversationTools.NewConversation(ref ConversationData.ring_taxi,gameObject);
		NextLine();
	}
	
	private void SayLine(int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		} else {
			NextSequence();
		}
	}
	
	// Sometimes want to jump to a block of conversation - shouldn't be used all the time, but is sometimes required (see use in this script).
	public void JumpToSequence(int sequenceNumber)
	{
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();			
	}
	
	public void NextSequence()
	{
		dialogueSequence ++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch (dialogueSequence)
		{
			case 0 :
				SayLine(intro);
				break;
			
			case 1 :
				restaurantFlow.waiter.Neutral();
				restaurantFlow.waiter.Enter();
				restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
				ConversationTools.HideNextButton();
				// The coroutine moves to sequence 2 after one second and shows the next button
				// again.
				StartCoroutine(WaiterEnteredSequence());
				break;

			case 2 :
				SayLine(waiter);
				break;
				
			case 3 :
				phone.Populate();
				NGUITools.SetActive(restaurantFlow.waiter.gameObject,false);
				// Speech now goes to the phone's waiter and bubble until EndOfPhoneGame points
				// ConversationTools back at the restaurant waiter.
				ConversationTools.waiter = phone.waiter;
				ConversationTools.waiterBubble = phone.waiterBubble;
				
				if (!Player.tutorial.HasSeenMessage("#tutorial57"))
				{
					Top.ShowTutorialMessage("#tutorial57");
					Top.SetTutorialCallback(OnTutorialComplete);
					// Keypad entry stays off until OnTutorialComplete turns it back on and moves
					// to sequence 4.
					phone.keypadEntry = false;
				} else {
					NextSequence();
				}
				
				break;
				
			case 4 :
				SayLine(phone1);
				// The next button is hidden so the player cannot advance by clicking; Wrong, Win
				// or Lose must move the dialogue on.
				ConversationTools.HideNextButton();
				break;
		
			case 5 :
				SayLine(phone2);
				ConversationTools.HideNextButton();
				break;
			
			case 6 :
				SayLine(phone3);
				ConversationTools.HideNextButton();
				break;

			case 10 :
				SayLine(lose1);
				break;
			
			case 11 :
				// The waiter leaves between the two lose lines, and NextSequence goes straight to
				// sequence 12 without a click.
				ExitWaiter();
				NextSequence();
				break;
				
			case 12 :
				SayLine(lose2);
				break;
			
			
			
			case 13 :
				EndOfDialogue();
				break;
			
			
			
			case 20 :
				SayLine(win1);
				break;	
			
			case 21 :
				ExitWaiter();
				NextSequence();
				break;
				
			case 22 :
				SayLine(win2);
				break;
			
			
			
			case 23 :
				EndOfDialogue();
				break;
			
			
			
			default :
				print ("error in conversation sequence");
				break;
		}
	}
	
	public void EndOfDialogue()
	{
		restaurantFlow.MoveFlowOn();
	}
	
	public void Win()
	{
		// 20 is the first sequence of the win block.
		StartCoroutine(EndOfPhoneGame(20));
		Top.Stats.Analytics.MiniGamePlayed("Phone a Taxi",true);
		restaurantFlow.avatarDateEndMiniGameSuccess = true;
		
	}
	
	public void Lose()
	{


		StartCoroutine(EndOfPhoneGame(10));
		Top.Stats.Analytics.MiniGamePlayed("Phone a Taxi",false);
		// The failure is recorded before the achievement check so that the check sees it.
		Progression.miniGamesFailed[10] = true;
		Progression.CheckAndUnlockMiniGameFailedAchievement();
		restaurantFlow.avatarDateEndMiniGameSuccess = false;
	}
	
	private IEnumerator EndOfPhoneGame(int sequenceNumber)
	{
		// The 4-second pause leaves the phone on screen before the waiter returns.
		yield return new WaitForSeconds(4);
		
		NGUITools.SetActive(restaurantFlow.waiter.gameObject, true);
		NGUITools.SetActive(phone.gameObject, false);
		// Undoes the redirect from sequence 3 so the block's lines are spoken by the restaurant
		// waiter.
		ConversationTools.waiter = restaurantFlow.waiter;
		ConversationTools.waiterBubble = restaurantFlow.waiterBubble;
		restaurantFlow.waiter.EnterUp();
		JumpToSequence(sequenceNumber);
	}
	
	public void Wrong()
	{
		NextSequence();
	}

	
	private IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		
		dialogueSequence ++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,true);
	}
	
	/// <summary>
	/// There is no guard here, so each call plays the exit again.
	/// </summary>
	private void ExitWaiter()
	{
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
	
	
	/// <summary>
	/// Tutorial callback: turns the keypad back on and moves from sequence 3 to the first phone
	/// line.
	/// </summary>
	private void OnTutorialComplete(string hash)
	{
		phone.keypadEntry = true;
		NextSequence();
	}
}
