/*
 * Drives a speech-bubble menu of up to three scored answer buttons, with an optional confirmation
 * step. Choice(GameObject, bool, bool) lays out three answers scored 2, 0 and -2, and Beg lays out
 * two scored 2 and -2. Both fill the shared button arrays through FillButtons. While
 * areYouSureCheck is set, a first click goes through AreYouSure, which sets sure and sureChoice so
 * that Button1 and Button2 then confirm or rebuild the menu. A committed pick is copied into the
 * chosenButton fields before target is sent a "Choice" message.
 */
using UnityEngine;

public class FinalChoiceBubble : MonoBehaviour {

	public GameObject target;
	public SpeechBubble bubble;
	public AudioSource audioSource;
	public AudioClip confirmAudio1;
	public AudioClip confirmAudio2;
	public AudioClip backAudio;
	public UISprite bubbleBackground;
	public UIButton[] choiceButton;
	public UILabel[] buttonLabel;
	public UISprite[] backgroundSprite;
	public UISprite[] iconSprite;
	public GameObject handPointerObject;
	int[] buttonNames;
	int[] buttonScores;
	bool[] buttonTruth = {true, true, true, true, true};

	public bool chosenButtonTruth = true;
	public int chosenButtonNumber = 0;
	public string chosenButtonName = string.Empty;
	public int chosenButtonScore = 0;
	public bool areYouSureCheck = true;
	public bool sure = false;
	/// <summary>
	/// Index of the answer awaiting confirmation. Button1 reads it only while sure is set.
	/// </summary>
	int sureChoice;

	/// <summary>
	/// Stored from the last three-answer call so Button2's back action can rebuild the same
	/// greyed-out buttons.
	/// </summary>
	bool hide1;
	bool hide2;


	public void Choice(GameObject targt, bool disable1, bool disable2) {
		hide1 = disable1;
		hide2 = disable2;
		
		Top.ShowTutorialMessage("#tutorial39");
		
		
		sure = false;
		
		string[] labels = new string[3];
		buttonScores = new int[3];
		
		backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_yellow";
		backgroundSprite[2].spriteName = "button_red";
		
		labels[0] = ConversationData.gameText["#taxihome02"];
		labels[1] = ConversationData.gameText["#taxihome03"];
		labels[2] = ConversationData.gameText["#taxihome04"];
		
		iconSprite[0].spriteName = "happy_2";
		iconSprite[1].spriteName = "neutral";
		iconSprite[2].spriteName = "angry_2";
		
		iconSprite[0].MakePixelPerfect();
		iconSprite[1].MakePixelPerfect();
		iconSprite[2].MakePixelPerfect();
		
		buttonScores[0] = 2;
		buttonScores[1] = 0;
		buttonScores[2] = -2;
		
		// Colliders are re-enabled first because an earlier call may have left them off. The
		// disable flags below then switch the chosen ones off again.
		choiceButton[0].GetComponent<Collider>().enabled = true;
		choiceButton[1].GetComponent<Collider>().enabled = true;
		choiceButton[2].GetComponent<Collider>().enabled = true;
		
		FillButtons(ref labels);
		if(disable1) {
			choiceButton[0].GetComponent<Collider>().enabled = false;
			backgroundSprite[0].spriteName = "button_grey";
		}
		if(disable2) {
			choiceButton[1].GetComponent<Collider>().enabled = false;
			backgroundSprite[1].spriteName = "button_grey";
		}
		areYouSureCheck = true;
		bubbleBackground.height = 380;
		
		bubble.NextThought(ConversationData.gameText["#taxihome05"]);
		// The pointing hand is shown only before the first completed date.
		if(Player.DatesCompleted() == 0) {
			NGUITools.SetActive(handPointerObject,true);
		} else {
			NGUITools.SetActive(handPointerObject,false);
		}
		
	}
	
	public void Beg(GameObject targt) {
		
		Top.ShowTutorialMessage("#tutorial43");
		
		
		areYouSureCheck = false;
		
		sure = false;
		
		string[] labels = new string[3];
		buttonScores = new int[3]; 
		
		backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_red";
		
		iconSprite[0].spriteName = "happy_1";
		iconSprite[1].spriteName = "angry_1";
		
		iconSprite[0].MakePixelPerfect();
		iconSprite[1].MakePixelPerfect();
		
		labels[0] = ConversationData.gameText["#taxihome07"];
		labels[1] = ConversationData.gameText["#taxihome08"];
		
		buttonScores[0] = 2;
		buttonScores[1] = -2;
		
		choiceButton[0].GetComponent<Collider>().enabled = true;
		choiceButton[1].GetComponent<Collider>().enabled = true;
		
		
		// labels still has three slots, so FillButtons also activates the third button with a null
		// label and sets the 380 height. The next two lines hide that button and restore the
		// two-row height.
		FillButtons(ref labels);
		NGUITools.SetActive(choiceButton[2].gameObject,false);
		bubbleBackground.height = 280;
		
		bubble.NextThought(ConversationData.gameText["#taxihome06"]);
	}
	
	
	/// <summary>
	/// Writes each label into both the visible text and the button's GameObject name, which
	/// Choice(int) later reads back as chosenButtonName. It sizes the bubble at 80 plus 100 per
	/// row, so 2 labels give 280.
	/// </summary>
	void FillButtons(ref string[] buttonLabels) {
		
		for(int i = 0; i < buttonLabels.Length; ++i) {
			buttonLabel[i].text = buttonLabels[i];
			choiceButton[i].gameObject.name = buttonLabels[i];
			NGUITools.SetActive(choiceButton[i].gameObject,true);
		}
		switch(buttonLabels.Length) {
		case 1:
			bubbleBackground.height = 180;
			break;
		case 2:
			bubbleBackground.height = 280;
			break;
		case 3:
			bubbleBackground.height = 380;
			break;
		default:
			Debug.LogWarning("Invalid Score");
			break;
		}
	}
	
