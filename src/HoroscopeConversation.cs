using UnityEngine;

/// <summary>
/// Horoscope conversation, scores and handles chosen horoscopes and what will happen based on the candidate and clients selections.
/// </summary>
public class HoroscopeConversation : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	
	int[] start = {1};
	
	int[] askedAlready = {2};
	
	int[] negativeCandidate = {4};
	int[] positiveCandidate = {5};
	
	int[] negativeClient = {6};
	int[] positiveClient = {7};
	
	//reaction depending on client's answer
	int[] middle1 = {8,9};
	int[] middle2 = {11};
	
	//field match scoring
	int[] reactionDR = {12,13};
	int[] reactionR = {14,15};
	int[] reactionY = {16,17};
	int[] reactionG = {18,19};
	int[] reactionDG = {20,21};

	int[] bothHate = {22,23};
	int[] caughtlying = {24};
	int[] differentOpinions = {25};
	
	
	//chooseAfterJob will now always be 3
	int choice1 = 3;
	
	int choice2 = 10;
	
	
	
	string chosenClientHoroscope = string.Empty;
	string chosenCandidateHoroscope = string.Empty;
	int matchScore;
	int chosenHoroscopeNumber;
	
	int lineNumber;
	int dialogueSequence;
	
	bool badLiar;
	bool skipToEnd;
	public bool talkedAboutBefore;
	bool akwardSilence;

	//Used to keep track of whether the client says they believe or not
	bool clientSaysTheyBelieve;
	//Used to keep track of whether the client bubble needs to be populated--at line 5
	bool skippedClientBubble;
	
	
	/// <summary>
	/// Set up stuff for a new conversation.
	/// </summary>
	public void StartDialogue(){
		dialogueSequence = 0; //set to the first step of the conversation
		lineNumber = 0; //printed line number
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		skippedClientBubble = false;
		// Index 5 marks this conversation. Both EndOfDialogue and AkwardSilence set it, so a later
		// date takes the askedAlready path.
		talkedAboutBefore = Top.candidate.hadConversation[5]; //did the candidate and client already have this conversation? [5] in the array.
		
		//Set conversation data to the given conversation, see "ConversationData.cs" for options.
		ConversationTools.NewConversation(ref ConversationData.horoscopes, this.gameObject);
		//Find the candidate's sign.
		chosenCandidateHoroscope = ConversationData.gameText["#horoscope"+ Top.candidate.horoscopeNumber];
		

		ConversationTools.chosenCandidateHoroscope = chosenCandidateHoroscope;
		
		
		NextLine();
	}
	
	
	/// <summary>
	/// Says the next line of the given sequence, or moves on when it is done.
	/// </summary>
	/// <param name="arrayUsed">The line numbers of the sequence, in order.</param>
	void SayLine(int[] arrayUsed){
		// When a sequence is used up, the flags are checked in this order: silence, then
		// skipToEnd, then a pending bad lie. The bad-lie flag is cleared when used, so step 50
		// runs once.
		if(lineNumber<arrayUsed.Length){ //if not at the end
			//Display the conversation. This will set conversationSentence.
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			
			//increase the conversation count
			lineNumber++;
		}else if(akwardSilence){
			dialogueSequence = 75;
			lineNumber = 0;
			NextLine();
		}else if(skipToEnd){
			dialogueSequence = 100;
			lineNumber = 0;
			NextLine();
		}else if(badLiar){
			badLiar = false;
			dialogueSequence = 50;
			lineNumber = 0;
			NextLine();
		}else{
			//sequence over, advance the flow
			NextSequence();
		}
	}
	
	void NextSequence(){
		dialogueSequence++;
		lineNumber = 0; //reset for the next dialog sequence
		
		NextLine();
	}
	
	/// <summary>
	/// The frame containing the list of which dialogue sequences to use and in what
	/// order. Each frame should be one step of the conversation matching whatever
	/// actions the characters need to take at that part of the conversation. The 
	/// current frame should increase by one as the conversation process propagates
	/// throughout a session.
	/// </summary>
	public void NextLine(){
		// Steps 0 to 8 run in order. Steps 50, 75 and 100 are jump targets for a caught lie, an
		// awkward silence and the end.
		switch(dialogueSequence){
			case 0:{ //start
				SayLine(start);
				break;
			}case 1:{ //decide if horoscope has been discussed and if the client asks the candidate truth or lie
				if(talkedAboutBefore){ //if they already talked about this conversation
					SayLine(askedAlready);
					skipToEnd = true;
				}else if(Top.candidate.horoscopeBelief){ //check if the candidate would start the conversation by asking if the client Is or isn't a believer in horoscopes
					SayLine(positiveCandidate);
				}else{
					SayLine(negativeCandidate);
				}
				break;
			} case 2: //Client asks candidate truth, possible a deciever.
				
				int chosenNumber = 0;
	
				// chosenNumber is +2 or -2 for the client's true belief and is passed to the
				// bubble. clientSaysTheyBelieve starts as the truth and changes only if the player
				// picks the other button.
				if(Top.client.horoscopeBelief){
					chosenNumber = 2; //a positive horoscope answer
					clientSaysTheyBelieve = true;
				}else{
					chosenNumber = -2; //a negative horoscope answer
					clientSaysTheyBelieve = false;
				}
				
				//If the client and candidate have the same opinion then skip player input and proceed to line 3.
				if(Top.client.horoscopeBelief == Top.candidate.horoscopeBelief){
					NextSequence();
				}else{
					restaurantFlow.choiceBubble.PopulateHoroscope (chosenNumber, this.gameObject, choice1);
				}
				
				break;
			case 3:{ //reaction if client picks horoscope truth
				if(clientSaysTheyBelieve){
					SayLine(positiveClient);
				}else{
					SayLine(negativeClient); 
				}
				break;
			}case 4: //reaction if candidate choose truth or if they both don't believe in horoscopes.
				if(clientSaysTheyBelieve && Top.candidate.horoscopeBelief){ //if both believe in horoscopes.
					SayLine(middle1);
				}else if(!clientSaysTheyBelieve && !Top.candidate.horoscopeBelief){ //if both don't believe in horoscopes.
					skipToEnd = true;
					SayLine(bothHate);
				}else{ //Candidate doesn't believe and client does and so on.
					skipToEnd = true;
					SayLine(differentOpinions);
				}
				break;
			case 5: //If the signs are a perfect match skip the client bubble, otherwise offer the client's sign and two random ones.
				// Both indexes are one ahead of the sign numbers, so client sign 0 and candidate
				// sign 3 read row 1, column 4. A value of 2 is a perfect match.
				matchScore = int.Parse(ConversationData.horoscopes_scoring[Top.client.horoscopeNumber+1][Top.candidate.horoscopeNumber+1]);
				
				if(matchScore == 2){
					// This lets step 7 reuse this matchScore instead of reading a bubble that was
					// never shown.
					skippedClientBubble = true;
					chosenHoroscopeNumber = Top.client.horoscopeNumber;
					chosenClientHoroscope = ConversationData.gameText["#horoscope"+Top.client.horoscopeNumber];
					
					ConversationTools.chosenClientHoroscope = chosenClientHoroscope;
					NextSequence();
				}else{
					bool[] bools = {true,false,false};
					int[] horoscopes = new int[3];
					
					// Unfilled slots still hold 0, so sign 0 is also excluded while the
					// distractors are picked. The true sign stays at index 0 to match the true
					// entry in bools.
					horoscopes[0] = Top.client.horoscopeNumber; //right answer is always first
					
					horoscopes[1] = RandomHoroscope(ref horoscopes); //RANDOM
					horoscopes[2] = RandomHoroscope(ref horoscopes); //RANDOM
					
					restaurantFlow.choiceBubble.Populate(ref horoscopes, ref bools, this.gameObject, choice2);
					
				}
				
				break;
			case 6: //reaction if candidate is lying
				SayLine(middle2);
				break;
			case 7: //reaction to horoscope choice
				if(!skippedClientBubble){
					// Here the bubble's score carries the sign number, the same value Choice
					// compares in step 5.
					chosenHoroscopeNumber = restaurantFlow.choiceBubble.chosenButtonScore;
					
					matchScore = int.Parse(ConversationData.horoscopes_scoring[chosenHoroscopeNumber+1][Top.candidate.horoscopeNumber+1]);
				}
				
				switch(matchScore){
					case 2:
						SayLine(reactionDG);
						break;
					case 1:
						SayLine(reactionG);
						break;
					case 0:
						SayLine(reactionY);
						break;
					case -1:
						SayLine(reactionR);
						break;
					case -2:
						SayLine(reactionDR);
						break;
					default:
						print("error in horoscope category");
						break;
				}
				break;
			case 8: //Finished
				EndOfDialogue();
				break;

			//LIE!
			case 50:
				skipToEnd = true;
				SayLine(caughtlying);
				break;
			case 75:
				AkwardSilence();
				break;
			case 100:
				EndOfDialogue();
				break;
				
			default:
				print("error in conversation sequence");
				break;
		}
	}//end NextLine
	
	public void AkwardSilence(){
		print("Akward");
		Top.candidate.hadConversation[5] = true;
		restaurantFlow.AkwardSilence();
	}
	
	public void EndOfDialogue(){
		Top.candidate.hadConversation[5] = true;
		restaurantFlow.MoveFlowOn();
	}
	
	public void GoodLie(){
		NextSequence();
	}
	
	public void BadLie(){
		badLiar = true;
		NextSequence();
	}
	
	public void CancelLie(){
		switch(dialogueSequence){
			case 2: //candidate chooses truth but client manually selects horoscope
				NGUITools.SetActive(ConversationTools.choiceBubble.gameObject,true);
				break;
			case 5: //client is asking for horoscope
				NGUITools.SetActive(ConversationTools.choiceBubble.gameObject,true);
				break;
		}
	}
	
	public void Choice(){ //The first choice bubble (line 2) keeps the client's true belief with the first button, otherwise the wheel of fortune is shown. The second choice bubble moves on only when the client's own sign is chosen, otherwise the wheel of fortune is shown.
		switch(dialogueSequence){
		case 2: //If the first bubble has been populated, should always be the True horoscope answer.
			// Button 0 is the true belief. The other button states the opposite and has to get
			// past the wheel.
			if(restaurantFlow.choiceBubble.chosenButtonNumber==0){ //The player chooses to keep the correct (True) answer
				clientSaysTheyBelieve = Top.client.horoscopeBelief;
				NextSequence();
			}else{ //The player rolls the wheel and chooses the false answer.
				// This is set to the claimed belief before the wheel, so the later steps react to
				// what the client said.
				clientSaysTheyBelieve=!Top.client.horoscopeBelief;
				restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			}
			break;
		case 5: //If the second bubble has been populated. Should have both the correct answer and two incorrect answers at random.
			chosenHoroscopeNumber = restaurantFlow.choiceBubble.chosenButtonScore;
			chosenClientHoroscope = restaurantFlow.choiceBubble.chosenButtonName;
			
			ConversationTools.chosenClientHoroscope = chosenClientHoroscope;
			// Only the client's own sign moves on. Any other sign is a lie and goes to the wheel.
			if(chosenHoroscopeNumber == Top.client.horoscopeNumber){
				NextSequence();
			}else{
				//bad choice
				restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			}
			break;
		default:
			Debug.LogWarning("Error in Dialog Sequence");
			break;
		}
		
	}//end Choice
	
	/// <summary>
	/// Sets a horoscope int to a random horoscope that is not equal to any given.
	/// </summary>
	/// <returns>The horoscope.</returns>
	/// <param name="alreadyChosen">Array of ints that represent horoscopes Already chosen.</param>
	int RandomHoroscope(ref int[] alreadyChosen){
		// Integer Random.Range excludes 12, which gives signs 0 to 11. With at most three values
		// excluded, nine are always left to retry into.
		int randomIndex = Random.Range(0,12);
		bool isAlreadyChosen = false;
		
		for(int i=0; i<alreadyChosen.Length; i++){
			if(randomIndex == alreadyChosen[i]){
				isAlreadyChosen = true;
			}
		}
		
		if(isAlreadyChosen){
			return RandomHoroscope(ref alreadyChosen);
		}else{
			return randomIndex;
		}
	}
}
