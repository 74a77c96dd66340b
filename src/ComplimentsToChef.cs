/*
 * Runs the chef's visit during a restaurant date as a numbered state machine. StartDialogue builds
 * a random chef and opens the conversation. Each NextLine call then acts on dialogueSequence: it
 * either plays the next line from one of the line-id arrays or runs a scene step. SayLine moves
 * lineNumber through an array and calls NextSequence once the array is used up, so a sequence ends
 * on the call after its last line. Midway the SimonSays mini-game is populated and flashed, and
 * winGame then picks the chef's speech, the exit animation and the closing lines before
 * EndOfDialogue hands the result to RestaurantFlow.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class ComplimentsToChef : MonoBehaviour {

	public RestaurantFlow restaurantFlow;
	public SimonSays simonSays; 	// reference to this mini-game

	/// <summary>
	/// Index into the array the current sequence plays; JumpToSequence and NextSequence reset it to
	/// 0.
	/// </summary>
	private int lineNumber;	// which line in the sequence is currently playing
	/// <summary>
	/// Case selector for NextLine, from 0 to 11; any other value only prints an error.
	/// </summary>
	private int dialogueSequence;	// which section of dialogue are we playing
	public  int gameScore;

	/// <summary>
	/// Copied from the menu game's likeFood in StartDialogue; sequence 3 expects 1, 0 or -1.
	/// </summary>
	private int candidateFoodScore;
	// food score added in middle
	
	private int[] start = new int[] {1};
	private int[] chef1 = new int[] {2};
	private int[] candidateFoodG = new int[] {3};
	private int[] candidateFoodY = new int[] {4};
	private int[] candidateFoodR = new int[] {5};
	private int[] middle = new int[] { 6,7,8 }; // simon sez/patterns
	private int[] winChef = new int[] {27}; // lines only played in last sequence
	private int[] loseChef = new int[] {30};
	private int[] win = new int[] {28, 29};
	private int[] lose = new int[] {31, 32};

	/// <summary>
	/// Read by sequences 8, 9 and 10 and copied to RestaurantFlow in EndOfDialogue; it starts as
	/// true.
	/// </summary>
	public bool winGame = true;



	public int difficultyLevel = 1; // 1 = easy, 2 = medium, 3 = hard


	/// <summary>
	/// The food score must be read and the chef body built before the conversation opens and
	/// sequence 0 plays its first line.
	/// </summary>
	public void StartDialogue() {

		NGUITools.SetActive(simonSays.gameObject, false); // turn off simon sez
		
		dialogueSequence=0;
		lineNumber=0;
		
		candidateFoodScore = restaurantFlow.menuGame.likeFood;
		
		MakeChef(); // call every time because the character should be shuffled

		difficultyLevel = Top.dateVenueDifficulty;
		
		
		
		// Opens the compliments_to_chef data; the NextLine call that follows plays the only line
		// of start.
		ConversationTools.NewConversation (ref ConversationData.compliments_to_chef, gameObject);
		NextLine();
		
		
	}

	/// <summary>
	/// Plays arrayUsed[lineNumber] and advances lineNumber; once lineNumber reaches the end it
	/// plays nothing itself and starts the next sequence instead. For example, with middle {6,7,8}
	/// three calls play 6, 7 and 8, and the fourth moves to sequence 5.
	/// </summary>
	private void SayLine(int[] arrayUsed) {
		
			if (lineNumber < arrayUsed.Length) {
				
				ConversationTools.NextLine(arrayUsed[lineNumber]);
				
				lineNumber++; // used to switch to next sequence when everything is played in an array
			}
			
			else {
				
				NextSequence();
				
			}
	
	}

	
	/// <summary>
	/// Unlike NextSequence this accepts any sequence number, so steps can be skipped or repeated;
	/// the chosen case runs at once.
	/// </summary>
	public void JumpToSequence(int sequenceNumber) { // used to jump around in the dialogue
	
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}
	
	/// <summary>
	/// Resets lineNumber and runs the new case straight away, inside the same call.
	/// </summary>
	public void NextSequence() {
		dialogueSequence++;
		lineNumber=0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch (dialogueSequence)
		{
			
		case 0:
		
			
			SayLine(start);
				
			break;
				
		case 1:
				
			// Sequence 1 is the chef's entrance: the body is shown and animated in, and the next
			// button is hidden so the player cannot advance until ChefEnterSequence moves on to
			// sequence 2 itself.
			NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
			ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
			StartCoroutine(ChefEnterSequence());
			
			break;
			
		case 2: 
				
			
			SayLine(chef1);
			
			
			break;
			
		case 3:
				
			switch (candidateFoodScore) {
				
			case 1: 
				SayLine(candidateFoodG);
				break;
			case 0:
				SayLine (candidateFoodY);
				break;
			case -1:
				SayLine (candidateFoodR);
				break;
			// Any other score logs a warning and plays nothing, so the sequence does not advance
			// on this call.
			default:
				Debug.LogWarning("Error with Food Score: " + candidateFoodScore);
				break;

			}
			
			break;
				
		case 4:
				
			SayLine(middle); // go to next step - minigame
			
			break;
			
		// Cases 5 and 6 only increment dialogueSequence without calling NextLine, so each
		// following step waits for the next NextLine call.
		case 5: // populate mini game
			simonSays.Populate();
			dialogueSequence++;
			break;
		case 6: //flash pattern
			simonSays.FlashSequence();
			dialogueSequence++;
			break;
		
		case 7: // after simon sez
				
			// Hides the mini-game and goes straight into sequence 8, so the chef's speech starts
			// in this same call.
			NGUITools.SetActive(simonSays.gameObject, false);
			NextSequence();
				
			break;
				
				
		case 8: // speech
				
			if (winGame) {
				SayLine(winChef);
			}
			else {
				SayLine (loseChef);
			}

			break;
			
		case 9:
			
			// Stops the idle animation before the exit animation plays; winGame chooses which exit
			// animation, and NextSequence then plays the first closing line of sequence 10 at
			// once.
			restaurantFlow.exBody.charAnim.idleAnimate = false;
			
			if (winGame) {
				ConversationTools.AnimExPartner("characterAnim_exit_ex");
			}
			else {
				ConversationTools.AnimExPartner("characterAnim_exit_ex_sad");

			}
			
			NextSequence();
			break;
			
		case 10:

			if (winGame) {
				SayLine(win);
			}
			else {
				SayLine (lose);
			}

			break;
				
		// Reached on the call after the last closing line, when SayLine runs past the end of win
		// or lose.
		case 11:
				
			EndOfDialogue();
			
			break;
				
		default:
				
			print ("error in conversation sequence");
				
			break;
				
		}
		
	}


	
	public void EndOfDialogue()
	{
		restaurantFlow.avatarDateEndMiniGameSuccess = winGame; // determine whether the player won the minigame
		
		print ("EndOfDialogue");
		// The result is stored first so it is already set when MoveFlowOn passes control back to
		// the restaurant flow.
		restaurantFlow.MoveFlowOn();
	}

	/// <summary>
	/// Started by sequence 1: plays the chef's entrance sound, waits 2 seconds, then advances to
	/// sequence 2 and plays the chef's line before showing the next button again.
	/// </summary>
	IEnumerator ChefEnterSequence() {
		
		restaurantFlow.PlaySoundEffect(simonSays.chefEnterAudio);

		yield return new WaitForSeconds (2);
		
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
		
		
		
		
	}
	
	
	/// <summary>
	/// Builds a fresh random Character on the ex-partner body, applies venue colours and forces a
	/// hairstyle. It then sets the accessories and a white uniform by gender before
	/// GenerateCharacter renders the body; these fixed values come last so the random generation
	/// cannot replace them.
	/// </summary>
	public void MakeChef() {
		
		
		restaurantFlow.exBody.character = ScriptableObject.CreateInstance<Character>();
		
		restaurantFlow.exBody.character.NewRandomCharacter();
		
		VenueSpecificChef(restaurantFlow.exBody, Top.dateVenue);
		
		GiveCorrectHair(restaurantFlow.exBody);
		
		// sort out accessories
		
		restaurantFlow.exBody.character.accessories_body = 1; // glasses
		restaurantFlow.exBody.character.earring = 1; // earring
		
		
		if (restaurantFlow.exBody.character.genderNumber == 0) {
			
			// male
			
			restaurantFlow.exBody.character.accessories_hair = 16; // hat
			restaurantFlow.exBody.character.clothing_outer = 9; // uniform
			
		}
		else {
			
			// female
			
			restaurantFlow.exBody.character.accessories_hair = 26; // hat
			restaurantFlow.exBody.character.clothing_outer = 21; // uniform
			
		}
		
		restaurantFlow.exBody.character.colour_hair_accessory = 5; // white hat
		restaurantFlow.exBody.character.colour_clothes_outer = 5; // white uniform
		
		restaurantFlow.exBody.GenerateCharacter ();
		
		restaurantFlow.exBody.charAnim.idleAnimate = true;
		
	}
	
	
	/// <summary>
	/// Checks entry 6 of the current hairstyle in the gender's table for "hat14"; if it is absent,
	/// the method moves to the next style and calls itself again. On reaching loopMax it wraps to
	/// 1: with 10 male styles loopMax is 9, so stepping from 8 gives 9, which is reset to 1.
	/// </summary>
	private void GiveCorrectHair(CharacterBody body) {
		
		
		bool hairAccessoryFound = false;
		
		int loopMax = 0;
		
		if (body.character.genderNumber == 0) {
			
			loopMax = CharacterData.hairstyles_male.Length-1; // male
			
			if (CharacterData.hairstyles_male[body.character.hairstyle][6].Contains("hat14")) {
				
				hairAccessoryFound = true;
				
			}
			
			
		}
		
		else {
			
			loopMax = CharacterData.hairstyles_female.Length-1; // female
			
			if (CharacterData.hairstyles_female[body.character.hairstyle][6].Contains("hat14")) {
				
				hairAccessoryFound = true;
				
			}
		}
		
		
		if (!hairAccessoryFound) {
			
			body.character.hairstyle++;
			
			if (body.character.hairstyle >= loopMax) {
				body.character.hairstyle = 1;
			}
			
			GiveCorrectHair(body);
			
		}
		
	}
	/// <summary>
	/// Overrides colours and some features of the random chef for the venue number; venues 1, 2, 3
	/// and 13 keep the random look, and unknown numbers only log a warning. Random.Range with ints
	/// excludes its upper bound, so Random.Range(4,6) gives 4 or 5.
	/// </summary>
	private void VenueSpecificChef(CharacterBody body, int restaurantNumber) {
		
		
		int[] maleEyes = new int[] {3,5};
		int[] femaleEyes = new int[] {11,13};
		
		int[] potentialRandoms;
		
		
		
		// store two possible eyes in the shuffle array, as only white and black has a dedicated hair colour. pick one
		ToolBox.ShuffleThisArray(ref maleEyes);
		// After shuffling, element 0 of each array is one of its two values; venues 5, 10 and 15
		// use it for the eyes.
		ToolBox.ShuffleThisArray(ref femaleEyes);
		
		
		
		switch (restaurantNumber) {
			
			// change colours of the chef
			
		case 1:
			// Fast Food Diner
			break;
			
		case 2:
			// Cafe Kebap
			break;
			
		case 3:
			// Burrito House
			break;
			
		case 4:
			// Sushi Restaurant
			
			body.character.colour_skin = Random.Range(4,6);
			body.character.colour_hair = Random.Range(1,4);
			
			
			body.character.make_up = Random.Range(2, CharacterData.make_up.Length);
			
			body.character.colour_eyes = Random.Range(1,4);
			
			break;
			
		case 5:
			// Pizzeria
			
			
			potentialRandoms = new int[] {1,3,4};
			
			// Shuffling and then taking element 0 picks one of the listed skin colours; venues 10
			// and 15 do the same with their own lists.
			ToolBox.ShuffleThisArray(ref potentialRandoms);
			
			body.character.colour_skin = potentialRandoms[0];
			
			
			body.character.colour_hair = Random.Range(1,3);
			
			
			body.character.facial_hair = 1;
			body.character.make_up = 1;
			body.character.colour_eyes = 1;
			
			if (body.character.genderNumber == 0) { // male
				body.character.eyes = maleEyes[0];
			}
			else { // female
				body.character.eyes = femaleEyes[0];
			}
			
			
			break;
			
		case 6:
			// Mexican Restaurant chef
			
			body.character.colour_skin = Random.Range(5,7);
			body.character.colour_hair = Random.Range(1,3);
			
			
			body.character.colour_eyes = 1;
			
			
			break;
			
		case 7:
			// Bowl Of Noodles
			
			body.character.colour_skin = Random.Range(4,6);
			body.character.colour_hair = Random.Range(1,4);
			
			body.character.colour_eyes = Random.Range(1,3);

			
			break;
			
		case 8:
			// Italian Restaurant
			
			body.character.colour_skin = Random.Range(4,6);
			body.character.colour_hair = Random.Range(1,3);
			
			body.character.facial_hair = Random.Range(2,11);
			body.character.make_up = 1;
			body.character.colour_eyes = Random.Range(1,3);
			
			break;
			
		case 9:
			// Hampton's Coffee
			
			body.character.colour_skin = Random.Range(1,3);
			body.character.colour_hair = Random.Range(2,5);
			
			break;
			
		case 10:
			// Top Restaurant
			
			
			potentialRandoms = new int[] {1,3};
			
			ToolBox.ShuffleThisArray(ref potentialRandoms);
			
			body.character.colour_skin = potentialRandoms[0];
			
			
			body.character.colour_hair = Random.Range(1,3);
			
			
			body.character.facial_hair = 1;
			body.character.make_up = 1;
			body.character.colour_eyes = 1;
			
			if (body.character.genderNumber == 0) { // male
				body.character.eyes = maleEyes[0];
			}
			else { // female
				body.character.eyes = femaleEyes[0];
			}
			break;
			
		case 11:
			// Venue 11 - Burger Bar
			
			
			body.character.colour_skin = Random.Range(4,6);
			body.character.colour_hair = Random.Range(1,4);
			
			// The upper bound is the table length, so any index from 2 to the last entry can be
			// chosen.
			body.character.facial_hair = Random.Range(2,CharacterData.facial_hair.Length);
			body.character.make_up = Random.Range(2, CharacterData.make_up.Length);
			
			break;
			
		case 12:
			// Melanges Cafe
			
			body.character.colour_skin = Random.Range(1,3);
			body.character.colour_hair = Random.Range(3,5);
			
			
			body.character.make_up = 1;
			
			body.character.colour_eyes = Random.Range(3,6);
			
			break;
			
		case 13:
			// Bento
			break;
			
		case 14:
			// Goose Pie
			
			
			bool bGender = ToolBox.RandomBool();
			
			if (bGender) {
				
				body.character.colour_eyes = 1;
				body.character.colour_skin = Random.Range(1,3);
				body.character.colour_hair = Random.Range(1,5);
				
			}
			else {
				
				body.character.make_up = 1;
				body.character.colour_eyes = Random.Range(3,6);
				body.character.colour_skin = Random.Range(5,7);
				body.character.colour_hair = Random.Range(1,3);
			}
			
			break;
			
		case 15:
			// Greek Cafe
			
			
			potentialRandoms = new int[] {3,4};
			
			ToolBox.ShuffleThisArray(ref potentialRandoms);
			
			body.character.colour_skin = potentialRandoms[0];
			
			
			body.character.colour_hair = Random.Range(1,3);
			
			
			body.character.facial_hair = 1;
			body.character.make_up = 1;
			body.character.colour_eyes = 1;
			
			if (body.character.genderNumber == 0) { // male
				body.character.eyes = maleEyes[0];
			}
			else { // female
				body.character.eyes = femaleEyes[0];
			}
			
			break;
			
			
			
		default:
			
			Debug.LogWarning("Wrong Venue Number");
			break;
			
		}
		
		
		
	}
	

}
