/*
 * Wraps the rock-paper-scissors flirting minigame in dialogue. NextLine steps through the intro
 * lines, populating the game, two further turns and FinishedGame. It then plays one of seven
 * result line pairs, chosen by a gameScore from -3 to 3, and EndOfDialogue counts any score of
 * zero or more as success.
 */
using UnityEngine;

public class FlirtingGame : MonoBehaviour {

	public RestaurantFlow restaurantFlow;
	public RockPaperScissors rockPaperScissors;
    private int lineNumber;
    private int dialogueSequence;
    /// <summary>
    /// Public and not written in this class; it is read in sequence 5 and by EndOfDialogue.
    /// </summary>
    public int gameScore;
    private int[] start = { 1,2,3,4,5 };
    private int[] dGreen = { 6,7 };
    private int[] lGreen = { 8,9 };
    private int[] green = { 10,11 };
    private int[] yellow = { 12,13 };
    private int[] red = { 14,15 };
    private int[] lRed = { 16,17 };
    private int[] dRed = { 18,19 };
    public int difficultyLevel = 1;

	
	public void StartDialogue()
    {
        dialogueSequence = 0 ;
        lineNumber = 0 ;
        NGUITools.SetActive(rockPaperScissors.gameObject, false);
        difficultyLevel = Top.dateVenueDifficulty;
        
		ConversationTools.NewConversation( ref ConversationData.flirting_game, gameObject);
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
		case 0: 
			// The sound plays only with the first intro line.
			if(lineNumber == 0) 
			{
				restaurantFlow.PlaySoundEffect( rockPaperScissors.somethingInEyeAudio );
			}
			SayLine( start );
			break ;// sequence 0 - default
		case 1:
            rockPaperScissors.Populate();
            // Sequences 1 to 3 bump dialogueSequence without calling NextLine, so each later
            // NextLine call drives exactly one game step.
            dialogueSequence ++;
			break ;// sequence 1 - default
		case 2:
			rockPaperScissors.NextTurn();
            dialogueSequence ++;
			break ;// sequence 2 - default
		case 3:
            rockPaperScissors.NextTurn();
            dialogueSequence ++;
			break ;// sequence 3 - default
		case 4:
			rockPaperScissors.FinishedGame();
            // FinishedGame and the first result line run in the same call.
            NextSequence();
			break ;// sequence 4 - default
        case 5:
            switch (gameScore)
            {
                case 3:
                    SayLine(dGreen);
                    break;
                case 2:
                    SayLine(lGreen);
                    break;
                case 1:
                    SayLine(green);
                    break;
                case 0:
                    SayLine(yellow);
                    break;
                case -1:
                    SayLine(red);
                    break;
                case -2:
                    SayLine(lRed);
                    break;
                case -3:
                    SayLine(dRed);
                    break;
                // A score outside -3..3 is only logged, and no line is spoken.
                default:
                Debug.Log("Error with RPS score: "+gameScore);
                    break;
            }
            break;
        case 6:
            EndOfDialogue();
            break;// end
        default:
            print ("error in conversation sequence");
            break ;
        }
    }
    public void EndOfDialogue()
    {
        // Zero counts as success; for example, a score of 0 plays the yellow lines and still
        // passes.
        restaurantFlow.avatarDateMiddleMiniGameSuccess = (gameScore >= 0);
        print ("EndOfDialogue");
        restaurantFlow.MoveFlowOn();
    }
}
