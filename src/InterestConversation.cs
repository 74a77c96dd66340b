/*
 * Runs a two-part hobby conversation between a candidate and a client as a small state machine.
 * dialogueSequence picks the step, and lineNumber walks the row numbers in that step's array,
 * which SayLine passes to ConversationTools one row per NextLine call. Choice steps fill
 * restaurantFlow.choiceBubble and then wait: the result comes back through Choice, and a false
 * answer can detour through the wheelOfFortune into GoodLie, BadLie or CancelLie. The skipToEnd
 * and badLiar flags are set partway through a step and only take effect once that step's array
 * runs out. StartDialogue must run first to reset this state and load the dialogue rows.
 */
using UnityEngine;

public class InterestConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	private int clientHobbyScore;
	private int candidateHobbyScore;
	
	private string chosenClientHobby = string.Empty;   
	private string chosenCandidateHobby = string.Empty;

	/// <summary>
	/// Position inside the current step's row array; it is reset to 0 whenever dialogueSequence
	/// changes, so every step starts at its first row.
	/// </summary>
	private int lineNumber;
	/// <summary>
	/// Step number for NextLine's switch: 0 to 10 normally advance one at a time, while 50, 75 and
	/// 100 are detour steps that only SayLine jumps to.
	/// </summary>
	private int dialogueSequence;

	//Truth
	private int[] start = new int[]{1};
	/// <summary>
	/// Each array lists dialogue rows said in order; a step re-enters the same array on every
	/// NextLine call until lineNumber passes its end.
	/// </summary>
	private int[] sayInterest = new int[]{3};
	private int[] loveInterest = new int[]{4};
	private int[] mistaken = new int[]{5};
	private int[] askedAlready = new int[]{6};
	
	//Candidate Says
	private int[] responceDR = new int[]{8,9};
	/// <summary>
	/// The five two-row response arrays are picked in step 5 by chosenButtonScore: 2 is DG, 1 is G,
	/// 0 is Y, -1 is R and -2 is DR.
	/// </summary>
	private int[] responceR = new int[]{10,11};
	private int[] responceY = new int[]{12,13};
	private int[] responceG = new int[]{14,15};
	private int[] responceDG = new int[]{16,17};
	
	//Client Difining Hobbies
	private int[] middle1 = new int[]{18};
	private int[] middle2 = new int[]{20};
	
	//Client Says
	private int[] reactionDR = new int[]{21,22};
	/// <summary>
	/// Picked the same way in step 9, but by clientHobbyScore, the client hobby's score against the
	/// candidate.
	/// </summary>
	private int[] reactionR = new int[]{23,24};
	private int[] reactionY = new int[]{25,26};
	private int[] reactionG = new int[]{27,28};
	private int[] reactionDG = new int[]{29,30};
	
	//Stated Shared Hobbies
	private int[] sharedInterest = new int[]{31,32};
	
	/// <summary>
	/// Single row that is only actually voiced in step 50; step 5 passes it at lineNumber 1, which
	/// is past its end, to trigger SayLine's badLiar branch.
	/// </summary>
	private int[] lying = new int[]{33};
	/// <summary>
	/// Set by BadLie; SayLine checks it once a step's rows are used up, diverts to step 50 and
	/// clears it.
	/// </summary>
	private bool badLiar = false;
	
	/// <summary>
	/// These three values fill the row numbers left out of the spoken arrays (2, 7 and 19); each is
	/// handed to choiceBubble.Populate for the choice at steps 1, 4 and 7.
	/// </summary>
	private int choice1 = 2;
	private int choice2 = 7;
	private int choice3 = 19;
	
	/// <summary>
	/// Always set after the current line has been said; SayLine only reads it once the array is
	/// used up, so that line still plays before the jump to step 100.
	/// </summary>
	private bool skipToEnd = false;
	/// <summary>
	/// Raw hobby keys kept in the same order as the displayed buttons, so Choice can index them
	/// directly with chosenButtonNumber.
	/// </summary>
	private string[] hobbies1;
	private string[] hobbies2;
	
	private bool akwardSilence = false;
	
	/// <summary>
	/// Copies of hadConversation[1..3] taken by StartDialogue.
	/// </summary>
	public bool talkedAboutBefore1 = false;
	public bool talkedAboutBefore2 = false;
	public bool talkedAboutBefore3 = false;
	
	// Setup passed game object--------------------------------------------------------------------
	public void StartDialogue(){					
		// Every counter and flag is reset so a repeated conversation starts at step 0 with no
		// pending detour.
		dialogueSequence = 0;
		lineNumber = 0;
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		
		// A snapshot is taken because case 3 writes hadConversation during the talk; re-entering
		// case 3 for the next row tests these copies and therefore takes the same branch again.
		talkedAboutBefore1 = Top.candidate.hadConversation[1];
		talkedAboutBefore2 = Top.candidate.hadConversation[2];
		talkedAboutBefore3 = Top.candidate.hadConversation[3];
		
		// Must be loaded before NextLine, since every row number SayLine passes on refers to this
		// data.
		ConversationTools.NewConversation(ref ConversationData.interestA, gameObject);
		NextLine();
	}	
	
	// linenumber controller ---------------------------------------------------------------------
	private void SayLine(int[] arrayUsed){	
		
		// Once the array is used up, the flags are tried in order: akwardSilence before skipToEnd,
		// and skipToEnd before badLiar. Each detour resets lineNumber and recurses into NextLine
		// so the new step plays at once. Example: start has one row, so the first call says row 1
		// and the second call moves on to step 1.
		if (lineNumber < arrayUsed.Length) {									//if there are lines left in sequence
				ConversationTools.NextLine(arrayUsed[lineNumber]);					//next line
				lineNumber++;															//increment
			} else if (akwardSilence){												//if Akward Silence
				dialogueSequence = 75;													//start akward silence dialogue
				lineNumber = 0;															//set linenumber
				NextLine();																//activate next line
			} else if (skipToEnd) {												//if there are no lines left and we need to move on-->
				dialogueSequence = 100;												//start the end dialogue
				lineNumber = 0;															//set the lineNumber
				NextLine();																//activate next line
			} else if (badLiar) {											//or if there are no lines left, we caught the candidate in a lie-->
				badLiar = false;													//set bool false
				dialogueSequence = 50;												//start bad liar dialogue
				lineNumber = 0;															//set linenumber
				NextLine();																//activate next line
			} else {																//else there are no lines left in sequence
				NextSequence();													//go to next sequence
			}	
		
	}
	
	// --------------------------------------------------------------------------------------------
	// Set the new sequence, reset the var and activate next line ---------------------------------
	// --------------------------------------------------------------------------------------------
	
	// NEXT Sequence ------------------------------------------------------------------------------
	private void NextSequence(){
		// Advances one step and plays it at once; the caller must be finished with its step,
		// because lineNumber restarts at 0.
		dialogueSequence += 1;
		lineNumber = 0;
		NextLine();
	}
	
	// Next Line Sequence controller -------------------------------------------------------------
	public void NextLine(){
		
		// Each call plays at most one row or opens one choice; steps that don't call SayLine leave
		// the conversation waiting for Choice or the lie wheel.
		switch (dialogueSequence){
			
			// start
			case 0: SayLine(start); break;
			
			// choice select hobby
			case 1: 
				
					// Holds the candidate's three real hobbies plus two decoys. The second
					// RandomHobby call already sees the first decoy in hobbies1[3], so the two
					// decoys differ. The shuffle hides which entries are real.
					hobbies1 = new string[5];
				    hobbies1[0] = Top.candidate.hobby1;
					hobbies1[1] = Top.candidate.hobby2;
					hobbies1[2] = Top.candidate.hobby3;
				    hobbies1[3] = RandomHobby(hobbies1);
				    hobbies1[4] = RandomHobby(hobbies1);
				    ToolBox.ShuffleThisArray(ref hobbies1);
			
				    // Display strings are built after the shuffle, so button i shows hobbies1[i].
				    string[] hobbies = new string[5];
				    hobbies[0] = InterestOccupation.GetInterestString(hobbies1[0], (Gender)Top.candidate.genderNumber);
				    hobbies[1] = InterestOccupation.GetInterestString(hobbies1[1], (Gender)Top.candidate.genderNumber);
				    hobbies[2] = InterestOccupation.GetInterestString(hobbies1[2], (Gender)Top.candidate.genderNumber);
				    hobbies[3] = InterestOccupation.GetInterestString(hobbies1[3], (Gender)Top.candidate.genderNumber);
				    hobbies[4] = InterestOccupation.GetInterestString(hobbies1[4], (Gender)Top.candidate.genderNumber);
				    restaurantFlow.choiceBubble.Populate(ref hobbies, gameObject, choice1);
			
				break;
				
			// truth
			case 2: SayLine(sayInterest); break;
			
			// The shuffled choice can be a decoy, which falls through to mistaken. skipToEnd is
			// set after SayLine, so the asked-already or mistaken row still plays, and the next
			// call ends through step 100.
			case 3:
				
				// previously talked about this interest
				if (chosenCandidateHobby == Top.candidate.hobby1){
					if (talkedAboutBefore1) { SayLine(askedAlready); skipToEnd = true;}
					else { SayLine(loveInterest); Top.candidate.hadConversation[1] = true; }
				} else if (chosenCandidateHobby == Top.candidate.hobby2) {
					if (talkedAboutBefore2) { SayLine(askedAlready); skipToEnd = true;}
					else { SayLine(loveInterest); Top.candidate.hadConversation[2] = true; }
				} else if (chosenCandidateHobby == Top.candidate.hobby3) {
					if (talkedAboutBefore3) { SayLine(askedAlready); skipToEnd = true;}
					else { SayLine(loveInterest); Top.candidate.hadConversation[3] = true; }
				} else { SayLine(mistaken); skipToEnd = true;}
				
			break;
			
			case 4:
				
				// If the client shares the hobby, the shared-interest rows play and the talk ends.
				// Otherwise the hobby's score against the client is used to fill the truth-or-lie
				// choice.
				if (chosenCandidateHobby == Top.client.hobby1 || chosenCandidateHobby == Top.client.hobby2 || chosenCandidateHobby == Top.client.hobby3){ 
					SayLine(sharedInterest); 
					skipToEnd = true;
				} else {
					candidateHobbyScore = CharacterScoring.ScoreHobby(chosenCandidateHobby, Top.client); 
					restaurantFlow.choiceBubble.Populate(candidateHobbyScore, gameObject, choice2);
				}
				
				break;
			
			//	Scoring reactions
			case 5:
				// With a bad lie pending, the second call lands here at lineNumber 1. SayLine says
				// nothing and diverts to step 50, so the response stops after its first row.
				if(lineNumber == 1 && badLiar) { SayLine(lying); break; }
				
				// On the first call this plays the first row of the two-row response matching the
				// score left by the step-4 choice.
				switch (restaurantFlow.choiceBubble.chosenButtonScore) { 
					case 2: SayLine(responceDG); break;
					case 1: SayLine(responceG); break;
					case 0: SayLine(responceY); break;
					case -1: SayLine(responceR); break;
					case -2: SayLine(responceDR); break;
					default: print("error in job category"); break;
				} 	
				break;
				
			case 6: 
					// Three or more strikes end the talk before the client half begins.
					if (restaurantFlow.dateScoring.candidateStrikes >= 3)
					{
						EndOfDialogue();
					} else {
						SayLine(middle1);
					}
				break;
			
			case 7:
				
				// Unlike step 1, this list is not shuffled, so the client's real hobbies stay at
				// indices 0 to 2; bal2 marks those three true and the two decoys false.
				hobbies2 = new string[5];
				hobbies2[0] = Top.client.hobby1;
				hobbies2[1] = Top.client.hobby2;
				hobbies2[2] = Top.client.hobby3;
				hobbies2[3] = RandomHobby(hobbies2);
				hobbies2[4] = RandomHobby(hobbies2);
			
				//Balance answer
				bool[] bal2 = new bool[]{true,true,true,false,false};
				
				//create arrays
				string[] fourChoice = new string[5];
				
				fourChoice[0] = InterestOccupation.GetInterestString(hobbies2[0], (Gender)Top.client.genderNumber);
				fourChoice[1] = InterestOccupation.GetInterestString(hobbies2[1], (Gender)Top.client.genderNumber);
				fourChoice[2] = InterestOccupation.GetInterestString(hobbies2[2], (Gender)Top.client.genderNumber);
				fourChoice[3] = InterestOccupation.GetInterestString(hobbies2[3], (Gender)Top.client.genderNumber);
				fourChoice[4] = InterestOccupation.GetInterestString(hobbies2[4], (Gender)Top.client.genderNumber);
				
				//set choices
				restaurantFlow.choiceBubble.Populate(ref fourChoice, ref bal2, gameObject, choice3);
			
				break;
				
				case 8: SayLine(middle2); break;
			
			// The client hobby is skipped if it was already covered. interestConversation is only
			// written in EndOfDialogue, so re-entering this step gives the same answer. A decoy
			// that got through a good lie matches no client hobby and is scored like any other.
			case 9:
				//previously talkedabout chosenClientHobby
				if ((chosenClientHobby == Top.client.hobby1 && Top.candidate.interestConversation[0]) || 
				    (chosenClientHobby == Top.client.hobby2 && Top.candidate.interestConversation[1]) || 
				    (chosenClientHobby == Top.client.hobby3 && Top.candidate.interestConversation[2]) ) {
					SayLine(askedAlready); skipToEnd = true;
				} else {
				
				// This mirrors step 4: the client's chosen hobby is scored against the candidate,
				// and the score picks a two-row reaction.
				clientHobbyScore = CharacterScoring.ScoreHobby(chosenClientHobby, Top.candidate); 
				
				//	Scoring reactions
				switch (clientHobbyScore) { 
					case 2: SayLine(reactionDG); break;
					case 1: SayLine(reactionG); break;
					case 0: SayLine(reactionY); break;
					case -1: SayLine(reactionR); break;
					case -2: SayLine(reactionDR); break;
					default: print("error in job category"); break;
				} 	}
				break;
			
			case 10:
					EndOfDialogue();
				break;
			
			// Reached only through SayLine's badLiar branch; after the single row, skipToEnd sends
			// the next call to step 100.
			case 50: SayLine(lying); skipToEnd = true; break;
			
			// Hands control to restaurantFlow and does not advance the step.
			case 75: AkwardSilence(); break;
			
			case 100: EndOfDialogue(); break;
			
			default: print("error in conversation sequence"); break;
			
		}
		
	}
	
	// Akward Silence
	public void AkwardSilence(){
		print("Akward");
		restaurantFlow.AkwardSilence();
	}
	
	// End of Dialogue
	public void EndOfDialogue(){
		// mark interest conversation "points" off here
		if (chosenClientHobby == Top.client.hobby1){
			// The slot index 0 to 2 follows which client hobby was chosen, so later step-9 runs
			// skip it; a decoy matches none of the three and records nothing.
			Top.candidate.interestConversation[0] = true;
		} else if (chosenClientHobby == Top.client.hobby2){
			Top.candidate.interestConversation[1] = true;
		} else if (chosenClientHobby == Top.client.hobby3){ 
			Top.candidate.interestConversation[2] = true;
		}
	
		// Hands control back to the restaurant flow once the marking is done.
		restaurantFlow.MoveFlowOn();
	}
	// --------------------------------------------------------------------------------------------
	// Lie Tools ----------------------------------------------------------------------------------
	// --------------------------------------------------------------------------------------------
	
	// GOOD LIE LOGIC -----------------------------------------------------------------------------
	
	public void Truth(){
		// Choice calls this for a truthful button at step 4, moving on to step 5.
		NextSequence();
	}
	
	public void Lie(){	
		// The current step stays put until GoodLie, BadLie or CancelLie runs.
		restaurantFlow.wheelOfFortune.Populate(gameObject);
	}
	
	/// <summary>
	/// A successful lie continues exactly like the truth.
	/// </summary>
	public void GoodLie(){
		//set branch to truthful dialogue
		NextSequence();
	}
	
	/// <summary>
	/// badLiar only takes effect when SayLine next runs out of rows: after the first response row
	/// at step 5, or after middle2 at step 8.
	/// </summary>
	public void BadLie(){
		//set branch to lying dialogue
		badLiar = true;
		NextSequence();
	}
	
	public void CancelLie(){
		// Re-shows the choice bubble at the two steps that can open the wheel, so the player can
		// pick again; at any other step it does nothing.
		switch(dialogueSequence) {
			case 4:
				NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true); break;
			case 7: NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true); break;
		}
	}

	// --------------------------------------------------------------------------------------------
	// Choice Tools -------------------------------------------------------------------------------
	// --------------------------------------------------------------------------------------------

	// choice sequence
	public void Choice(){
		
		// Branch logic
		switch (dialogueSequence){
			
			case 1:													// Assign score
				// Because hobbies1 is in displayed order, the button number selects the raw key;
				// its gendered display string is stored on ConversationTools.
				chosenCandidateHobby = hobbies1[restaurantFlow.choiceBubble.chosenButtonNumber];
				ConversationTools.chosenCandidateHobby = InterestOccupation.GetInterestString(chosenCandidateHobby, (Gender)Top.candidate.genderNumber);
			
				NextSequence();
				break;
			
			// A false answer does not advance the step; it opens the wheel through Lie.
			case 4: if(restaurantFlow.choiceBubble.chosenButtonTruth) { Truth(); } else { Lie(); } break;
			
			case 7: // check for not selecting a right hobby
				chosenClientHobby = hobbies2[restaurantFlow.choiceBubble.chosenButtonNumber];
				ConversationTools.chosenClientHobby = InterestOccupation.GetInterestString(chosenClientHobby, (Gender)Top.client.genderNumber);
			
				// A real client hobby advances straight away; a decoy has to get through the lie
				// wheel first.
				if (chosenClientHobby == Top.client.hobby1 || chosenClientHobby == Top.client.hobby2 || chosenClientHobby == Top.client.hobby3) { 
					NextSequence();
				} 
				else {
					restaurantFlow.wheelOfFortune.Populate(gameObject);
				}
					
				break;
			
			default: Debug.LogWarning("Error in Choice Sequence: " + dialogueSequence); break;
		}
	}
	
	// ----------------------------------------------------------------------------------------------
	
	private string RandomHobby(string[] alreadyChosen){
			
			// The integer form of Random.Range excludes its upper bound, so rows 1 to Length-1 are
			// drawn and row 0 is never offered.
			int rndHobbyNum = Random.Range(1, CharacterData.interests.Length);  
			string rndHobby = CharacterData.interests[rndHobbyNum][0];
			// This flag is set when the pick must be rejected: it is already in alreadyChosen, or
			// it is a hobby or guilty pleasure of either character.
			bool uniqueHobby = false;
			
			for (int i=0; i<alreadyChosen.Length; i++){
				if (rndHobby == alreadyChosen[i]) {uniqueHobby = true;}
			}
			
			if (rndHobby == Top.candidate.hobby1 || rndHobby == Top.candidate.hobby2 || rndHobby == Top.candidate.hobby3 || rndHobby == Top.candidate.guiltyPleasure || 
				rndHobby == Top.client.hobby1 || rndHobby == Top.client.hobby2 || rndHobby == Top.client.hobby3 || rndHobby == Top.client.guiltyPleasure){
				uniqueHobby = true;
			}
			
			// A rejected pick recurses with a fresh draw until one passes.
			if (!uniqueHobby) {
				return rndHobby;
			} else {
				return RandomHobby(alreadyChosen);
			}
	}
}
