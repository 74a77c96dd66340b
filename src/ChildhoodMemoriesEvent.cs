/*
 * Runs the childhood-memories guessing minigame as a numbered dialogue state machine.
 * dialogueSequence picks which line-ID array or game action the next NextLine call handles, and
 * lineNumber indexes within that array. Sequence 0 plays the opening lines and sequence 1
 * populates the game. CorrectOutcome or IncorrectOutcome then speak a line from the chosen topic
 * and jump straight to sequence 2 or 3. retries and guessesAllowed together drive both the
 * remaining-guess display and the success flag passed to restaurantFlow, and
 * SetTopicAndPlayFirstLine must run before either outcome method because both read
 * currentTopicArray.
 */
using UnityEngine;

public class ChildhoodMemoriesEvent : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
    public ChildhoodMemories childhoodMemories;
    
    private int lineNumber;
    private int dialogueSequence;
    
    /// <summary>
    /// Set by SetTopicAndPlayFirstLine. Element 0 is the topic prompt, element 1 is spoken when the
    /// guesses run out, and element 2 is spoken on a correct guess.
    /// </summary>
    private int[] currentTopicArray;
	private int retries;
	
	private int[] start = {1,2};
	private int[] interrupt1 = {33};
	private int[] interrupt2 = {34};
	private int[] badOutcome = {35,36};
	private int[] goodOutcome = {37,38};
	
    private int[] petTopic = {3,4,5};
    private int[] vehicleTopic = {6,7,8};
    private int[] talentTopic = {9,10,11};
    private int[] natureTopic = {12,13,14};
    private int[] musicTopic = {15,16,17};
    private int[] adventureTopic = {18,19,20};
    private int[] schoolTopic = {21,22,23};
    private int[] sportTopic = {24,25,26};
    private int[] spookyTopic = {27,28,29};
    private int[] holidayTopic = {30,31,32};
    
    private int guessesAllowed = 3;
	/// <summary>
	/// Allowed guesses minus failed ones. For example, 3 allowed with 1 retry gives 2, and each
	/// AddAnotherGuess raises the result by one.
	/// </summary>
	public int GuessesRemaining
	{
		get
		{
			return guessesAllowed - retries;
		}
	}
    
	public void StartDialogue()
	{
		retries = 0;
        NGUITools.SetActive(childhoodMemories.gameObject, false);
        guessesAllowed = 3;
        childhoodMemories.SetRemainingGuesses(guessesAllowed);
        
		dialogueSequence = 0 ;
		lineNumber = 0 ;
       
        ConversationTools.NewConversation( ref ConversationData.childhood_memories, gameObject) ;
        NextLine();
        
        // Difficulty is copied after the first line is said; the game is only populated in
        // sequence 1, so the value is already in place before Populate runs.
        childhoodMemories.difficultyLevel = Top.dateVenueDifficulty;
	}

	public void NextSequence()
	{
		dialogueSequence ++ ;
		lineNumber = 0 ;
		NextLine();
	}
	
	/// <summary>
	/// Each call speaks the next ID from arrayUsed. Once the array is exhausted, the good-outcome
	/// sequence 2 skips to 4, so the bad-outcome lines of sequence 3 never follow a win, while
	/// every other sequence just advances by one.
	/// </summary>
	void SayLine( int[] arrayUsed )
	{
		if( lineNumber < arrayUsed.Length )
		{
			ConversationTools.NextLine( arrayUsed[lineNumber] ) ;
			lineNumber ++ ;
		}
		else if (dialogueSequence == 2)
		{
			dialogueSequence = 4;
			NextLine();
		}
		else
		{
			NextSequence();
		}
	}

    public void NextLine()
    {            
        switch( dialogueSequence )
        {
		case 0:
			SayLine( start );
			break ;// sequence 0 - default
		case 1:
			// No line is said here; the dialogue waits at this stage until an outcome method sets
			// dialogueSequence itself.
			childhoodMemories.Populate();
			break ;
		case 2:
			SayLine( goodOutcome );
			break ;// sequence 2 - when guessed correctly
		case 3:
			SayLine( badOutcome );
			break ;// sequence 3 - when ran out of guesses
		case 4:
			EndOfDialogue();
			break ;
		case 50:
			childhoodMemories.EnableGame();
			break ;// testing sequence
        }
    }
	
	public void EndOfDialogue()
	{
		// A win leaves retries below guessesAllowed, while a loss only gets here after retries
		// equals guessesAllowed, which makes this false. For example, with 3 allowed, two misses
		// and then a correct guess give 2 < 3, which is true.
		restaurantFlow.avatarDateMiddleMiniGameSuccess = (retries < guessesAllowed);
		restaurantFlow.MoveFlowOn();
	}
	
	public void SetTopicAndPlayFirstLine( ChildhoodMemoriesTopic topic )
	{
		switch(topic)
		{
			case ChildhoodMemoriesTopic.Pets:
				currentTopicArray = petTopic;
				break;
			case ChildhoodMemoriesTopic.Vehicles:
				currentTopicArray = vehicleTopic;
				break;
			case ChildhoodMemoriesTopic.Talent:
				currentTopicArray = talentTopic;
				break;
			case ChildhoodMemoriesTopic.Nature:
				currentTopicArray = natureTopic;
				break;
			case ChildhoodMemoriesTopic.Music:
				currentTopicArray = musicTopic;
				break;
			case ChildhoodMemoriesTopic.Adventures:
				currentTopicArray = adventureTopic;
				break;
			case ChildhoodMemoriesTopic.School:
				currentTopicArray = schoolTopic;
				break;
			case ChildhoodMemoriesTopic.Sport:
				currentTopicArray = sportTopic;
				break;
			case ChildhoodMemoriesTopic.Spooky:
				currentTopicArray = spookyTopic;
				break;
			case ChildhoodMemoriesTopic.Holiday:
				currentTopicArray = holidayTopic;
				break;
		}
		
		// Only the topic's prompt line is spoken, and the Next button is hidden after it.
		ConversationTools.NextLine( currentTopicArray[0] );
		ConversationTools.HideNextButton();
		
	}
	
	public void CorrectOutcome()
	{
            ConversationTools.NextLine( currentTopicArray[2] );
            // Resetting lineNumber and moving to sequence 2 makes the next NextLine play
            // goodOutcome from its first line, after this topic line.
            lineNumber = 0;
            dialogueSequence = 2;
            NGUITools.SetActive(childhoodMemories.gameObject, false);
            
            Top.Stats.Analytics.MiniGamePlayed("Childhood Memories", true);
	}
	
	public void IncorrectOutcome()
	{
		retries ++;
		// This is an equality check against the current limit. With the default of 3, misses 1 and
		// 2 give interrupt lines and the third ends the game; after one AddAnotherGuess, the
		// fourth miss ends it.
		if( retries == guessesAllowed)
		{
			ConversationTools.NextLine( currentTopicArray[1] );
			lineNumber = 0;
			dialogueSequence = 3;
			NGUITools.SetActive(childhoodMemories.gameObject, false);
			
			Top.Stats.Analytics.MiniGamePlayed("Childhood Memories", false);
			Progression.miniGamesFailed[3] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		else
		{
			// The first miss uses interrupt1, and every later miss that is not final uses
			// interrupt2.
			if( retries == 1 )
			{
				ConversationTools.NextLine( interrupt1[0] );
			}
			else
			{
				ConversationTools.NextLine( interrupt2[0] );
			}
			ConversationTools.HideNextButton();
			childhoodMemories.ReplayOnFailure();
            childhoodMemories.SetRemainingGuesses(GuessesRemaining);
		}
	}
    
    /// <summary>
    /// Raises the limit during play. Because IncorrectOutcome compares with ==, the raise counts
    /// for any miss that has not yet reached the old limit.
    /// </summary>
    public void AddAnotherGuess()
    {
        guessesAllowed ++;
        childhoodMemories.SetRemainingGuesses(GuessesRemaining);
    }
	
}
