/*
 * Runs the after-date taxi conversation between client and candidate, then sends the game to the
 * next stage. Populate resets state, turns the two date scores into levels from -2 to 2 using a
 * threshold table, sets up the static MiniConvTools and starts the dialogue. NextLine is a state
 * machine on dialogueSequence, advanced by SayLine, the AutoNextLine coroutine and the final
 * choice bubble, which leads back into Choice. Red, Yellow and Green pick the client line and the
 * candidate reaction arrays. NextScreen reads clientChoice, candidateAnswer and the date count to
 * choose a Flow step and close the date analytics.
 */
using UnityEngine;
using System.Collections;

public class TaxiHomeScreen : MonoBehaviour 
{
	public FlowDate flowDate;
	public MiniConvTools miniConvTools;
	
	
	//Animation

	public Animation taxiAnim;

	//Background
	public UISprite background;
	
	//Characters
	public CharacterBody client;
	public CharacterBody candidate;
	
	//Speech Bubbles
	public SpeechBubble clientBubble;
	public SpeechBubble candidateBubble;
	
	//Speech Dialogue
	int lineNumber = 0;
	/// <summary>
	/// Selects the NextLine step: 0 to 6 is the normal path and 10 to 12 the bad-date path.
	/// lineNumber above is the index into whichever array SayLine is speaking.
	/// </summary>
	int dialogueSequence = 0;
	
	public Earpiece earpiece;
	public VocalTools vocalTools;
	
	//Cat point button
	public UIButton catButton;
	/// <summary>
	/// Starts at 10 and is replaced in Populate only when the table row exists; otherwise it keeps
	/// its last value.
	/// </summary>
	int catCoins = 10;
	public AudioClip[] catAudioClip;
	
	public FinalChoiceBubble finalChoiceBubble;
	
	//Next Button
	public UIButton nextButton;

	//Audio
	public AudioClip taxiAudio;
	public AudioClip choiceBubbleAppear;
	public AudioSource ambiance;
	public AudioSource audioSource;
		
	//Positive, mixed and negative replies.
	int[] clientThoughtDR = new int[] {2};
	/// <summary>
	/// Each array lists line IDs passed one at a time to MiniConvTools.NextLine. The suffixes DG,
	/// LG, Y, LR and DR are chosen by the switches below for levels 2, 1, 0, -1 and -2.
	/// </summary>
	int[] clientThoughtLR = new int[] {3};
	int[] clientThoughtY = new int[] {4};
	int[] clientThoughtLG = new int[] {5};
	int[] clientThoughtDG = new int[] {6};
	
	int[] clientFriends = new int[] {8};
	int[] candidateFriendsDR = new int[] {9,10};
	int[] candidateFriendsLR = new int[] {11,12};
	int[] candidateFriendsY = new int[] {13,14};
	int[] candidateFriendsLG = new int[] {15,16};
	int[] candidateFriendsDG = new int[] {17,18};
	
	int[] clientAgain = new int[] {19};
	int[] candidateAgainDR = new int[] {20,21};
	int[] candidateAgainLR = new int[] {22,23};
	int[] candidateAgainLG = new int[] {29,30};
	int[] candidateAgainDG = new int[] {31,32};
	int[] candidateAgainY = new int[] {24};
	/// <summary>
	/// candidateAgainY is the only reaction that sets candidateMeh; YPos and YNeg are the
	/// follow-ups spoken after the player answers the Beg bubble.
	/// </summary>
	int[] candidateAgainYPos = new int[] {25,26};
	int[] candidateAgainYNeg = new int[] {27,28};
	
	int[] clientGoOut = new int[] {33};
	int[] candidateGoOutDR = new int[] {34,35};
	int[] candidateGoOutLR = new int[] {36,37};
	int[] candidateGoOutY = new int[] {38,39};
	int[] candidateGoOutLG = new int[] {40,41};
	int[] candidateGoOutDG = new int[] {42,43};

