/*
 * Fills a speech bubble with up to five answer buttons in a conversation, records which one the
 * player picks and reports back to a target object. Each Populate overload stores the target,
 * hides the flow's next button, and fills the per-button arrays (scores, truth flags, sprites).
 * Each overload ends in FillButtons, which labels and shows the buttons, sizes the bubble and
 * speaks the current dialogue line. A button callback then goes through Choice, which copies the
 * picked button's data into the public chosen fields before messaging the target, so the target
 * can read those fields when it handles Choice.
 */
using UnityEngine;

public class ChoiceBubble : MonoBehaviour {

	public RestaurantFlow restaurantFlow;

	//communcate back to this object
	public GameObject target;

	public SpeechBubble bubble;

	public UISprite bubbleBackground;
	public UIButton[] choiceButton;
	public UILabel[] buttonLabel;
	public UISprite[] backgroundSprite;
	public UISprite[] truthSprite;
	public UISprite[] answerSprite;
	public UILabel[] truthLabel;
	public Color truthTextColour = Color.green;
	public Color lieTextColour = Color.red;
	private int[] buttonNames;
	/// <summary>
	/// Holds one score per shown button and is reallocated to the button count on every Populate;
	/// Choice reads from it.
	/// </summary>
	private int[] buttonScores;
	/// <summary>
	/// Has five fixed slots, one per button; each Populate resets all five to true before it sets
	/// the shown ones.
	/// </summary>
	private bool[] buttonTruth = {true,true,true,true,true};

	/// <summary>
	/// Set only while PopulateHoroscope is calling Populate(int, ...), where it turns the score-2
	/// case from an automatic choice into a shown pair of buttons.
	/// </summary>
	private bool horoscopeChoice;

	public bool chosenButtonTruth;
	public string chosenButtonName = string.Empty;
	public int chosenButtonNumber;
	public int chosenButtonScore;

	/// <summary>
	/// Set when a score-2 choice is made without showing the bubble; Choice then skips the earpiece
	/// sound.
	/// </summary>
	private bool skippedPositiveChoice;

	/// <summary>
	/// Builds a truth/lie pair for a personality category from 1 to 5: button 0 is the green truth
	/// button scored +2, and button 1 is the red lie button scored -2. An invalid category only
	/// logs a warning and leaves both trait names empty.
	/// </summary>
	public void Populate(int category, bool personality, string buttonTextHash, GameObject targt, int dialogueLineNumber) {

		Top.ShowTutorialMessage("#tutorial29");

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);

		var buttonLabels = new string[2];

		buttonScores = new int[2];
		for(int i=0;i<5;i++) buttonTruth[i] = true;

		target = targt;

		string catMajor = string.Empty;
		string catMinor = string.Empty;
		skippedPositiveChoice = false;

		switch (category) {
		case 1:
			catMajor = "active";
			catMinor = "relaxed";
			break;
		case 2:
			catMajor = "control";
			catMinor = "free";
			break; 
		case 3:
			catMajor = "introvert";
			catMinor = "extrovert";
			break;
		case 4:
			catMajor = "oldschool";
			catMinor = "experimental";
			break;
		case 5:
			catMajor = "romantic";
			catMinor = "spicy";
			break;
		default:
			Debug.LogWarning("Invalid Category");
			break;
		}



		// personality decides which trait of the pair is true: true puts the first trait and the
		// text key ending in d on the truth button, and false swaps them. For example, category 3
		// with personality false shows extrovert and the key plus e as the truth.
		if(personality) {
			answerSprite[0].spriteName = catMajor;
			answerSprite[1].spriteName = catMinor;
			buttonLabels[0] = ConversationData.gameText[buttonTextHash+"d"];
			buttonLabels[1] = ConversationData.gameText[buttonTextHash+"e"];
		} else {
			answerSprite[0].spriteName = catMinor;
			answerSprite[1].spriteName = catMajor;
			buttonLabels[0] = ConversationData.gameText[buttonTextHash+"e"];
			buttonLabels[1] = ConversationData.gameText[buttonTextHash+"d"];
			
		}

				backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_red";
		
		truthLabel[0].text = ConversationData.gameText["#restaurant11"];
		truthLabel[1].text = ConversationData.gameText["#restaurant12"];
		truthLabel[0].gradientBottom = truthTextColour;
		truthLabel[1].gradientBottom = lieTextColour;
		