	/// <summary>
	/// In confirm mode slot 0 shows the repeated answer, so this commits sureChoice rather than 0.
	/// </summary>
	public void Button1() {
		if(sure) {
			Choice(sureChoice);
			audioSource.PlayOneShot(confirmAudio2);
		} else if (areYouSureCheck) {
			AreYouSure(0);
			audioSource.PlayOneShot(confirmAudio1);
		} else {
			Choice(0);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	/// <summary>
	/// In confirm mode slot 1 is the back button. It rebuilds the three-answer menu with the stored
	/// disable flags, and that rebuild also clears sure.
	/// </summary>
	public void Button2() {
		if(sure) {
			Choice(target, hide1, hide2);
			audioSource.PlayOneShot(backAudio);
		} else if (areYouSureCheck) {
			AreYouSure(1);
			audioSource.PlayOneShot(confirmAudio1);
		} else {
			Choice(1);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	/// <summary>
	/// Needs no sure branch because the confirmation layout deactivates the third button.
	/// </summary>
	public void Button3() {
		if(areYouSureCheck) {
			AreYouSure(2);
			audioSource.PlayOneShot(confirmAudio1);
		} else {
			Choice(2);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	
	
	/// <summary>
	/// Example: Button2 followed by a confirming Button1 gives buttonNumber 1, so chosenButtonScore
	/// is buttonScores[1], which is 0 in the three-answer menu. chosenButtonName is still that
	/// button's original label, because AreYouSure changes only label text and not names.
	/// </summary>
	void Choice(int buttonNumber) {
		
		chosenButtonNumber = buttonNumber;
		chosenButtonName = choiceButton[buttonNumber].gameObject.name;
		chosenButtonScore = buttonScores[buttonNumber];
		chosenButtonTruth = buttonTruth[buttonNumber];
		
		target.SendMessage("Choice"); 
		
		NGUITools.SetActive(gameObject,false);
		NGUITools.SetActive(handPointerObject,false);
	}
	
	public void AreYouSure(int choiceNumber) {
		NGUITools.SetActive(handPointerObject,false);
		// Before any date is completed, only answer 0 can be confirmed. Any other answer shows a
		// kitty hint and brings the hand pointer back without changing the menu.
		if(Player.DatesCompleted() > 0 || choiceNumber == 0) {
			switch(choiceNumber) {
			case 0:
				if(Player.DatesCompleted() > 0) {
					Top.ShowTutorialMessage("#tutorial40");
				}
				backgroundSprite[0].spriteName = "button_green";
				iconSprite[0].spriteName = "happy_2";
				buttonLabel[0].text = ConversationData.gameText["#taxihome02"];
				break;
			case 1:
				if(Player.DatesCompleted() > 0) {
					Top.ShowTutorialMessage("#tutorial41");
				}
				backgroundSprite[0].spriteName = "button_yellow";
				iconSprite[0].spriteName = "neutral";
				buttonLabel[0].text = ConversationData.gameText["#taxihome03"];
				break;
			case 2:
				if(Player.DatesCompleted() > 0) {
					Top.ShowTutorialMessage("#tutorial42");
				}
				backgroundSprite[0].spriteName = "button_red";
				iconSprite[0].spriteName = "angry_2";
				buttonLabel[0].text = ConversationData.gameText["#taxihome04"];
				break;
				
			default:
				Debug.LogWarning("Error with choice Number");
				break;
			}
			
			backgroundSprite[1].spriteName = "button_pink";
			iconSprite[1].spriteName = "back";
			
			buttonLabel[1].text = ConversationData.gameText["#taxihome10"];
			
			NGUITools.SetActive(choiceButton[0].gameObject,true);
			NGUITools.SetActive(choiceButton[1].gameObject,true);
			NGUITools.SetActive(choiceButton[2].gameObject,false);
			
			iconSprite[0].MakePixelPerfect();
			iconSprite[1].MakePixelPerfect();
			
			bubbleBackground.height = 280;
			bubble.NextThought(ConversationData.gameText["#taxihome09"]);
			areYouSureCheck = false;
			// Re-enabled because either slot may have been greyed out by the disable flags, and
			// both slots now take new roles.
			choiceButton[0].GetComponent<Collider>().enabled = true;
			choiceButton[1].GetComponent<Collider>().enabled = true;
			
			sure = true;
			
			sureChoice = choiceNumber;
		} else {
			KittyMessageUI kittyMessage = KittyMessageUI.MakeDefault();
			kittyMessage.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowHUD("#kittytaxihome01", kittyMessage);
			NGUITools.SetActive(handPointerObject,true);
		}
	}
}
