using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the remember-name mini-game as a numbered dialogue sequence: a randomly generated manager
/// enters, asks for the client's name, and the player picks it from a shuffled list of names.
/// </summary>
public class RememberName : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public RememberNameUI rememberNameUI;

	int lineNumber;
	int dialogueSequence;

	const int startingNumberOfNames = 5;
	string[] nameChoiceArray;

	/// <summary>
	/// Each array holds the line ids spoken in one sequence step; SayLine walks through them and
	/// moves to the next step once the array is used up.
	/// </summary>
	int[] start = new int[] { 1 };
	int[] normalEnquireLine = new int[] { 2 };
	int[] kittyClientEnquireLine = new int[] { 3 };
	/// <summary>
	/// Passed to the choice bubble when it is populated; it is a single number, not a line array
	/// like the others.
	/// </summary>
	int choice = 5;
	int[] clientResponse = new int[] { 6 };
	int[] goodResultPart1 = new int[] { 7 };
	int[] goodResultPart2 = new int[] { 8, 9 };
	int[] badResultPart1 = new int[] { 10, 11 };
	int[] badResultPart2 = new int[] { 12, 13 };

	int numberOfNames = startingNumberOfNames;

	bool saidCorrectName = true;

	/// <summary>
	/// Clears every piece of state from a previous run, so the game can be played again with a full
	/// list of five names.
	/// </summary>
	public void StartDialogue()
	{
		dialogueSequence = 0;
		lineNumber = 0;

		saidCorrectName = true;
		numberOfNames = startingNumberOfNames;
		nameChoiceArray = null; // reset name choice array so it is re-generated

		ConversationTools.NewConversation(ref ConversationData.remember_name, this.gameObject);

		MakeNewManager();
		ConversationTools.exName = restaurantFlow.exBody.character.firstName;
		NextLine();
	}

	/// <summary>
	/// The Next button calls this once per line; the call after the last line advances the
	/// sequence, so an array of n lines takes n+1 calls.
	/// </summary>
	void SayLine(int[] arrayUsed)
	{
		// If not last line, say next line and increase lineNumber, else Next Sequence
		if (lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else
		{
			NextSequence();
		}
	}

	public void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;

		NextLine();
	}

	public void NextLine()
	{
		// CONVERSATION

		switch (dialogueSequence)
		{

		case 0:
			// Start
			NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
			ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
			restaurantFlow.PlaySoundEffect(rememberNameUI.managerEnterAudio);
			StartCoroutine(ManagerEnterSequence());
			break;
		case 1:
			SayLine(start);
			break;
		case 2:
			// check if client is a kitty
			if (Top.client.IsKittyPowers())
			{
				SayLine(kittyClientEnquireLine);
			}
			else
			{
				SayLine(normalEnquireLine);
			}
			break;
		// Runs again each time RemoveName lowers numberOfNames. After the first pass the list is
		// rebuilt from the previous names with one wrong name dropped.
		case 3:
			nameChoiceArray = CreateNames();
			restaurantFlow.choiceBubble.Populate(ref nameChoiceArray, this.gameObject, choice);
			// The helper UI that removes names is only repopulated while more than three names
			// remain, so the player can narrow the list to no fewer than three.
			if (numberOfNames > 3)
			{
				rememberNameUI.Populate();
			}
			break;
		case 4:
			SayLine(clientResponse);
			break;
		case 5:
			// Part one of good/ bad result lines
			if (saidCorrectName)
			{
				SayLine(goodResultPart1);
			}
			else
			{
				SayLine(badResultPart1);
			}
			break;
		case 6:
			// Exit Manager
			if (saidCorrectName)
			{
				ConversationTools.AnimExPartner("characterAnim_exit_ex");
			}
			else
			{
				ConversationTools.AnimExPartner("characterAnim_exit_ex_sad");
			}
			ConversationTools.HideNextButton();
			StartCoroutine(ManagerExitSequence());
			break;
		case 7:
			// Part two of good/ bad result lines
			if (saidCorrectName)
			{
				SayLine(goodResultPart2);
			}
			else
			{
				SayLine(badResultPart2);
			}
			break;
		case 8:
			// end conversation
			EndOfDialogue();
			break;
		}
	}

	public void EndOfDialogue()
	{
		restaurantFlow.avatarDateMiddleMiniGameSuccess = saidCorrectName;
		NGUITools.SetActive(restaurantFlow.exBody.gameObject, false);
		NGUITools.SetActive(rememberNameUI.gameObject, false);
		print("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}

	/// <summary>
	/// The chosen button text is compared exactly against the name shown for the candidate.
	/// Facebook friends use their custom first name, so CreateNames must pick the same source.
	/// </summary>
	public void Choice()
	{
		string name = restaurantFlow.choiceBubble.chosenButtonName;
		string clientName = string.Empty;
		if (Top.candidate.facebookFriend)
		{
			clientName = Top.candidate.customFirstName;
		}
		else
		{
			clientName = Top.candidate.firstName;
		}

		if (name == clientName)
		{
			saidCorrectName = true;
			Top.Stats.Analytics.MiniGamePlayed("Remember Name", true);
		}
		else
		{
			saidCorrectName = false;
			Top.Stats.Analytics.MiniGamePlayed("Remember Name", false);
			// ACHIEVEMENT 
			Progression.miniGamesFailed[6] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}

		// Lets the following dialogue lines include the name the player said, whether it was right
		// or wrong.
		ConversationTools.defaultString = name;



		rememberNameUI.HideButton();

		NextSequence();
	}

	/// <summary>
	/// Removes one wrong name and rebuilds the choices by running sequence 3 again, because
	/// dialogueSequence is unchanged.
	/// </summary>
	public void RemoveName()
	{
		numberOfNames--;
		NextLine();
	}

	/// <summary>
	/// Builds numberOfNames entries: the candidate's name plus distinct decoys, in shuffled order.
	/// The first pass picks fresh decoys. Later passes reuse the previous decoys but drop one of
	/// them at random.
	/// </summary>
	string[] CreateNames()
	{
		string[] nameList = new string[numberOfNames];

		// First is the client name
		string clientName = string.Empty;
		if (Top.candidate.facebookFriend)
		{
			clientName = Top.candidate.customFirstName;
		}
		else
		{
			clientName = Top.candidate.firstName;
		}
		nameList[0] = clientName;

		// if null then this is first time in function, so create a new name list
		if (nameChoiceArray == null)
		{
			// get first letter for easy comparison
			string firstLetter = clientName.Substring(0, 1);

			int index = 0;
			// The second column of first_names holds female names, and the first column holds male
			// names.
			if (Top.candidate.genderNumber == 1)
			{ //is Female
				index = 1;
			}

			// set current number in name array
			int currentIndex = 1;


			// Venue difficulty is higher than medium, so the game is more difficult
			if (Top.dateVenueDifficulty >= 2)
			{
				// Are there 4 more other names that start with the same letter?
				List<string> matchingNames = new List<string>();

				// First is blank name.
				for (int i = 1; i < CharacterData.first_names.Length; i++)
				{
					// Start at 1, ignore 0
					if (CharacterData.first_names[i][index].StartsWith(firstLetter) == true)
					{
						matchingNames.Add(CharacterData.first_names[i][index]);
					}
				}

				// remove client name, to prevent it being chosen again.
				matchingNames.Remove(clientName);

				// When there are not more matching names than decoy slots, all of them are used
				// and the gap is filled by the general loop below. That loop only takes names with
				// a different first letter.
				if (matchingNames.Count > numberOfNames - 1)
				{
					// there are _more_ than enough names to create the list
					while (currentIndex < numberOfNames)	// while name number is less than total required names, Or while not yet got a unique name
					{
						// get random name from matchingNames list
						string name = matchingNames[Random.Range(1, matchingNames.Count)];

						// if name is unique
						if (CheckArrayContainsName(nameList, name) == false)
						{
							// Add name to array
							nameList[currentIndex++] = name;
						}
					}
				}
				else
				{
					// there are _not_ enough names to create the list, use what we have then
					for (int i = 0; i < matchingNames.Count; i++)
					{
						// Name is very similar... 
						nameList[currentIndex++] = matchingNames[i];
					}
				}
			}

			// This is the last loop in this iffy function
			// while name number is less than total required names, Or while not yet got a unique name
			while (currentIndex < numberOfNames)
			{
				// Random name from first_names
				string name = CharacterData.first_names[Random.Range(1, CharacterData.first_names.Length)][index];

				// if name is unique
				if (name.StartsWith(firstLetter) == false && CheckArrayContainsName(nameList, name) == false)
				{
					// Add name to array
					nameList[currentIndex] = name;

					// increment current index
					currentIndex++;
				}

			} // end loop

		}// end if null (first time through function)

		else
		{
			// Use the previous array to re-order things
			// First is the client name
			string unusedMaleName = clientName;
			// Picks one wrong name from the previous list to drop. With 5 names this leaves the
			// client plus 3 decoys, which fills the new array of 4.
			while (unusedMaleName == clientName)
			{
				// get a random name
				unusedMaleName = nameChoiceArray[Random.Range(0, nameChoiceArray.Length)];
			}
			// name list is already client name (first) hence start at 1
			int nameListIndex = 1;

			for (int i = 0; i < nameChoiceArray.Length; i++)
			{
				print("Char Name " + i + " = " + nameChoiceArray[i]);
				if (nameChoiceArray[i] != clientName && nameChoiceArray[i] != unusedMaleName)
				{
					nameList[nameListIndex++] = nameChoiceArray[i];
				}
			}
		}

		// Mix order
		ToolBox.ShuffleThisArray(ref nameList);

		return nameList;
	}

	bool CheckArrayContainsName(string[] array, string name)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == name) { return true; }
		}

		return false;
	}

	/// <summary>
	/// Builds the manager character who appears in place of the ex-partner: a random gender with a
	/// fixed suit outfit, venue-specific looks, and random values for any assets still unset.
	/// </summary>
	void MakeNewManager()
	{
		// Make body character, Create Instance
        restaurantFlow.exBody.character = ScriptableObject.CreateInstance<Character>();
		// Choose Random Gender and Make new character
		int genderChoice = Random.Range(0, 2); //Male & Female
		restaurantFlow.exBody.character.NewGenderCharacter((Gender)genderChoice);

		// Character Specific Specification, here due to Scriptable Object bug
		VenueSpecificManager(restaurantFlow.exBody, Top.dateVenue);

		// Manager Specific Specification
		if (genderChoice == (int)Gender.Male)
		{
			// Clothes
			restaurantFlow.exBody.character.clothing_outer = 16; // suit: jacket (old choice)
			restaurantFlow.exBody.character.clothing_inner = 11; //shirt tshirt v neck

			restaurantFlow.exBody.character.accessories_body = 15; // back necktie loose
		}
		else
		{
			//is Female
			// Clothes
			restaurantFlow.exBody.character.clothing_outer = 19; // suit: jacket ( new choice)
			restaurantFlow.exBody.character.clothing_inner = 12; //shirt top female

			restaurantFlow.exBody.character.accessories_body = 18; // back necktie loose
		}

		// COLOURS
		restaurantFlow.exBody.character.colour_clothes_outer = 3;
		restaurantFlow.exBody.character.colour_clothes_inner = 5;

		// SET NULL ASSETS
		CharacterAssets.RandomiseCharacterAssets(context.RESTAURANT, restaurantFlow.exBody.character);

		restaurantFlow.exBody.character.accessories_hair = 1; // none

		// Make body GameObject
		restaurantFlow.exBody.GenerateCharacter();

		// stop character from pulsing
		restaurantFlow.exBody.charAnim.idleAnimate = true;
	}

	/// <summary>
	/// The int Random.Range overloads used here exclude the maximum, so Range(4, 6) gives 4 or 5.
	/// Several "range 1-5" notes below do not match what the calls produce.
	/// </summary>
	void VenueSpecificManager(CharacterBody body, int restaurantNumber)
	{
		int[] malePupils = new int[] { 3, 5 };
		int[] femalePupils = new int[] { 11, 13 };

		// Shuffling and then taking index 0 picks one of the two pupil styles at random.
		ToolBox.ShuffleThisArray(ref malePupils);
		ToolBox.ShuffleThisArray(ref femalePupils);

		switch (restaurantNumber)
		{
			case 1: // business
				break;
			case 2: // cafe
				break;
			case 3: // sports
				break;
			case 4: // winebar (F)
				body.character.colour_skin = UnityEngine.Random.Range(4, 6); // range 1-5
				body.character.colour_hair = UnityEngine.Random.Range(1, 4); // VAR 1/2/3

				body.character.make_up = UnityEngine.Random.Range(2, CharacterData.make_up.Length); // range 2-4

				body.character.colour_eyes = UnityEngine.Random.Range(1, 4); // VAR 1/2/3
				break;
			case 5: // fastfood (M)
				int[] malesSkinColours = new int[3]; // VAR 1/3/4
				malesSkinColours[0] = 1;
				malesSkinColours[1] = 3;
				malesSkinColours[2] = 4;
				ToolBox.ShuffleThisArray(ref malesSkinColours);
				body.character.colour_skin = malesSkinColours[0];
				body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2

				body.character.make_up = 1; // VAR 0/2 (0 is blank for Generate)

				body.character.facial_hair = 1; // none, VAR 0/2/3

				body.character.colour_eyes = 1; // VAR 1
				if (body.character.genderNumber == 0)
				{
					body.character.eyes = malePupils[0];
				}
				else
				{
					body.character.eyes = femalePupils[0];
				}
				break;
			case 6: // restaurant (M)
				body.character.colour_skin = UnityEngine.Random.Range(5, 7); // VAR 5/6

				body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2

				body.character.colour_eyes = 1; // VAR 1
				break;
			case 7: // McD (F)
				body.character.colour_skin = UnityEngine.Random.Range(4, 6); // range 1-5
				body.character.colour_hair = UnityEngine.Random.Range(1, 4); // VAR 1/2/3

				body.character.colour_eyes = UnityEngine.Random.Range(1, 3); // VAR 1/2
				break;
			case 8: // ClaphamFishMarket (M)
				body.character.colour_skin = UnityEngine.Random.Range(4, 6); // VAR 4/5
				body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2

				body.character.facial_hair = UnityEngine.Random.Range(2, 11); // VAR 0/1/2/3/4/5/6/7/8/9/10 (0 is blank for Generate)

				body.character.make_up = 1; // VAR 0/2 (0 is blank for Generate)
					
				body.character.colour_eyes = UnityEngine.Random.Range(1, 3); // VAR 1/2
				break;
			case 9: // greasySpoon (F)
				body.character.colour_skin = UnityEngine.Random.Range(1, 3); // range 1-5
				body.character.colour_hair = UnityEngine.Random.Range(2, 5); // VAR 2/3/4
				break;
			case 10: // greasySpoonDayTime (M)
				int[] malesSkinColours2 = new int[2]; // VAR 1/3
				malesSkinColours2[0] = 1;
				malesSkinColours2[1] = 3;
				ToolBox.ShuffleThisArray(ref malesSkinColours2);
				body.character.colour_skin = malesSkinColours2[0];
				body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2

				body.character.make_up = 1; // VAR 0/2 (0 is blank for Generate)

				body.character.facial_hair = 1; // none, VAR 0/2/3

				body.character.colour_eyes = 1; // VAR 1
				if (body.character.genderNumber == 0)
				{
					body.character.eyes = malePupils[0];
				}
				else
				{
					body.character.eyes = femalePupils[0];
				}
				break;
			case 11: // greasySpoonEveningTIme (M)
				body.character.colour_skin = UnityEngine.Random.Range(4, 6); // range 1-5
				body.character.colour_hair = UnityEngine.Random.Range(1, 4); // VAR 1/2/3

				body.character.facial_hair = UnityEngine.Random.Range(2, CharacterData.facial_hair.Length); // VAR 0/2/3/... (0 is blank for Generate)

				body.character.make_up = UnityEngine.Random.Range(2, CharacterData.make_up.Length); // VAR 0/2 (0 is blank for Generate)

				break;
			case 12: // junkFood (F)
				body.character.colour_skin = UnityEngine.Random.Range(1, 3); // VAR 1/2
				body.character.colour_hair = UnityEngine.Random.Range(3, 5); // VAR 3/4

				body.character.make_up = 1; // VAR 1 (0 is blank for Generate)

				body.character.colour_eyes = UnityEngine.Random.Range(3, 6); // VAR 3/4/5
				break;
			case 13: // 60s mural
				break;
			case 14: // 80s mural
				bool isEightiesPhoto = ToolBox.RandomBool();
				if (isEightiesPhoto)
				{ // is an actual 80s picture
					body.character.colour_eyes = 1;
					body.character.colour_skin = UnityEngine.Random.Range(1, 3); // VAR 1/2
					body.character.colour_hair = UnityEngine.Random.Range(1, 5); // VAR 1-4
				}
				else
				{ // is a photographed sample from the Scriptable Data
					body.character.make_up = 1;
					body.character.colour_eyes = UnityEngine.Random.Range(3, 6); // VAR 3/4/5
					body.character.colour_skin = UnityEngine.Random.Range(5, 7); // VAR 5/6
					body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2
				}
				break;
			case 15: // space (M)
				int[] malesSkinColours3 = new int[2]; // VAR 3/4
				malesSkinColours3[0] = 3;
				malesSkinColours3[1] = 4;
				ToolBox.ShuffleThisArray(ref malesSkinColours3);
				body.character.colour_skin = malesSkinColours3[0];
				body.character.colour_hair = UnityEngine.Random.Range(1, 3); // VAR 1/2

				body.character.make_up = 1; // VAR 0/2 (0 is blank for Generate)

				body.character.facial_hair = 1; // none, VAR 0/2/3

				body.character.colour_eyes = 1; // VAR 1
				if (body.character.genderNumber == 0)
				{
					body.character.eyes = malePupils[0];
				}
				else
				{
					body.character.eyes = femalePupils[0];
				}
				break;

			default:
				Debug.LogWarning("Wrong Venue Number");
				break;
		}
	}

	/// <summary>
	/// The Next button stays hidden while the manager's enter animation plays and comes back after
	/// two seconds.
	/// </summary>
	IEnumerator ManagerEnterSequence()
	{
		yield return new WaitForSeconds(2f);
		NextSequence();

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}

	IEnumerator ManagerExitSequence()
	{
		yield return new WaitForSeconds(1f);
		NextSequence();

		restaurantFlow.exBody.charAnim.idleAnimate = false;

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}


}
