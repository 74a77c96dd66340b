/*
 * Plays the punctuality conversation only when Top.client.clientUsedSalon is set; otherwise the
 * flow moves on at once. The starting sequence is chosen once from the client's minutes late and
 * the candidate's success level. One line array is played, then sequence 3 ends the dialogue.
 */
using UnityEngine;

public class PunctualityConversation : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	
	int minutesLate;
	
	int[] onTime = {1, 2};
	int[] annoyedLate = {3, 4, 5};
	int[] angryLate = {6, 7, 8};
	int[] dontCareLateWeak = {10, 11, 12};
	int[] dontCareLateStrong = {13, 14, 15};

	public void StartDialogue()
	{
		if(Top.client.clientUsedSalon)
		{
			minutesLate = Top.client.clientMinutesLate;
			lineNumber = 0;
			dialogueSequence = GetStartingDialogSequence();
			print(dialogueSequence);
			
			ConversationTools.NewConversation(ref ConversationData.punctuality, this.gameObject);
			ConversationTools.minutesLate = minutesLate.ToString();
			NextLine();
		}
		else
		{
			EndOfDialogue();
		}
		
	}
	
	
	void SayLine(int[] arrayUsed)	
	{
		if(lineNumber<arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			// After any array finishes, the dialogue jumps straight to 3, so only one of sequences
			// 0 to 2 ever plays.
			dialogueSequence = 3;
			NextLine();
		}
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
			case 0:
			SayLine(onTime);
			break;
			
			case 1:
			
			// Lateness up to and including slightlyLateTimeMins picks the milder array.
			if(minutesLate<=restaurantFlow.slightlyLateTimeMins)
			{
				SayLine(annoyedLate);
			}
			else
			{
				SayLine(angryLate);
			}
			break;
			
			case 2:
			if(minutesLate<=restaurantFlow.slightlyLateTimeMins)
			{
				SayLine(dontCareLateWeak);
			}
			else
			{
				SayLine(dontCareLateStrong);
			}
			break;
			
			case 3:
			EndOfDialogue();
			break;
		}
	}
	void EndOfDialogue()
	{
		restaurantFlow.MoveFlowOn();
	}

	int GetStartingDialogSequence()
	{
		// Zero or negative minutes count as on time. For example, 5 minutes late picks sequence 1
		// when successLevel is 2 or more, and sequence 2 for lower levels.
		if(minutesLate<=0)
		{
			return 0;
		}
		if(Top.candidate.successLevel >= 2)
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}
}
