using UnityEngine;

/// <summary>
/// Runs the bad habit talk as a state machine. dialogueSequence picks the step, and lineNumber
/// counts the lines already said within that step.
/// </summary>
public class BadHabitConversation : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	private string[] bhs;
	private string chosenCandidateBH = string.Empty;
	private string chosenClientBH = string.Empty;
	private int clientBHScore;
	private int candidateBHScore;
	
	private int lineNumber;
	private int dialogueSequence;
	private bool badLiar;
	private bool skipToEnd;
	public bool talkedAboutBefore = false;
	private bool akwardSilence;
	
	#region Dialogue Arrays
	/// <summary>
	/// The numbers are row indices into ConversationData.bad_habit, not line counts.
	/// </summary>
	private int[] start1 = new int[]{1};
	private int[] start2 = new int[]{2};
	
	private int[] responceDR = new int[]{6,7};
	private int[] responceY = new int[]{8,9};
	private int[] responceDG = new int[]{10,11};
	
	private int[] middle1 = new int[]{12};
	private int[] middle2 = new int[]{14};
	
	private int[] reactionDR = new int[]{15,16};
	private int[] reactionY = new int[]{17,18};
	private int[] reactionDG = new int[]{19,20};
	
	private int[] sharedBadHabit = new int[]{21,22};
	
	private int[] lying = new int[]{23};
	
	private int[] sharedBefore = new int[]{3};
	private int[] veryPersonal = new int[]{4};
	
	/// <summary>
	/// Row indices sent with the choice bubbles, for the player's answer and for the guess at the
	/// date's habit.
	/// </summary>
	private int choice1 = 5;
	private int choice2 = 13;
	#endregion
	
	//Called by Dialog.RestaurantFlow.cs parent script to start conversation. If using re-using code, call this method when converation commences.
	public void StartDialogue()
	{
		dialogueSequence = 0;
		lineNumber = 0;
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		
		talkedAboutBefore = Top.candidate.hadConversation[7];
		ConversationTools.NewConversation(ref ConversationData.bad_habit, gameObject);
		chosenCandidateBH = Top.candidate.badHabit;
		ConversationTools.chosenCandidateBH = InterestOccupation.GetBadHabitString(chosenCandidateBH,(Gender)Top.candidate.genderNumber);
		
		NextLine();
	}
	
	//Called by dialogue sequence. Do not need to alter code.
	private void SayLine(int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		}
		else if (akwardSilence)
		{
			dialogueSequence = 75;
			lineNumber = 0;
			NextLine();
		}
		else if (skipToEnd)
		{
			dialogueSequence = 100;
			lineNumber = 0;
			NextLine();
		}
		else if (badLiar)
		{
			// The flag is cleared before the jump, so the lie branch at step 50 runs only once.
			badLiar = false;
			dialogueSequence = 50;
			lineNumber = 0;
			NextLine();
		}
		else
		{
			NextSequence();
		}
	}
	
	//Called after each line and each modal choice. Run next line of conversation and populate modal choice windows.
	private void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	//Called by NextButton.cs to run next line of conversation. At the end an EndOfDialogue() function is called to pass conversation (and 'Logic') back to parent script, RestaurantFlow.cs.
	public void NextLine()
	{
		switch(dialogueSequence)
		{
		case 0:
			SayLine(start1);
			break;
		case 1:
			//Candidate tells us about her bad habit
			if(Top.candidate.candidateNoOfDates < 1)
			{
				SayLine(veryPersonal);
				skipToEnd = true;
			}
			else if(talkedAboutBefore)
			{
				SayLine(sharedBefore);
				skipToEnd = true;
			}
			else
			{
				SayLine(start2);
				//Candidate reveals her BH to the client after this convo option
				Top.candidate.revealBH = true;
			}
			break;
		case 2:
			//You tell her about your bad habit.
			if(chosenCandidateBH == Top.client.badHabit)
			{
				//You have the shame of having the same BH!
				SayLine(sharedBadHabit);
				skipToEnd = true;
			}
			else
			{
				//score
				candidateBHScore = ScoreBH(chosenCandidateBH, Top.client);
				
				// The score computed here goes to the choice bubble. Choice() then overwrites it
				// with the score of the button actually picked.
				restaurantFlow.choiceBubble.Populate(candidateBHScore, this.gameObject ,choice1);
			}
			break;
		case 3:	
			//Candidates Reaction
			if(lineNumber == 1 && badLiar)
			{
				SayLine(lying);
			}
			else
			{
				switch(restaurantFlow.choiceBubble.chosenButtonScore)
				{
				// A score of 2 or 1 uses the same lines, and so does -1 or -2. ScoreBH keeps
				// scores inside -2..2, so default is reached only through chosenButtonScore.
				case 2:
					//You have told a very similar bad habit as the client
					SayLine(responceDG);
					break;
				case 1:
					SayLine(responceDG);
					break;
				case 0:
					SayLine(responceY);
					break;
				case -1:
					SayLine(responceDR);
					break;
				case -2:
					SayLine(responceDR);
					break;
				default:
					Debug.Log("error in job category");
					break;
				}
			}
			break;
		case 4:
			//Client talks about their bad habit
			SayLine(middle1);
			break;
		case 5:
			//Populate choice bubble with their bad habit and 2 random ones
			bhs = new string[3];
			
			bhs[0] = Top.client.badHabit;
			bhs[1] = RandomBH(bhs);
			bhs[2] = RandomBH(bhs);
			
			bool[] b5  = new bool[3]{true,false,false};
			string[] s5  = new string[3];
			s5[0] = InterestOccupation.GetBadHabitString(bhs[0], (Gender)Top.client.genderNumber);
			s5[1] = InterestOccupation.GetBadHabitString(bhs[1], (Gender)Top.client.genderNumber);
			s5[2] = InterestOccupation.GetBadHabitString(bhs[2], (Gender)Top.client.genderNumber);
			
			restaurantFlow.choiceBubble.Populate(ref s5, ref b5, this.gameObject, choice2);
			break;
		case 6:
			//The client reveals their true bad habit
			SayLine(middle2);
			break;
		case 7:
			//Candidates Reaction
			clientBHScore = ScoreBH(chosenClientBH, Top.candidate);
			
			switch(clientBHScore)
			{
			case 2:
				//You have told a very similar bad habit as the client
				SayLine(reactionDG);
				break;
			case 1:
				SayLine(reactionDG);
				break;
			case 0:
				SayLine(reactionY);
				break;
			case -1:
				SayLine(reactionDR);
				break;
			case -2:
				SayLine(reactionDR);
				break;
			default:
				Debug.Log("error in job category");
				break;
			}
			break;
		case 8:
			EndOfDialogue();
			break;
		// Reached from SayLine after a bad lie. It says the lying line and then ends the talk.
		case 50:
			// lying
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
			Debug.Log("error in conversation sequence");
			break;
		}
	}
	
	public void AkwardSilence()
	{
		Debug.Log("Akward");
		// Marks the topic as discussed even when it ends in silence, so later dates get the
		// sharedBefore line.
		Top.candidate.hadConversation[7] = true;
		restaurantFlow.AkwardSilence();
	}
	
	//Called at the end of the conversation. Do not need to alter code.
	public void EndOfDialogue()
	{
		Debug.Log("EndOfDialogue");
		Top.candidate.hadConversation[7] = true;
		restaurantFlow.MoveFlowOn();
	}
	
	//Modal choices --------------------------------------------
	///<summary>
	/// Called by Dialogue sequence (continue) after Player choose to say TRUTH.
	/// </summary>
	public void Truth()
	{
		NextSequence();
	}
	
	///<summary>
	/// Called by Dialogue sequence after player chooses to say LIE. Loads wheel of fortune into parents' modal window (special window for gamble/luck element of game).
	/// </summary>
	public void Lie()
	{
		restaurantFlow.wheelOfFortune.Populate(this.gameObject);
	}
	
	///<summary>
	/// Called by wheel of fortune after player wins on the wheel of fortune.
	/// </summary>
	public void GoodLie()
	{
		NextSequence();
	}
	
	///<summary>
	/// Called by Dialogue sequence after click of BAD LIE.
	/// </summary>
	public void BadLie()
	{
		badLiar = true;
		NextSequence();
		
	}
	
	///<summary>
	/// Called when a lie is cancelled. Shows the choice bubble again.
	/// </summary>
	public void CancelLie()
	{
		// Only the two choice steps reopen the bubble. Anywhere else a cancel does nothing.
		switch(dialogueSequence)
		{
		case 2:
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		case 5:
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		}
	}
	
	///<summary>
	/// Called by the choice bubble after the player picks an option.
	/// </summary>
	public void Choice()
	{
		switch(dialogueSequence)
		{
		case 2:
			candidateBHScore = restaurantFlow.choiceBubble.chosenButtonScore;
			if(restaurantFlow.choiceBubble.chosenButtonTruth)
			{
				Truth();
			}
			else
			{
				Lie();
			}
			break;
		case 5:
			// chosenButtonNumber indexes bhs, so it must line up with the order of strings given
			// at step 5.
			chosenClientBH = bhs[restaurantFlow.choiceBubble.chosenButtonNumber];
			ConversationTools.chosenClientBH = InterestOccupation.GetBadHabitString(chosenClientBH, (Gender)Top.client.genderNumber);
			if(chosenClientBH == Top.client.badHabit)
			{
				NextSequence();
			}
			else
			{
				//Back to wheel - you badguessed
				restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			}
			break;
		default :
			Debug.LogWarning("Error in Dialogue sequence: " + dialogueSequence);
			break;
		}
	}
	
	///<summary>
	/// Get random BH.
	/// </summary>
	/// <returns>The bad habit.</returns>
	private string RandomBH(string[] alreadyChosen)
	{
		// Row 0 of bad_habits is skipped. The method recurses until it finds an unused habit, so
		// it needs at least three rows that are neither pair's habit, or it never returns.
		int random = Random.Range(1, CharacterData.bad_habits.Length);
		string bh = CharacterData.bad_habits[random][0];
		
		bool found = false;
		for(int i = 0; i < alreadyChosen.Length; i++)
		{
			if(bh == alreadyChosen[i])
			{
				found = true;
			}			
		}
		
		if(bh == Top.client.badHabit ||  bh == Top.candidate.badHabit)
		{
			found = true;
		}
		
		if(!found)
		{
			return bh;
		}
		else
		{
			return RandomBH(alreadyChosen);
		}
	}
	
	/// <summary>
	/// Adds up five trait columns of the habit row, one per personality flag of the judge. Each
	/// flag picks between two adjacent columns. For example, active, not controlling, intro, old
	/// and romantic read columns 1, 4, 5, 7 and 9, because ac plus 1 skips the name column.
	/// </summary>
	private int ScoreBH(string chosen, Character judging)
	{
		int score = 0;
		int[] ac = new int[5];
		
		if(judging.pActive)
		{
			ac[0] = 0;
		}
		else
		{
			ac[0] = 1;
		}
		if(judging.pControl)
		{
			ac[1] = 2;
		}
		else
		{
			ac[1] = 3;
		}
		if(judging.pIntro)
		{
			ac[2] = 4;
		}
		else
		{
			ac[2] = 5;
		}
		if(judging.pOld)
		{
			ac[3] = 6;
		}
		else
		{
			ac[3] = 7;
		}
		if(judging.pRom)
		{
			ac[4] = 8;
		}
		else
		{
			ac[4] = 9;
		}
		
		for(int i = 0; i < 5; i++)
		{
			// Throws if chosen is not a dictionary key or the cell is not an integer.
			score += int.Parse(CharacterData.bad_habits[(int)CharacterData.badHabitDictionary[chosen]][ac[i] + 1]);
		}
		
		// Clamps to -2..2. For example, a raw sum of 4 becomes 2 and one of -3 becomes -2.
		if(score > 2)
		{
			score = 2;
		}
		else if (score < -2)
		{
			score = -2;
		}
		
		return score;
	}
	
}
