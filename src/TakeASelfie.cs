/*
 * Runs the selfie conversation. The waiter enters, says one line and leaves, the selfie lines
 * play, then SelfiePhone.Populate takes over at sequence 4. The public HidePhone coroutine
 * restores the scene after a wait and advances to the reaction. Sequence 5 maps selfieResult to
 * reaction lines and photoSuccess, and EndOfDialogue reports that value to RestaurantFlow,
 * analytics and progression before moving the flow on. As in the fart conversation, SayLine steps
 * through an array of line ids and moves to the next sequence when it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakeASelfie : MonoBehaviour {
	
	
	
	
	public RestaurantFlow restaurantFlow;
	public SelfiePhone selfiePhone;
	
	
	private int lineNumber;
	private int dialogueSequence;
	
	
	
	private int[] waiter = new int[] {1};
	private int[] selfie = new int[] {2, 3, 4, 5};
	
	private int[] bothGreat = new int[] {6, 7};
	private int[] bothGood = new int[] {8, 9};
	private int[] candidateBad = new int[] {10, 11};
	private int[] clientBad = new int[] {12, 13};
	private int[] bothBad = new int[] {14, 15};
	
	
	
	
	public bool photoSuccess;
	
	
	public void StartDialogue() {
		NGUITools.SetActive(selfiePhone.gameObject, false);
		dialogueSequence = 0;
		lineNumber = 0;
		photoSuccess = false;
		
		ConversationTools.NewConversation(ref ConversationData.take_a_selfie, gameObject);
		NextLine();
		
	}
	
	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else {
			NextSequence();
		}
		
	}
	
	
	

	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	
	public void JumpToSequence(int sequenceNumber) {
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
		
	}

	public void NextLine() {
		
		switch (dialogueSequence) {
		
		case 0:
			restaurantFlow.waiter.Neutral();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			
			// The next button stays hidden while the waiter walks in. WaiterEnteredSequence waits
			// 1 s, moves to sequence 1 and shows the button again.
			ConversationTools.HideNextButton();
			StartCoroutine(WaiterEnteredSequence());
			break;
			
			
		case 1:
			SayLine(waiter);
			break;
			
			
		case 2:
			// Sequence 2 says nothing: it sends the waiter off and falls straight through to the
			// selfie lines.
			ExitWaiter();
			NextSequence();
			
			break;
			
			
		case 3:
			
			SayLine(selfie);
			break;
			
			
		case 4:
			selfiePhone.Populate();
			break;
			
			
		case 5:
			// Results 4 and 5 count as success, and 3, 2 and 1 as failure. Any other value only
			// logs a warning, so no line is said and the sequence does not advance from here.
			switch (selfiePhone.selfieResult) {
			
			case 5: SayLine(bothGreat);
					// The third call runs EndOfDialogue from inside SayLine before this
					// assignment. It still sees the right value, because the earlier calls in this
					// sequence already stored the same result.
					photoSuccess = true;
						
					break;
					
			case 4: SayLine(bothGood);
					photoSuccess = true;
					break;
					
					
			case 3: SayLine(clientBad);
					photoSuccess = false;
					break;
					
			case 2: SayLine(candidateBad);
					photoSuccess = false;
					break;
					
			case 1: SayLine(bothBad);
					photoSuccess = false;
					break;
					
			default:
					Debug.LogWarning("Error with Selfie Result: " + selfiePhone.selfieResult);
					break;
			
			}
			
			break;
			
		case 6:
			EndOfDialogue();
			break;
			
			
		default:
			print ("error in conversation sequence: " + dialogueSequence);
			break;
		
		}
		
	}
	
	
	public void EndOfDialogue() {
		restaurantFlow.avatarDateEndMiniGameSuccess = photoSuccess;
		
		NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
		
		Top.Stats.Analytics.MiniGamePlayed("TakeASelfie", photoSuccess);
		
        if (!photoSuccess)
        {
            // A failed photo marks slot 16 of miniGamesFailed before the failed-mini-game
            // achievement is checked.
            Progression.miniGamesFailed[16] = true;
            Progression.CheckAndUnlockMiniGameFailedAchievement();
        }        
		
		
		
		restaurantFlow.MoveFlowOn();
		
	}
	
	
	
	public IEnumerator HidePhone (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		// Brings the client body back and hides the phone and next button, then advances from 4 to
		// 5 for the reaction.
		NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
		NGUITools.SetActive(selfiePhone.gameObject, false);
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		NextSequence();
	}
	
	
	IEnumerator WaiterEnteredSequence() {
		yield return new WaitForSeconds(1.0f);
			
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
	
	
	void ExitWaiter() {
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
		
	}
	
}
