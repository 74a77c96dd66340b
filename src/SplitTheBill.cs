using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the bill mini-game. The result is 0 when the client pays, 1 when the candidate pays, and
/// anything else means the bill is split. A client-paid bill pleases "old" candidates, and a
/// candidate-paid bill pleases the others.
/// </summary>
public class SplitTheBill : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public SplitTheBillGame game;

	int lineNumber;
	int dialogueSequence;
	int gameResult = 0;

	int[] waiter = new int[] { 1 };
	int[] candidateClient = new int[] { 2, 3 };
	int[] clientRespond = new int[] { 4 };
	int[] clientHappy = new int[] { 5, 6 };
	int[] clientUnhappy = new int[] { 7, 8 };
	int[] candidateHappy = new int[] { 9, 10, 11 }; // showpersonality 2 lines
	int[] candidateUnhappy = new int[] { 12, 13, 14 };
	int[] split = new int[] { 15, 16, 17 };

	bool showingPersonalityUI;

	// 0-intro, (1-1)Waiter, 2-yourclient, 3-respond, 4-game, on result 5, (5-7)ok, 6-7-8, (10-11)fail, 9-10-11, 12-13-14, (15-17)split

	public void StartDialogue()
	{
		// reset it
		dialogueSequence = 0;
		lineNumber = 0;
		gameResult = 0;

		ConversationTools.NewConversation(ref ConversationData.splitTheBill, this.gameObject);

		NextLine();
	}

	void SayLine(int[] arrayUsed)
	{
		// If not last line, say next line and increase lineNumber, else Next Sequence
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			NextSequence();
		}
	}

	public void JumpToSequence(int sequenceNumber)
	{
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}

	public void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;

		NextLine();
	}

	public void NextLine()
	{
		// CONVERSATION
		switch (dialogueSequence)
		{
			case 0: //start																																															
				restaurantFlow.waiter.Bill();
				restaurantFlow.waiter.Enter();

				restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");

				ConversationTools.HideNextButton();
				StartCoroutine(WaiterEnteredSequence());
				break;
			case 1: // Waiter
				SayLine(waiter);
				break;
			case 2: //remove waiter
				ExitWaiter();
				if (Progression.personalityConversationsUnlocked == true)
				{
					restaurantFlow.candidatePersIcons.Fill(Top.candidate);
					restaurantFlow.candidatePersIcons.TurnOffBackings();
					restaurantFlow.candidatePersIcons.Enter();
					restaurantFlow.candidatePersIcons.PulseIcon(3);

					showingPersonalityUI = true;
				}
				NextSequence();
				break;
			case 3: // add personalised lines
				SayLine(candidateClient);
				break;
			case 4: // Populate Game and display
				game.Populate();
				if (!Player.tutorial.HasSeenMessage("#tutorial67"))
				{
					Top.ShowTutorialMessage("#tutorial67");
				}
				break;
			// Jumps to a separate block of steps for each result. Steps 8, 11 and 16 end the
			// dialogue, so the branches never run into each other.
			case 5: // summarise result
				if (gameResult == 0)
				{
					JumpToSequence(6);
				}
				else if (gameResult == 1)
				{
					JumpToSequence(10);
				}
				else
				{
					JumpToSequence(15);
				}
				break;
			case 6: // Client responds
				SayLine(clientRespond);
				break;
			case 7: // Client is Happy with manner of bill
				if (Top.candidate.pOld)
				{ // PersonalityType: OLD
					// Only the first line of this step reports analytics, so it fires once.
					if (lineNumber == 0) //submit result ONCE only
					{
						Top.Stats.Analytics.MiniGamePlayed("Split the Bill", true);
					}
					SayLine(clientHappy);
				}
				else
				{
					if (lineNumber == 0) //submit result ONCE only
					{
						Top.Stats.Analytics.MiniGamePlayed("Split the Bill", false);
					}
					SayLine(clientUnhappy);
				}
				break;
			case 8: // END
				EndOfDialogue();
				break;
			case 10: // Candidate is Happy with manner of bill
				if (!Top.candidate.pOld)
				{ // PersonalityType: YOUNG
					if (lineNumber == 0) //submit result ONCE only
					{
						Top.Stats.Analytics.MiniGamePlayed("Split the Bill", true);
					}
					SayLine(candidateHappy);
				}
				else
				{
					if (lineNumber == 0) //submit result ONCE only
					{
						Top.Stats.Analytics.MiniGamePlayed("Split the Bill", false);
						// ACHIEVEMENT 
						Progression.miniGamesFailed[12] = true;
						Progression.CheckAndUnlockMiniGameFailedAchievement();
					}
					SayLine(candidateUnhappy);
				}
				break;
			case 11: // END
				EndOfDialogue();
				break;
			case 15: // split happy
					 // Client and Candidate happy
				if (lineNumber == 0) //submit result ONCE only
				{
					Top.Stats.Analytics.MiniGamePlayed("Split the Bill", true);
				}
				SayLine(split);
				break;
			case 16: // END
				EndOfDialogue();
				break;
			default:
				print("error in conversation sequence");
				break;
		}
	}

	/// <summary>
	/// A split result lands in the last branch and is recorded as a failure, even though the split
	/// lines treat both people as happy.
	/// </summary>
	public void EndOfDialogue()
	{
		// If the candidate is happy with the result
		if ((gameResult == 0 && Top.candidate.pOld) ||
			(gameResult == 1 && !Top.candidate.pOld))
		{
			restaurantFlow.avatarDateEndMiniGameSuccess = true;
		}
		else if ((gameResult == 0 && !Top.candidate.pOld) ||
				(gameResult == 1 && Top.candidate.pOld))
		{
			restaurantFlow.avatarDateEndMiniGameSuccess = false;
		}
		else
		{ // was default -1
			restaurantFlow.avatarDateEndMiniGame = -1; // no fail conversation, still on multiverse
			restaurantFlow.avatarDateEndMiniGameSuccess = false; //fail
		}


		if (showingPersonalityUI)
		{
			restaurantFlow.candidatePersIcons.Exit();
		}

		restaurantFlow.MoveFlowOn();
	}

	/// <summary>
	/// Called by the game when the player makes a choice. It moves on to step 5, which picks the
	/// branch for the result.
	/// </summary>
	public void GameResult(int resultNumber)
	{
		gameResult = resultNumber;
		NextSequence();
	}

	IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		// Increments the sequence directly instead of calling NextSequence; the effect is the same
		// because lineNumber is still 0 at this point.
		dialogueSequence++;
		NextLine();

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}

	void ExitWaiter()
	{
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();

		restaurantFlow.waiter.Exit();
	}
}
