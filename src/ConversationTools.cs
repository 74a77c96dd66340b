/*
 * Runs one dialogue at a time through shared static state. Populate copies scene references from
 * restaurantFlow, NewConversation installs a dialogue table and the object that receives NextLine
 * messages, and NextLine(int) plays one table row. Each row picks the speaker's bubble and voice,
 * plays the animation and vocal clip, fills placeholder tokens from the static chosen-value
 * strings, applies score columns, and may queue one kitty message per conversation. Pressing Next
 * hides everything, then shows a queued kitty message, asks the dialogue object for its next line,
 * or hands control back to restaurantFlow. Awake and Populate must run before any line is played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConversationTools : MonoBehaviour {

	public static ConversationTools instance;
	public static RestaurantFlow restaurantFlow;
	
	static GameObject dialogTarget;
	public static string[][] dialogArray;
	
	static CharacterBody clientBody;
	static CharacterBody candidateBody;
	public static MakeWaiter waiter;
	static CharacterBody exBody;
	static SmallKitty kitty;
	//For each kitty left dictionary you should have a corresponding entry in kittyDictionary and a corresponding position in this array
	static bool[,] kittySaidLine;
	/// <summary>
	/// Order in which variant columns are tried; shuffled in place by CorrectKittyHash, so the
	/// order carries over between calls.
	/// </summary>
	static int[] kittyLineChoice = new int[]{0,1,2,3,4,5};
	
	static SpeechBubble clientBubble;
	static SpeechBubble candidateBubble;
	public static SpeechBubble waiterBubble;
	static SpeechBubble exBubble;
	public static VocalTools vocalTools;
	public static WheelOfFortune wheelOfFortune;
	public static ChoiceBubble choiceBubble;
	
	static UIButton nextButton;
	
	static Character lastSpeakingCharacter;
	
	public static string chosenClientJob = string.Empty;
	public static string chosenClientJobArticle = "a";
	public static string chosenClientHobby = string.Empty;
	public static string chosenClientGP = string.Empty;
	public static string chosenClientBH = string.Empty;
	public static string chosenClientHoroscope = string.Empty;
	
	public static string chosenCandidateJob = string.Empty;
	public static string chosenCandidateJobArticle = "a";
	public static string chosenCandidateHobby = string.Empty;
	public static string chosenCandidateGP = string.Empty;
	public static string chosenCandidateBH = string.Empty;
	public static string chosenCandidateHoroscope = string.Empty;
	
	public static string personalityQuestion = string.Empty;
	public static string personalityAnswerA = string.Empty;
	public static string personalityAnswerB = string.Empty;
	public static string personalityClientAnswer = string.Empty;
	public static string personalityCandidateAnswer = string.Empty;
	public static string personalityPositive = string.Empty;
	public static string personalityNegative = string.Empty;
	
	public static string foodTemperature = string.Empty;
	public static string meatType = string.Empty;
	public static string selectedFood = string.Empty;
	
	public static string clientMakeUp = string.Empty;
	public static string clientFacialHair = string.Empty;
	public static string candidateMakeUp = string.Empty;
	public static string candidateFacialHair = string.Empty;
	
	public static string clientEyeColour = string.Empty;
	public static string clientHairColour = string.Empty;
	public static string candidateEyeColour = string.Empty;
	public static string candidateHairColour = string.Empty;
	
	public static string minutesLate = string.Empty;
	public static string phoneNumber = string.Empty;
	public static string tipPercentage = string.Empty;
	public static string exName = string.Empty;
	
	public static string defaultString = string.Empty;
	
	public static string candidateDessert = string.Empty;
	public static string clientDessert = string.Empty;
	
	/// <summary>
	/// When false, Next returns control to restaurantFlow instead of asking the dialogue object for
	/// another line; NewConversation sets it back to true.
	/// </summary>
	public static bool inConversation = true;
	private KittyMessageUI kittyMessageUI;
	/// <summary>
	/// Set by Line when a kitty message is queued and cleared by NextButton once shown, so the
	/// message appears on the press after the triggering line.
	/// </summary>
	private static bool showKittyNext = false; 
	private static string kittyLine = string.Empty;  
	private static string kittyExpression = string.Empty;
	private static bool kittyShownThisConversation = false;
	
	/// <summary>
	/// Pending score changes parsed from the current row; Line applies them and then clears the
	/// flags, so a row without score columns never reapplies the previous row's values.
	/// </summary>
	private static bool addClientScore = false;
	private static bool addCandidateScore = false;
	private static bool addStrike = false;
	
	private static int clientScore = 0;
	private static int candidateScore = 0;
	private static int strike = 0;
	
	/// <summary>
	/// When set, the next row carrying a client score skips that score and clears the flag.
	/// </summary>
	public static bool clientLying = false;
	public static bool exIsCandidate = false;
	
    void Awake()
    {
        instance = this;
    }
	
	public void Populate()
	{
		// Reallocating here clears every kitty variant flag each time Populate runs.
		kittySaidLine = new bool[ConversationData.kittyDictionary.Count,6];
		
		clientBody = restaurantFlow.clientBody;
		candidateBody = restaurantFlow.candidateBody;
		exBody = restaurantFlow.exBody;
		waiter = restaurantFlow.waiter;
		
		clientBubble = restaurantFlow.clientBubble;
		candidateBubble = restaurantFlow.candidateBubble;
		waiterBubble = restaurantFlow.waiterBubble;
		exBubble = restaurantFlow.exBubble;
		wheelOfFortune = restaurantFlow.wheelOfFortune;
		choiceBubble = restaurantFlow.choiceBubble;
		vocalTools = restaurantFlow.vocalTools;
		
		nextButton = restaurantFlow.nextButton;
		
		kittyMessageUI = KittyMessageUI.MakeDefault();
		kittyMessageUI.tapToContinue = false;
		kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
		exIsCandidate = false;
	}
	
	//ConversationTools gets the conversation  + sets who is the talker
	public static void NewConversation(ref string[][] dArray, GameObject dTarget)
	{
		// Clears the once-per-conversation kitty limit; the caller's table array is stored by
		// reference, not copied.
		inConversation = true;
		dialogArray = dArray;
		dialogTarget = dTarget;
		kittyShownThisConversation = false;
		
		lastSpeakingCharacter = null;
	}
	
	public void HideAll()
	{
		Top.Kitty.ForceHide();
		clientBubble.Hide();
		candidateBubble.Hide();
		waiterBubble.Hide();
		exBubble.Hide();
		NGUITools.SetActive(wheelOfFortune.gameObject, false);
		NGUITools.SetActive(choiceBubble.gameObject, false);
		HideNextButton();
	}
	
	public void NextButton()
	{
		HideAll();
		if (!showKittyNext)
		{
			if (inConversation)
			{
				// SendMessage invokes a method named NextLine on the dialogue object's components,
				// such as BadHabitConversation.NextLine, which picks its next row.
				dialogTarget.SendMessage("NextLine");
			}
			else 
			{
				restaurantFlow.MoveFlowOn();
			}
		}
		else
		{
			// A queued kitty message takes this press; the dialogue resumes on the following
			// press, and every character returns to idle variety meanwhile.
			Top.Kitty.ShowMessage(kittyLine, kittyExpression, kittyMessageUI);
			showKittyNext = false;
			instance.StartCoroutine(ShowNextButton());
			clientBody.charAnim.idleVariety = true;
			candidateBody.charAnim.idleVariety = true;
			waiter.characterBody.charAnim.idleVariety = true;
			exBody.charAnim.idleVariety = true;
		}
	}
	
	//You use this line to trigger a line of dialog.
	public static void NextLine(int lineNumber)
	{
		// Hiding first also cancels any pending ShowNextButton; the animation call inside Line
		// then schedules a fresh one, so reversing these steps would leave the button hidden.
		HideNextButton();
		string[] entry = dialogArray[lineNumber];
		
		// Row layout: column 0 text hash, 1 speaker, 2 animation suffix, 3 speech or thought, 4
		// kitty hash; optional columns 11 to 13 hold client score, candidate score and strike.
		string character = entry[1];
		string thought = entry[3];
		string dialogHash = entry[0];
		
		string animationName = "characterAnim_" + entry[2];
		string kittyHash = entry[4];
		
		if(entry.Length >= 12)
		{
			// TryParse fails on blank or non-numeric cells, so only numeric cells apply; any
			// number in the strike column means one AddAStrike call.
			addClientScore = int.TryParse(entry[11], out clientScore);
		}
		if(entry.Length >= 13)
		{
			addCandidateScore = int.TryParse(entry[12], out candidateScore);
		}
		if(entry.Length >= 14)
		{
			addStrike = int.TryParse(entry[13], out strike);
		}
		Line(character, thought, dialogHash, animationName, kittyHash);
	}
	
	//The next method makes it all happen.	
	private static void Line(string character, string thought, string dialogHash, string animationName, string kittyHash)
	{
		SpeechBubble currentBubble = clientBubble;
		
		int currentVoice = Top.client.speechVoice;
		bool error = false;
		
		// Checked before the plain candidate case so that, while exIsCandidate is set, candidate
		// rows are spoken and animated by the ex.
		if(character == "candidate" && exIsCandidate)
		{
			currentBubble = exBubble;
			currentVoice = exBody.character.speechVoice;
		}
		else if (character == "client" ) 
		{
			currentBubble = clientBubble;
			currentVoice = Top.client.speechVoice;
		}
		else if (character == "candidate")
		{
			currentBubble = candidateBubble;
			currentVoice = Top.candidate.speechVoice;
		}
		else if (character == "waiter")
		{
			currentBubble = waiterBubble;
			currentVoice = Top.waiter.speechVoice;
		}
		else if (character == "ex")
		{
			currentBubble = exBubble;
			currentVoice = exBody.character.speechVoice;
		}
		else
		{
			// An unknown speaker still schedules the Next button so play can continue; nothing is
			// shown or animated, but the row's score columns are still applied.
			Debug.LogWarning ("!: " + character);
			Debug.LogWarning ("Error with dialog line:" + dialogHash);
			error = true;
			instance.StartCoroutine(ShowNextButton());
		}

		string currentLine = string.Empty;
		// Voice numbers 0 to 4 map to letters a to e, anything else to a; the letter is appended
		// to the hash to pick that voice's text, e.g. voice 2 looks up hash + "c".
		if (currentVoice == 0)
		{ 
			currentLine = "a";
		}
		else if (currentVoice == 1)
		{
			currentLine = "b";
		}
		else if (currentVoice == 2)
		{
			currentLine = "c";
		}
		else if (currentVoice == 3)
		{
			currentLine = "d";
		}
		else if (currentVoice == 4)
		{
			currentLine = "e";
		}
		else
		{
			currentLine = "a";
		}
		
		//VO
		if(!error)
		{
			if(character == "candidate" && exIsCandidate)
			{
				AnimExPartner(animationName);
			}
			else if (character == "client") 
			{
				AnimClient(animationName);
			}
			else if (character == "candidate")
			{
				AnimCandidate(animationName);
			}
			else if (character == "waiter")
			{
				AnimWaiter(animationName);
			}
			else if (character == "ex")
			{
				AnimExPartner(animationName);
			}
			else
			{
				Debug.LogWarning("Error with dialog line:" + dialogHash);
			}
			//Display
			dialogHash += currentLine;
			// Any value other than speech or thought only logs a warning, leaving no text while
			// the Next button is still scheduled.
			if(thought == "speech")
			{
				currentBubble.NextLine(DialogLine(dialogHash));
			}
			else if (thought == "thought")
			{
				currentBubble.NextThought(DialogLine(dialogHash));
			}
			else
			{
				Debug.LogWarning("Error in spreadsheet Thought/Speech column : " + dialogHash);
			}
		}
		if(addClientScore)
		{
			if(!clientLying)
			{
				restaurantFlow.dateScoring.AddClientScore(clientScore);
			}
			else
			{
				clientLying = false;
			}
		}
		if(addCandidateScore)
		{
			restaurantFlow.dateScoring.AddCandidateScore(candidateScore);
		}
		if(addStrike)
		{
			restaurantFlow.dateScoring.AddAStrike();
		}
		addClientScore = false;
		addCandidateScore = false;
		addStrike = false;
		
		//Kitty
		if(!string.IsNullOrEmpty(kittyHash) && !ConversationData.kittyDictionary.ContainsKey(kittyHash))
		{
			Debug.LogWarning("Tried to play kitty hash " + kittyHash + " but it does not exist in kitty dictionary.");
		}
		// At most one kitty message per conversation: once one is queued, later kitty hashes are
		// ignored until NewConversation.
		if(!kittyShownThisConversation && !string.IsNullOrEmpty(kittyHash) && ConversationData.kittyDictionary.ContainsKey(kittyHash))
		{
			float probability = 0;
			// Column 2 of the introduction row gives the chance of showing the message, column 3
			// the expression to force.
			string intro = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][2];
			string forceExpression = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][3];
			
			// With kitty powers the probability stays 0, so the draw below passes only if it
			// returns exactly 0.
			if (!Top.client.IsKittyPowers())
			{
				// A value without a slash counts as certain; otherwise it is numerator over
				// denominator, e.g. 1/4 gives 0.25.
				string[] split = intro.Split("/"[0]);
				
				if (split.Length == 1)
				{
					probability = 1f;
				}
				else 
				{
					probability = (ToolBox.ParseFloat(split[0]) / ToolBox.ParseFloat(split[1]));
				}
			}
			
			int columnNumber = 0;
			string tempKittyHash = kittyHash;
			kittyHash = CorrectKittyHash(tempKittyHash, columnNumber);
			kittyLine = DialogLine(kittyHash);
			// A variant with no text only sets a said flag; otherwise the message is queued for
			// the next press when the draw is within the probability.
			if(kittyLine != string.Empty)
			{		
				float random = Random.Range(0f, 1f);
				if(random <= probability)
				{	
					kittySaidLine[(int)ConversationData.kittyDictionary[tempKittyHash],columnNumber] = true;
					showKittyNext = true;
					kittyExpression = forceExpression;
					kittyShownThisConversation = true;
				}
			}
			else
			{
				kittySaidLine[(int)ConversationData.kittyDictionary[tempKittyHash],columnNumber] = true;
			}
		}
	}
	
	public static string CorrectKittyHash(string hash, int columnNumber)
	{
		// x runs over the flag columns while kittyLineChoice[x] becomes the chosen column; the
		// scan stops at the first x whose flag is unset for this hash.
		bool repeat = true;
		ToolBox.ShuffleThisArray(ref kittyLineChoice);
		for(int x = 0; x < 6; x++)
		{
			columnNumber = kittyLineChoice[x];
			if(!kittySaidLine[(int)ConversationData.kittyDictionary[hash],x])
			{
				repeat = false;
				break;
			}
		}
		// With every flag set, all six are cleared and the first column of a fresh shuffle is
		// used.
		if(repeat)
		{
			for(int x = 0; x < 6; x++)
			{
				kittySaidLine[(int)ConversationData.kittyDictionary[hash],x] = false;
			}
			ToolBox.ShuffleThisArray(ref kittyLineChoice);
			columnNumber = kittyLineChoice[0];
		}
		
		// Columns 0 to 5 append letters a to f, e.g. column 3 gives hash + "d".
		if(columnNumber == 0)
		{
			hash += "a";
		}
		else if(columnNumber == 1)
		{
			hash += "b";
		}
		else if(columnNumber == 2)
		{
			hash += "c";
		}
		else if(columnNumber == 3)
		{
			hash += "d";
		}
		else if(columnNumber == 4)
		{
			hash += "e";
		}
		else if(columnNumber == 5)
		{
			hash += "f";
		}
		else
		{
			Debug.LogWarning("Incorrect Line Number: " + columnNumber);
		}
		
		
		return hash;
	}
	
	private static string DialogLine(string dialogHash)
	{
		// Serves both dialogue rows and kitty variants; the hash already carries its voice or
		// variant letter.
		string line = ConversationData.gameText[dialogHash];
		
		//CharNames----------------------------------------------------------------
		
		//Client
		if(Top.client.facebookFriend) 
		{
			line = line.Replace("@ClientFirstName", Top.client.customFirstName);
			line = line.Replace("@ClientLastName", Top.client.customLastName);			
		}
		else 
		{
			line = line.Replace("@ClientFirstName", Top.client.firstName);
			line = line.Replace("@ClientLastName", Top.client.lastName);
		}
		//Candidate
		if (Top.candidate.facebookFriend) 
		{
			line = line.Replace("@CandidateFirstName", Top.candidate.customFirstName);
			line = line.Replace("@CandidateLastName", Top.candidate.customLastName);
		}
		else 
		{
			line = line.Replace("@CandidateFirstName", Top.candidate.firstName);
			line = line.Replace("@CandidateLastName", Top.candidate.lastName);
		}

		var isEnglishLanguage = ConversationData.currentTranslationLanguage == GameLanguage.English;
		// Occupation text is built only when its token appears; other tokens are replaced
		// unconditionally. Replace is case-sensitive, so tokens must match exactly, e.g.
		// @minutesLate and @candidateDessert start lowercase.
		if(line.Contains("@ClientOccupation"))
		{
			line = line.Replace("@ClientOccupation", InterestOccupation.GetOccupationString (chosenClientJob, (Gender)Top.client.genderNumber, isEnglishLanguage));
		}
		
		if(line.Contains("@CandidateOccupation"))
		{
			line = line.Replace("@CandidateOccupation", InterestOccupation.GetOccupationString(chosenCandidateJob,(Gender)Top.candidate.genderNumber, isEnglishLanguage));
		}
		
		line = line.Replace("@ClientInterest", chosenClientHobby);
		
		line = line.Replace("@CandidateInterest", chosenCandidateHobby);

		line = line.Replace("@ClientGuiltyPleasure", chosenClientGP);

		line = line.Replace("@CandidateGuiltyPleasure", chosenCandidateGP);
		
		line = line.Replace("@ClientBadHabit", chosenClientBH);

		line = line.Replace("@CandidateBadHabit", chosenCandidateBH);
		
		line = line.Replace("@ClientHoroscope", chosenClientHoroscope);

		line = line.Replace("@CandidateHoroscope", chosenCandidateHoroscope);

		line = line.Replace("@PersonalityQuestion", personalityQuestion);

		line = line.Replace("@PersonalityAnswerA", personalityAnswerA);
		
		line = line.Replace("@PersonalityAnswerB", personalityAnswerB);
		
		line = line.Replace("@PersonalityCandidateAnswer", personalityCandidateAnswer);

		line = line.Replace("@PersonalityClientAnswer", personalityClientAnswer);
		
		line = line.Replace("@PersonalityPositive", personalityPositive);

		line = line.Replace("@PersonalityNegative", personalityNegative);

		line = line.Replace("@SelectedFood", selectedFood);
		
		line = line.Replace("@FoodTemperature", foodTemperature);
		
		line = line.Replace("@MeatType", meatType);
		
		line = line.Replace("@minutesLate", minutesLate);
		
		line = line.Replace("@phoneNumber", phoneNumber);

		line = line.Replace("@TipPerc", tipPercentage);
		
		line = line.Replace("@ExName", exName);
		
		line = line.Replace("@DefaultString", defaultString);
		
		line = line.Replace("@candidateDessert", candidateDessert);
		
		line = line.Replace("@clientDessert", clientDessert);
		
		
		line = line.Replace("@ClientMakeUp", clientMakeUp);
		line = line.Replace("@ClientFacialHair", clientFacialHair);
		
		line = line.Replace("@CandidateMakeUp", candidateMakeUp);
		line = line.Replace("@CandidateFacialHair", candidateFacialHair);
		
		line = line.Replace("@ClientEyeColour", clientEyeColour);
		line = line.Replace("@ClientHairColour", clientHairColour);
		
		line = line.Replace("@CandidateEyeColour", candidateEyeColour);
		line = line.Replace("@CandidateHairColour", candidateHairColour);
		
		// Spanish text gets gendered wording from the gender of the character the line's key names
		// as its subject.
		if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish) {
			ConversationSubjectCharacter subjectCharacter = ConversationData.GetSubjectCharacterForKey (dialogHash);
			if (subjectCharacter != ConversationSubjectCharacter.None) {
				var gender = GetConversationSubjectCharacterGender (subjectCharacter);
				line = TranslationText.ReplaceSpanishGenderText (line, gender);
			}
		}
		
		return line;
	}
	
	public static void AnimClient(string animation)
	{
		// Stopping first makes the new clip start from the beginning even if the same one is
		// playing.
		if(clientBody.charAnim.anim.isPlaying)
		{
			clientBody.charAnim.anim.Stop();
		}
		clientBody.charAnim.anim.Play(animation);
		// Schedules the Next button 0.25 s out; idle variety is then turned off for the speaker
		// only and on for the other three.
		instance.StartCoroutine(ShowNextButton());
		vocalTools.PlayClient(animation);
		
		clientBody.charAnim.idleVariety = false;
		candidateBody.charAnim.idleVariety = true;
		waiter.characterBody.charAnim.idleVariety = true;
		exBody.charAnim.idleVariety = true;
		
		lastSpeakingCharacter = clientBody.character;
	}
	public static void AnimCandidate(string animation)
	{
		if(candidateBody.charAnim.anim.isPlaying)
		{
			candidateBody.charAnim.anim.Stop();
		}
		candidateBody.charAnim.anim.Play(animation);
		instance.StartCoroutine(ShowNextButton());
		vocalTools.PlayCandidate(animation);
		
		clientBody.charAnim.idleVariety = true;
		candidateBody.charAnim.idleVariety = false;
		waiter.characterBody.charAnim.idleVariety = true;
		exBody.charAnim.idleVariety = true;
		
		lastSpeakingCharacter = candidateBody.character;
	}
	public static void AnimWaiter(string animation)
	{
		if(waiter.characterBody.charAnim.anim.isPlaying)
		{
			waiter.characterBody.charAnim.anim.Stop();
		}
		waiter.characterBody.charAnim.anim.Play(animation);
		instance.StartCoroutine(ShowNextButton());
		vocalTools.PlayOther(animation, waiter.characterBody.character);
		
		clientBody.charAnim.idleVariety = true;
		candidateBody.charAnim.idleVariety = true;
		waiter.characterBody.charAnim.idleVariety = false;
		exBody.charAnim.idleVariety = true;
		
		lastSpeakingCharacter = waiter.characterBody.character;
	}
	public static void AnimExPartner(string animation)
	{
		if(exBody.charAnim.anim.isPlaying)
		{
			exBody.charAnim.anim.Stop();
		}
		exBody.charAnim.anim.Play(animation);
		instance.StartCoroutine(ShowNextButton());
		vocalTools.PlayOther(animation, exBody.character);
		
		clientBody.charAnim.idleVariety = true;
		candidateBody.charAnim.idleVariety = true;
		waiter.characterBody.charAnim.idleVariety = true;
		exBody.charAnim.idleVariety = false;

		lastSpeakingCharacter = exBody.character;
	}

	public static void HideNextButton()
	{
		// Stops every coroutine on this component, which cancels a pending ShowNextButton so a
		// button scheduled by the previous line cannot appear after being hidden.
		instance.StopAllCoroutines();
		NGUITools.SetActive(nextButton.gameObject, false);
	}
	public static IEnumerator ShowNextButton()
	{
		// The button appears 0.25 seconds after a line starts unless HideNextButton cancels it
		// first.
		yield return new WaitForSeconds(.25f);
		NGUITools.SetActive(nextButton.gameObject, true);
	}
	
	/// <summary>
	/// Chef and Manager read the ex body, Customers is Female only when client and candidate are
	/// both female, and LastSpeaker or any unlisted value falls back to Male.
	/// </summary>
	private static Gender GetConversationSubjectCharacterGender(ConversationSubjectCharacter subject) {
		Character character = null;
		switch (subject) {
		case ConversationSubjectCharacter.Client:
			character = clientBody.character;
			break;
		case ConversationSubjectCharacter.Candidate:
			character = candidateBody.character;
			break;
		case ConversationSubjectCharacter.Waiter:
			character = waiter.characterBody.character;
			break;
		case ConversationSubjectCharacter.Ex:
			character = exBody.character;
			break;
		case ConversationSubjectCharacter.Chef:
			character = exBody.character;
			break;
		case ConversationSubjectCharacter.Manager:
			character = exBody.character;
			break;
		case ConversationSubjectCharacter.Player:
			character = Player.character;
			break;
		case ConversationSubjectCharacter.Customers:
			return (clientBody.character.genderNumber == (int)Gender.Female && candidateBody.character.genderNumber == (int)Gender.Female) ? Gender.Female : Gender.Male;
		case ConversationSubjectCharacter.LastSpeaker:
			break;
		case ConversationSubjectCharacter.Male:
			return Gender.Male;
		case ConversationSubjectCharacter.Female:
			return Gender.Female;
		}
		if (character != null) {
			return (Gender)character.genderNumber;
		}

		return Gender.Male;
	}
}
