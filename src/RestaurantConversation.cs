using UnityEngine;

public class RestaurantConversation : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	int lineNumber;
	int dialogueSequence;
	
	int[] arrayToUse;
	
	/// <summary>
	/// The bonus for a venue harder than the candidate's level. GetCandidateLikesRestaurant sets
	/// it, and StartDialogue resets it before that call.
	/// </summary>
	int scoreForHarderRestaurant;
	int characterToScore;

	int[] positiveDate1 = {1, 2};
	int[] positiveDate2 = {3, 4};
	int[] positiveDate3 = {5, 6};

	int[] harderRestaurant1 = {7, 8};
	int[] harderRestaurant2 = {9, 10};
	int[] harderRestaurant3 = {11, 12};

	int[] negativeDateBackToBack = {13, 14};
	int[] negativeAllThreeDates = {15, 16};
	int[] negativeRevisit = {17, 18};

	int[] unimpressed3Star = {19, 20};
	int[] unimpressed2Star = {21, 22};
	
	public void StartDialogue()
	{
		lineNumber = 0;
		dialogueSequence = 0;
		scoreForHarderRestaurant = 0;
		characterToScore = 0;
		arrayToUse = GetStartingDialogArray();
		
		ConversationTools.NewConversation(ref ConversationData.restaurant, this.gameObject);
		NextLine();
	}
	void SayLine(int[] arrayUsed)	
	{
		if(lineNumber<arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			dialogueSequence++;
			NextLine();
		}
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
			case 0:
				// The bonus is added once per call after a line. The first call credits the
				// candidate, the second the client, and later calls add nothing. For example, a
				// bonus of 10 on a two-line array gives candidate +10, then client +10.
				SayLine(arrayToUse);
				if(scoreForHarderRestaurant > 0)
				{
					if(characterToScore == 0)
					{
						restaurantFlow.dateScoring.AddCandidateScore(scoreForHarderRestaurant);
						characterToScore++;
					}
					else if(characterToScore == 1)
					{
						restaurantFlow.dateScoring.AddClientScore(scoreForHarderRestaurant);
						characterToScore++;
					}
					
				}
				break;
			case 1:
				EndOfDialogue();
				break;
		}
	}

	void EndOfDialogue()
	{
		restaurantFlow.MoveFlowOn();
	}
	
	/// <summary>
	/// candidateVisitedRestaurants[dateNo] must already hold this date's venue. Repeats are checked
	/// before any upgrade scoring, so a repeated venue never earns the bonus.
	/// </summary>
	int[] GetStartingDialogArray()
	{
		//Here we go through each scenario for the starting 1st, 2nd or 3rd date and return the appropriate ndialogue array to play below
		int dateNo = Top.candidate.candidateNoOfDates;
		
	
			
		if(dateNo == 0)
		{
			return GetCandidateLikesRestaurant(1);
		}
		
		if(dateNo >= 2)
		{
			// The all-three check must come before the single repeat checks, or it would never be
			// reached.
			if(Top.candidate.candidateVisitedRestaurants[dateNo] == Top.candidate.candidateVisitedRestaurants[dateNo-1] && Top.candidate.candidateVisitedRestaurants[dateNo] == Top.candidate.candidateVisitedRestaurants[dateNo-2])
			{
				return negativeAllThreeDates;
			}
			if(Top.candidate.candidateVisitedRestaurants[dateNo] == Top.candidate.candidateVisitedRestaurants[dateNo-2])
			{
				return negativeRevisit;
			}
		}
			
		if(Top.candidate.candidateVisitedRestaurants[dateNo] == Top.candidate.candidateVisitedRestaurants[dateNo-1])
		{
			return negativeDateBackToBack;
		}
				
		if(dateNo == 1)
		{
			return GetCandidateLikesRestaurant(2);
		}
		else
		{
			//if date no 2 we need to calculate whether its the second or third unqique restaurant
			int uniqueRestaurantNumber = 2;
			// On a third date, this counts whether the first two venues differed, and index 1 must
			// be 0 or more to count. For example, venues 4, 7, 9 give 3, while 4, 4, 9 give 2.
			if(Top.candidate.candidateVisitedRestaurants[1] > -1 && Top.candidate.candidateVisitedRestaurants[1] != Top.candidate.candidateVisitedRestaurants[0])
			{
				uniqueRestaurantNumber = 3;
			}
			
			return GetCandidateLikesRestaurant(uniqueRestaurantNumber);
		}
	
	}

	/// <summary>
	/// Level 4 below difficulty 3, or level 3 below difficulty 2, returns the unimpressed lines
	/// with no bonus. Otherwise the bonus grows with the gap: level 1 gets 10 at difficulty 2 and
	/// 20 at 3, level 2 gets 5 and 10, and level 3 gets 5 at 3.
	/// </summary>
	int[] GetCandidateLikesRestaurant(int uniqueRestaurantNumber)
	{
		//This gives us our score for a harder restaurant choice
		//The 4* only
		if(Top.candidate.successLevel == 4)
		{
			//Unimpressed - we cant go any higher
			if(Top.dateVenueDifficulty < 3)
			{
				return unimpressed3Star;
			}
		}
		//3* only
		else if(Top.candidate.successLevel == 3)
		{
			//Unimpressed - we cant go any higher
			if(Top.dateVenueDifficulty < 2)
			{
				return unimpressed2Star;
			}
		}
		
		//1* Not impressed
		if(Top.candidate.successLevel == 1)
		{
			//Upgrade = Uniprssed (1 high-end)
			if(Top.dateVenueDifficulty == 2)
			{
				scoreForHarderRestaurant = 10;
			}
			//Upgrade = Expensive (last high-end)
			else if(Top.dateVenueDifficulty == 3)
			{
				scoreForHarderRestaurant = 20;
			}
		}
		
		//2* OK
		if(Top.candidate.successLevel == 2)
		{
			//Upgrade = Good
			if(Top.dateVenueDifficulty == 2)
			{
				scoreForHarderRestaurant = 5;
			}//Upgrade = Excellent
			else if(Top.dateVenueDifficulty == 3)
			{
				scoreForHarderRestaurant = 10;
			}
		}
		
		//3* food+ 2* atmos - Good
		if(Top.candidate.successLevel == 3)
		{
			//Upgrade = Excellent
			if(Top.dateVenueDifficulty == 3)
			{
				scoreForHarderRestaurant = 5;
			}
		}
		
		
		//This show me the dialogue to play based on the uniqueness of the restaurant and whether we have a harder restaurant to deal with
		if(scoreForHarderRestaurant > 0)
		{
			return GetHardRestaurantConversation(uniqueRestaurantNumber);
		}
		else
		{
			return GetPositiveConversation(uniqueRestaurantNumber);
		}
	}

	int[] GetPositiveConversation(int uniqueRestaurantNumber)
	{
		if(uniqueRestaurantNumber == 1)
		{
			return positiveDate1;
		}
		else if(uniqueRestaurantNumber == 2)
		{
			return positiveDate2;
		}
		else
		{
			return positiveDate3;
		}
	}

	int[] GetHardRestaurantConversation(int uniqueRestaurantNumber)
	{
		if(uniqueRestaurantNumber == 1)
		{
			return harderRestaurant1;
		}
		else if(uniqueRestaurantNumber == 2)
		{
			return harderRestaurant2;
		}
		else
		{
			return harderRestaurant3;
		}
	}
}
