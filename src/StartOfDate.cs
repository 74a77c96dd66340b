/*
 * Plays the entrance dialogue as a state machine keyed by dialogueSequence, with lineNumber
 * indexing the lines of the introduction conversation. On the normal path the characters enter,
 * and an opening line set is chosen by the candidate's date count. Shared first or last names add
 * extra lines, and MoveFlowOn then continues the date. A client at or past the extremely late
 * limit takes sequences 10 to 14 instead, where the candidate body is hidden, the waiter speaks
 * and the screen ends. Coroutines pause for the entrance and waiter animations.
 */
using UnityEngine;
using System.Collections;

public class StartOfDate : MonoBehaviour 
{
	public	RestaurantFlow	restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;	
	bool skipToEnd;
	bool badLiar;

	int minutesLate;
	
	/// <summary>
	/// Line indices into ConversationData.introduction, spoken in order by SayLine.
	/// </summary>
	int[] start1 = new int[] {1, 2, 3};
	int[] start2 = new int[] {5, 6};
	int[] start3 = new int[] {8, 9, 10, 11};
	int[] veryLate1 = new int[] {13};
	int[] veryLate2 = new int[] {14};
	int[] sharedFirstName = new int[] {15, 16};
	int[] sharedLastName = new int[] {17, 18, 19, 20};

	public AudioClip enterAudio;

	/// <summary>
	/// For example, with extremelyLateTimeMins at 30, a client 35 minutes late starts at sequence
	/// 10 and marks the date bad and extremely late, while a client 5 minutes late takes the normal
	/// path.
	/// </summary>
	public void StartDialogue()
	{
		minutesLate = Top.client.clientMinutesLate;
		dialogueSequence = 0;
		
		if(minutesLate >= restaurantFlow.extremelyLateTimeMins)
		{
			dialogueSequence = 10;
			restaurantFlow.dateScoring.badDate = true;
			restaurantFlow.dateScoring.extremelyLate = true;
		}

		lineNumber = 0;
		ConversationTools.NewConversation(ref ConversationData.introduction, gameObject);
		NextLine();
	}

	/// <summary>
	/// Speaks one line per call. Once the array is used up, the branch flags pick the next
	/// sequence; with neither flag set, NextSequence moves on.
	/// </summary>
	void SayLine(int[] arrayUsed)
	{
		if(lineNumber < arrayUsed.Length)
		{			
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			if(skipToEnd)
			{
				dialogueSequence = 100;
				lineNumber = 0;
				NextLine();
			}
			else
			{
				if(badLiar)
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
		}
	}

	void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}

	IEnumerator StartDialogueSequence()
	{
		yield return new WaitForSeconds(0.5f);
		restaurantFlow.PlaySoundEffect(enterAudio);
		yield return new WaitForSeconds(1.5f);
		
		NextSequence();
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
			case 0:
				NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
				NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
				// When on time both entrances are animated; with any lateness only the client's
				// entrance is.
				if(minutesLate <= 0)
				{
					ConversationTools.AnimClient("characterAnim_enter01");
					ConversationTools.AnimCandidate("characterAnim_enter02");
				}
				else
				{
					ConversationTools.AnimClient("characterAnim_enter01");
				}
				ConversationTools.HideNextButton();
				StartCoroutine(StartDialogueSequence());
				break;
				
			case 1:
				if(Top.candidate.candidateNoOfDates == 0)
				{
					SayLine (start1);
				}
				else if(Top.candidate.candidateNoOfDates == 1)
				{
					SayLine (start2);
				}
				else
				{
					SayLine (start3);
				}
				break;
			// Each side is compared by its custom first name when its facebookFriend flag is set
			// and by its plain first name otherwise; without a match the dialogue skips to the
			// next sequence.
			case 2:
				if(Top.client.facebookFriend && Top.candidate.facebookFriend)
				{
					if(Top.client.customFirstName == Top.candidate.customFirstName)
					{
						SayLine(sharedFirstName);
					}
					else
					{
						NextSequence();
					}
				}
				else if(Top.client.facebookFriend && !Top.candidate.facebookFriend)
				{
					if(Top.client.customFirstName == Top.candidate.firstName)
					{
						SayLine(sharedFirstName);
					}
					else
					{
						NextSequence();
					}
				}
				else if(!Top.client.facebookFriend && Top.candidate.facebookFriend)
				{
					if(Top.client.firstName == Top.candidate.customFirstName)
					{
						SayLine(sharedFirstName);
					}
					else
					{
						NextSequence();
					}
				}
				else
				{
					if(Top.client.firstName == Top.candidate.firstName)
					{
						SayLine(sharedFirstName);
					}
					else
					{
						NextSequence();
					}
				}
				break;
			case 3:
				if(Top.client.lastName == Top.candidate.lastName)
				{
					SayLine(sharedLastName);
				}
				else
				{
					NextSequence();
				}
				break;
			case 4:
				EndOfDialogue();
				break;

			case 10:
				ConversationTools.AnimClient("characterAnim_enter01");
				NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, false);
				// Advances without speaking, so the next NextLine call reaches sequence 11.
				dialogueSequence++;
				break;

			case 11:
				SayLine (veryLate1);
				break;
			case 12:
				EnterWaiter();
				break;
			case 13:
				SayLine (veryLate2);
				break;
			case 14:
				// Goes straight to the next screen, bypassing MoveFlowOn and every remaining date
				// stage.
				restaurantFlow.flowDate.NextScreen();
				break;
				
			default:
				print ("error in conversation sequence");
				break;
		}
	}

	public void EndOfDialogue()
	{
		restaurantFlow.MoveFlowOn();
	}

	void EnterWaiter()
	{
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Enter();
		restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");

		StartCoroutine(WaiterEnteredSequence());
	}

	/// <summary>
	/// Waits one second for the waiter's entrance, then runs sequence 13 and re-enables the Next
	/// button that EnterWaiter hid.
	/// </summary>
	IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
}
