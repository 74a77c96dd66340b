/*
 * Runs the perfume mini-game as a numbered dialogue sequence. The client says intro lines and
 * walks out, and the perfume UI is populated while the client body is hidden. The client then
 * returns with a line, and one of six result lines is chosen from perfume.result. Timed coroutines
 * advance the steps that have no Next button. HidePerfumeUI is the public coroutine that moves
 * from the perfume UI to the return step. The exit and return sounds are taken from the
 * spot-the-difference game.
 */
using UnityEngine;
using System.Collections;

public class SprayPerfume : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public PerfumeUI perfume;

	int lineNumber;
	int dialogueSequence;

	int[] start = new int[] { 1, 2, 3, 4, 5 };
	int[] back = new int[] { 6 };

	int[] perfect = new int[] { 7, 8 };
	int[] great = new int[] { 9, 10 };
	int[] good = new int[] { 11, 12 };
	int[] poor = new int[] { 13, 14 };
	int[] bad1 = new int[] { 15, 16 };
	int[] bad2 = new int[] { 17, 18 };

	public void StartDialogue()
	{ // Reset Conversation
		dialogueSequence = 0;
		lineNumber = 0;

		// Cleared here so a result from an earlier play does not carry into this one.
		perfume.result = 0;

		ConversationTools.NewConversation(ref ConversationData.spray_perfume, this.gameObject);

		NextLine();
	}

	void SayLine(int[] arrayUsed)
	{ // If not last line, say next line and increase lineNumber, else Next Sequence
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

	/// <summary>
	/// Sets the step directly and runs it at once, starting at its first line.
	/// </summary>
	public void JumpToSequence(int sequenceNumber)
	{
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}

	public void NextLine()
	{ // CONVERSATION
		switch (dialogueSequence)
		{
			case 0: // Intro lines
				SayLine(start);
				break;
			case 1: // candidate goes
				ConversationTools.HideNextButton();
				restaurantFlow.clientBody.charAnim.idleAnimate = false;
				restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_exit_happy");
				restaurantFlow.PlaySoundEffect(restaurantFlow.spotTheDifference.spotTheDifferenceGame.candidateLeaveAudio);
				// Holds sequence 1 for 2.5 seconds so the exit animation can play out before the
				// perfume UI appears.
				StartCoroutine(DelayedNextSequence(2.5f));
				break;
			case 2: // Populate
				perfume.Populate();
				NGUITools.SetActive(restaurantFlow.clientBody.gameObject, false);
				break;
			case 3: // candidate returns
				NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
				restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_enter02");
				restaurantFlow.PlaySoundEffect(restaurantFlow.spotTheDifference.spotTheDifferenceGame.candidateReturnAudio);

				restaurantFlow.clientBody.charAnim.idleAnimate = true;

				// Turns idle animation back on, then waits 2.25 seconds for the entry animation
				// before the client speaks.
				StartCoroutine(DelayedNextSequence(2.25f));
				break;
			case 4: // Client back response lines
				SayLine(back);
				break;
			case 5: //Result
				// Results 1 to 6 each pick a two-line set. Any other value only logs, and SayLine
				// is not called, so the sequence does not advance from 5.
				switch (perfume.result)
				{
					case 1: //PERFECT
						SayLine(perfect);
						break;
					case 2: // GREAT
						SayLine(great);
						break;
					case 3: //GOOD
						SayLine(good);
						break;
					case 4: //POOR
						SayLine(poor);
						break;
					case 5: //BAD 1
						SayLine(bad1);
						break;
					case 6: //BAD 2
						SayLine(bad2);
						break;
					default:
						print("error in perfume result: " + perfume.result);
						break;
				}
				break;
			case 6: //EndOfDialogue
				EndOfDialogue();
				break;
			default:
				print("error in conversation sequence: " + dialogueSequence);
				break;
		}
	}

	public void EndOfDialogue()
	{
		NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
		bool outcome = false;
		// Results 1 to 3 (perfect, great, good) count as success, and 4 to 6 count as failure. For
		// example, 3 gives true and 4 gives false with the failure flag set.
		if (perfume.result <= 3) outcome = true;
		else outcome = false;
		Top.Stats.Analytics.MiniGamePlayed("Perfume Game", outcome);
		if (outcome == false)
		{ // ACHIEVEMENT
			Progression.miniGamesFailed[17] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		restaurantFlow.avatarDateMiddleMiniGameSuccess = outcome;
		restaurantFlow.MoveFlowOn();
	}

	IEnumerator DelayedNextSequence(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		NextSequence();
	}

	/// <summary>
	/// Restores the client body, hides the perfume UI and the Next button, then advances from
	/// sequence 2 to the client's return.
	/// </summary>
	public IEnumerator HidePerfumeUI(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
		NGUITools.SetActive(perfume.gameObject, false);
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		NextSequence();
	}
}
