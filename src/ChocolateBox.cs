/*
 * Runs the chocolate-box minigame at the end of the date as a dialogue state machine advanced by
 * NextLine, with dialogueSequence selecting a stage and lineNumber walking through that stage's
 * line-ID array. First the waiter enters, and the candidate's disliked and favourite chocolates
 * are named through ConversationTools.defaultString. The game is then populated, and GameResult
 * resumes the dialogue with the waiter's exit and outcome lines chosen by gameSuccessLevel. An
 * extra favourite line plays only when foundFavourite is set, and EndOfDialogue reports success
 * when the level is above zero.
 */
using UnityEngine;
using System.Collections;

public class ChocolateBox : MonoBehaviour 
{
	public RestaurantFlow restaurantFlow;
	public ChocolateBoxGame chocolateBoxGame;
    /// <summary>
    /// Both are 0-based picks from 0 to 11, kept distinct by SetCandidatePreferences.
    /// </summary>
    public int candidateDislikeNumber;
    public int candidateFavouriteNumber;
	
	private int lineNumber;
    private int dialogueSequence;
    /// <summary>
    /// A value of 1 to 3 selects the matching good result lines; 0 or any other value falls back to
    /// the bad lines.
    /// </summary>
    private int gameSuccessLevel;
    private bool foundFavourite;
    
	 private int[] start = {1,2,3,4,5};
     private int[] candidateFavourite = {6};
	private int[] goodResult1 = {20,21};
	private int[] goodResult2 = {22,23};
	private int[] goodResult3 = {24,25};
	private int[] badResult = {26,27};
        private int[] favourite = {28};

	public void StartDialogue()
	{
		dialogueSequence = 0 ;
		lineNumber = 0 ;
		gameSuccessLevel = 0;
        SetCandidatePreferences();
        
		ConversationTools.NewConversation( ref ConversationData.chocolate_box, gameObject) ;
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

	public void NextSequence()
	{
		dialogueSequence ++ ;
		lineNumber = 0 ;
		NextLine();
	}
	
	public void NextLine()
	{
		
		switch( dialogueSequence )
		{
		case 0: // start conversation
			// Next stays hidden while the waiter enters; the coroutine shows it again and advances
			// after one second.
			restaurantFlow.waiter.Bill();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			ConversationTools.HideNextButton();        
			StartCoroutine( WaiterEnteredSequence() );
			break ;
		case 1: // introduction
            // The chocolate row is offset by one from the 0-based pick, so pick 0 reads row 1.
            // Column 3 holds a gameText key, and its text becomes the default string for the lines
            // that follow.
            string testString = ConversationData.chocolate_names[candidateDislikeNumber+1][3];
            ConversationTools.defaultString = ConversationData.gameText[testString];
            SayLine( start );
			break ;
        case 2:
            string testString2 = ConversationData.chocolate_names[candidateFavouriteNumber+1][3];
            ConversationTools.defaultString = ConversationData.gameText[testString2];
            SayLine(candidateFavourite);
            break;
        case 3:
            // No line is said here; GameResult advances the dialogue from this stage.
            chocolateBoxGame.Populate();
            break;
        case 4:
            // The waiter's exit and the first outcome line happen in the same call, because
            // NextSequence moves straight on to sequence 5.
            ExitWaiter();
            NextSequence();
            break;
        case 5: // outcome
             switch( gameSuccessLevel )
			{
			case 1:
				SayLine( goodResult1 );
				break ;
			case 2:
				SayLine( goodResult2 );
				break ;
			case 3:
				SayLine( goodResult3 );
				break ;
			case 0:
			default:
				SayLine( badResult );
				break ;
			}
            break;
        case 6:
            // When no favourite was found, this stage is skipped and the next step ends the
            // dialogue.
            if(foundFavourite)
            {
                // defaultString is set again so that the favourite line names the favourite
                // chocolate.
                string testString3 = ConversationData.chocolate_names[candidateFavouriteNumber+1][3];
                ConversationTools.defaultString = ConversationData.gameText[testString3];
                SayLine( favourite );
            }
            else
            {
            NextSequence();
            }
            break;
		case 7: 
			EndOfDialogue();
			break ;// end
		}
	}
	
	public void EndOfDialogue()
	{
		restaurantFlow.avatarDateEndMiniGameSuccess = (gameSuccessLevel > 0);
		restaurantFlow.MoveFlowOn();
	}
    
    public void GameResult( int result, bool foundFavourite )
    {
        gameSuccessLevel = result;
        this.foundFavourite = foundFavourite;
        NGUITools.SetActive(chocolateBoxGame.gameObject, false);
        // Advancing from sequence 3 runs the waiter's exit and the first outcome line at once, so
        // gameSuccessLevel and foundFavourite must be stored before this call.
        NextSequence();
        if(gameSuccessLevel > 0 )
        {
            Top.Stats.Analytics.MiniGamePlayed("Chocolate Box", true);
        }
        else
        {
            Top.Stats.Analytics.MiniGamePlayed("Chocolate Box", false);
            Progression.miniGamesFailed[14] = true;
            Progression.CheckAndUnlockMiniGameFailedAchievement();
        }
    }
    
    private void SetCandidatePreferences()
    {
        // Random.Range with ints excludes the upper bound, so both values lie in 0..11. The loop
        // redraws until the favourite differs from the dislike; for example, with a dislike of 4
        // it keeps drawing until it gets anything but 4.
        candidateDislikeNumber = Random.Range(0,12);
        candidateFavouriteNumber = candidateDislikeNumber;
        while(candidateFavouriteNumber == candidateDislikeNumber)
        {
            candidateFavouriteNumber = Random.Range(0,12);
        }
    }
	
	#region animation
	
	/// <summary>
	/// Started from sequence 0. One second after the waiter enters, it restores the Next button and
	/// advances to the introduction.
	/// </summary>
	IEnumerator WaiterEnteredSequence()
	{
			yield return new WaitForSeconds(1);
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
		NextSequence();
	}
	
	void ExitWaiter()
	{
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
	
	#endregion
}
