using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the spider mini-game. The client reacts depending on whether the spider was squashed and
/// whether the candidate likes spiders, which is the opposite of pControl.
/// </summary>
public class SpiderGame : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;

	public Spider spider;

	public float timeTillSquashedLine = 3f;

	public GameObject spiderGameParentObject;

	public bool squashed = false;

	bool likesSpiders = false;

	int lineNumber;
	int dialogueSequence;

	bool showingPersonalityUI;

	int[] start1 = new int[] { 1, 2 };

	int[] dropped1 = new int[] { 3 };
	int[] dropped2 = new int[] { 4 };
	int[] spotted = new int[] { 5 };

	int[] seenPos = new int[] { 6 };
	int[] seenNeg = new int[] { 7 };
	int[] safeLike = new int[] { 8, 9 };
	int[] squishHate = new int[] { 10, 11 };
	int[] squishLike = new int[] { 12, 13 };
	int[] safeHate = new int[] { 14, 15 };

	public void StartDialogue()
	{
		//Reset Conversation
		dialogueSequence = 0;
		lineNumber = 0;

		NGUITools.SetActiveSelf(spiderGameParentObject.gameObject, true);
		spider.Reset();
		// Reset comes before the difficulty is applied, so settings from a previous run do not
		// carry over.
		spider.SetDifficultyLevel(Top.dateVenueDifficulty);

		squashed = false;
		likesSpiders = !Top.candidate.pControl;

		if (Progression.personalityConversationsUnlocked == true)
		{
			restaurantFlow.candidatePersIcons.Fill(Top.candidate);
			restaurantFlow.candidatePersIcons.TurnOffBackings();
			restaurantFlow.candidatePersIcons.Enter();
			restaurantFlow.candidatePersIcons.PulseIcon(1);

			showingPersonalityUI = true;
		}

		// new conv indepenedent of env
		ConversationTools.NewConversation(ref ConversationData.spider, this.gameObject);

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

	public void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;

		NextLine();
	}

	public void NextLine()
	{
		bool tempBool = true;

		// CONVERSATION
		switch (dialogueSequence)
		{
			// Sequence 2 has no case, so reaching it only prints an error. The spider callbacks
			// move the game on by jumping straight to 3 or 4.
			case 0: // intro
				SayLine(start1);
				restaurantFlow.candidateBody.charAnim.idleAnimate = false; // ensure character anim not set to idle
				break;
			case 1: // drop spider 1st time
				DropSpider();
				break;
			case 3: // root
				if (likesSpiders == false)
				{ // client not impressed by spider
					SayLine(seenNeg);
					ConversationTools.HideNextButton();
					StartCoroutine(EnableNextInput(2f));
				}
				else if (likesSpiders == tempBool)
				{
					SayLine(seenPos);
				}
				break;
			case 4: // send result

				if (lineNumber == 0 && showingPersonalityUI == true)
				{
					restaurantFlow.candidatePersIcons.Exit();
				}

				// If client dislikes Spiders
				if (likesSpiders == false)
				{
					// If not missed me, praise, if missed me, mention
					if (squashed == false)
					{
						// Because lineNumber is 0 only on the first call for this step, the
						// analytics and the achievement fire once, even though the step runs once
						// per line.
						if (lineNumber == 0) //submit result ONCE only
						{
							Top.Stats.Analytics.MiniGamePlayed("Spider", false);
							// ACHIEVEMENT 
							Progression.miniGamesFailed[1] = true;
							Progression.CheckAndUnlockMiniGameFailedAchievement();
						}
						
						SayLine(safeHate);

					}
					else if (squashed == tempBool)
					{
						if (lineNumber == 0) //submit result ONCE only
						{
							Top.Stats.Analytics.MiniGamePlayed("Spider", true);
						}
						
						SayLine(squishHate);

					}
				}
				else if (likesSpiders == tempBool)
				{ // use bool for comparison rather than number(also, 1 == true)
				  // if squashed praise, if not have not squashed.
					if (squashed == false)
					{
						if (lineNumber == 0) //submit result ONCE only
						{
							Top.Stats.Analytics.MiniGamePlayed("Spider", true);
						}
					
						SayLine(safeLike);
					}
					else if (squashed == tempBool)
					{
						if (lineNumber == 0) //submit result ONCE only
						{
							Top.Stats.Analytics.MiniGamePlayed("Spider", false);
							// ACHIEVEMENT 
							Progression.miniGamesFailed[1] = true;
							Progression.CheckAndUnlockMiniGameFailedAchievement();
						}
						
						SayLine(squishLike);

					}
				}

				break;
			case 5: //EndOfDialogue
				EndOfDialogue();
				break;
			default:
				print("error in conversation sequence");
				break;
		}
	}

	/// <summary>
	/// Squashing counts as success only when the candidate dislikes spiders. Not squashing always
	/// counts as failure and resets the middle mini-game index to -1.
	/// </summary>
	public void EndOfDialogue()
	{
		// If the client is happy with handling of situation
		if (squashed == true)
		{ // was killed
			restaurantFlow.avatarDateMiddleMiniGameSuccess = !likesSpiders;
			// 'true' if client hated spiders and it was killed, 'false' if client loved spiders and it was killed.
		}
		else
		{  // was default -1
			restaurantFlow.avatarDateMiddleMiniGame = -1; // no fail conversation, still on multiverse
			restaurantFlow.avatarDateMiddleMiniGameSuccess = false; //fail
		}

		NGUITools.SetActiveSelf(spiderGameParentObject.gameObject, false);
		spider.Reset();

		print("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}

	public void DropSpider()
	{
		lineNumber = 0;
		SayLine(dropped1);
		spider.Drop();
		ConversationTools.HideNextButton();
	}

	public void DropSpiderLine2()
	{
		lineNumber = 0;
		SayLine(dropped2);
		ConversationTools.HideNextButton();
	}

	public void Spotted()
	{
		lineNumber = 0;
		SayLine(spotted);
		ConversationTools.HideNextButton();
	}

	/// <summary>
	/// Called when the spider jumps away without being squashed. It skips to the reaction step,
	/// sequence 3.
	/// </summary>
	public void SpiderJump()
	{
		restaurantFlow.HideAll();
		restaurantFlow.clientBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.idleAnimate = true;
		dialogueSequence = 3;
		lineNumber = 0;
		NextLine();
	}

	public void SpiderSquash()
	{
		// Stops the pending EnableNextInput so it cannot show the Next button again while the
		// squash result lines play.
		StopAllCoroutines();

		restaurantFlow.HideAll();
		restaurantFlow.clientBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.idleAnimate = true;
		dialogueSequence = 4;
		lineNumber = 0;
		NextLine();
	}

	IEnumerator EnableNextInput(float delay)
	{
		yield return new WaitForSeconds(delay);

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
}
