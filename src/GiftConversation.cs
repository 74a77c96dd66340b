using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs the gift exchange as steps 0 to 6. Steps 1 and 3 do not wait for the next call; they
/// advance on their own after a timed pause.
/// </summary>
public class GiftConversation : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	public GiftEvent giftEvent;
	
	int[] start = {1};
	
	int[] candidateAnticipate = {2};
	
	int[] reactionDR = {3,4};
	int[] reactionR = {5,6};
	int[] reactionY = {7,8};
	int[] reactionG = {9,10};
	int[] reactionDG = {11,12};
	
	int[] expensiveBad = {13,14};
	int[] expensiveMeh = {15,16};
	int[] expensiveGood = {17,18};
	
	int[] candidateBirthday = {19,20};
	
	int lineNumber;
	int dialogueSequence;
	int giftNumber;
	bool expensiveGift;
	bool isCandidateBirthday;

	int candidateGiftScore; //how much do they like it?
	
	/// <summary>
	/// Set up stuff for a new conversation.
	/// </summary>
	public void StartDialogue(){
		lineNumber = 0;
		dialogueSequence = 0;
		candidateGiftScore = 0;
		
		ConversationTools.NewConversation(ref ConversationData.gifts, this.gameObject);
		
		// A value of -1 means no gift was picked for this date, so the whole exchange is skipped.
		if(Top.dateGiftNumber>-1){
			giftEvent.Populate();
			
			// This must run before NextLine because it sets giftNumber and expensiveGift. It also
			// resets Top.dateGiftNumber to -1, so the same gift is not given again.
			UpdateGiftState();

			DateTime now = DateTime.UtcNow;
			// The birthday is checked against the UTC date, so near midnight it can differ from
			// the player's local date.
			if(Top.candidate.birthdayDay == now.Day && Top.candidate.birthdayMonth == now.Month){
				isCandidateBirthday = true;
			}else{
				isCandidateBirthday = false;
			}

			NextLine();
		}else{
			EndOfDialogue();
		}
	}
	
	
	/// <summary>
	/// Says the next line of the given sequence, or moves on to the next sequence when it is done.
	/// </summary>
	/// <param name="arrayUsed">The line numbers of the sequence, in order.</param>
	void SayLine(int[] arrayUsed){
		if(lineNumber<arrayUsed.Length){ //if not at the end
			//Display the conversation. This will set conversationSentence.
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			
			//increase the conversation count
			lineNumber++;
		}else{
			//sequence over, advance the flow
			dialogueSequence++;
			lineNumber = 0; //reset for the next dialog sequence
			
			NextLine();
		}
	}
	
	/// <summary>
	/// The frame containing the list of which dialogue sequences to use and in what
	/// order. Each frame should be one step of the conversation matching whatever
	/// actions the characters need to take at that part of the conversation. The 
	/// current frame should increase by one as the conversation process propagates
	/// throughout a session.
	/// </summary>
	public void NextLine(){
		switch(dialogueSequence){
			case 0:{ //start
				SayLine(start);
				break;
			}case 1:{ //'On a break' -- Slide in giftbox
				giftEvent.BringInBox();
				
				//wait a little while
				StartCoroutine(AdvanceConversationAfterDelay(0.75f)); //after a pause, go to reading the gift
				break;
			}case 2:{ //react to getting the gift
				if(isCandidateBirthday){
					SayLine(candidateBirthday);
				}else{
					SayLine(candidateAnticipate);
				}
				break;
			}case 3:{ //slide in present and then wait a bit to react
				// gift_information rows are one ahead of gift numbers, so gift 3 reads row 4.
				// Column 4 holds the present's sprite name.
				int giftInformationLine = giftNumber+1;
				string giftSpriteName = ConversationData.gift_information[giftInformationLine][4];
				
				giftEvent.BringInPresent(giftSpriteName);
				
				//wait a little while
				StartCoroutine(AdvanceConversationAfterDelay(2f)); //after a pause, go to reaction
				break;
			}case 4:{ //candidate's reaction
				//score the gift for react accordingly
				candidateGiftScore = ScoreGift(Top.candidate);
				
				// Only scores from -2 to 2 have reactions. Any other score is only logged.
				switch(candidateGiftScore){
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
						print("error in gift category");
						break;
				}
				break; //reactionComplete
			}case 5:{ //if expensive candidate reacts based on what client said
				if(expensiveGift){
					switch(candidateGiftScore){
						case 1:
						case 2:
							SayLine(expensiveGood);
							break;
						case 0:
							SayLine(expensiveMeh);
							break;
						case -2:
						case -1:
							SayLine(expensiveBad);
							break;
						default:
							print("error in gift category");
							break;
					}
				}else{
					// A cheap gift skips the cost reaction and goes straight to step 6.
					lineNumber = 0;
					dialogueSequence = 6;
					NextLine();
				}
				break; //everyoneReacted
			}case 6:{ //finished
				EndOfDialogue();
				break;
			}
		}
	}//end NextLine
	
	void EndOfDialogue(){
		//let the flow run its course.
		restaurantFlow.MoveFlowOn ();
	}//end EndOfDialogue
	
	void UpdateGiftState(){
		
		giftNumber = Top.dateGiftNumber;
		int giftInformationLine = giftNumber+1;
		

		// Only a 1 in column 6 marks a cheap gift; any other number counts as expensive. int.Parse
		// throws if the cell is not a number.
		int expensiveColumn = int.Parse(ConversationData.gift_information[giftInformationLine][6]);
		
		if(expensiveColumn==1){
			expensiveGift = false;
		}else{
			expensiveGift = true;
		}
		
		
		//reduce the owned count (if there is a count for this gift)
		Progression.giftsOwned[giftNumber] = Mathf.Max(Progression.giftsOwned[giftNumber]-1,0);
		
		//set to none and prepare for some other gift in the future
		Top.dateGiftNumber = -1;
		
	}//end UpdateGiftState
	
	
	/// <summary>
	/// Returns the score of how much the judging character would like the given gift.
	/// </summary>
	/// <returns>The gift's score.</returns>
	int ScoreGift(Character judging){
		int giftInformationLine = giftNumber+1;
		// genderNumber 0 reads column 9 and any other value reads column 8. A 0 in that cell means
		// the gift cannot go to this judge, which gives the worst score whatever the stereotype.
		int candidateInformationColumn = judging.genderNumber==0?9:8;
		int canGiveThis = int.Parse(ConversationData.gift_information[giftInformationLine][candidateInformationColumn]);
		
		if(canGiveThis==0){
			return -2;
		}
		
		// Stereotype scores start at column 10, so stereotype 2 reads column 12. A row too short
		// for that column, or a cell that does not parse, scores 0.
		int stereoTypesColumn = 10+judging.stereotypeNumber;
		int score = 0;
		
		if(stereoTypesColumn<ConversationData.gift_information[giftInformationLine].Length){
			int.TryParse(ConversationData.gift_information[giftInformationLine][stereoTypesColumn], out score);
		}
		return score;
	}//end ScoreGift
	
	IEnumerator AdvanceConversationAfterDelay(float delay){
		yield return new WaitForSeconds(delay);
		// The step changes outside SayLine here, so the line count is reset by hand.
		lineNumber = 0;
		dialogueSequence++;		
		NextLine();
	}//end AdvanceConversationAfterDelay
}
