/*
 * Plays dialogue from a table of rows. NewConversation stores the rows and the object to notify;
 * NextLine(int) reads one row; Line shows it in the speaker's bubble with an animation, a voice
 * suffix and an optional kitty-message roll. DialogLine turns a text key into the shown string by
 * filling client and candidate tokens. The next button is hidden at each line and shown again 0.5
 * seconds later by a coroutine on the static instance. NextButton then either messages the
 * target's NextLine or, after a successful kitty roll, shows the kitty message first.
 */
using UnityEngine;
using System.Collections;

public class MiniConvTools : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the static methods use it to start coroutines, so Awake must run before any
	/// line plays.
	/// </summary>
	public static MiniConvTools instance;
	
	/// <summary>
	/// Set by NewConversation: NextLine reads dialogArray by row number, and NextButton sends
	/// NextLine to dialogTarget.
	/// </summary>
	private static GameObject dialogTarget;
	private static string[][] dialogArray;
	public static CharacterBody clientBody;
	public static CharacterBody candidateBody;
	public static SpeechBubble clientBubble;
	public static SpeechBubble candidateBubble;
	public static VocalTools vocalTools;
	
	public static UIButton nextButton;
	
	/// <summary>
	/// When this is false, HideAll leaves candidateBubble untouched.
	/// </summary>
	public static bool candidatePresent = true;
	
	public static bool inConversation = true;
	
	public static string lastCandidateName = string.Empty;
	
	private void Awake()
	{
		instance = this;
	}
	
	// Setup passed game object
	public static void NewConversation(ref string[][] dArray, GameObject dTarget){		
		inConversation = true;
		dialogArray = dArray;
		dialogTarget = dTarget;
	}
	
	// dialog ------------------------
	// 0 hash
	// 1 char
	// 2 anim
	// 3 thought/
	// 4		/kittyHash
	
	public static void HideAll(){
		// Clears every speaker before the next line.
		Top.Kitty.ForceHide(false);
		clientBubble.Hide();
		if (candidatePresent) {
			candidateBubble.Hide();
		}
	}
	
	/// <summary>
	/// Hold the message prepared by Line's kitty roll; showKittyNext makes the next button press
	/// show it instead of advancing.
	/// </summary>
	private static string kittyLine = string.Empty;
	private static string kittyExpression = string.Empty;
	
	private static bool showKittyNext = false;
	
	public void NextButton()
	{
		HideAll();
		// A successful roll costs one extra press: this press shows the kitty message and clears
		// the flag, and the following press advances.
		if (!showKittyNext) {
			dialogTarget.SendMessage("NextLine");
		} else {
			KittyMessageUI message = KittyMessageUI.MakeHUD();
			message.position = KittyMessageScreenPosition.TopCenter;
			Top.Kitty.ShowMessage(kittyLine, kittyExpression, message);
			showKittyNext = false;
		}
	}
	
	public static void NextLine(int lineNumber)
	{
		// Hidden at every line; the button comes back only through the ShowNextButton coroutine
		// started in Line or the Anim methods.
		NGUITools.SetActive(nextButton.gameObject, false);
		
		// Row layout follows the column list above: 0 is the key, 1 the speaker, 2 the animation
		// suffix, 3 speech or thought, and 4 the kitty key.
		string[] thisLine = dialogArray[lineNumber];
			
		string charOrient = thisLine[1];
		string thought = thisLine[3];
		string diaHash = thisLine[0];
		string animation = "characterAnim_" + thisLine[2];
		
		string kittyHash = thisLine[4];
		
		Line(charOrient,thought,diaHash,animation,kittyHash);
	}
	
	private static void Line(string character, string thought, string dialogHash, string animationName, string kittyHash)
	{
		// Any speaker other than client or candidate keeps these defaults, so it uses the client
		// bubble and voice.
		SpeechBubble sBubble = clientBubble;
		int charVoice = Top.client.speechVoice;
		bool skipPlayerLine = false;
		
		if (character == "client") {
			sBubble = clientBubble;
			charVoice = Top.client.speechVoice;
		} else if (character == "candidate") {
			sBubble = candidateBubble;
			charVoice = Top.candidate.speechVoice;
		}  
		
		string voice = string.Empty;
		
		// speechVoice 0 to 4 maps to suffixes a to e, and any other value to a; for example, voice
		// 3 turns key K into Kd.
		if (charVoice == 0) { 
			voice = "a"; 
		}
		else if (charVoice == 1) { 
			voice = "b"; 
		}
		else if (charVoice == 2) { 
			voice = "c"; 
		}
		else if (charVoice == 3) { 
			voice = "d"; 
		}
		else if (charVoice == 4) { 
			voice = "e"; 
		}
		else {
			voice = "a";
		}
		
		// #gameXXd
		if (!skipPlayerLine)
		{
			// Rows without a client or candidate speaker still schedule the next button, since no
			// animation call does it for them.
			if (character == "client") { AnimClient(animationName); } else if (character == "candidate") { AnimCandidate(animationName); } else { instance.StartCoroutine(ShowNextButton()); }
			dialogHash += voice;
	
			// Any other value in this column shows no text and only logs a warning, though the
			// next button still returns.
			if (thought == "speech") { sBubble.NextLine(DialogLine(dialogHash)); }
			else if (thought == "thought") { sBubble.NextThought(DialogLine(dialogHash)); }
			else { Debug.LogWarning("Error in spreadsheet Thought/Speech column:" + thought); }
		}
	
		if (!string.IsNullOrEmpty(kittyHash) && !ConversationData.kittyDictionary.ContainsKey(kittyHash)) {
			Debug.LogWarning("Tried to play kitty hash " + kittyHash + " but it does not exist in kitty dictionary.");
		}
	
		// The dictionary value is a row number into kitty_introduction; column 2 of that row gives
		// the chance and column 3 the expression.
		if (!string.IsNullOrEmpty(kittyHash) && ConversationData.kittyDictionary.ContainsKey(kittyHash)) //Try to fire a kitty message.
		{
			float percChance;
		
			int value = (int)ConversationData.kittyDictionary[kittyHash];
			string percentage = ConversationData.kitty_introduction[value][2];
			string kittyEmotion = ConversationData.kitty_introduction[value][3];
			
			if (!Top.client.IsKittyPowers()) {
				// A chance written as a/b becomes a divided by b, so 1/4 gives 0.25; text without
				// a slash counts as 1. Clients with kitty powers get 0.
				string[] strings = percentage.Split('/');
				if (strings.Length == 1) {
					percChance = 1;
				} else {
					percChance = ToolBox.ParseFloat(strings[0]) / ToolBox.ParseFloat(strings[1]);
				}
			} else { 
				percChance = 0.0f;
			}
		
			// The integer range 0 to 6 yields 0 to 5, so exactly one of six variant letters, a to
			// f, is appended.
			int num = UnityEngine.Random.Range(0, 6); 
		
			//Insert a kitty voice variant somewhere below.
			if (num == 0) { kittyHash += "a"; } else if (num == 1) { kittyHash += "b"; } 
			else if (num == 2) { kittyHash += "c"; } else if (num == 3) { kittyHash += "d"; } 
			else if (num == 4) { kittyHash += "e"; } else if (num == 5) { kittyHash += "f"; }
				
			// The roll only happens when the variant text is non-empty. The float range includes
			// 1.0, so a chance of 1 always passes, while a chance of 0 passes only on a roll of
			// exactly 0.
			if ((kittyLine = DialogLine(kittyHash)) != string.Empty) {
				float rnum = Random.Range(0.0f, 1.0f);

				if (rnum <= percChance) {
					showKittyNext = true;
					kittyExpression = kittyEmotion;
				}
			}

		}
	}
	
	private static string DialogLine(string dialogHash)
	{
		// The key already carries the voice or variant letter appended in Line; every replacement
		// below runs on each line, whether or not its token occurs.
		string newText =  ConversationData.gameText[dialogHash];
		
		// Characters marked facebookFriend show their custom names in place of the generated ones.
		if (Top.client.facebookFriend) {
			newText = newText.Replace("@ClientFirstName", Top.client.customFirstName);
			newText = newText.Replace("@ClientLastName", Top.client.customLastName);
		} else {
			newText = newText.Replace("@ClientFirstName", Top.client.firstName);
			newText = newText.Replace("@ClientLastName", Top.client.lastName);
		}
		
		if (Top.candidate.facebookFriend) {
			newText = newText.Replace("@CandidateFirstName", Top.candidate.customFirstName);
			newText = newText.Replace("@CandidateLastName", Top.candidate.customLastName);
		} else {
			newText = newText.Replace("@CandidateFirstName", Top.candidate.firstName);
			newText = newText.Replace("@CandidateLastName", Top.candidate.lastName);
		}
		
		newText = newText.Replace("@lastcandidatename", lastCandidateName);
		
		bool isEnglish = ConversationData.currentTranslationLanguage == GameLanguage.English;
		
		if (newText.Contains("@ClientOccupation"))
		{
    		newText = newText.Replace("@ClientOccupation", InterestOccupation.GetOccupationString(Top.client.occupation, (Gender)Top.client.genderNumber, isEnglish));
		}

		// Any likesText other than Men or Women gets the third phrase.
		if (Top.client.likesText == "Men") { 
			newText = newText.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby03"]); 
		} else if (Top.client.likesText == "Women") { 
			newText = newText.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby04"]); 
		} else { 
			newText = newText.Replace("@ClientInterestedIn", ConversationData.gameText["#lobby05"]); 
		}

		string stereo = ConversationData.gameText["#stereo0" + Top.client.stereotypeNumber];
		string stereoArticle = string.Empty;
		// The article depends on the stereotype's first character: a vowel takes #article02,
		// anything else #article01.
		if (ToolBox.CharIsVowel(stereo[0])) {
			stereoArticle = ConversationData.gameText["#article02"];
		} else {
			stereoArticle = ConversationData.gameText["#article01"];
		}
		
		stereoArticle = stereoArticle + " " + stereo;
		
		// The Article token must be replaced first, because @ClientStereotype is a prefix of it;
		// in the reverse order, the text would be left with the stereotype followed by a stray
		// Article.
		newText = newText.Replace("@ClientStereotypeArticle", stereoArticle);
		
		newText = newText.Replace("@ClientStereotype", stereo);

		newText = newText.Replace("@ClientHobby1", InterestOccupation.GetInterestString(Top.client.hobby1, (Gender)Top.client.genderNumber));
		newText = newText.Replace("@ClientHobby2", InterestOccupation.GetInterestString(Top.client.hobby2, (Gender)Top.client.genderNumber));
		newText = newText.Replace("@ClientHobby3", InterestOccupation.GetInterestString(Top.client.hobby3, (Gender)Top.client.genderNumber));
		newText = newText.Replace("@ClientGP", InterestOccupation.GetInterestString(Top.client.guiltyPleasure, (Gender)Top.client.genderNumber));
		newText = newText.Replace("@ClientBH", InterestOccupation.GetBadHabitString(Top.client.badHabit, (Gender)Top.client.genderNumber));
		
		// Need to swap order in Japanese so the noun/verb is respected.
		string eyeString = ConversationData.gameText["#eyeColour0" + Top.client.eyeColourPreference];
		string hairString = ConversationData.gameText["#hairColour" + Top.client.hairColourPreference];

		// Other languages put the lobby phrase before the colour, so the phrase comes first there.
		if (ConversationData.currentTranslationLanguage == GameLanguage.Japanese)
		{
			string ep = eyeString + " " + ConversationData.gameText["#lobby07"];
			newText = newText.Replace("@ClientEyePreference", ep);
			string hp = hairString + " " + ConversationData.gameText["#lobby06"];
			newText = newText.Replace("@ClientHairColourPreference", hp);
		}
		else
		{
			string ep = ConversationData.gameText["#lobby07"] + " " + eyeString;
			newText = newText.Replace("@ClientEyePreference", ep);
			string hp = ConversationData.gameText["#lobby06"] + " " + hairString;
			newText = newText.Replace("@ClientHairColourPreference", hp);
		}

		//Personality tags
		if (Progression.personalityConversationsUnlocked)
		{
			// Tokens are numbered by position among the unlocked traits, not by trait. With only 9
			// and 11 unlocked, @ClientPers1 gets string 2 or 3 and @ClientPers2 gets string 6 or
			// 7. Each trait picks its even index when the flag is set and the odd one otherwise.
			string[] personalityStrings = new string[5];
			int i = 0;

			if (Progression.conversationsUnlocked.Contains(8))
			{
				if (Top.client.pActive)
				{   personalityStrings[i++] = TranslationText.GetPersonalityString(0, (Gender)Top.client.genderNumber);   }
				else
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(1, (Gender)Top.client.genderNumber);	}
			}

			if (Progression.conversationsUnlocked.Contains(9))
			{
				if (Top.client.pControl)
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(2, (Gender)Top.client.genderNumber);	}
				else
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(3, (Gender)Top.client.genderNumber);		}
			}

			if (Progression.conversationsUnlocked.Contains(10))
			{
				if (Top.client.pIntro)
				{   personalityStrings[i++] = TranslationText.GetPersonalityString(4, (Gender)Top.client.genderNumber);   }
				else
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(5, (Gender)Top.client.genderNumber);	}
			}

			if (Progression.conversationsUnlocked.Contains(11))
			{
				if (Top.client.pOld)
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(6, (Gender)Top.client.genderNumber);	}
				else
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(7, (Gender)Top.client.genderNumber);	}
			}

			if (Progression.conversationsUnlocked.Contains(12))
			{
				if (Top.client.pRom)
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(8, (Gender)Top.client.genderNumber);	}
				else
				{	personalityStrings[i++] = TranslationText.GetPersonalityString(9, (Gender)Top.client.genderNumber);	}
			}

			// Only the first i tokens are replaced, so higher-numbered tokens stay in the text.
			for (int n = 0; n<i; n++)
			{
				string replaceToken = string.Format("@ClientPers{0}", n+1);
				newText = newText.Replace(replaceToken, personalityStrings[n]);
			}
		}
		
		// SPANISH: add gender symbols if the line requires.
		if (ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
		{
			// The gender comes from the character this key is about.
			ConversationSubjectCharacter subjectChar = ConversationData.GetSubjectCharacterForKey(dialogHash);
			if (subjectChar != ConversationSubjectCharacter.None)
			{
				Debug.Log("Replacing symbols for subject character : " + subjectChar + ". Line is: \n" + newText);
				Gender characterGender = GetConversationSubjectCharacterGender(subjectChar);
				newText = TranslationText.ReplaceSpanishGenderText(newText, characterGender);
			}
		}
		
		return newText;
	}
	
	public static void AnimClient(string animation)
	{
		// The running clip is stopped before Play; the next button returns 0.5 seconds later, and
		// the voice plays only when vocalTools is assigned.
		if (clientBody.charAnim.anim.isPlaying) { clientBody.charAnim.anim.Stop(); }
		clientBody.charAnim.anim.Play(animation);
		instance.StartCoroutine(ShowNextButton());
		if (vocalTools != null) { vocalTools.PlayClient(animation); }
	}
	
	public static void AnimClientQueued(string animation)
	{
		// A queued clip neither stops the current one nor brings back the next button.
		clientBody.charAnim.anim.PlayQueued(animation);
	}
	
	public static void AnimCandidate(string animation)
	{
		if (candidateBody.charAnim.anim.isPlaying) { candidateBody.charAnim.anim.Stop(); }
		candidateBody.charAnim.anim.Play(animation);
		instance.StartCoroutine(ShowNextButton());
		if (vocalTools != null) { vocalTools.PlayCandidate(animation); }
	}
	
	public static void AnimCandidateQueued(string animation)
	{
		candidateBody.charAnim.anim.PlayQueued(animation);
	}
		
	// delay button movement until free walk is done / speech is done
	public static void HideNextButton()
	{
		// StopAllCoroutines also cancels a pending ShowNextButton, so the button cannot reappear
		// after this hide; any other coroutine on the instance is stopped as well.
		instance.StopAllCoroutines();
		NGUITools.SetActive(nextButton.gameObject, false);
	}
	
	public static IEnumerator ShowNextButton()
	{
		// The half-second wait keeps the button hidden while the new line starts.
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(nextButton.gameObject, true);
	}
	
	private static Gender GetConversationSubjectCharacterGender(ConversationSubjectCharacter subject)
	{
		Character subjectCharacter = null;
		switch (subject)
		{
		case ConversationSubjectCharacter.Client:
			subjectCharacter = Top.client;
			break;
		case ConversationSubjectCharacter.Candidate:
			subjectCharacter = Top.candidate;
			break;
		case ConversationSubjectCharacter.Player:
			subjectCharacter = Player.character;
			break;
		// Only two characters that both have genderNumber 1 give Female; a missing client or
		// candidate, or any other pair, gives Male.
		case ConversationSubjectCharacter.Customers:
			if (Top.client != null && Top.candidate != null && 
			    Top.client.genderNumber == 1 && Top.candidate.genderNumber == 1)
			{
				return Gender.Female; // If they're both female, use female.
			}
			return Gender.Male; // Else return male.
		case ConversationSubjectCharacter.Male:
			return Gender.Male;
		case ConversationSubjectCharacter.Female:
			return Gender.Female;
		}

		// Client, Candidate and Player take that character's gender; a null character or an
		// unlisted subject falls back to Male.
		if (subjectCharacter != null) {
			return (Gender)subjectCharacter.genderNumber;
		}
		return Gender.Male; // Fall back to male.
	}
}
