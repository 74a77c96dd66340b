/*
 * Plays the weather small-talk conversation, in which the player guesses whether it is raining.
 * NextLine steps through numbered sequences: two intro lines, a two-button choice bubble, the
 * guess, the candidate's reaction and a closing pair, then hands control to restaurantFlow. Choice
 * reads the chosen button, records the guess, compares it with restaurantFlow.rainingOutside and
 * resumes the sequence. Once EndOfDialogue has run, later runs on the same component skip to a
 * short already-discussed line.
 */
using UnityEngine;

public class WeatherConversation : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	
	bool playerGuessRaining;
	bool playerCorrect;
	
	bool talkedAboutThisDate;
	
	int[] intro1 = { 1 };
    int[] intro2 = { 2 };
    int[] startGoodWeather = { 4 };
    int[] startBadWeather = { 5 };
    int[] candidateSuccess = { 6 };
    int[] candidateWrongGoodWeather = { 7 };
    int[] candidateWrongBadWeather = { 8 };
    int[] endSuccess = { 9, 11 };
    int[] endFailure = { 10, 11 };
    int[] alreadyDiscussed = { 12 };

	int choice = 3;
	
	public void StartDialogue()
	{
		dialogueSequence = 0;
		lineNumber = 0;
		// playerCorrect is reset because Choice only ever sets it to true. playerGuessRaining
		// needs no reset, since Choice always assigns it.
		playerCorrect = false;
		
		ConversationTools.NewConversation(ref ConversationData.weather, this.gameObject);
		NextLine();
	}
	
	void SayLine(int[] arrayUsed)
	{
		if(lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			NextSequence();
		}
	}
	
	void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
            case 0:
                SayLine(intro1);
                break;

            case 1:
                if(talkedAboutThisDate)
                {
                    // Jumps to sequence 10, whose single line then leads through NextSequence to
                    // 11 and the end.
                    dialogueSequence = 10;
                    lineNumber = 0;
                    NextLine();
                }
                else
                {
                    SayLine(intro2);
                }
                break;

            case 2:
                string[] choiceBtnsText = new string[2];
                choiceBtnsText[0] = ConversationData.gameText["#weatherchoice01"];
                choiceBtnsText[1] = ConversationData.gameText["#weatherchoice02"];
                // The sequence waits here, because this case never calls NextSequence. Choice
                // advances it after reading the chosen button, and the index passed to the bubble
                // is 3.
                ConversationTools.choiceBubble.Populate(ref choiceBtnsText, this.gameObject, choice);
                break;
			
            case 3:
                if(playerGuessRaining)
                {
                    SayLine(startBadWeather);
                }
                else
                {
                    SayLine(startGoodWeather);
                }
                break;

            case 4:
                if(playerCorrect)
                {
                    SayLine(candidateSuccess);
                }
                else
                {
                    // A wrong guess plays the line for the weather that is actually outside, not
                    // the one guessed.
                    if(restaurantFlow.rainingOutside)
                    {
                        SayLine(candidateWrongBadWeather);
                    }
                    else
                    {
                        SayLine(candidateWrongGoodWeather);
                    }
                }
                break;

            case 5:
                if(playerCorrect)
                {
                    SayLine(endSuccess);
                }
                else
                {
                    SayLine(endFailure);
                }
                break;
			
            case 6:
                EndOfDialogue();
                break;

            case 10:
                SayLine(alreadyDiscussed);
                break;

            case 11:
                EndOfDialogue();
                break;
		}
	}
	
	public void EndOfDialogue()
	{
		// Setting this flag makes case 1 divert to the already-discussed branch the next time
		// StartDialogue runs.
		talkedAboutThisDate = true;
		restaurantFlow.MoveFlowOn();
	}
	
	public void Choice()
	{
		// Button 0 is a dry guess and any other button is a rain guess. For example, button 1
		// while rainingOutside is true sets playerCorrect.
		if(restaurantFlow.choiceBubble.chosenButtonNumber == 0)
		{
            playerGuessRaining = false;
            if(!restaurantFlow.rainingOutside)
            {
                playerCorrect = true;
            }
		}
		else
		{
			playerGuessRaining = true;
            if(restaurantFlow.rainingOutside)	
			{
				playerCorrect = true;
			}
		}
		
		NextSequence();
	}
}
