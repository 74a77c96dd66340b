/*
 * Runs the spot-the-waiter bill scene as a scripted dialogue and passes the result to
 * restaurantFlow. StartDialogue picks a random wrong-reaction line, resets state, opens the
 * spotTheWaiter conversation and plays the first line. After that, each NextLine call plays one
 * line from the array for the current dialogueSequence. SayLine moves to the next sequence when an
 * array runs out. Sequence 1 shows the line-up and then waits. HideLineUp restores the scene, and
 * after a further second WaiterEnteredSequence moves on to sequence 2. spottedCorrectly is public
 * and is read at sequence 2, when an array ends and at the end.
 */
using UnityEngine;
using System.Collections;
using KKCharAnim;

public class GetTheBill : MonoBehaviour
{

	public RestaurantFlow restaurantFlow;
	public LineUp lineUp;
	//start
	private int[] start = new int[]{ 1, 2, 3};
	//correct
	private int[] correct = new int[]{ 4, 5, 6, 7};
	//wrong
	private int[] wrong = new int[]{ 8};
	//Wrong reaction
	private int[] possibleWrongReactionLines = new int[]{ 9, 10, 11, 12, 13, 14, 15};
	private int[] wrongReaction = new int[]{ 0, 16 };
	private int lineNumber;
	private int dialogueSequence;
	public bool spottedCorrectly;
	private bool waiterGone;

	public void StartDialogue()
	{
		// Random.Range with ints excludes the upper bound, so the index runs 0 to 6; lineNumber is
		// only borrowed here and is reset to 0 below.
		lineNumber = Random.Range(0,possibleWrongReactionLines.Length);
		wrongReaction[0] = possibleWrongReactionLines[lineNumber];

		NGUITools.SetActive(lineUp.gameObject,false);

		dialogueSequence = 0;
		lineNumber = 0;
		waiterGone = false;
		spottedCorrectly = false;
		lineUp.difficulty = Top.dateVenueDifficulty;
		ConversationTools.NewConversation(ref ConversationData.spotTheWaiter,gameObject);
		NextLine();
	}
	
	private void SayLine(int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		} else {

			if (spottedCorrectly)
			{
				// The correct path jumps straight to sequence 4. Using NextSequence here would
				// land on 3 and play the wrong-reaction lines.
				dialogueSequence = 4;
			NextLine ();
			} else {
				NextSequence();
			}
		}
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
				SayLine(start);
				break;
		
			// No line is said, so further NextLine calls only repeat this step. The sequence
			// leaves 1 only when HideLineUp's WaiterEnteredSequence increments it.
			case 1 :
				lineUp.Populate();
				NGUITools.SetActive(restaurantFlow.waiter.gameObject,false);
				break;
			
			case 2 :
				if (spottedCorrectly)
				{
					SayLine(correct);
				} else {
					SayLine(wrong);
				}
				break;
			
			case 3 :
				SayLine(wrongReaction);				
				break;
	

			
			case 4 :
				EndOfDialogue();
				break;
				
			default :
				print ("error in conversation sequence");
				break;
		}
	}
	
	public void EndOfDialogue()
	{
		restaurantFlow.avatarDateEndMiniGameSuccess = spottedCorrectly;

		print ("EndOfDialogue");
		ExitWaiter();
		restaurantFlow.MoveFlowOn();
	}
	
	/// <summary>
	/// Waits waitTime seconds, then brings back both bodies and the waiter, hides the line-up and
	/// starts the waiter's entrance. The next button stays hidden until WaiterEnteredSequence
	/// finishes.
	/// </summary>
	public IEnumerator HideLineUp(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		NGUITools.SetActive(restaurantFlow.clientBody.gameObject,true);

		NGUITools.SetActive(restaurantFlow.candidateBody.gameObject,true);

		NGUITools.SetActive(restaurantFlow.waiter.gameObject,true);
		
		NGUITools.SetActive(lineUp.gameObject,false);
		restaurantFlow.waiter.Bill();

		restaurantFlow.waiter.Enter();
		restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);
		StartCoroutine(WaiterEnteredSequence());
	}
	
	private IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		
		dialogueSequence ++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,true);
	}
		
	/// <summary>
	/// The waiterGone guard makes the exit animation play at most once per dialogue; StartDialogue
	/// clears the flag.
	/// </summary>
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
}
