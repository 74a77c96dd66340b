/*
 * Runs a short exit conversation in which one date character leaves the table. StartDialogue picks
 * one of nine scripted option pairs at random, opens the abandon_date conversation and says the
 * first line. Each later NextLine call steps through two sequences of line indices. The second
 * sequence also plays the exit animation and sound, and the step after it moves the date flow to
 * its next screen. lineNumber and dialogueSequence are shared cursors that StartDialogue resets.
 */
using UnityEngine;

public class AbandonDate : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	public AudioClip exitAudio;
	
	/// <summary>
	/// Position within the current sequence's array; reset to 0 whenever a sequence starts.
	/// </summary>
	int lineNumber;
	int dialogueSequence;
	
	/// <summary>
	/// Set by PickDialogueOption: used1 holds the two opening line indices and used2 the single
	/// line said while a character walks out.
	/// </summary>
	int[] used1;
	int[] used2;
	
	int[] exitA1 = new int[2] { 1, 2 };
	int[] exitA2 = new int[1] { 3 };
	
	int[] exitB1 = new int[2] { 5, 6 };
	int[] exitB2 = new int[1] { 7 };
	
	int[] exitC1 = new int[2] { 9, 10 };
	int[] exitC2 = new int[1] { 11 };

	int[] exitD1 = new int[2] { 13, 14 };
	int[] exitD2 = new int[1] { 15 };
	
	int[] exitE1 = new int[2] { 17, 18 };
	int[] exitE2 = new int[1] { 19 };

	int[] exitF1 = new int[2] { 21, 22 };
	int[] exitF2 = new int[1] { 23 };
	
	int[] exitG1 = new int[2] { 25, 26 };
	int[] exitG2 = new int[1] { 27 };	
	
	int[] exitH1 = new int[2] { 29, 30 };
	int[] exitH2 = new int[1] { 31 };
	
	int[] exitI1 = new int[2] { 33, 34 };
	int[] exitI2 = new int[1] { 35 };
	
	/// <summary>
	/// The option has to be picked before NextLine runs, since sequence 0 reads used1.
	/// </summary>
	public void StartDialogue() {
		PickDialogueOption();
		dialogueSequence = 0;
		lineNumber = 0;
		ConversationTools.NewConversation(ref ConversationData.abandon_date, gameObject);
		NextLine();
	}
	
	/// <summary>
	/// When every index has been said, the same call moves on to the next sequence instead. A
	/// two-entry array therefore takes three calls before the sequence changes.
	/// </summary>
	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber += 1;
		} else {
			NextSequence();
		}
	}
	
	void NextSequence() {
		dialogueSequence += 1;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine() {
		switch (dialogueSequence) {
		case 0:
			SayLine( used1 );
			break;
		case 1:
			// The leaving character depends on exIsCandidate: either the candidate exits irritated
			// or the ex partner exits sad. Idle animation is switched off on that body while the
			// exit clip plays.
			if ( !ConversationTools.exIsCandidate ) {
				restaurantFlow.AnimCandidate("characterAnim_exit_irritated");
				restaurantFlow.candidateBody.charAnim.idleAnimate = false;
				restaurantFlow.PlaySoundEffect (exitAudio);
			}
			else {
				restaurantFlow.AnimExPartner("characterAnim_exit_ex_sad");
				restaurantFlow.exBody.charAnim.idleAnimate = false;
				restaurantFlow.PlaySoundEffect (exitAudio);
			}
			SayLine( used2 );
			break;
		case 2:		
			restaurantFlow.flowDate.NextScreen();
			//return to base texts
			ConversationTools.exIsCandidate = false;
			break;
		default:
			print ("error in conversation sequence");
			break;
		}
	}
	
	public void EndOfDialogue() {
		print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
	
	void PickDialogueOption() {
		// Random.Range with ints excludes the upper bound, so only 0 to 8 are drawn and each has a
		// case below.
		switch (Random.Range(0,9)) { //set this number to number of options
			case 0:
				used1 = exitA1;
				used2 = exitA2;
				break;
			case 1:
				used1 = exitB1;
				used2 = exitB2;
				break;
			case 2:
				used1 = exitC1;
				used2 = exitC2;
				break;
			case 3:
				used1 = exitD1;
				used2 = exitD2;
				break;
			case 4:
				used1 = exitE1;
				used2 = exitE2;
				break;
			case 5:
				used1 = exitF1;
				used2 = exitF2;
				break;
			case 6:
				used1 = exitG1;
				used2 = exitG2;
				break;
			case 7:
				used1 = exitH1;
				used2 = exitH2;
				break;
			case 8:
				used1 = exitI1;
				used2 = exitI2;
				break;			
		}
	}
}
