/*
 * Runs a mailbox screen that collects letters from the static lists on Top and shows them as a
 * scrolling list of buttons. From there the player can open, delete or claim gifts from a letter.
 * Each tab method fills lettersList from some of Top's lists and calls Populate. Populate sorts
 * newest first, trims the list to 30, destroys the old buttons and starts a coroutine that clones
 * the template once for each letter that is due. OpenLetter, DeleteLetterUI and GiftAwarded take
 * button IDs that index mailButtonList, so they depend on the latest Populate. GiftAwarded also
 * needs currentButtonID, which OpenLetter sets and CloseButtonPressed resets to -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MailSubscreen : MonoBehaviour {

	public GameObject letterView;
	public GameObject mailButtonPrefab;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UIScrollBar scrollBar;
	public GameObject deleteDialog;
	public MailItemButton deleteMailItem;
	public LetterSubscreen letterSubscreen;
	public MainMenu1 mainMenuScreen;
	public UILabel noMessagesLabel;

	public UISprite mailboxSprite;
	public UISprite[] tabSprites;
	public UIButton[] tabButtons;

	public UILabel pageNumberLabel;
	public UILabel pageTotalLabel;

	public UIButton pageUpButton;
	public UIButton pageDownButton;

	public Color stampTintColour;
	public AudioClip openMessageAudio;
	public AudioClip deleteLetterAudio;

	/// <summary>
	/// Passes b before a, so later send times sort first. A letter sent later than another gets a
	/// negative result against it and moves towards the top. Both arguments must be
	/// LetterInformationBase, because the as-cast gives null for anything else.
	/// </summary>
	private int CompareByDate(UnityEngine.Object x, UnityEngine.Object y)
	{
		LetterInformationBase a = x as LetterInformationBase;
		LetterInformationBase b = y as LetterInformationBase;
		return DateTime.Compare(b.letterSendDateTime, a.letterSendDateTime);
	}

	/// <summary>
	/// Holds buttons in creation order, so each button's buttonID equals its index here.
	/// </summary>
	private List<MailItemButton> mailButtonList;
	/// <summary>
	/// Holds the letters of the current tab; the tab methods rebuild it from Top before each
	/// Populate.
	/// </summary>
	private List<LetterInformationBase> lettersList;

	/// <summary>
	/// Counts letters with a send time at or before UtcNow. It ignores instantLetters, so the
	/// empty-label and scrollbar choices depend only on send times.
	/// </summary>
	int NoOfLetters()
	{
		int noOfLetters = 0;
		foreach(var item in lettersList)
		{
			// Only count letters whose send time has passed
			if(item.letterSendDateTime <= System.DateTime.UtcNow)
			{
				noOfLetters++;
			}
		}
		return noOfLetters;
	}

	/// <summary>
	/// Expects lettersList to be filled already. The delete dialog is hidden first, which lets
	/// DeleteLetter and CancelDeleteLetter return to the list by calling this.
	/// </summary>
	private void Populate()
	{
		// Added 29/01/2014 to stop MAG-771
		NGUITools.SetActive(this.deleteDialog, false);

		// Hide the template button
		NGUITools.SetActive(mailButtonPrefab, false);

		// Sort the letters list to get the most recent ones at the top, should prevent this list from getting too
		// long too, we might need to catch old letters if they are more important (e.g. from a couple)
		lettersList.Sort(CompareByDate);

		// Remove some old letters if the list becomes too big
		if(lettersList.Count > 30)
		{
			// After sorting, this drops the oldest letters. For example, 45 letters gives
			// RemoveRange(30, 15), leaving the newest 30. Only this working list shrinks, not
			// Top's lists.
			lettersList.RemoveRange(30, lettersList.Count - 30);
		}

		// A fresh list means IDs held from earlier buttons no longer refer to the same letters.
		mailButtonList = new List<MailItemButton>();

		// destroy all the old letters when new ones come in - nicked from AwardAchievement
		for(int index = grid.transform.childCount-1; index >= 0; index--)
		{
			var _child = grid.transform.GetChild(index).gameObject;
			// Skips the template so it stays available for cloning.
			if(_child != mailButtonPrefab)
				NGUITools.Destroy(_child);
		}

		// Buttons are built a frame later in the coroutine, after the destroyed children are gone.
		StartCoroutine(MakeNewLetterButtons());

		OnlineHighScores.Instance.LoadFacebookPictures();
	}

	System.Collections.IEnumerator MakeNewLetterButtons()
	{
		// Let the buttons be destroyed
		yield return new WaitForEndOfFrame();

		// Counts only the buttons actually made, so IDs follow mailButtonList rather than
		// lettersList. If letter 0 is not yet due, letter 1 gets ID 0.
		var buttonNumber = 0;

		GameObject FirstLetter = null;

		// Continue looping anyway, this is very dangerous, I'm afraid. I do fear for the day when I need to test this...
		for (int i = 0; i < lettersList.Count; i++) {
			// Wrapping each letter in its own try means one failing letter is logged and the loop
			// goes on to the next.
			try
			{

				LetterInformationBase letterInSequence = lettersList[i];

				// Make sure the item can only be shown if its sent time has passed
				if(letterInSequence.letterSendDateTime <= System.DateTime.UtcNow || instantLetters)
				{
					GameObject mailButton = NGUITools.AddChild(grid.gameObject, mailButtonPrefab);
					MailItemButton buttonScript = mailButton.GetComponent<MailItemButton>();
					// Resets scale and position so the grid's Reposition call lays the clone out
					// from a known state.
					mailButton.transform.localScale = new Vector3(1f,1f,1f);
					mailButton.transform.localPosition = new Vector3(0f,0f,0f);
					
					
					// letterInfo is set for every type, including unknown ones; DeleteLetterUI and
					// DeleteLetter read it later.
					buttonScript.letterInfo = letterInSequence;
					if(letterInSequence.typeOfLetter == TypeOfLetter.AvatarLetter)
					{
						buttonScript.SetupLetter((AvatarDateInformation) lettersList[i]);
					}
					else if(letterInSequence.typeOfLetter == TypeOfLetter.CoupleLetter)
					{
						buttonScript.SetupLetter((MatchedCoupleInformation) lettersList[i]);
					}
					else if(letterInSequence.typeOfLetter == TypeOfLetter.FacebookLetter)
					{
						buttonScript.SetupLetter((FacebookInformation) lettersList[i]);
					}
					else if(letterInSequence.typeOfLetter == TypeOfLetter.ValteLinLetter)
					{
						buttonScript.SetupLetter((ValteLinInformation) lettersList[i]);
					}
					else
					{
						Debug.LogWarning("Wrong letter type: " + letterInSequence.typeOfLetter);	
					}
					
					// Buttons are added even when the type fell through to the warning, which
					// keeps IDs continuous.
					mailButtonList.Add(buttonScript);
					buttonScript.buttonID = buttonNumber;
					// The name is built from the button number, e.g. button 7 becomes "007".
					mailButton.name = "00" + buttonNumber;
					buttonNumber++;
					NGUITools.SetActive(mailButton, true);

					if(!FirstLetter)
					{
						FirstLetter = mailButton;
					}

				}
			}catch{
				// Logs the failing letter's type, and for couple letters also the client's name,
				// to help trace the bad entry.
				print("There was an issue with one of the letters in the mailbox. Letter type is " + lettersList[i].typeOfLetter);
				if(lettersList[i].typeOfLetter == TypeOfLetter.CoupleLetter)
				{
					MatchedCoupleInformation letterInSequence = (MatchedCoupleInformation) lettersList[i];
					print("Client for error letter is " + letterInSequence.client.firstName + " " + letterInSequence.client.lastName);
				}
			}

		}

		// If no letters we'll want to show the appropriate message instead
		if(NoOfLetters() == 0)
		{
			// Show the NoMessages label when no messages were found
			NGUITools.SetActive(noMessagesLabel.gameObject, true);

			// Hide the letters
			NGUITools.SetActive(letterView, false);

		}else{
			// Hide the NoMessages label when it is not needed
			NGUITools.SetActive(noMessagesLabel.gameObject, false);

			// Show the letters
			NGUITools.SetActive(letterView, true);

			// Move the letters to the proper position in the scrollview grid
			grid.Reposition();

			// Set up our scrollbar so it all works smooth and buttery
			scrollView.ResetPosition();
			// Puts the scrollbar back at its start so a rebuilt list opens at the top.
			scrollBar.value = 0;
			scrollBar.ForceUpdate();

			//wait a few frames, and THEN do the nasty scrollbar fix - MAG-823
			StartCoroutine(UpdateScrollbarsDelayed());
		}

		// Hide or show the scrollbar as is needed
		if(NoOfLetters() <= 3)
		{
			// Hides the scrollbar's parent object when three or fewer letters are due, e.g. a list
			// of 3 shows no scrollbar and a list of 4 shows one.
			NGUITools.SetActive(scrollBar.transform.parent.gameObject, false);
		}else{
			NGUITools.SetActive(scrollBar.transform.parent.gameObject, true);
		}

	}

	/// <summary>
	/// Waits until the end of the frame before recalculating the scrollbars, so the grid layout
	/// done above has taken effect.
	/// </summary>
	System.Collections.IEnumerator UpdateScrollbarsDelayed()
	{
		yield return new WaitForEndOfFrame();
		scrollView.UpdateScrollbars(true);
	}

	/// <summary>
	/// Adds the selection sound on top of AllLetters, which stays silent when called directly.
	/// </summary>
	public void OpenAllLettersTab()
	{
		AllLetters();
		mainMenuScreen.PlaySelectionSFX();
	}

	public void AllLetters()
	{
		// The order letters are added does not matter, because Populate sorts them by date.
		lettersList = new List<LetterInformationBase>();

		foreach(ValteLinInformation item in Top.lettersValteLin)
		{
			lettersList.Add(item);
		}
		foreach(MatchedCoupleInformation item in Top.lettersPastCouples)
		{
			lettersList.Add(item);
		}
		foreach(AvatarDateInformation item in Top.lettersAvatar)
		{
			lettersList.Add(item);
		}
		foreach(FacebookInformation item in Top.lettersFacebook)
		{
			lettersList.Add(item);
		}

		Populate();

		// The active tab is drawn one depth above the mailbox sprite and the others one below. The
		// active tab is white and the others are tinted; index 0 is the all-letters tab.
		tabSprites[0].depth = mailboxSprite.depth + 1;
		tabSprites[1].depth = mailboxSprite.depth - 1;
		tabSprites[2].depth = mailboxSprite.depth - 1;

		tabSprites[0].color = Color.white;
		tabSprites[1].color = stampTintColour;
		tabSprites[2].color = stampTintColour;

		tabButtons[0].defaultColor = Color.white;
		tabButtons[1].defaultColor = stampTintColour;
		tabButtons[2].defaultColor = stampTintColour;
	}

	/// <summary>
	/// Same pattern as AllLetters, but only past-couple letters are shown and tab 1 is raised.
	/// </summary>
	public void CoupleLetters()
	{
		mainMenuScreen.PlaySelectionSFX();

		lettersList = new List<LetterInformationBase>();
		foreach(MatchedCoupleInformation item in Top.lettersPastCouples)
		{
			lettersList.Add(item);
		}
		Populate();

		tabSprites[0].depth = mailboxSprite.depth - 1;
		tabSprites[1].depth = mailboxSprite.depth + 1;
		tabSprites[2].depth = mailboxSprite.depth - 1;

		tabSprites[0].color = stampTintColour;
		tabSprites[1].color = Color.white;
		tabSprites[2].color = stampTintColour;

		tabButtons[0].defaultColor = stampTintColour;
		tabButtons[1].defaultColor = Color.white;
		tabButtons[2].defaultColor = stampTintColour;
	}

	/// <summary>
	/// Fills the list with every kind of letter except couple letters, and raises tab 2.
	/// </summary>
	public void OnlineLetters()
	{
		mainMenuScreen.PlaySelectionSFX();

		lettersList = new List<LetterInformationBase>();

		foreach(ValteLinInformation item in Top.lettersValteLin)
		{
			lettersList.Add(item);
		}
		foreach(AvatarDateInformation item in Top.lettersAvatar)
		{
			lettersList.Add(item);
		}
		foreach(FacebookInformation item in Top.lettersFacebook)
		{
			lettersList.Add(item);
		}
		Populate();

		tabSprites[0].depth = mailboxSprite.depth - 1;
		tabSprites[1].depth = mailboxSprite.depth - 1;
		tabSprites[2].depth = mailboxSprite.depth + 1;

		tabSprites[0].color = stampTintColour;
		tabSprites[1].color = stampTintColour;
		tabSprites[2].color = Color.white;

		tabButtons[0].defaultColor = stampTintColour;
		tabButtons[1].defaultColor = stampTintColour;
		tabButtons[2].defaultColor = Color.white;
	}

	/// <summary>
	/// Holds -1 while no letter is open; otherwise holds the open letter's index in mailButtonList.
	/// </summary>
	int currentButtonID = -1;

	/// <summary>
	/// Gift IDs outside giftsOwned are not counted, but the gift is still removed from the open
	/// button. Call this only while a letter is open, since it indexes mailButtonList with
	/// currentButtonID.
	/// </summary>
	public void GiftAwarded(int giftID)
	{
		if(giftID >= 0 && giftID < Progression.giftsOwned.Length)
			Progression.giftsOwned[giftID]++;

		mailButtonList[currentButtonID].RemoveGift();
		mailButtonList[currentButtonID].UpdateUI();
	}

	bool letterSubscreenOpen = false;

	public bool instantLetters = false;

	/// <summary>
	/// Ignored while a letter is already open. buttonID must be an index into the current
	/// mailButtonList.
	/// </summary>
	public void OpenLetter (int buttonID)
	{
		// CHECK we're not already viewing a letter.
		if(letterSubscreenOpen == false)
		{
			currentButtonID = buttonID;

			// Show the letter subscreen
			NGUITools.SetActive(letterSubscreen.gameObject, true);
			// The online player panel is hidden first; only avatar letters fill it in below.
			NGUITools.SetActive(letterSubscreen.onlinePlayerUI.gameObject, false);

			// Just checkin', are we?
			letterSubscreenOpen = true;
			letterSubscreen.typeOfLetter = mailButtonList[buttonID].LetterType;

			switch(mailButtonList[buttonID].LetterType)
			{
				case TypeOfLetter.CoupleLetter:

					MatchedCoupleInformation couple = mailButtonList[buttonID].GetCoupleInfo();
					Top.ShowTutorialMessage("#tutorial09");
					letterSubscreen.letterPhoto.MakePhoto(couple);
						letterSubscreen.giftID = couple.letterGiftID;
					if(couple.letterRead)
					{
						letterSubscreen.SetText(couple.BuildLetterString());
					}else{
						// An unread couple letter is set up with XP and reputation derived from
						// the relationship level, so the reward comes with the first open.
						letterSubscreen.SetupUnreadLetter(couple.BuildLetterString(), (uint) couple.GetXPFromRelationshipLevel(), couple.GetReputationFromRelationshipLevel());
					}
					// Maps the client's success level to a decoration: below 3 gives 0, 3 gives 1
					// and 4 gives 2. Higher levels match no branch and leave the decoration as it
					// was.
					if(couple.client.successLevel < 3){
						letterSubscreen.SetLetterDecorationLevel(0);
					}else if(couple.client.successLevel == 3){
						letterSubscreen.SetLetterDecorationLevel(1);
					}else if(couple.client.successLevel == 4){
						letterSubscreen.SetLetterDecorationLevel(2);
					}
					// The stamp grade comes from the relationship level, and the flag marks a
					// positive relationship.
					letterSubscreen.SetStampGrade(couple.GetGradeFromRelationshipLevel(),(couple.relationshipStatus == CoupleRelationshipStatus.Positive));
					if(!couple.letterRead && couple.relationshipStatus == CoupleRelationshipStatus.Positive){
						// Stats are only updated the first time the letter is opened, so
						// reopening the same letter does not count again.
						Top.Stats.UpdateStat("Good Letters");
					}

					// Babies are added only on the first read. The achievement check runs on every
					// open once the total reaches 50.
					if(!couple.letterRead)
						Top.Stats.UpdateStat("Babies Made", couple.numberOfKids);
					if(Top.Stats.GetStatValue("Babies Made") >= 50)
					{
						Top.UnlockAchievement("#achievement29");
					}

					// Debug scoring output is updated only when such an object exists in the
					// scene.
					DebugLetterScoring textCommentControl = (DebugLetterScoring)FindObjectOfType(typeof(DebugLetterScoring));
					if(textCommentControl != null)
					{
						textCommentControl.UpdateUI(couple.debugCharacterMatcher, couple);
					}

				break;
				case TypeOfLetter.ValteLinLetter:

					if( mailButtonList[buttonID].LetterRead)
					{
						letterSubscreen.SetText(mailButtonList[buttonID].letterText);
					}else{
						letterSubscreen.SetupUnreadLetter(mailButtonList[buttonID].letterText, 0, 0);
					}
					// Letters other than couple letters use decoration level -1.
					letterSubscreen.SetLetterDecorationLevel(-1);
				break;
				case TypeOfLetter.FacebookLetter:

					if( mailButtonList[buttonID].LetterRead)
					{
						letterSubscreen.SetText(mailButtonList[buttonID].letterText);
					}else{
						letterSubscreen.SetupUnreadLetter(mailButtonList[buttonID].letterText, 0, 0);
						// Coins are handed over only for an unread Facebook letter; a reread shows
						// the text alone.
						letterSubscreen.coins = mailButtonList[buttonID].GetCoins();
					}
					letterSubscreen.SetLetterDecorationLevel(-1);
				break;
				case TypeOfLetter.AvatarLetter:
					AvatarDateInformation avatarInfo = mailButtonList[buttonID].GetAvatarInfo();

					// If the sender is not found, an empty name is passed on and the online panel
					// is left unfilled.
					OnlinePlayer onlinePlayer = OnlineHighScores.Instance.GetOnlinePlayerForOnlineID(avatarInfo.DateEntry.playerID);
					string onlinePlayerName = onlinePlayer != null ? onlinePlayer.onlineName : string.Empty;
					// When the letter text is regenerated, the button's copy is refreshed so the
					// display below uses it.
					if(avatarInfo.CheckAndUpdateLetter(onlinePlayerName) == true)
					{
						mailButtonList[buttonID].letterText = avatarInfo.letterText;
					}

					letterSubscreen.letterPhoto.MakePhoto(avatarInfo);

					if (onlinePlayer != null)
					{
						letterSubscreen.onlinePlayerUI.Populate(onlinePlayer.ID, onlinePlayerName);
					}

					if( mailButtonList[buttonID].LetterRead)
					{
						letterSubscreen.SetText(mailButtonList[buttonID].letterText);
					}else{
						letterSubscreen.SetupUnreadLetter(mailButtonList[buttonID].letterText, 0, 0);
					}

					letterSubscreen.SetLetterDecorationLevel(-1);
				break;
				default:
					Debug.LogWarning("Wrong letter type: " + mailButtonList[buttonID].LetterType);
				break;
			}

			// Marking the letter read comes after the switch so every read check above sees the
			// state from before this open.
			mailButtonList[buttonID].ReadLetter();
			mailButtonList[buttonID].UpdateUI();

			// Hides the list while the letter is shown; CloseButtonPressed shows it again.
			NGUITools.SetActive(letterView, false);

			mainMenuScreen.audioSource.PlayOneShot(openMessageAudio);
		}
	}

	/// <summary>
	/// Copies the chosen letter into deleteMailItem, which shows it in the confirmation dialog and
	/// is the one DeleteLetter later removes.
	/// </summary>
	public void DeleteLetterUI (int buttonID)
	{
		// Show the dialog
		NGUITools.SetActive(deleteDialog, true);

		// Hide the letters
		NGUITools.SetActive(letterView, false);

		// Control correct deletion
		LetterInformationBase letterInSequence = mailButtonList[buttonID].letterInfo;

		// Setup the data of the mail button
		deleteMailItem.letterInfo = letterInSequence;

		// Make them ready to delete
		if(letterInSequence.typeOfLetter == TypeOfLetter.AvatarLetter)
		{
			deleteMailItem.SetupLetter((AvatarDateInformation) letterInSequence);
		}
		else if(letterInSequence.typeOfLetter == TypeOfLetter.CoupleLetter)
		{
			deleteMailItem.SetupLetter((MatchedCoupleInformation) letterInSequence);
		}
		else if(letterInSequence.typeOfLetter == TypeOfLetter.FacebookLetter)
		{
			deleteMailItem.SetupLetter((FacebookInformation) letterInSequence);
		}
		else if(letterInSequence.typeOfLetter == TypeOfLetter.ValteLinLetter)
		{
			deleteMailItem.SetupLetter((ValteLinInformation) letterInSequence);
		}
		else
		{
			Debug.LogWarning("Wrong letter type: " + letterInSequence.typeOfLetter);	
		}

		// Play the sound
		mainMenuScreen.audioSource.PlayOneShot(openMessageAudio);
	}

	/// <summary>
	/// Removes the letter from the Top list matching its type and from lettersList. Populate then
	/// rebuilds from lettersList without rereading Top, so the current tab stays selected.
	/// </summary>
	public void DeleteLetter ()
	{
		switch(deleteMailItem.LetterType)
		{
			case TypeOfLetter.CoupleLetter:
				Top.lettersPastCouples.Remove((MatchedCoupleInformation) deleteMailItem.letterInfo);
			break;
			case TypeOfLetter.ValteLinLetter:
				Top.lettersValteLin.Remove((ValteLinInformation) deleteMailItem.letterInfo);
			break;
			case TypeOfLetter.FacebookLetter:
				Top.lettersFacebook.Remove((FacebookInformation) deleteMailItem.letterInfo);
			break;
			case TypeOfLetter.AvatarLetter:
				Top.lettersAvatar.Remove((AvatarDateInformation)  deleteMailItem.letterInfo);
			break;
			default:
				Debug.LogWarning("Wrong letter type: " + deleteMailItem.LetterType);	
			break;	
		}
		lettersList.Remove(deleteMailItem.letterInfo);

		// Reinstate
		Populate();

		// Play the sound
		mainMenuScreen.audioSource.PlayOneShot(deleteLetterAudio);
	}

	/// <summary>
	/// Populate hides the dialog, and its coroutine shows the list again when any letters are due.
	/// </summary>
	public void CancelDeleteLetter ()
	{
		// Nothing was deleted so just go back to the overview
		Populate();

		// Play the sound
		mainMenuScreen.audioSource.PlayOneShot(mainMenuScreen.backAudio);
	}
	
	/// <summary>
	/// Closes the open letter if there is one; otherwise it leaves the mail screen. The back sound
	/// plays either way.
	/// </summary>
	public void CloseButtonPressed ()
	{
		if(letterSubscreenOpen == true)
		{
			NGUITools.SetActive(letterSubscreen.gameObject, false);
			NGUITools.SetActive(letterView, true);

			letterSubscreenOpen = false;
			
			// Clearing the ID marks that no letter is open for GiftAwarded.
			currentButtonID = -1;
			
		}
		else
		{
			mainMenuScreen.HideMailSubscreen();
		}

		mainMenuScreen.audioSource.PlayOneShot(mainMenuScreen.backAudio);
	}

		// Create test letters
		public void CreateTestLetters()
		{
		    // Builds a random character and one avatar date entry with fixed field values, then
		    // makes an avatar letter from them using the online name lookup that OpenLetter also
		    // uses.
		    var dummyCharacter = ScriptableObject.CreateInstance<Character>();
		    dummyCharacter.NewRandomCharacter();
		    
		    var avatarDate1 = new AvatarDateEntry();
		    avatarDate1.playerID = "abcdef123456";
		    avatarDate1.otherCharacterDataStr = dummyCharacter.OnlineExport();
		    avatarDate1.wasClient = false;
		    avatarDate1.dateNumber = 1;
		    avatarDate1.liesTold = 1;
		    avatarDate1.giftNumber = -1;
		    avatarDate1.restaurantNumber = 3;
		    avatarDate1.dishKeyStr = "#American02";
		    avatarDate1.likedDish = true;
		    avatarDate1.middleMiniGameNumber = 0;
		    avatarDate1.endMiniGameNumber = 10;
		    avatarDate1.middleMiniGameSuccess = true;
		    avatarDate1.endMiniGameSuccess = false;
		    avatarDate1.walkout = false;
		    avatarDate1.dateResult = DateType.PairedOff;
		    avatarDate1.clientCompatibility = 5;
		    avatarDate1.candidateCompatibility = 5;
		    avatarDate1.showFinalCompatibility = true;
		    
		    
		    var avatarLetter = ScriptableObject.CreateInstance<AvatarDateInformation>();
		    var onlinePlayer = OnlineHighScores.Instance.GetOnlinePlayerForOnlineID(avatarDate1.playerID);
		    var onlinePlayerName = onlinePlayer != null ? onlinePlayer.onlineName : string.Empty;
			avatarLetter.MakeNewAvatarLetter(avatarDate1, onlinePlayerName);
		}
}
