/*
 * Runs the fart-stifling conversation as a state machine. dialogueSequence picks a case in
 * NextLine, and lineNumber walks that case's array of line ids; SayLine moves to the next sequence
 * when the array runs out. Sequences 1 to 10 alternate a HigherOrLower round with a reaction, and
 * Chosen records each result and advances after a pause. A wrong answer calls Fail, which jumps to
 * 100 for the fart, then 101 and 102 offer truth or lie, branching to 110 or 120. EndOfDialogue
 * writes the result to RestaurantFlow and hands control back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StifleAFart : MonoBehaviour {
	
	
	
	public RestaurantFlow restaurantFlow;
	public HigherOrLower higherOrLower;
	public AudioSource audioSource;
	
	
	private int lineNumber;
	private int dialogueSequence;
	
	/// <summary>
	/// Each array holds line ids passed to ConversationTools.NextLine, and lineNumber indexes
	/// whichever array the current sequence uses.
	/// </summary>
	private int[] start = new int[] {1, 2, 3, 4};
	
	private int[] line1 = new int[] {5};
	private int[] line2 = new int[] {6};
	private int[] line3 = new int[] {7};
	private int[] line4 = new int[] {8};
	private int[] success = new int[] {10, 11, 12, 13, 14};
	
	private int[] fartLine = new int[] {15, 16};
	
	/// <summary>
	/// A single line id, handed to choiceBubble.Populate in sequence 102.
	/// </summary>
	private int  choice = 17;
	private int[] truth = new int[]{18};
	private int[] truthHate = new int[]{19, 28};
	private int[] truthDontMind = new int[]{26, 27};
	private int[] lie = new int[] {20, 21};
	private int[] goodLie = new int[] {22, 23};
	private int[] badLie = new int[] {24, 25};	
	
	public bool chosenCorrectly;
	private bool badLiar;
	private bool hatesFarts;
	
	private bool showingPersonalityUI;
	
	public int difficulty = 1;
	
	public void StartDialogue() {
		NGUITools.SetActive(higherOrLower.gameObject, false);
		dialogueSequence = 0;
		lineNumber = 0;
		chosenCorrectly = false;
		badLiar = false;
		// hatesFarts picks between the truthHate and truthDontMind lines, and it sets the middle
		// mini-game result after a bad lie.
		hatesFarts = Top.candidate.pIntro;
		difficulty = Top.dateVenueDifficulty;
		
		ConversationTools.NewConversation(ref ConversationData.stifle_the_fart, gameObject);
		NextLine();
		
	}
	
	void SayLine(int[] arrayUsed) {
		// For example, with start holding four ids, the fifth call finds lineNumber at 4 and
		// advances to the next sequence instead of speaking.
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else {
			NextSequence();
		}
		
	}
	
	public void JumpToSequence(int sequenceNumber) {
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
		
	}
	

	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	
	public void NextLine() {
		
		switch (dialogueSequence) {
		
		case 0:
			if (lineNumber == 0) {
				ClientRumble(0);
				
			}
			else if (lineNumber == 1) {
				ClientRumble(1);
				
			}
			else if (lineNumber == 3) {
				ClientRumble(2);
				
			}
			
			SayLine(start);
		break;
		
		
		case 1:
			// The sequence waits here; it only moves on when Chosen runs after the player answers.
			higherOrLower.Populate();
			break;
			
			
		case 2:
			if (chosenCorrectly) {
				SayLine(line1);
				ClientRumble(3);
			}
			else {
				Fail();
			}
			
			break;
			
		
		case 3:
			StartCoroutine(higherOrLower.Next(true));
			break;
		
		
		
		case 4:
			if (chosenCorrectly) {
				SayLine(line2);
				ClientRumble(3);
			}
			else {
				Fail();
			}
			
			break;
			
			
		case 5:
			StartCoroutine(higherOrLower.Next(true));
			break;
			
			
		case 6:
			if (chosenCorrectly) {
				// Difficulty sets how many correct rounds are needed before the success lines at
				// 11. Difficulty 1 or lower jumps from here after three rounds (sequences 1, 3 and
				// 5). Difficulty 2 plays round 7 and jumps from case 8 after four rounds.
				// Difficulty 3 or higher needs the fifth round at sequence 9.
				if (difficulty < 2) {
					JumpToSequence(11);
				}
				else {
					SayLine(line3);
					ClientRumble(3);
				}
			}
			else {
				Fail();
			}
			
			break;
			
			
		case 7:
			StartCoroutine(higherOrLower.Next(true));
			break;
			
			
		case 8:
			if (chosenCorrectly) {
				if (difficulty < 3) {
					JumpToSequence(11);
				}
				else {
					SayLine(line4);
					ClientRumble(3);
				}
			}
			else {
				Fail();
			}
			
			break;
			
			
		case 9:
			StartCoroutine(higherOrLower.Next(true));
			break;
			
			
		case 10:
			if (chosenCorrectly) {
				JumpToSequence(11);
			}
			else {
				Fail();
			}
			
			break;
			
			
			
		case 11:
			NGUITools.SetActive(higherOrLower.gameObject, false);
			
			if (lineNumber == 0) {
				// The analytics win is recorded once, on the first success line, not on every line
				// of the sequence.
				Top.Stats.Analytics.MiniGamePlayed("Fart Game", true);
				
			}
			
			
			SayLine(success);
			break;
			
			
		case 12:
			EndOfDialogue();
			break;
			
			
			
		case 100:
			// Fail has already jumped here. StartFart plays the fart after 1 s, while the
			// ClientAfterFart timer started by Fail moves on to 101 after 5 s.
			StartCoroutine("StartFart");
			break;
			
		case 101:
			
			// The personality icons appear only on the first fart line and only when unlocked.
			// showingPersonalityUI lets sequences 110 and 120 close them again.
			if (lineNumber == 0 && Progression.personalityConversationsUnlocked) {
				restaurantFlow.candidatePersIcons.Fill(Top.candidate);
				restaurantFlow.candidatePersIcons.TurnOffBackings();
				restaurantFlow.candidatePersIcons.Enter();
				restaurantFlow.candidatePersIcons.PulseIcon(2);
				
				showingPersonalityUI = true;
				
				
			}
			
			SayLine(fartLine);
			break;
			
			
		case 102:

			string[] choiceTextArray = new string[] {ConversationData.gameText["#stiflefart01"], ConversationData.gameText["#stiflefart02"]};
			// The first option is flagged as the truth and the second is not; Choice reads
			// chosenButtonTruth to route between them.
			bool[] choiceResultArray = new bool[] {true, false};
			restaurantFlow.choiceBubble.Populate (ref choiceTextArray, ref choiceResultArray, this.gameObject, choice);
			break;
			
			
		case 110:
			if (lineNumber == 0 && showingPersonalityUI) {
				restaurantFlow.candidatePersIcons.Exit();
			}
			
			
			SayLine(truth);
			break;
			
			
		case 111:
			if (hatesFarts) {
                SayLine(truthHate);
            }
            else {
                SayLine(truthDontMind);
            }
			break;
			
			
		case 112:
			EndOfDialogue();
			break;
			
			
			
		case 120:
			if (lineNumber == 0 && showingPersonalityUI) {
				restaurantFlow.candidatePersIcons.Exit();
			}
			
			SayLine(lie);
			break;
			
			
		case 121:
			if (!badLiar)
				SayLine(goodLie);
			else
				SayLine(badLie);
			break;
			
			
		case 122:
			EndOfDialogue();
			break;
		
			
		default:
			print ("error in conversation sequence");
			break;
			
		}
		
	}
	
	public void CancelLie() {
		NGUITools.SetActive (ConversationTools.choiceBubble.gameObject, true);
	}
	
	
	public void Choice() {
		if (restaurantFlow.choiceBubble.chosenButtonTruth) {
			JumpToSequence(110);
		}
		else {
			// The lie branch goes on only when GoodLie or BadLie is called, and both jump to 120.
			restaurantFlow.wheelOfFortune.Populate(this.gameObject);
		}
		
	}
	
	
	public void GoodLie() {
		badLiar = false;
		JumpToSequence(120);
        Top.Stats.Analytics.MiniGamePlayed("Fart Game", true);
	}
	
	
	public void BadLie() {
		badLiar = true;
		JumpToSequence(120);
		
        Top.Stats.Analytics.MiniGamePlayed("Fart Game", false);
		
		Progression.miniGamesFailed[2] = true;
		Progression.CheckAndUnlockMiniGameFailedAchievement();
		
	}
	
	
	
	public void Chosen(bool isCorrect) {
		chosenCorrectly = isCorrect;
		// HideKittys runs and the next sequence begins only after a 1.5 s wait in ClientSayLine.
		StartCoroutine("ClientSayLine");
	}
	
	
	
	IEnumerator ClientSayLine() {
		yield return new WaitForSeconds(1.5f);
		higherOrLower.HideKittys();
		NextSequence();
		
	}
	
	
	IEnumerator ClientAfterFart() {
		yield return new WaitForSeconds(5f);
		higherOrLower.HideKittys();
		NextSequence();
		
	}
	
	
	public void Fail() {
		
		JumpToSequence(100);
		
		
		StartCoroutine("ClientAfterFart");
		
		ConversationTools.HideNextButton();
		
		NGUITools.SetActive(higherOrLower.gameObject, false);
		

	}
	
	
	
	IEnumerator StartFart() {
		yield return new WaitForSeconds(1f);
		Fart();
		
	}
	
	
	
	void Fart() {
		restaurantFlow.PlaySoundEffect(higherOrLower.failedAudio);
		
		NGUITools.SetActive(higherOrLower.gameObject, false);
		
		print ("Fart");
		
		Top.Stats.UpdateStat("farts");
		
		ConversationTools.AnimClient("characterAnim_farting");
		ConversationTools.HideNextButton();
		
	}
	
	void ClientRumble(int number) {
		if (number == 0) {
			audioSource.clip = higherOrLower.bellyRumblingAudio;
			
		}
		else if (number == 1) {
			audioSource.clip = higherOrLower.somethingHappeningAudio;
			
		}
		else if (number == 2) {
			audioSource.clip = higherOrLower.andClenchAudio;
			
		}
		else if (number == 3) {
			// Random.Range with int arguments excludes the upper bound, so any index of
			// generalRumbleAudio can be picked and none beyond it.
			audioSource.clip = higherOrLower.generalRumbleAudio[Random.Range(0, higherOrLower.generalRumbleAudio.Length)];
		}
		
		audioSource.Play();
		
	}
	
	
	
	public void EndOfDialogue() {
		
		
		// A failed round ending in a bad lie sets the middle result from whether the candidate minds
		// farts; every other ending clears the middle mini-game fields.
		if (!chosenCorrectly && badLiar) {
			restaurantFlow.avatarDateMiddleMiniGameSuccess = !hatesFarts;
		}
		else {
			restaurantFlow.avatarDateMiddleMiniGame = -1;
			restaurantFlow.avatarDateMiddleMiniGameSuccess = false;
		}
		
		print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
		
	}
	
	
}
