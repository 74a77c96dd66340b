/*
 * Fills a silence with two random lines, then hands control back to the restaurant flow.
 * StartDialogue picks one index from 1–11 and one from 12–22, because integer Random.Range
 * excludes its top value. NextLine says them in order. The third NextLine call finds both lines
 * said, moves to sequence 1 and calls EndOfDialogue.
 */
using UnityEngine;

public class AkwardSilence : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	
	public AudioSource cough;
	
	int lineNumber;
	int dialogueSequence;

	int[] sayLine = new int[2];

	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		sayLine[0] = Random.Range(1,12);
		sayLine[1] = Random.Range(12,23);		
		ConversationTools.NewConversation(ref ConversationData.akward_silence, gameObject);
		NextLine();
	}
	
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
			SayLine( sayLine );
			break;
		case 1:		
			EndOfDialogue();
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
}