	int[] clientAbandon = new int[] {44};
	/// <summary>
	/// The Date3 set replaces the GoOut set in Green once the candidate has had two or more dates.
	/// </summary>
	int[] candidateDate3DR = new int[] {45,46};
	int[] candidateDate3LR = new int[] {47,48};
	int[] candidateDate3Y = new int[] {49,50};
	int[] candidateDate3LG = new int[] {51,52};
	int[] candidateDate3DG = new int[] {53,54};

	//Replies added into by the choice above, depending on scores associated with the data base.
	int[] choiceSpeech;
	/// <summary>
	/// choiceSpeech holds the client's line, or the Beg follow-up after step 4; reactionSpeech
	/// holds the candidate's reply spoken at step 3.
	/// </summary>
	int[] reactionSpeech;

	//Scores
	public int dateScoreClient = 0;
	public int dateScoreCandidate = 0;
	/// <summary>
	/// clientOpinion and candidateAnswer are levels from -2 to 2 set in Populate; clientChoice is 0
	/// for Red, 1 for Yellow and 2 for Green.
	/// </summary>
	int clientOpinion = 0;
	int clientChoice = 0;
	int candidateAnswer = 0;

	public bool useFakeScores = false;
	public int fakeClientScore = 0;
	public int fakeCandidateScore = 0;
	public int fakeNoOfDates = 2;
	public bool fakeBadDate = false;

	/// <summary>
	/// Set only by Yellow when candidateAnswer is 0; it makes step 4 show the Beg bubble instead of
	/// leaving.
	/// </summary>
	bool candidateMeh = false;
	
