/*
 * Runs the ex-partner minigame: a generated ex appears and talks, then the player chooses whether
 * to tell the truth or lie about them. dialogueSequence drives NextLine through ranges of stages.
 * Stages 0 to 3 lead up to the choice bubble and 10 to 12 are the truth path. Stages 20 and 21
 * open the lie path, which branches to 30 and 31 for a good lie, or to 40 through 44, where the ex
 * comes back, for a bad one. Choice, GoodLie, BadLie and CancelLie jump the sequence, and badLiar
 * and likesEx decide what EndOfDialogue reports to restaurantFlow.
 */
using UnityEngine;
using System.Collections;

public class ExPartner : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
    
    public AudioClip exEnterAudio;

    private int lineNumber;
    private int dialogueSequence;
	
    private bool badLiar;
	public bool toldTheTruth = true;
    /// <summary>
    /// True when the candidate's pRom flag is false. It picks the candidate's reaction on the truth
    /// path and the success result after a bad lie.
    /// </summary>
    private bool likesEx;
    
    private bool showingPersonalityUI;
    
	private int[] start = { 1,2,3,4,5,6,7 };
	private int[] question = { 8 };
	/// <summary>
	/// Passed to the choice bubble together with the options.
	/// </summary>
	private int choice = 9;

	private int[] truthClient = { 10 };
	private int[] truthCandidatePositive = { 11,12 };
	private int[] truthCandidateNegative = { 13,14 };
	
	private int[] lieClient = { 15 };
	private int[] lieCandidatePositive = { 19,20 };
	private int[] anyway = { 21 };
	private int[] exIsBack = { 22 };
	private int[] lieCandidateNegative = { 25,26 };
    
    public void MakeNewEx()
    {        
        restaurantFlow.exBody.character = ScriptableObject.CreateInstance<Character>();
        
        // If the client's likesNumber is 2, the ex gets a random 0 or 1; any other value is copied
        // unchanged.
        int optionalLikes = 0;
        if(Top.client.likesNumber == 2)
        {
            optionalLikes = Random.Range(0,2);
        }
        else
        {
            optionalLikes = Top.client.likesNumber;
        }
        
        //set the ex's important attributes as the same as the right or wrong choice
        restaurantFlow.exBody.character.NewSpecificCharacter(optionalLikes, 
                                                                     Top.client.stereotypeNumber, 
                                                                     0, 
                                                                     3);
        restaurantFlow.exBody.GenerateCharacter();
		restaurantFlow.exBody.charAnim.idleAnimate = true; // start idle animation
    }

	public void StartDialogue() 
	{
        MakeNewEx(); 
		dialogueSequence = 0 ;
		lineNumber = 0 ;
		toldTheTruth = true;
		badLiar = false;
		likesEx = !Top.candidate.pRom;
		
		// Random.Range with ints excludes the maximum, so the client's lie line is one of 15 to 18
		// and the ex's return line is one of 22 to 24. These picks overwrite the single element of
		// each array.
		lieClient[0] = Random.Range(15, 19);
		exIsBack[0] = Random.Range(22, 25);
		
		ConversationTools.NewConversation( ref ConversationData.ex_partner, gameObject) ;
        NextLine();
	}
	
	void SayLine( int[] arrayUsed )
	{
		if( lineNumber < arrayUsed.Length )
		{
			ConversationTools.NextLine( arrayUsed[lineNumber] ) ;
			lineNumber ++ ;
		}
		else
		{
			NextSequence();
		}
	}
    
    public void JumpToSequence(int sequenceNumber)
    {
        dialogueSequence = sequenceNumber;
        lineNumber = 0;
        NextLine();
    }

    public void NextSequence()
    {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

	public void NextLine()
	{
		switch( dialogueSequence )
		{
		case 0: // sequence 0 - start dialogue
			NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
            ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
            restaurantFlow.PlaySoundEffect(exEnterAudio);
			// The coroutine waits two seconds for the entrance, moves to sequence 1 and speaks its
			// first line, then shows Next.
			StartCoroutine( ExEnterSequence() );
			break ;
		case 1:
			SayLine( start );// sequence 1 - converse
			break ;
        
        case 2: // sequence 2 - question
			restaurantFlow.exBody.charAnim.idleAnimate = false;
			ConversationTools.AnimExPartner("characterAnim_exit_ex");
			SayLine( question );
			// The sequence is bumped to 3 while the question line shows, so the next NextLine call
			// opens the choices instead of calling the question again.
			dialogueSequence ++;
			break ;
        case 3: // sequence 3 - choice
			// Personality icons appear only once they are unlocked. showingPersonalityUI records
			// this so that sequences 10 and 20 can remove them on their first line.
			if(Progression.personalityConversationsUnlocked)
			{
				restaurantFlow.candidatePersIcons.Fill(Top.candidate);
				restaurantFlow.candidatePersIcons.TurnOffBackings();
				restaurantFlow.candidatePersIcons.Enter();
				restaurantFlow.candidatePersIcons.PulseIcon(4);
				showingPersonalityUI = true;
			}
			
			string[] chooseOptions = new string[]
			{
                ConversationData.gameText["#expartner01"],
                ConversationData.gameText["#expartner02"]
			};
			
			// Index-aligned with chooseOptions, so the first option is the truthful one; Choice
			// reads the picked flag back through chosenButtonTruth.
			bool[] truthOrLie = new bool[]
			{ 
				true,
				false
            };
			
            restaurantFlow.choiceBubble.Populate( ref chooseOptions, ref truthOrLie, gameObject, choice);
			
			break ;
		case 10:
			if(lineNumber == 0)
			{
				if(showingPersonalityUI) restaurantFlow.candidatePersIcons.Exit();
			}
			SayLine( truthClient );
			break ;
        
        case 11:
            if(likesEx)
            {
				// A success is recorded only on the first positive line, not on each one.
				if(lineNumber == 0)
					Top.Stats.Analytics.MiniGamePlayed("Ex Partner", true);
				
				SayLine( truthCandidatePositive );
            }
            else
            {                
                SayLine( truthCandidateNegative );
            }
			break ;
		
		case 12: // end
			EndOfDialogue();
			break ;
			
		case 20:
			if(lineNumber == 0)
			{
				if(showingPersonalityUI) restaurantFlow.candidatePersIcons.Exit();
			}
			SayLine( lieClient );
			break ;
			
		case 21:
			
			if(!badLiar)
			{
				// JumpToSequence calls NextLine at once, so the first line of the chosen branch is
				// spoken in this same call.
				JumpToSequence(30);
			}
			else
			{
				JumpToSequence(40);
			}
			break ;
			
		case 30: // good liar
			SayLine( lieCandidatePositive );
			break ;
		case 31: // end
			EndOfDialogue();
			break ;
			
		case 40: // bad liar
			SayLine( anyway );
			break ;
		
		case 41: // ex comes back
			// This repeats the entrance from sequence 0, and ExEnterSequence then moves to 42
			// after two seconds.
			ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
			StartCoroutine( ExEnterSequence() );
			break ;
		
		case 42:
			SayLine( exIsBack );
			break;
		case 43:
			SayLine(lieCandidateNegative);
			break;
		case 44: // end
			EndOfDialogue();
			break ;
		
        default:
            print ("error in conversation sequence");
            break ;
        }
	}
	
	/// <summary>
	/// Shared by sequences 0 and 41. It advances to the following sequence number itself, so it
	/// must only be started from a stage whose next number is the intended one.
	/// </summary>
	IEnumerator ExEnterSequence()
	{
			yield return new WaitForSeconds(2);
        dialogueSequence ++ ;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
	
	
	public void EndOfDialogue()
	{
		// Only a bad liar can succeed here, and only if the candidate likes the ex. Truthful and
		// good-lie endings set avatarDateMiddleMiniGame to -1 and success to false.
		if(badLiar)
		{
			restaurantFlow.avatarDateMiddleMiniGameSuccess = likesEx;
		}
		else
		{
			restaurantFlow.avatarDateMiddleMiniGame = -1;
			restaurantFlow.avatarDateMiddleMiniGameSuccess = false;
		}
        
        print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
	
	#region callbacks
	
	/// <summary>
	/// Both lie results start at sequence 20, and badLiar decides at sequence 21 which branch
	/// follows.
	/// </summary>
	public void GoodLie()
	{
		JumpToSequence(20);
		Top.Stats.Analytics.MiniGamePlayed("Ex Partner", true);
	}
	
	public void BadLie()
	{
		badLiar = true;
		JumpToSequence(20);
				
		Top.Stats.Analytics.MiniGamePlayed("Ex Partner", false);
		Progression.miniGamesFailed[0] = true;
		Progression.CheckAndUnlockMiniGameFailedAchievement();
	}
	
	public void CancelLie()
	{
		// Cancelling brings the choice bubble back only while the choices are up, at sequence 3.
		switch( dialogueSequence )
		{
		case 3: // question
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break ;
		}
		
	}
	
	public void Choice()
	{
		if (restaurantFlow.choiceBubble.chosenButtonTruth) 
		{
			toldTheTruth = true;
			JumpToSequence(10);
		}
		else
		{
			// No sequence changes on a lie; the wheel of fortune receives this object, and the
			// dialogue stays at sequence 3 until GoodLie or BadLie jumps it.
			toldTheTruth = false;
			restaurantFlow.wheelOfFortune.Populate(gameObject);
		}
	}
	#endregion
}
