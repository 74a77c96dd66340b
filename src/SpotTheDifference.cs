/*
 * Runs the spot-the-difference mini-game as a numbered dialogue sequence. The candidate says intro
 * lines, walks out, and the game fades and regenerates the character. The candidate then re-enters
 * and asks for the difference, and the game is populated. Result lines follow, and the outcome is
 * handed to restaurantFlow. StartDialogue must run first to reset the counters; after that,
 * GameFinishedFade and GameResult are the public calls that move the sequence on from outside the
 * Next button flow.
 */
using UnityEngine;
using System.Collections;

public class SpotTheDifference : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public SpotTheDifferenceGame spotTheDifferenceGame;

	/// <summary>
	/// Index into the current line array; reset to 0 whenever the sequence changes.
	/// </summary>
	int lineNumber;
	int dialogueSequence;

	bool spotTheDifferenceSuccess;

	int[] start = new int[] { 1, 2 };

	int[] candidateReEnter = new int[] { 3, 4, 5 };

	int[] goodResult = new int[] { 6, 7 };
	int[] badResult = new int[] { 8, 9 };

	// 0 - holdingMessage, 1 - returnLines, 2 - candideEnter, 3 - request, 4 - switch, 5 - result/skip, (5)takePic, (6-7)goodResult, (8-9)badResult


	public void StartDialogue()
	{
		//Reset Conversation
		dialogueSequence = 0;
		lineNumber = 0;

		spotTheDifferenceSuccess = false;

		ConversationTools.NewConversation(ref ConversationData.spot_the_difference, this.gameObject);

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
		// CONVERSATION
		switch (dialogueSequence)
		{
			case 0:
				// None here (comes into squence 0 from plan)

				SayLine(start);
				break;
			case 1: // Candidate goes away
				ConversationTools.HideNextButton();
				restaurantFlow.candidateBody.charAnim.idleAnimate = false;
				
				restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_exit_happy");
				restaurantFlow.PlaySoundEffect(spotTheDifferenceGame.candidateLeaveAudio);

				// The walk-out animation gets two seconds before the game fade and character
				// regeneration start.
				StartCoroutine(FadeOut());
				break;
			case 2: // Candidate return request
				SayLine(candidateReEnter);
				break;
			case 3: //  handle API call, populate images.
				spotTheDifferenceGame.Populate();
				break;
			case 4: // result
				// say goodResult or badResult lines
				if (spotTheDifferenceSuccess)
				{
					SayLine(goodResult);
				}
				else
				{
					SayLine(badResult);
				}
				break;
			case 5: // EndOfDialogue
				EndOfDialogue();
				break;
			default:
				print("error in conversation sequence");
				break;
		}
	}

	public void EndOfDialogue()
	{
		restaurantFlow.avatarDateMiddleMiniGameSuccess = spotTheDifferenceSuccess;

		restaurantFlow.MoveFlowOn();
	}

	public void GameFinishedFade()
	{
		StartCoroutine(CandidateReEnter());
	}

	/// <summary>
	/// Restores the candidate body before advancing, so the result lines in sequence 4 are spoken
	/// by a visible character.
	/// </summary>
	public void GameResult(bool result)
	{
		spotTheDifferenceSuccess = result;

		NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);

		NextSequence();

		Top.Stats.Analytics.MiniGamePlayed("Spot the Difference", result);
		if (result == false)
		{ // ACHIEVEMENT
			Progression.miniGamesFailed[5] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
	}

	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(2f);

		spotTheDifferenceGame.DoFadeAndCharacterRegen();
	}

	/// <summary>
	/// Sequence 2 is only entered after the two-second re-entry wait.
	/// </summary>
	IEnumerator CandidateReEnter()
	{
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_enter02");
		restaurantFlow.PlaySoundEffect(spotTheDifferenceGame.candidateReturnAudio);

		yield return new WaitForSeconds(2f); // time for response

		restaurantFlow.candidateBody.charAnim.idleAnimate = true;

		NextSequence();
	}
}
