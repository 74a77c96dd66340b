/*
 * Plays the end-of-date conversation. StartDialogue loads the end_of_date conversation and picks
 * one of five two-line endings at random, and each NextLine call advances one step. After the
 * chosen ending's lines, sequence 1 starts the exit animations and a timed coroutine that moves
 * the date screen on. Sequence 2 then hands control back to restaurantFlow.
 */
using UnityEngine;
using System.Collections;

public class EndOfDate : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	
	bool skipToEnd;
	bool badLiar;
	
	int[] end1 = {1, 2};
	int[] end2 = {4, 5};
	int[] end3 = {7, 8};
	int[] end4 = {10, 11};
	int[] end5 = {13, 14};
	
	int whichDialogue;
	public float timeTillGoOutside = 3f;

	public AudioClip exitAudio;
	
	public void StartDialogue()
	{
		dialogueSequence = 0;
		lineNumber= 0;
		
		ConversationTools.NewConversation(ref ConversationData.end_of_date, this.gameObject);

		// The integer overload of Random.Range excludes its maximum, so this yields 1 to 5,
		// matching the five cases in NextLine.
		whichDialogue = Random.Range(1,6);

		NextLine();
	}
	
	void SayLine(int[] arrayUsed)	
	{
		if(lineNumber<arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else if(skipToEnd)
		{
			dialogueSequence = 100;
			lineNumber = 0;
			NextLine();
		}
		else if(badLiar)
		{
			badLiar = false;
			dialogueSequence = 20;
			lineNumber = 0;
			NextLine();
		}
		else
		{
			NextSequence();
		}
	}
	
	void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
		case 0:
			switch(whichDialogue)
			{
			case 1:
				SayLine(end1);
				break;
			case 2:
				SayLine(end2);
				break;
			case 3:
				SayLine(end3);
				break;
			case 4:
				SayLine(end4);
				break;
			case 5:
				SayLine(end5);
				break;
			default:
				Debug.LogWarning("Wrong Dialogue");
				break;
			}
			break;
		case 1:
			ConversationTools.AnimClient("characterAnim_exit_happy");
			ConversationTools.AnimCandidate("characterAnim_exit_happy");
			restaurantFlow.clientBody.charAnim.idleAnimate = false;
			restaurantFlow.candidateBody.charAnim.idleAnimate = false;
			// The sequence is advanced here so that the next NextLine call ends the dialogue.
			// Separately, GoOutside plays the exit sound and calls flowDate.NextScreen after
			// timeTillGoOutside seconds.
			StartCoroutine(GoOutside(timeTillGoOutside));
			dialogueSequence++;
			break;
		case 2:
			EndOfDialogue();
			break;
		default:
			print("error in conversation sequence");
			break;
		}
	}
	
	IEnumerator GoOutside(float waitTime)
	{
		restaurantFlow.PlaySoundEffect(exitAudio);
		yield return new WaitForSeconds(waitTime);
		restaurantFlow.flowDate.NextScreen();
	}
	
	
	public void EndOfDialogue()
	{
		print("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
}