		truthSprite[0].spriteName = "truth";
		truthSprite[1].spriteName = "lie";
		truthSprite[0].MakePixelPerfect();
		truthSprite[1].MakePixelPerfect();
		
		buttonScores[0] = 2;
		buttonScores[1] = -2;
		
		buttonTruth[0] = true;
		buttonTruth[1] = false;
		
		answerSprite[0].MakePixelPerfect();
		answerSprite[1].MakePixelPerfect();
		
		NGUITools.SetActive(truthSprite[0].gameObject,true);
		NGUITools.SetActive(truthSprite[1].gameObject,true);
		NGUITools.SetActive(answerSprite[0].gameObject,true);
		NGUITools.SetActive(answerSprite[1].gameObject,true);
		
		FillButtons(ref buttonLabels, dialogueLineNumber);

	}


	/// <summary>
	/// The flag is set before the call and cleared after it, so only this path shows the
	/// happy/angry pair for score 2.
	/// </summary>
	public void PopulateHoroscope(int trueScore, GameObject targt, int dialogueLineNumber) {

		horoscopeChoice = true;

		Populate(trueScore, targt, dialogueLineNumber);

		horoscopeChoice = false;

	}

	/// <summary>
	/// Builds a truth/lie pair from the client's true reaction score (-2 to 2); the truth button
	/// carries trueScore and the lie button carries falseScore.
	/// </summary>
	public void Populate(int trueScore, GameObject targt, int dialogueLineNumber) {

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);

		var buttonLabels = new string[2];

		buttonScores = new int[2];
		for(int i=0;i<5;i++) buttonTruth[i] = true;

		target = targt;

		int falseScore = 0;
		skippedPositiveChoice = false;

		switch (trueScore) {
		// Outside the horoscope path a top score needs no decision. Score 2 is stored on button 0
		// and Choice(0) runs at once, returning before any button is filled. chosenButtonName is
		// then whatever button 0 was last named, and chosenButtonTruth keeps the reset value true.
		case 2:
			if(horoscopeChoice) {
				answerSprite[0].spriteName = "happy_2";
				answerSprite[1].spriteName = "angry_2";
				buttonLabels[0] = ConversationData.gameText["#restaurant14"];
				buttonLabels[1] = ConversationData.gameText["#restaurant18"];
				backgroundSprite[0].spriteName = "button_green";
				backgroundSprite[1].spriteName = "button_red";
				// In the horoscope case the lie is the opposite extreme and is scored -2.
				falseScore = -2;
				horoscopeChoice = false;
			} else {
				skippedPositiveChoice = true;
				buttonScores[0] = trueScore;
				Choice(0);
				horoscopeChoice = false;
				return;
			}
			break;
		case 1:


			Top.ShowTutorialMessage("#tutorial29");

			answerSprite[0].spriteName = "happy_1";
			answerSprite[1].spriteName = "happy_2";
			buttonLabels[0] = ConversationData.gameText["#restaurant15"];
			buttonLabels[1] = ConversationData.gameText["#restaurant14"];
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			// For scores 1 down to -2 the lie always claims the happiest reaction; for example,
			// trueScore -1 gives button scores -1 and 2.
			falseScore = 2;
			break;
		case 0:

			Top.ShowTutorialMessage("#tutorial29");

			answerSprite[0].spriteName = "neutral";
			answerSprite[1].spriteName = "happy_2";
			buttonLabels[0] = ConversationData.gameText["#restaurant16"];
			buttonLabels[1] = ConversationData.gameText["#restaurant14"];
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			falseScore = 2;
			break;
		case -1:

			Top.ShowTutorialMessage("#tutorial29");

			answerSprite[0].spriteName = "angry_1";
			answerSprite[1].spriteName = "happy_2";
			buttonLabels[0] = ConversationData.gameText["#restaurant17"];
			buttonLabels[1] = ConversationData.gameText["#restaurant14"];
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			falseScore = 2;
			break;
		case -2:

			Top.ShowTutorialMessage("#tutorial29");

			answerSprite[0].spriteName = "angry_2";
			answerSprite[1].spriteName = "happy_2";
			buttonLabels[0] = ConversationData.gameText["#restaurant18"];
			buttonLabels[1] = ConversationData.gameText["#restaurant14"];
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			falseScore = 2;
			break;
		// An unknown score only logs a warning; falseScore stays 0 and neither label string is
		// set.
		default:
			Debug.LogWarning("Invalid Score");
			break;
		}
		
		truthLabel[0].text = ConversationData.gameText["#restaurant11"];
		truthLabel[1].text = ConversationData.gameText["#restaurant12"];
		truthLabel[0].gradientBottom = truthTextColour;
		truthLabel[1].gradientBottom = lieTextColour;
		
		truthSprite[0].spriteName = "truth";
		truthSprite[1].spriteName = "lie";
		truthSprite[0].MakePixelPerfect();
		truthSprite[1].MakePixelPerfect();
		
		buttonScores[0] = trueScore;
		buttonScores[1] = falseScore;
		
		buttonTruth[0] = true;
		buttonTruth[1] = false;
		
		answerSprite[0].MakePixelPerfect();
		answerSprite[1].MakePixelPerfect();
		
		NGUITools.SetActive(truthSprite[0].gameObject,true);
		NGUITools.SetActive(truthSprite[1].gameObject,true);
		NGUITools.SetActive(answerSprite[0].gameObject,true);
		NGUITools.SetActive(answerSprite[1].gameObject,true);
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}

	/// <summary>
	/// Makes one button for each entry in horoscopeNumbers, showing that sign's sprite and text,
	/// coloured and flagged by the matching truth entry. truth must be at least as long as
	/// horoscopeNumbers, and the button arrays hold at most five entries.
	/// </summary>
	public void Populate(ref int[] horoscopeNumbers, ref bool[] truth, GameObject targt, int dialogueLineNumber) {

		Top.ShowTutorialMessage("#tutorial29");

		if(restaurantFlow) NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);

		target = targt;

		var buttonLabels = new string[horoscopeNumbers.Length];

		buttonScores = new int[horoscopeNumbers.Length];
		for(int i=0;i<5;i++) buttonTruth[i] = true;
	
		skippedPositiveChoice = false;

		for(int i=0;i<horoscopeNumbers.Length;i++) {

			switch (horoscopeNumbers[i]) {
			case 0:

				answerSprite[i].spriteName = "Horoscope 1/Aries";
				buttonLabels[i] = ConversationData.gameText["#horoscope0"];
				break;
			case 1:
				answerSprite[i].spriteName = "Horoscope 1/Taurus";
				buttonLabels[i] = ConversationData.gameText["#horoscope1"];
				break;
			case 2:
				answerSprite[i].spriteName = "Horoscope 1/Gemini";
				buttonLabels[i] = ConversationData.gameText["#horoscope2"];
				break;
			case 3:
				answerSprite[i].spriteName = "Horoscope 1/Cancer";
				buttonLabels[i] = ConversationData.gameText["#horoscope3"];
				break;
			case 4:
				answerSprite[i].spriteName = "Horoscope 1/Leo";
				buttonLabels[i] = ConversationData.gameText["#horoscope4"];
				break;
			case 5:
				answerSprite[i].spriteName = "Horoscope 1/Virgo";
				buttonLabels[i] = ConversationData.gameText["#horoscope5"];
				break;
			case 6:
				answerSprite[i].spriteName = "Horoscope 1/Libra";
				buttonLabels[i] = ConversationData.gameText["#horoscope6"];
				break;
			case 7:
				answerSprite[i].spriteName = "Horoscope 1/Scorpio";
				buttonLabels[i] = ConversationData.gameText["#horoscope7"];
				break;
			case 8:
				answerSprite[i].spriteName = "Horoscope 1/Sagittarius";
				buttonLabels[i] = ConversationData.gameText["#horoscope8"];
				break;
			case 9:
				answerSprite[i].spriteName = "Horoscope 1/Capricorn";
				buttonLabels[i] = ConversationData.gameText["#horoscope9"];
				break;
			case 10:
				answerSprite[i].spriteName = "Horoscope 1/Aquarius";
				buttonLabels[i] = ConversationData.gameText["#horoscope10"];
				break;
			case 11:
				answerSprite[i].spriteName = "Horoscope 1/Pisces";
				buttonLabels[i] = ConversationData.gameText["#horoscope11"];
				break;
			// Numbers outside 0 to 11 show the first sign's sprite and text, but the raw number is
			// still stored as the score.
			default:
				answerSprite[i].spriteName = "Horoscope 1/Aries";
				buttonLabels[i] = ConversationData.gameText["#horoscope0"];
				break;
			}
			if(truth[i]) {
				backgroundSprite[i].spriteName = "button_green";
				truthSprite[i].spriteName = "truth";
				truthLabel[i].text = ConversationData.gameText["#restaurant11"];
				truthLabel[i].gradientBottom = truthTextColour;
			} else {
				backgroundSprite[i].spriteName = "button_red";
				truthSprite[i].spriteName = "lie";
				truthLabel[i].text = ConversationData.gameText["#restaurant12"];
				truthLabel[i].gradientBottom = lieTextColour;
				
			}
			
			// The score here is the sign number itself, not a reaction score.
			buttonScores[i] = horoscopeNumbers[i];
			buttonTruth[i] = truth[i];
			
			truthSprite[i].MakePixelPerfect();
			answerSprite[i].MakePixelPerfect();
			
			NGUITools.SetActive(truthSprite[i].gameObject,true);
			NGUITools.SetActive(answerSprite[i].gameObject,true);

		}

		FillButtons(ref buttonLabels, dialogueLineNumber);

	}

	/// <summary>
	/// Makes plain option buttons in the colours named by buttonColours, with no truth or answer
	/// icons; each button's score is its index.
	/// </summary>
	public void Populate(ref string[] buttonLabels, ref string[] buttonColours, GameObject targt, int dialogueLineNumber) {

		if(restaurantFlow) NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);

		target = targt;

		buttonScores = new int[buttonLabels.Length];
		for(int i=0;i<5;i++) buttonTruth[i] = true;
		
		skippedPositiveChoice = false;

		for(int i=0;i<buttonLabels.Length;i++) {

			switch (buttonColours[i]) {
			case "pink":
				backgroundSprite[i].spriteName = "button_pink";
				break;
			case "grey":
				backgroundSprite[i].spriteName = "button_grey";
				break;
			case "red":
				backgroundSprite[i].spriteName = "button_red";
				break;
			case "yellow":
				backgroundSprite[i].spriteName = "button_yellow";
				break;
			case "green":
				backgroundSprite[i].spriteName = "button_green";
				break;
			// Colour names that aren't recognised fall back to pink.
			default:
				backgroundSprite[i].spriteName = "button_pink";
				break;
			}

			buttonScores[i] = i;
			
			NGUITools.SetActive(truthSprite[i].gameObject,false);
			NGUITools.SetActive(answerSprite[i].gameObject,false);
			
		}

		FillButtons(ref buttonLabels, dialogueLineNumber);
		
	}

	/// <summary>
	/// Builds truth/lie buttons from the given text: true entries score +2, false entries score -2,
	/// and the answer icon is hidden.
	/// </summary>
	public void Populate(ref string[] buttonLabels, ref bool[] truth, GameObject targt, int dialogueLineNumber) {

		Top.ShowTutorialMessage("#tutorial29");

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);
		
		target = targt;
		
		buttonScores = new int[buttonLabels.Length];
		for(int i=0;i<5;i++) buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for(int i=0;i<buttonLabels.Length;i++) {
		
		if(truth[i]) {
		        backgroundSprite[i].spriteName = "button_green";
				truthSprite[i].spriteName = "truth";
				truthLabel[i].text = ConversationData.gameText["#restaurant11"];
				truthLabel[i].gradientBottom = truthTextColour;
				buttonScores[i] = 2;
				buttonTruth[i] = true;
			} else {
				backgroundSprite[i].spriteName = "button_red";
				truthSprite[i].spriteName = "lie";
				truthLabel[i].text = ConversationData.gameText["#restaurant12"];
				truthLabel[i].gradientBottom = lieTextColour;
				buttonScores[i] = -2;
				buttonTruth[i] = false;
				
			}
			
			truthSprite[i].MakePixelPerfect();
			answerSprite[i].MakePixelPerfect();
			
			NGUITools.SetActive(truthSprite[i].gameObject,true);
			NGUITools.SetActive(answerSprite[i].gameObject,false);
			
			
		}

		
		FillButtons(ref buttonLabels, dialogueLineNumber);
		
	}

	/// <summary>
	/// Makes pink buttons scored by their index, with both icons hidden.
	/// </summary>
	public void Populate(ref string[] buttonLabels, GameObject targt, int dialogueLineNumber) {

		NGUITools.SetActive(restaurantFlow.nextButton.gameObject,false);
		
		target = targt;
		
		buttonScores = new int[buttonLabels.Length];
		for(int i=0;i<5;i++) buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for(int i=0;i<buttonLabels.Length;i++) {
			
			backgroundSprite[i].spriteName = "button_pink";
						
			NGUITools.SetActive(truthSprite[i].gameObject,false);
			NGUITools.SetActive(answerSprite[i].gameObject,false);
			
			buttonScores[i] = i;
			
		}

		FillButtons(ref buttonLabels, dialogueLineNumber);

	}

	/// <summary>
	/// Shows one button per label and hides the remaining slots up to five. Each button's
	/// GameObject is renamed to its label text, which Choice later reads back as chosenButtonName.
	/// </summary>
	void FillButtons(ref string[] buttonLabels, int dialogueLineNumber) {

		for(int i=0;i<buttonLabels.Length;i++) {
			buttonLabel[i].text = ToolBox.UpperCaseFirst(buttonLabels[i]);
			choiceButton[i].gameObject.name = buttonLabels[i];
			NGUITools.SetActive(choiceButton[i].gameObject,true);
		}
		
		for(int i=buttonLabels.Length;i<5;i++) {
			NGUITools.SetActive(choiceButton[i].gameObject,false);
		}
		
		
		// Bubble height is 100 units per button plus 100, so 3 buttons give 400; any other count
		// only logs a warning and keeps the previous height.
		switch (buttonLabels.Length) {
		case 1:
			bubbleBackground.height = 200;
			break;
		case 2:
			bubbleBackground.height = 300;
			break;
		case 3:
			bubbleBackground.height = 400;
			break;
		case 4:
			bubbleBackground.height = 500;
			break;
		case 5:
			bubbleBackground.height = 600;
			break;
		default:
			Debug.LogWarning("Invalid Score");
			break;
		}

		// The dialogue row supplies the text key in column 0 and the animation suffix in column 2.
		var curLine = ConversationTools.dialogArray[dialogueLineNumber];
		string hashkey = curLine[0];
		string characterAnimation = "characterAnim_"+curLine[2];
		// The client's speechVoice from 0 to 4 selects the text suffix a to e; any other value
		// adds no suffix, so the bare key is looked up.
		int i2 = Top.client.speechVoice;
		string letter = string.Empty;
		if(i2==0) letter = "a";
		else if(i2==1) letter = "b";
		else if(i2==2) letter = "c";
		else if(i2==3) letter = "d";
		else if(i2==4) letter = "e";
		string text = ConversationData.gameText[hashkey+letter];
		bubble.NextThought(text);

		ConversationTools.AnimClient(characterAnimation);
		ConversationTools.HideNextButton();

		restaurantFlow.PlayGenericHUDAppearSoundEffect();

	}

	/// <summary>
	/// One callback per fixed button slot, each passing its zero-based index.
	/// </summary>
	public void Button1() {	Choice(0); }
	public void Button2() {	Choice(1); }
	public void Button3() {	Choice(2); }
	public void Button4() {	Choice(3); }
	public void Button5() {	Choice(4); }

	/// <summary>
	/// Copies the picked button's data into the public fields before sending Choice to the target,
	/// so the receiver can read them, then deactivates this bubble.
	/// </summary>
	void Choice(int buttonNumber) {

		chosenButtonNumber = buttonNumber;
		chosenButtonName = choiceButton[buttonNumber].gameObject.name;
		chosenButtonScore = buttonScores[buttonNumber];
		chosenButtonTruth = buttonTruth[buttonNumber];

		target.SendMessage("Choice");
		NGUITools.SetActive(gameObject,false);
		// Automatic score-2 choices skip the earpiece sound.
		if(!skippedPositiveChoice) restaurantFlow.earpiece.Play();

		restaurantFlow.PlayGenericSelectSoundEffect();

	}

}
