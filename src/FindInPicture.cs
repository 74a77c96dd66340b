/*
 * Wraps the find-in-picture minigame in dialogue: intro lines, then the picture game, then good or
 * out-of-time lines chosen by gameSuccess, and finally EndOfDialogue reports that same flag to
 * restaurantFlow. GameResult moves the dialogue from the game stage to the result stage.
 */
using UnityEngine;

public class FindInPicture : MonoBehaviour 
{
	public RestaurantFlow restaurantFlow;
    public FindInPictureGame findInPictureGame;
	
	private int lineNumber;
	private int dialogueSequence;
    private bool gameSuccess;
    
    
	
	private int[] start = {1,2,3,4};
	private int[] goodResult = {5,6,7};
	private int[] playerOutOfTime = {8,9,10};
    
    string candidateVenue = string.Empty;
    

	public void StartDialogue()
	{
		dialogueSequence = 0 ;
		lineNumber = 0 ;
       
		ConversationTools.NewConversation( ref ConversationData.find_in_picture, gameObject) ;
        // Builds a two-digit key from the 0-based stereotype, so stereotype 0 gives
        // "#findpicvenue01". Its text becomes the conversation's default string.
        string testString = string.Format("#findpicvenue{0:00}",Top.candidate.stereotypeNumber + 1);
        candidateVenue = ConversationData.gameText[testString];
        ConversationTools.defaultString = candidateVenue;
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
        dialogueSequence ++;
        lineNumber = 0;
        NextLine();
    }
    
	public void NextLine()
	{
		
		switch( dialogueSequence )
		{
		case 0: // intro
			SayLine( start );
			break ;
        case 1: // picture appears
            // No line is said here; GameResult advances the dialogue from this stage.
            findInPictureGame.Populate();
			break ;
		case 2:
			if( gameSuccess )
            {
                SayLine( goodResult );
            }
			else
            {
                SayLine( playerOutOfTime );
            }
            
			break ;
		case 3:
			EndOfDialogue();
			break ;// end
		}
	}
	
	public void  EndOfDialogue()
	{
		restaurantFlow.avatarDateMiddleMiniGameSuccess = gameSuccess;
		restaurantFlow.MoveFlowOn();
	}
    
    public void GameResult( bool success )
    {
        gameSuccess = success;
        
        NGUITools.SetActive(findInPictureGame.gameObject, false);
        // Must run while dialogueSequence is 1, so that advancing speaks the first result line.
        // gameSuccess is stored first because that line depends on it.
        NextSequence();
        
        Top.Stats.Analytics.MiniGamePlayed("Find in Picture", gameSuccess);
        
        if(!gameSuccess)
        {
            Progression.miniGamesFailed[8] = true;
            Progression.CheckAndUnlockMiniGameFailedAchievement();
        }
        
    }
}
