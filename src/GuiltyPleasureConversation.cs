using UnityEngine;

/// <summary>
/// Guilty pleasure conversation, scores and handles chosen guilty pleasures and what will happen based on the candidate and clients selections.
/// </summary>
public class GuiltyPleasureConversation : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	
	int[] start1 = {1};
	int[] start2 = {2};
	
	//overall score
	int[] responceDR = {6,7};
	int[] responceR = {8,9};
	int[] responceY = {10,11};
	int[] responceG = {12,13};
	int[] responceDG = {14,15};
	
	//reaction depending on client's answer
	int[] middle1 = {16};
	int[] middle2 = {18};
	
	//field match scoring
	int[] reactionDR = {19,20};
	int[] reactionR = {21,22};
	int[] reactionY = {23,24};
	int[] reactionG = {25,26};
	int[] reactionDG = {27,28};

	int[] sharedGuiltyPleasure = {29,30};
	int[] lying = {31};
	int[] sharedBefore = {3};
	int[] veryPersonal = {4};
	
	//chooseAfterJob will now always be 5
	int choice1 = 5;
	
	int choice2 = 17;
	
	
	
	string chosenClientGP = string.Empty;
	string chosenCandidateGP = string.Empty;
	string[] gps;
	int clientGPScore;
	int candidateGPScore;
	
	int lineNumber;
	int dialogueSequence;
	
	bool badLiar;
	bool skipToEnd;
	public bool talkedAboutBefore;
	bool akwardSilence;
	
	/// <summary>
	/// Set up stuff for a new conversation.
	/// </summary>
	public void StartDialogue(){
		dialogueSequence = 0; //set to the first step of the conversation
		lineNumber = 0; //printed line number
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		// Index 6 marks this conversation. Both EndOfDialogue and AkwardSilence set it, so a later
		// date takes the sharedBefore path.
		talkedAboutBefore = Top.candidate.hadConversation[6]; //did the candidate and client already have this conversation? [6] in the array.
		
		//Set conversation data to the given conversation, see "ConversationData.cs" for options.
		ConversationTools.NewConversation(ref ConversationData.guilty_pleasure, this.gameObject);
		
		chosenCandidateGP = Top.candidate.guiltyPleasure;
		
		ConversationTools.chosenCandidateGP = InterestOccupation.GetInterestString(chosenCandidateGP, (Gender)Top.candidate.genderNumber);
		
		NextLine();
	}
	
	
	/// <summary>
	/// Says the next line of the given sequence, or moves on when it is done.
	/// </summary>
	/// <param name="arrayUsed">The line numbers of the sequence, in order.</param>
	void SayLine(int[] arrayUsed){
		// When a sequence is used up, the flags are checked in this order: akwardSilence goes to
		// step 75, skipToEnd to step 100, and badLiar to step 50. badLiar is cleared when used, so
		// step 50 runs only once.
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
				SayLine(start1);
				break;
			}case 1:{ //decide if guilty pleasure has been discussed and if the client asks the candidate truth or lie
				// If the pair has not had an earlier date, or has already discussed this, the
				// candidate declines and the talk ends after that line. Only the third branch
				// reveals the guilty pleasure.
				if(Top.candidate.candidateNoOfDates < 1){
					SayLine(veryPersonal);
					skipToEnd = true;
				}else if(talkedAboutBefore){
					SayLine(sharedBefore);
					skipToEnd = true;
				}else{
					SayLine(start2);
					Top.candidate.revealGP = true;
				}
				break;
			}case 2: //Client asks candidate truth or a lie. If the candidate lies see reactions below if candidate tells truth go to fulfillment and display the same bubble.
				if(chosenCandidateGP == Top.client.hobby1 ||
					chosenCandidateGP == Top.client.hobby2 ||
					chosenCandidateGP == Top.client.hobby3 ||
					chosenCandidateGP == Top.client.guiltyPleasure){
					// If the candidate's guilty pleasure is one of the client's interests, there
					// is nothing to choose, and the talk ends after the shared reaction.
					SayLine(sharedGuiltyPleasure);
					skipToEnd = true;
				}else{
					// The bubble's answer comes back through Choice while still at step 2.
					candidateGPScore = CharacterScoring.ScoreHobby(chosenCandidateGP, Top.client);
					restaurantFlow.choiceBubble.Populate(candidateGPScore, this.gameObject, choice1);
				}
				break;
			case 3:{ //reaction if candidate is telling the truth, if client picks truth.
				// After BadLie, this step shows one reaction line first. The next call arrives
				// with lineNumber 1, which is already past the end of lying, so SayLine sends the
				// flow to step 50, where the lying line is actually said.
				if(lineNumber==1 && badLiar){
					SayLine(lying);
				}else{
					switch(restaurantFlow.choiceBubble.chosenButtonScore){
						case 2:
							SayLine(responceDG);
							break;
						case 1:
							SayLine(responceG);
							break;
						case 0:
							SayLine(responceY);
							break;
						case -1:
							SayLine(responceR);
							break;
						case -2:
							SayLine(responceDR);
							break;
						default:
							print("error in job category");
							break;
					}
				}
				break;
			}case 4:
				SayLine(middle1);
				break;
			case 5: //Config array of guilty pleasures for the choice bubble, the right answer is always "0".
				// gps[0] is filled first so the random picks exclude it. The true answer stays at
				// index 0 to match the true entry in bools. Choice indexes gps by button number,
				// so gpNames must keep the same order.
				gps = new string[3];
				
				gps[0] = Top.client.guiltyPleasure;
				
				gps[1] = RandomHobby(gps); //RANDOM
				gps[2] = RandomHobby(gps); //RANDOM
				
				
				bool[] bools = {true,false,false};
				string[] gpNames = new string[3];
				gpNames[0] = InterestOccupation.GetInterestString(gps[0], (Gender)Top.client.genderNumber);
				gpNames[1] = InterestOccupation.GetInterestString(gps[1], (Gender)Top.client.genderNumber);
				gpNames[2] = InterestOccupation.GetInterestString(gps[2], (Gender)Top.client.genderNumber);
				restaurantFlow.choiceBubble.Populate(ref gpNames, ref bools, this.gameObject, choice2);
				//right answer is always the Client's guilty pleasure
				
				break;
			case 6: //reaction if candidate is lying
				SayLine(middle2);
				break;
			case 7: //reaction to guilty pleasure choice
				// This scores whatever the client picked, so a lie that gets past the wheel is
				// scored as the lie.
				clientGPScore = CharacterScoring.ScoreHobby(chosenClientGP, Top.candidate);
				
				switch(clientGPScore){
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
						print("error in job category");
						break;
				}
				break;
			case 8: //Finished
				EndOfDialogue();
				break;

			//LIE!
			case 50:
				SayLine(lying);
				skipToEnd = true;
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
		Top.candidate.hadConversation[6] = true;
		restaurantFlow.AkwardSilence();
	}
	
	public void EndOfDialogue(){
		print ("EndOfDialogue");
		Top.candidate.hadConversation [6] = true;
		restaurantFlow.MoveFlowOn();
	}

	public void Truth(){
		NextSequence();
	}
	
	public void Lie(){
		// GoodLie and BadLie both advance one step. Only BadLie also sets the flag that sends the
		// end of the next sequence to step 50.
		restaurantFlow.wheelOfFortune.Populate(this.gameObject);
	}
	
	public void GoodLie(){
		NextSequence();
	}
	
	public void BadLie(){
		badLiar = true;
		NextSequence();
	}
	
	public void CancelLie(){
		// Only steps 2 and 5 have a choice bubble to show again. At any other step this does
		// nothing.
		switch(dialogueSequence){
			case 2: //candidate chooses truth but client manually selects hobby
				NGUITools.SetActive(ConversationTools.choiceBubble.gameObject,true);
				break;
			case 5: //client is asking for guilty pleasure
				NGUITools.SetActive(ConversationTools.choiceBubble.gameObject,true);
				break;
		}
	}
	
	public void Choice(){
		switch(dialogueSequence){
		case 2:
			// This replaces the score computed in step 2 with the chosen button's score.
			candidateGPScore = restaurantFlow.choiceBubble.chosenButtonScore;
			if(restaurantFlow.choiceBubble.chosenButtonTruth){
				Truth();
			}else{
				Lie();
			}			
			break;
		case 5:
			chosenClientGP = gps[restaurantFlow.choiceBubble.chosenButtonNumber];
			ConversationTools.chosenClientGP = InterestOccupation.GetInterestString(chosenClientGP, (Gender)Top.client.genderNumber);
			
			// Only the client's real guilty pleasure moves on. Any other pick is a lie and goes to
			// the wheel.
			if(chosenClientGP == Top.client.guiltyPleasure){
				NextSequence();
			}else{
				restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			}			
			break;
		default:
			Debug.LogWarning("Error in Dialogue sequence: " + dialogueSequence);
			break;
		}
		
	}//end Choice
	
	/// <summary>
	/// Sets a hobby string to a random hobby that is not equal to any given.
	/// </summary>
	/// <returns>The hobby.</returns>
	/// <param name="alreadyChosen">String[] Already chosen.</param>
	string RandomHobby(string[] alreadyChosen){
		// Integer Random.Range excludes the upper bound, so row 0 is never picked. The method
		// retries until the pick is neither in alreadyChosen nor a hobby or guilty pleasure of
		// either character. The interests table must therefore hold enough such entries.
		int randomIndex = Random.Range(1,CharacterData.interests.Length);
		string chosenRandom = CharacterData.interests[randomIndex][0];
		
		bool isAlreadyChosen = false;
		
		for(int i=0; i<alreadyChosen.Length; i++){
			if(chosenRandom == alreadyChosen[i]){
				isAlreadyChosen = true;
			}
		}
		
		if(chosenRandom==Top.candidate.hobby1 || chosenRandom==Top.candidate.hobby2  || chosenRandom==Top.candidate.hobby3 || chosenRandom==Top.candidate.guiltyPleasure || 
			chosenRandom==Top.client.hobby1 || chosenRandom==Top.client.hobby2 || chosenRandom==Top.client.hobby3 || chosenRandom==Top.client.guiltyPleasure){
			isAlreadyChosen = true;
		}
		
		if(!isAlreadyChosen){
			return chosenRandom;
		}else{
			return RandomHobby(alreadyChosen);
		}
	}//end RandomHobby
}