	//Initialize
	public void Populate()
	{

		// All conversation state is reset here, so Populate must run before each taxi scene and
		// before NextLine.
		lineNumber = 0;
		dialogueSequence = 0;
		
		dateScoreClient = 0;
		dateScoreCandidate = 0;
		
		clientOpinion = 0;
		clientChoice = 0;
		candidateAnswer = 0;
		candidateMeh = false;

		clientBubble.Hide();
		candidateBubble.Hide();
		
		finalChoiceBubble.target = gameObject;
		finalChoiceBubble.bubble.Hide();
		
		//Enable Cat Button randomly
		int rand = Random.Range(0,10);

		// Random.Range with integers excludes the upper bound, so rand is 0 to 9 and only 8 or 9
		// show the button: about 2 times in 10.
		if(rand > 7)
		{
			NGUITools.SetActive(catButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(catButton.gameObject, false);
		}

		//MiniConvTools
		MiniConvTools.NewConversation (ref ConversationData.proposal, gameObject);
		
		// MiniConvTools holds these in static fields, so they are reassigned on every Populate
		// before any line is spoken.
		MiniConvTools.clientBody = client;
		MiniConvTools.candidateBody = candidate;
		MiniConvTools.clientBubble = clientBubble;
		MiniConvTools.candidateBubble = candidateBubble;
		MiniConvTools.vocalTools = vocalTools;
		
		MiniConvTools.nextButton = nextButton;
		
		MiniConvTools.candidatePresent = true;
		MiniConvTools.HideNextButton ();

		// Reset for this date; only Green sets it back to true, when candidateAnswer is 2.
		Top.candidate.candidateReallyGoodDate = false;

		//Get Scores
		dateScoreClient = flowDate.restaurantFlow.dateScoring.clientScore;
		dateScoreCandidate = flowDate.restaurantFlow.dateScoring.candidateScore;

		//Proposal_thresholds_scoring columns depend on each character's success level, rows 1 to 4 hold the thresholds.
		int clientColumn = 2 + (Top.client.successLevel - 1);
		// successLevel 1 reads column 2 and successLevel 3 reads column 4, so levels start at 1.
		int candidateColumn = 2 + (Top.candidate.successLevel - 1);
		
		// The first of rows 1 to 4 whose threshold the score reaches sets the level. For example,
		// a score below rows 1 and 2 but at least row 3 gives 0, and one below all four gives -2.
		// Each cell goes through int.Parse, so a non-numeric cell throws.
		if(dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[1][clientColumn]))
		{
			clientOpinion = 2;
		}
		else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[2][clientColumn]))
		{
			clientOpinion = 1;
		}
		else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[3][clientColumn]))
		{
			clientOpinion = 0;
		}
		else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[4][clientColumn]))
		{
			clientOpinion = -1;
		}
		else
		{
			clientOpinion = -2;
		}
		
		// The same cascade as for the client, applied to the candidate's score and column.
		if(dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[1][candidateColumn]))
		{
			candidateAnswer = 2;
		}
		else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[2][candidateColumn]))
		{
			candidateAnswer = 1;
		}
		else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[3][candidateColumn]))
		{
			candidateAnswer = 0;
		}
		else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[4][candidateColumn]))
		{
			candidateAnswer = -1;
		}
		else
		{
			candidateAnswer = -2;
		}
		
		//Load Characters from Top.
		client.character = Top.client;
		client.GenerateCharacter();
		
		candidate.character = Top.candidate;
		candidate.GenerateCharacter();
		 
		//Play taxi animation.
		taxiAnim.Play();

		//Play taxi sounds
		audioSource.clip = taxiAudio;
		audioSource.Play();
		
		// On a bad date the candidate is hidden and the dialogue starts at step 10, which ends in
		// NextScreen's dump branch.
		if(flowDate.restaurantFlow.dateScoring.badDate)	//bad date so don't show candidate and play bad date conversation
		{
			//Hide candidate.
			NGUITools.SetActive(candidate.gameObject, false);
			
			dialogueSequence = 10;
		}
		else
		{
			//show candidate
			NGUITools.SetActive(candidate.gameObject, true);

			dialogueSequence = 0;
		}

		//Start Dialogue
		NextLine();


		//Analytics
		//Restaurant
		Top.Stats.Analytics.AddDateCompleteParameter("Lies Told", flowDate.restaurantFlow.dateScoring.lies.ToString());
		// These parameters are added now and sent later, when NextScreen calls DateComplete.
		Top.Stats.Analytics.AddDateCompleteParameter("Strikes", flowDate.restaurantFlow.dateScoring.candidateStrikes.ToString());

		//Update cat coins from coins table and difficulty
		string[] cat_coins = ConversationData.GetRowFromID("#date_cat_button", ConversationData.date_event_scoring);		
		
		// The cat reward column is 1 plus difficulty minus 1, so difficulty 2 reads column 2;
		// without the row, catCoins is left as it was.
		if(cat_coins != null)
		{
			catCoins = int.Parse(cat_coins[1 + (Top.dateVenueDifficulty - 1)]);		
		}


	}//End Populate
	

	/// <summary>
	/// Speaks the current entry and advances lineNumber; once the array is used up it moves to the
	/// next step and recurses into NextLine. For clientThoughtDG {6}, the first call speaks 6 and
	/// sets lineNumber to 1. The next call finds 1 not below 1, moves dialogueSequence from 1 to 2
	/// and shows the choice bubble.
	/// </summary>
	void SayLine (int[] arrayUsed)
	{
		if(lineNumber < arrayUsed.Length)
		{
			MiniConvTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			dialogueSequence++;
			lineNumber = 0;
			NextLine();
		}
	}//End SayLine
	
	//Dialogue text
	public void NextLine()
	{
		switch (dialogueSequence)
		{
			case 0:
				MiniConvTools.AnimClient("characterAnim_enter_stand");
				MiniConvTools.AnimCandidate("characterAnim_enter_stand");

				flowDate.vocalTools.StopAll();

				MiniConvTools.HideNextButton ();
				// The step is advanced before the 2 second wait, so the delayed NextLine lands on
				// step 1 while the entry animation plays and the next button stays hidden.
				StartCoroutine(AutoNextLine(2.0f));

				dialogueSequence++;
			break;
			
			case 1:
				// An opinion outside -2 to 2 only logs a warning, leaving the dialogue on step 1.
				switch(clientOpinion)
				{
				case 2:
					SayLine (clientThoughtDG);
					break;
				case 1:
					SayLine (clientThoughtLG);
					break;
				case 0:
					SayLine (clientThoughtY);
					break;
				case -1:
					SayLine (clientThoughtLR);
					break;
				case -2:
					SayLine (clientThoughtDR);
					break;
				default:
					Debug.LogWarning("Error with client date score");
					break;
				}
			break;
			
			case 2:
				MiniConvTools.HideNextButton ();
			
				bool hideBonD = false;
				bool hideDump = false;
			
				// For example, opinion -1 with 3 previous dates shows Bond, because the date count
				// overrides, but hides Dump. Opinion 0 with 1 date hides Bond and shows Dump.
				if(clientOpinion >= 1)
				{
					//Show "Bond with Day"
					hideBonD = false;
				}
				else 
				{
					//Hide "Bond with Day"
					hideBonD = true;
				}

				//Show BonD if candidate has been on 2 dates so far.
				if(Top.candidate.candidateNoOfDates >= 2)
				{
					hideBonD = false;
				}

				if(clientOpinion >= 0 && Top.candidate.candidateNoOfDates < 2)
				{
					//Show "Dump"
					hideDump = false;
				}
				else
				{
					//Hide "Dump"
					hideDump = true;
				}
			
				// Passes this object to the bubble; the player's pick comes back through Choice,
				// which reads chosenButtonScore.
				finalChoiceBubble.Choice(gameObject, hideBonD, hideDump);
				//Play Sound
				audioSource.PlayOneShot(choiceBubbleAppear);
				
				//Hide cat button
				NGUITools.SetActive(catButton.gameObject, false);
			
				// Moving to 3 here is what makes Choice take its first branch.
				dialogueSequence++;
			break;
			
			case 3:
				// The reaction starts at index 0 because the choice handlers reset lineNumber
				// after the client's single line.
				SayLine (reactionSpeech);
			break;
			
			case 4:
				// The next button is hidden so the only way forward is the Beg bubble, whose
				// answer reaches Choice while dialogueSequence is 4.
				if(candidateMeh)
				{
					NGUITools.SetActive(nextButton.gameObject, false);
					finalChoiceBubble.Beg(gameObject);
				}
				else
				{
					NextScreen ();
				}
			break;
			
			case 5:
				// Continues choiceSpeech from index 1, since Choice already spoke index 0.
				SayLine (choiceSpeech);
			break;
			
			case 6:
				NextScreen ();
			break;
			
			// Bad-date path: sad entry, a 2 second pause, the clientAbandon lines, then
			// NextScreen.
			case 10:
				MiniConvTools.AnimClient("characterAnim_enter_stand_sad");
			
				MiniConvTools.HideNextButton ();
				StartCoroutine(AutoNextLine(2.0f));
				
				dialogueSequence++;
			break;
			
			case 11:
				SayLine (clientAbandon);
			break;

			case 12:
				NextScreen ();
			break;

			default:
				print("error in conversation sequence");
			break;
		}
	}//End NextLine

	/// <summary>
	/// dialogueSequence tells which bubble is being answered: 3 for the final choice, 4 for the Beg
	/// bubble.
	/// </summary>
	public void Choice()
	{
		earpiece.Play ();
		
		switch (dialogueSequence)
		{
			case 3:
				// Score 2 picks Green, 0 picks Yellow and any other value picks Red.
				if(finalChoiceBubble.chosenButtonScore == 2)
				{
					Green ();
				}
				else if(finalChoiceBubble.chosenButtonScore == 0)
				{
					Yellow ();
				}
				else
				{
					Red ();
				}
			break;
			
			case 4:
				// With score 2, candidateAnswer becomes 0 while clientChoice stays 1, so
				// NextScreen gives "See Again" and Flow(10). With -2, clientChoice becomes 0,
				// which leads to Flow(20).
				if(finalChoiceBubble.chosenButtonScore == 2)
				{
					choiceSpeech = candidateAgainYPos;
					candidateAnswer = 0;
				}
				else if(finalChoiceBubble.chosenButtonScore == -2)
				{
					choiceSpeech = candidateAgainYNeg;
					clientChoice = 0;
					
				}
				// Speaks index 0 and leaves lineNumber at 1. Step 5 then speaks index 1, and the
				// call after that reaches step 6 and NextScreen. For example, YPos speaks 25 here
				// and 26 at step 5.
				SayLine (choiceSpeech);
			
				dialogueSequence++;
			break;

			default:
				Debug.Log("Error in dialogue sequence :" + dialogueSequence);
			break;
		
		}
	}//End Choice
	
	/// <summary>
	/// Sets the friends outcome and queues the matching candidate reaction.
	/// </summary>
	public void Red()//client makes friends with candidate
	{
		clientChoice = 0;
		
		choiceSpeech = clientFriends;
		
		switch (candidateAnswer)
		{
			case 2:
				reactionSpeech = candidateFriendsDG;
			break;
			case 1:
				reactionSpeech = candidateFriendsLG;
			break;
			case 0:
				reactionSpeech = candidateFriendsY;
			break;
			case -1:
				reactionSpeech = candidateFriendsLR;
			break;
			case -2:
				reactionSpeech = candidateFriendsDR;
			break;
			default:
				Debug.LogWarning("Error with scoring");
			break;
		}

		SayLine (choiceSpeech);
		// After the client's single line, lineNumber returns to 0 so step 3 speaks reactionSpeech
		// from its first entry.
		lineNumber = 0;
	}//End Void Red
	
	public void Yellow()//Meh Ball
	{
		clientChoice = 1;
		
		choiceSpeech = clientAgain;
		
		switch (candidateAnswer)
		{
			case 2:
				reactionSpeech = candidateAgainDG;
			break;
			case 1:
				reactionSpeech = candidateAgainLG;
			break;
			case 0:
				reactionSpeech = candidateAgainY;
				// Only a neutral candidate answer to the client's "again" line opens the Beg
				// exchange at step 4.
				candidateMeh = true;
			break;
			case -1:
				reactionSpeech = candidateAgainLR;
			break;
			case -2:
				reactionSpeech = candidateAgainDR;
			break;
			default:
				Debug.LogWarning("Error with scoring");
			break;
		}
		
		SayLine (choiceSpeech);
		lineNumber = 0;
	}//End Yellow
	
	public void Green()//Candidate asked out on a 2nd date
	{
		clientChoice = 2;
		
		choiceSpeech = clientGoOut;
		
		//Check to see if candidate has been on 2+ dates.
		if(Top.candidate.candidateNoOfDates >= 2)
		{
			// With two or more dates, the Date3 reactions are used; a level of 2 also marks a
			// really good date.
			switch (candidateAnswer)
			{
			case 2:
				reactionSpeech = candidateDate3DG;
				Top.candidate.candidateReallyGoodDate = true;
				break;
			case 1:
				reactionSpeech = candidateDate3LG;
				break;
			case 0:
				reactionSpeech = candidateDate3Y;
				break;
			case -1:
				reactionSpeech = candidateDate3LR;
				break;
			case -2:
				reactionSpeech = candidateDate3DR;
				break;
			default:
				Debug.LogWarning("Error with scoring");
				break;
			}
		}
		else
		{
			switch (candidateAnswer)
			{
			case 2:
				reactionSpeech = candidateGoOutDG;
				Top.candidate.candidateReallyGoodDate = true;
				break;
			case 1:
				reactionSpeech = candidateGoOutLG;
				break;
			case 0:
				reactionSpeech = candidateGoOutY;
				break;
			case -1:
				reactionSpeech = candidateGoOutLR;
				break;
			case -2:
				reactionSpeech = candidateGoOutDR;
				break;
			default:
				Debug.LogWarning("Error with scoring");
				break;
			}
		}
		
		SayLine (choiceSpeech);
		lineNumber = 0;
	}//End Green
	
	public void NextScreen()
	{
		// A bad date takes the dump step whatever clientChoice holds.
		if(flowDate.restaurantFlow.dateScoring.badDate)
		{
			Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Dumped");
			flowDate.Flow(30); //dump candidate
		}
		else if (clientChoice == 0)	
		{
			Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Reject Candidate");
			flowDate.Flow(20); //bond with candidate
		}
		else if (clientChoice == 1)
		{
			// After Yellow, any negative candidate level dumps; 0 or higher sets up a second date.
			if(candidateAnswer < 0)
			{
				Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Dumped");
				flowDate.Flow(30); //dump candidate				
			}
			else
			{
				Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "See Again");
				flowDate.Flow (10); //setup a 2nd date	
			}
		}
		else if (clientChoice == 2)
		{
			//After 2 dates, go out only if the candidate scored the date well enough.
			if(Top.candidate.candidateNoOfDates >= 2)
			{
				if(candidateAnswer >= 1)
				{
					Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
					flowDate.Flow (40); //go out on the third date	
				}
				else
				{
					//Dump candidate
					Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Dumped");
					flowDate.Flow(30); //dump candidate
				}
			}
			else
			{
				// With fewer than two dates, levels 1 and 2 go out and levels 0 to -2 dump, the
				// same cut as the two-date branch above.
				switch(candidateAnswer)
				{
				case 1:
				case 2:
					Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
					flowDate.Flow (40); //go out	
					break;
				case 0:
				case -1:
				case -2:
					
					Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Dumped");
					flowDate.Flow(30); //dump candidate
					break;
				default:
					Debug.LogWarning("error with date level");
					break;
				}
			}
		}
		else
		{
			Debug.LogWarning("Error with date level");
		}

		//End Date
		Top.Stats.Analytics.EndDateLength();
		// Runs after every branch, including the warning ones, so the date's analytics are always
		// closed once NextScreen is called.
		Top.Stats.Analytics.DateComplete();
	}//End Next Screen
	
	/// <summary>
	/// Lets the entry animation play for the given delay before NextLine runs again; it is started
	/// on steps 0 and 10.
	/// </summary>
	IEnumerator AutoNextLine(float delay)
	{
		yield return new WaitForSeconds(delay);
		NextLine ();
	}//End Auto Next Line
	
	public void CatButton()
	{
		//Play Random Sound
		if(ToolBox.RandomBool())
		{	
			// RandomBool picks one of the first two clips, so catAudioClip needs at least two
			// entries.
			audioSource.PlayOneShot(catAudioClip[0]);
		}
		else
		{
			audioSource.PlayOneShot(catAudioClip[1]);
		}

		//Coins
		flowDate.flowTop.sfxAudioSource.PlayOneShot(flowDate.restaurantFlow.moneyAudioClip);
		
		//Hide cat button
		NGUITools.SetActive(catButton.gameObject, false);
		
		//Give coins to player
		Top.AddCoinsToPlayer((uint)catCoins);

		//Record with stats
		Top.Stats.UpdateStat("Cat Bonus");

		// The check follows UpdateStat, so the press that brings the count to 25 unlocks the
		// achievement.
		if (Top.Stats.GetStatValue ("Cat Bonus") >= 25) {
			Top.UnlockAchievement("#achievement15");
		}
	}//End Cat Button

}
