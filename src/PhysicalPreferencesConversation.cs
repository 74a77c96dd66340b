/*
 * Runs an optional conversation about eye and hair colour preferences between the client and the
 * candidate. StartDialogue first computes four like flags from Top.client and Top.candidate, then
 * either opens the hair_colour conversation or moves the restaurant flow straight on. Each
 * NextLine call walks sequences 0 to 3: client on eyes, candidate on eyes, client on hair,
 * candidate on hair. A sequence whose flag is false is skipped, and sequence 4 ends the
 * conversation. Colour names are looked up in ConversationData.gameText and stored on
 * ConversationTools before the conversation opens.
 */
using UnityEngine;

public class PhysicalPreferencesConversation : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	public  bool candidateLikesClientEyes;
	public  bool candidateLikesClientHair;
	public  bool clientLikesCandidateEyes;
	public  bool clientLikesCandidateHair;

	int lineNumber;
	int dialogueSequence;

	int[] eyes1={1,2};
	int[] eyes2={3,4};
	int[] hair1={5,6};
	int[] hair2={7,8};
	int[] hair3={9,10};
	int[] hair4={11,12};


	public void StartDialogue()
	{
		SetupLikes();

		if(ShouldHaveConversation())
		{
			lineNumber = 0;
		
			// Eye keys put a "0" before the colour number and hair keys do not, so colour_eyes 3
			// reads "#eyeColour03".
			ConversationTools.candidateEyeColour =  ConversationData.gameText["#eyeColour0"+Top.candidate.colour_eyes];
			ConversationTools.clientEyeColour =  ConversationData.gameText["#eyeColour0"+Top.client.colour_eyes];

			ConversationTools.clientHairColour = ConversationData.gameText["#hairColour"+Top.client.colour_hair];
			ConversationTools.candidateHairColour = ConversationData.gameText["#hairColour"+Top.candidate.colour_hair];

			ConversationTools.NewConversation(ref ConversationData.hair_colour, this.gameObject);
			// Marks conversation slot 16 as had; ShouldHaveConversation checks this slot on later
			// dates.
			Top.candidate.hadConversation[16] = true;
			NextLine();
		}
		else
		{
			EndOfDialogue();
		}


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
			NextSequence();
		}
	}
	void NextSequence()
	{
		lineNumber = 0;
		dialogueSequence++;
		NextLine();
	}
	
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
			case 0:
			if(clientLikesCandidateEyes)
			{
				SayLine(eyes1);
			}
			else
			{
				NextSequence();
			}
			break;
			
			case 1:
			if(candidateLikesClientEyes)
			{
				SayLine(eyes2);
			}
			else
			{
				NextSequence();
			}
			break;

			case 2:
			// When the client likes both the eyes and the hair, the combined hair3 lines replace
			// hair1.
			if(clientLikesCandidateHair && clientLikesCandidateEyes)
			{
					SayLine(hair3);
			}
			else if(clientLikesCandidateHair)
			{
					SayLine(hair1);
				}
				else
				{
					NextSequence();
				}
				break;
				
				case 3:
				if(candidateLikesClientHair && candidateLikesClientEyes)
				{
					SayLine(hair4);
				}
				else if(candidateLikesClientHair)
				{
					SayLine(hair2);
				}
				else
				{
					NextSequence();
				}
				break;

				case 4:
				EndOfDialogue();
				break;
		}
	}
	void EndOfDialogue()
	{
		restaurantFlow.MoveFlowOn();
	}

	void SetupLikes()
	{
		//Conversation 0
		clientLikesCandidateEyes = false;
		clientLikesCandidateHair = false;
		candidateLikesClientEyes = false;
		candidateLikesClientHair = false;

		// On a first date, when candidateNoOfDates is 0, all four preferences are compared. On
		// later dates only the candidate's hair preference is checked, and the other three flags
		// stay false.
		if(Top.candidate.candidateNoOfDates == 0)
		{
			if(Top.client.eyeColourPreference == Top.candidate.colour_eyes)
			{
				clientLikesCandidateEyes = true;
			}
			
			if(Top.client.hairColourPreference ==  Top.candidate.colour_hair)
			{
				clientLikesCandidateHair = true;
			}
			
			//Conversation 1
			if(Top.candidate.eyeColourPreference == Top.client.colour_eyes)
			{
				candidateLikesClientEyes = true;
			}
			
			if(Top.candidate.hairColourPreference == Top.client.colour_hair)
			{
				candidateLikesClientHair = true;
			}
		}
		else
		{
			//We should be in the second date and the first two conversations are already had
			//so they only have a conv if the candidate likes the clients hair
			if(Top.candidate.hairColourPreference == Top.client.colour_hair)
			{
				candidateLikesClientHair = true;
			}
		}
	}

	bool ShouldHaveConversation()
	{
		if(clientLikesCandidateEyes || clientLikesCandidateHair || candidateLikesClientEyes || candidateLikesClientHair)
		{
			// A first date talks if any flag is true. A later date talks only if the candidate
			// likes the client's hair and slot 16 is still unset.
			if(Top.candidate.candidateNoOfDates == 0)
			{
				return true;
			}
			else
			{
				if(candidateLikesClientHair && !Top.candidate.hadConversation[16])
				{
					return true;
				}
			}
		}

		return false;
	}
}
