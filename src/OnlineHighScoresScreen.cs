/*
 * Runs the online high score screen. Populate first resets every panel, then checks in order for
 * online opt-in, an internet connection, an online ID, a running auto-update and cached friends;
 * it either stops on a panel or starts loading. Loading is a chain of OnlineHighScores requests,
 * each reporting back through the single RetrievedData handler slot: player, then friends, then at
 * most one automatic Facebook login, then pictures and the table. currentTableIndex picks one of
 * four tables, each pairing a stat with a weekly or all-time span. Picking a friend row opens a
 * comparison view, which may first fetch that friend's character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OnlineHighScoresScreen : MonoBehaviour
{
	public MainMenu1 mainMenu;
	public AudioSource audioSource;
	public AudioClip[] pokeSFX;
	public CharacterBody yourCharacterBody;
	public CharacterBody otherCharacterBody;
	public NameBadge yourNameBadge;
	public NameBadge otherNameBadge;
	public GameObject highscoreTableParent;
	public GameObject loadingParent;
	public GameObject friendComparisonParent;
	public GameObject errorParent;
	public GameObject loginParent;
	public GameObject facebookWarningParent;
	public GameObject notOnlineParent;
	public GameObject comparisonPersonalityParent;
	public GameObject comparisonStatsParent;
	public GameObject otherFBAccountButton;
	public GameObject highscoreButtonPrefab;
	public UIGrid highscoreGrid;
	public UILabel highscoreTableLabel;
	public UILabel highscoreTimespanLabel;
	public UISprite highscoreTableSprite;
	public UILabel errorLabel;
	public PersonalityIcons yourPersonalityIcons;
	public PersonalityIcons otherPersonalityIcons;
	public OnlineBio yourBio;
	public OnlineBio otherBio;
	public UISprite changeComparisonViewSprite;
	public UILabel[] comparisonMatchesThisWeekLabels;
	public UILabel[] comparisonMatchesBestLabels;
	public UILabel[] comparisonReputationThisWeekLabels;
	public UILabel[] comparisonReputationBestLabels;
	public UILabel percentageLabel;

	const int maxRetries = 5;

	/// <summary>
	/// True while the friend comparison is shown; BackButtonClicked uses it to choose between
	/// closing the comparison and leaving the screen.
	/// </summary>
	bool inComparisonScreen = false;
	/// <summary>
	/// False shows the stat rows and true shows the personality panels; Populate resets it to
	/// false.
	/// </summary>
	bool personalityComparison = false;
	List<HighscoreTableButton> highscoreButtonList = new List<HighscoreTableButton>();
	/// <summary>
	/// Friend found by GetFullFriendDetails; SetupComparison and SetupComparisonInformation read it
	/// without a null check, so it must be set first.
	/// </summary>
	OnlinePlayer comparisonPlayer;
	/// <summary>
	/// Set once and never cleared here, so ReadyToDisplayHighscoresAfterLoad starts at most one
	/// automatic Facebook login per component.
	/// </summary>
	bool triedFacebookLogin = false;
	/// <summary>
	/// Starts false and only Refresh sets it true, so the first Refresh call always goes through
	/// its reconnect branch.
	/// </summary>
	bool hasInternet;
	/// <summary>
	/// Always 0 to 3; ChangeTable maps it to a stat and a timespan.
	/// </summary>
	int currentTableIndex = 0;
	HighscoreTimespan highscoreTimespan;

	// Initialize
	public void	Populate ()
	{
		NGUITools.SetActive(gameObject, true);

		// The prefab is a template kept inactive, so only its clones appear in the grid.
		NGUITools.SetActive(highscoreButtonPrefab, false);
		NGUITools.SetActiveSelf(highscoreTableParent, false);
		NGUITools.SetActiveSelf(loadingParent, false);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
		NGUITools.SetActiveSelf(errorParent, false);
		NGUITools.SetActiveSelf(facebookWarningParent, false);
		NGUITools.SetActiveSelf(notOnlineParent, false);
		// Panels are reset before the guards below, so whichever early return fires leaves only
		// its own panel visible.
		SetFriendComparisonActive(false);

		personalityComparison = false;
		NGUITools.SetActiveSelf(comparisonPersonalityParent, false);
		NGUITools.SetActiveSelf(comparisonStatsParent, true);

		yourCharacterBody.character = Player.character;
		yourCharacterBody.GenerateCharacter();
		yourCharacterBody.charAnim.idleAnimate = true;
		yourCharacterBody.charAnim.SnapPlayer();
		yourCharacterBody.charAnim.ChangeExpression("default player");
		NGUITools.SetActiveSelf(yourNameBadge.transform.parent.gameObject, true);
		yourNameBadge.Populate();
		yourNameBadge.characterSprites.charAnim.idleAnimate = false;
		yourNameBadge.characterSprites.charAnim.DontBlink();
		yourPersonalityIcons.forceShow = true;
		yourPersonalityIcons.Fill(Player.character);
		otherPersonalityIcons.forceShow = true;
		currentTableIndex = 0;
		highscoreTimespan = HighscoreTimespan.Weekly;
		
		// Each guard shows its own panel and returns, so later checks assume the earlier ones
		// passed.
		if(!Player.onlineOptIn)
		{
			NGUITools.SetActiveSelf(notOnlineParent, true);
			return;
		}

		if(!Top.hasInternet)
		{
			hasInternet = false;
			ShowErrorScreen("You are not connected to the internet.");
			return;
		}

		if(string.IsNullOrEmpty(Player.onlineID))
		{
			NGUITools.SetActiveSelf(loginParent, true);
			return;
		}

		// If an auto-update is already running, the screen waits for it instead of starting a
		// second load; Update keeps the percentage label current meanwhile.
		if(OnlineHighScores.Instance.PerformingAutoUpdate)
		{
			NGUITools.SetActiveSelf(loadingParent, true);
			NGUITools.SetActiveSelf(percentageLabel.gameObject, true);
			NGUITools.SetActiveSelf(loginParent, false);
			StartCoroutine(WaitForUpdateToFinish());
			return;
		}

		// An empty friend list means there is nothing to show yet, so a full load starts;
		// otherwise the cached data is shown at once.
		if(OnlineHighScores.Instance.Friends.Count == 0)
		{
			Refresh();
		}
		else
		{
			ReadyToDisplayHighscoresAfterLoad();
		}
	}

	void OnEnable()
	{
		// The handler is only attached while the component is enabled, so pictures that arrive
		// while it is disabled don't update the rows.
		OnlineHighScores.Instance.FacebookPictureReady += OnFacebookPictureReady;
	}

	void OnDisable()
	{
		OnlineHighScores.Instance.FacebookPictureReady -= OnFacebookPictureReady;
	}

	public void BackButtonClicked()
	{
		// The first back press closes the comparison and shows the table again. A second press
		// clears the pending handler and stops this component's coroutines before leaving, so a
		// late completion no longer reaches this screen's handler.
		if(inComparisonScreen)
		{
			inComparisonScreen = false;
			SetFriendComparisonActive(false);
			NGUITools.SetActiveSelf(yourNameBadge.transform.parent.gameObject, true);
			NGUITools.SetActive(highscoreTableParent, true);
		}
		else
		{
			OnlineHighScores.Instance.RetrievedData = null;
			StopAllCoroutines();
			mainMenu.BackToMainScreen(false);
		}
		mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
	}

	public void FacebookWarningContinueClicked()
	{
		// Reached from the duplicate Facebook ID warning; the stats database calls
		// OnDuplicateFacebookPlayersRemoved when the deletion ends.
		PlayerStatsDB.Instance.FinishedWorking = OnDuplicateFacebookPlayersRemoved;
		PlayerStatsDB.Instance.DeleteDuplicateFacebookPlayers();
		NGUITools.SetActiveSelf(loadingParent, true);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, true);
		NGUITools.SetActiveSelf(facebookWarningParent, false);

		mainMenu.PlaySelectionSFX();
	}

	void OnDuplicateFacebookPlayersRemoved(bool success)
	{
		// The one-shot callback is cleared first. On success the player is fetched again with
		// GetPlayer(false); on failure the login panel returns.
		PlayerStatsDB.Instance.FinishedWorking = null;

		if(success)
		{
			OnlineHighScores.Instance.RetrievedData = OnPlayerRetrieved;
			OnlineHighScores.Instance.GetPlayer(false);
		}
		else
		{
			NGUITools.SetActiveSelf(loadingParent, false);
			NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
			NGUITools.SetActiveSelf(loginParent, true);
		}
	}

	public void FacebookWarningCancelClicked()
	{
		// Cancelling drops the Facebook identity stored on Player, and the login panel is shown
		// again.
		Player.facebookID = string.Empty;
		Player.facebookName = string.Empty;

		NGUITools.SetActiveSelf(facebookWarningParent, false);
		NGUITools.SetActiveSelf(loginParent, true);
	}

	public void FacebookWarningChangeAccountClicked()
	{
		Player.facebookID = string.Empty;
		Player.facebookName = string.Empty;

		NGUITools.SetActiveSelf(facebookWarningParent, false);
		NGUITools.SetActiveSelf(loadingParent, false);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
		// Logs out, then requests the player with the same GetPlayer(true) call
		// FacebookLoginClicked makes, so the sign-in runs again.
		Facebook.Unity.FB.LogOut();
		OnlineHighScores.Instance.RetrievedData = OnPlayerRetrieved;
		OnlineHighScores.Instance.GetPlayer(true);
	}

	public void ShowErrorScreen(string errorMessage)
	{
		NGUITools.SetActive(errorParent, true);
		NGUITools.SetActiveSelf(loadingParent, false);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
		NGUITools.SetActiveSelf(loginParent, false);
		errorLabel.text = errorMessage;
	}

	public void Refresh()
	{
		// While hasInternet is false, this only acts once Top.hasInternet reports a connection. It
		// then sets the flag and either shows login or calls itself once to reach the loading
		// branch. If the player is still offline, only the sound plays.
		if(!hasInternet)
		{
			if(Top.hasInternet)
			{
				NGUITools.SetActiveSelf(errorParent, false);
				hasInternet = true;

				if(string.IsNullOrEmpty(Player.onlineID))
				{
					NGUITools.SetActiveSelf(loginParent, true);
				}
				else
				{
					Refresh();
				}
			}
		}
		else
		{
			NGUITools.SetActiveSelf(loadingParent, true);
			NGUITools.SetActiveSelf(errorParent, false);
			NGUITools.SetActiveSelf(highscoreTableParent, false);

			// An empty rev sends the load through GetPlayer first, whose handler then chains to
			// GetFriends; a non-empty rev goes straight to GetFriends.
			if(string.IsNullOrEmpty(OnlineHighScores.Instance.OnlinePlayer.rev))
			{
				OnlineHighScores.Instance.RetrievedData = OnPlayerRetrieved;
				OnlineHighScores.Instance.GetPlayer(false);
				NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
			}
			else
			{
				OnlineHighScores.Instance.RetrievedData = OnFriendsRetrieved;
				OnlineHighScores.Instance.GetFriends();
				NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
			}
		}

		mainMenu.PlayContinueSFX();
	}

	public void ChangeTableUp()
	{
		// The index cycles 0, 1, 2, 3, then back to 0; for example, Up from 3 gives 0.
		currentTableIndex++;
		
		if(currentTableIndex > 3)
		{
			currentTableIndex = 0;
		}
		
		ChangeTable();

		mainMenu.PlaySelectionSFX();
	}

	public void ChangeTableDown()
	{
		// The reverse cycle: Down from 0 wraps to 3.
		currentTableIndex--;
		
		if(currentTableIndex < 0)
		{
			currentTableIndex = 3;
		}
		
		ChangeTable();
		mainMenu.PlaySelectionSFX();
	}

	public void ChangeTable()
	{
		string statName = string.Empty;
		
		// Even indices are weekly and odd ones all-time; 0 and 1 use matches_made, 2 and 3 use
		// reputation. SetupTable picks its labels and icon by the same parity and pairing.
		switch(currentTableIndex)
		{
		case 0: statName = "matches_made"; highscoreTimespan = HighscoreTimespan.Weekly; break;
		case 1: statName = "matches_made"; highscoreTimespan = HighscoreTimespan.AllTime;  break;
		case 2: statName = "reputation"; highscoreTimespan = HighscoreTimespan.Weekly;	 break;
		case 3: statName = "reputation"; highscoreTimespan = HighscoreTimespan.AllTime;	 break;
		}
		
		SetupTable(statName);
	}

	public void ChangeComparison()
	{
		// Only the view toggles; the data already loaded is redrawn without a new request.
		personalityComparison = !personalityComparison;
		SetupComparisonInformation();

		mainMenu.PlaySelectionSFX();
	}

	public void FacebookLoginClicked()
	{
		NGUITools.SetActiveSelf(loadingParent, true);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, true);
		NGUITools.SetActiveSelf(loginParent, false);
		// Also called automatically by ReadyToDisplayHighscoresAfterLoad; OnPlayerRetrieved
		// continues the chain.
		OnlineHighScores.Instance.RetrievedData = OnPlayerRetrieved;
		OnlineHighScores.Instance.GetPlayer(true);
	}

	void OnPlayerRetrieved(bool success)
	{
		// The slot is cleared first, and on success it gets the next handler before GetFriends is
		// called.
		OnlineHighScores.Instance.RetrievedData = null;

		if(success)
		{
			OnlineHighScores.Instance.RetrievedData = OnFriendsRetrieved;
			OnlineHighScores.Instance.GetFriends();
		}
		else
		{
			// On failure: with no Facebook ID the login panel returns. With a Facebook ID and a
			// duplicate-ID error from the database, the warning opens with the other-account
			// button. Any other error shows the error panel.
			if(string.IsNullOrEmpty(Player.facebookID))
			{
				NGUITools.SetActiveSelf(loadingParent, false);
				NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
				NGUITools.SetActiveSelf(loginParent, true);
			}
			else
			{
				if(PlayerStatsDB.Instance.GetLastError() == DatabaseErrorCode.FacebookDuplicateID)
				{
					NGUITools.SetActive(otherFBAccountButton, true);
					NGUITools.SetActiveSelf(loadingParent, false);
					NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
					NGUITools.SetActiveSelf(facebookWarningParent, true);
				}
				else
				{
					ShowErrorScreen("Unable to retrieve online information for your character.");
				}
			}
		}
	}

	void OnFriendsRetrieved(bool success)
	{
		OnlineHighScores.Instance.RetrievedData = null;

		if(success)
		{
			ReadyToDisplayHighscoresAfterLoad();
		}
		else
		{
			ShowErrorScreen("Unable to retrieve high score table information.");
		}
	}

	void ReadyToDisplayHighscoresAfterLoad()
	{
		// On the first pass without a Facebook login, this starts one login through
		// FacebookLoginClicked. If that chain succeeds it comes back here, and the flag now lets
		// it go on to the table.
		if(!PlayerStatsDB.Instance.IsLoggedIntoFacebook && !triedFacebookLogin)
		{
			triedFacebookLogin = true;
			FacebookLoginClicked();
			return;
		}

		DisplayHighscoresAfterLoad();
	}

	void DisplayHighscoresAfterLoad()
	{
		// Each picture that arrives fires FacebookPictureReady, which refreshes every row's
		// texture.
		OnlineHighScores.Instance.LoadFacebookPictures();
		StartCoroutine(ShowTableAfterFriendsRetrieved());
	}

	void OnRequestFBFriendsPermissions(bool success)
	{
		// On success, friends are marked for refresh on the next update and the whole load
		// restarts through Refresh.
		PlayerStatsDB.Instance.FinishedWorking = null;

		if(success)
		{
			OnlineHighScores.Instance.RefreshFriendsOnNextUpdate();
			Refresh();
		}
		else
		{
			ShowErrorScreen("Couldn't get friend permission from Facebook.");
		}
	}

	IEnumerator ShowTableAfterFriendsRetrieved()
	{
		NGUITools.SetActiveSelf(loadingParent, false);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
		NGUITools.SetActiveSelf(highscoreTableParent, true);

		// ChangeTable runs at the end of the frame in which the table parent was activated.
		yield return new WaitForEndOfFrame();

		ChangeTable();
	}

	IEnumerator WaitForUpdateToFinish()
	{
		// Polls every 0.1 seconds until both the auto-update and the stats database are idle; a
		// null OnlinePlayer afterwards counts as failure.
		while(OnlineHighScores.Instance.PerformingAutoUpdate || PlayerStatsDB.Instance.IsWorking)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if(OnlineHighScores.Instance.OnlinePlayer != null)
		{
			ReadyToDisplayHighscoresAfterLoad();
		}
		else
		{
			ShowErrorScreen("Unable to retrieve online information for your character.");
		}
	}

	void OnFacebookPictureReady(string onlineID)
	{
		// All rows are refreshed, not just the one matching onlineID.
		UpdateTableButtonPictures();
	}

	public void GetFullFriendDetails(string friendID)
	{
		// Linear search over the cached friends. An unknown ID leaves comparisonPlayer null, and
		// the click does nothing, not even play a sound.
		comparisonPlayer = null;
		for(int i = 0; i < OnlineHighScores.Instance.Friends.Count; ++i)
		{
			if(OnlineHighScores.Instance.Friends[i].ID == friendID)
			{
				comparisonPlayer = OnlineHighScores.Instance.Friends[i];
				break;
			}
		}

		if(comparisonPlayer != null)
		{
			//Show comparison screen.
			NGUITools.SetActive(highscoreTableParent, false);
			Character newCharacter = OnlineHighScores.Instance.GetCharacterForFriendID(comparisonPlayer.ID);
			// With no cached character, the details are fetched and OnFullFriendDetailsRetrieved
			// finishes the job; otherwise the comparison opens at once.
			if(newCharacter == null)
			{
				// Get Character
				OnlineHighScores.Instance.RetrievedData = OnFullFriendDetailsRetrieved;
				OnlineHighScores.Instance.GetFriendDetailed(friendID);

				NGUITools.SetActive(loadingParent, true);
				NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
			}
			else
			{
				//Character is known.
				SetupComparison();
			}
			mainMenu.PlayContinueSFX();
		}
	}

	void OnFullFriendDetailsRetrieved(bool success)
	{
		OnlineHighScores.Instance.RetrievedData = null;

		if(success)
		{
			SetupComparison();
		}
		else
		{
			// On failure, the table hidden by GetFullFriendDetails is shown again so the screen
			// isn't left empty.
			NGUITools.SetActive(highscoreTableParent, true);
		}

		NGUITools.SetActive(loadingParent, false);
		NGUITools.SetActiveSelf(percentageLabel.gameObject, false);
	}

	void SetupComparison()
	{
		SetFriendComparisonActive(true);
		inComparisonScreen = true;
		
		otherCharacterBody.character = OnlineHighScores.Instance.GetCharacterForFriendID(comparisonPlayer.ID);
		otherCharacterBody.GenerateCharacter();
		otherCharacterBody.charAnim.idleAnimate = true;
		otherCharacterBody.charAnim.SnapPlayer();
		otherCharacterBody.charAnim.ChangeExpression("default player");


		// The badge builds its own sprites from the same character, still and not blinking, like
		// your badge in Populate.
		otherNameBadge.characterSprites.character = otherCharacterBody.character;
		otherNameBadge.characterSprites.GenerateCharacter();
		otherNameBadge.characterSprites.charAnim.SnapPlayer();
		otherNameBadge.characterSprites.charAnim.ChangeExpression("default player");
		otherNameBadge.characterSprites.charAnim.idleAnimate = false;
		otherNameBadge.characterSprites.charAnim.DontBlink();
		otherNameBadge.playerName.text						= otherCharacterBody.character.customFirstName + " " + otherCharacterBody.character.customLastName;

		// A prestige above zero replaces the hi element with the prestige number.
		if(comparisonPlayer.currentPrestige > 0)
		{
			NGUITools.SetActive(otherNameBadge.hiParentObject, false);
			NGUITools.SetActive(otherNameBadge.prestigeParentObject, true);
			otherNameBadge.prestigeLabel.text = comparisonPlayer.currentPrestige.ToString();

		}
		else
		{
			NGUITools.SetActive(otherNameBadge.hiParentObject, true);
			NGUITools.SetActive(otherNameBadge.prestigeParentObject, false);
		}


		// Level Icon
		int myLevel									= 1;
		// The level is found by walking column 2 of level_thresholds, starting at level 1 against
		// row myLevel+1 and climbing while the friend's XP reaches the threshold, up to level 20.
		// For example, if rows 2 and 3 held 100 and 250 and XP were 180, the level stops at 2, and
		// the slider gets (180-100)/(250-100) ≈ 0.53.
		int thisLevelXPThreshold					= int.Parse(ConversationData.level_thresholds[myLevel + 1][2]);
		while(thisLevelXPThreshold <= comparisonPlayer.currentXP && myLevel < 20)
		{
			myLevel								   += 1;
			// At level 20 no further row is read; instead the threshold rises by 1000000, and that
			// raised value becomes the slider's upper bound.
			if(myLevel == 20)
			{
				thisLevelXPThreshold						+= 1000000;
			}
			else
			{
				thisLevelXPThreshold							= int.Parse(ConversationData.level_thresholds[myLevel + 1][2]);
			}
		}
		int thisLevelStartXPThreshold				= int.Parse(ConversationData.level_thresholds[myLevel][2]);

		otherNameBadge.levelNumberText.text			= myLevel + "";
		otherNameBadge.levelSlider.value			= (float)(comparisonPlayer.currentXP - thisLevelStartXPThreshold) / (float)(thisLevelXPThreshold - thisLevelStartXPThreshold);

		// Level title
		string levelNameKey							= ConversationData.level_thresholds[myLevel][13];
		// The title and the quote use keys from columns 13 and 14 of the level's row; for Spanish,
		// the text goes through gender replacement using the friend's gender.
		string levelName							= ConversationData.gameText[levelNameKey];
		if(ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
		{
			levelName								= TranslationText.ReplaceSpanishGenderText(levelName, (Gender)otherCharacterBody.character.genderNumber);
		}
		otherNameBadge.jobTitle.text				= levelName;

		// Level quote
		string levelQuoteKey						= ConversationData.level_thresholds[myLevel][14];
		string levelQuote							= ConversationData.gameText[levelQuoteKey];
		if(ConversationData.currentTranslationLanguage == GameLanguage.Spanish)
		{
			levelQuote								= TranslationText.ReplaceSpanishGenderText(levelQuote, (Gender)otherCharacterBody.character.genderNumber);
		}
		otherNameBadge.levelQuoteText.text			= levelQuote;

		int repLevel = Player.GetReputationLevelFromTotal(comparisonPlayer.currentReputation);
		otherNameBadge.UpdateReputationTextFromLevel(repLevel);

		// The arrow turns -1.8 degrees per reputation point; for example, 50 reputation gives -90
		// degrees.
		otherNameBadge.arrowRotate.transform.localEulerAngles = new Vector3(0, 0, (float)comparisonPlayer.currentReputation * -1.8f);

		otherPersonalityIcons.Fill(otherCharacterBody.character);

		// Both bios are filled, then the info area is drawn for whichever view is toggled on.
		yourBio.Populate(yourCharacterBody.character, OnlineHighScores.Instance.OnlinePlayer);
		otherBio.Populate(otherCharacterBody.character, comparisonPlayer);
		SetupComparisonInformation();
	}

	void SetupComparisonInformation()
	{
		if(personalityComparison)
		{
			NGUITools.SetActive(comparisonPersonalityParent, true);
			NGUITools.SetActive(comparisonStatsParent, false);
			NGUITools.SetActiveSelf(yourNameBadge.transform.parent.gameObject, false);
			NGUITools.SetActiveSelf(otherNameBadge.transform.parent.gameObject, false);
			// The personality view hides both name badges; the stat view shows them again and
			// fills the four stat rows.
			changeComparisonViewSprite.spriteName = "ID_icon";
		}
		else
		{
			NGUITools.SetActive(comparisonPersonalityParent, false);
			NGUITools.SetActive(comparisonStatsParent, true);
			NGUITools.SetActiveSelf(yourNameBadge.transform.parent.gameObject, true);
			NGUITools.SetActiveSelf(otherNameBadge.transform.parent.gameObject, true);
			
			// Both players' stat collections are read by key directly, so each must hold
			// matches_made and reputation entries.
			OnlineStat yourMatchStat = OnlineHighScores.Instance.OnlinePlayer.onlineStatDict["matches_made"];
			OnlineStat otherMatchStat = comparisonPlayer.onlineStatDict["matches_made"];
			OnlineStat yourReputationStat = OnlineHighScores.Instance.OnlinePlayer.onlineStatDict["reputation"];
			OnlineStat otherReputationStat = comparisonPlayer.onlineStatDict["reputation"];
			
			// Rows compare this week's value and the all-time best, always with your value first.
			SetupStatRow(yourMatchStat.GetStatValueForWeek(DateHelper.GetCurrentWeek()), otherMatchStat.GetStatValueForWeek(DateHelper.GetCurrentWeek()), comparisonMatchesThisWeekLabels);
			SetupStatRow(yourMatchStat.GetAllTimeBest(), otherMatchStat.GetAllTimeBest(), comparisonMatchesBestLabels);
			SetupStatRow(yourReputationStat.GetStatValueForWeek(DateHelper.GetCurrentWeek()), otherReputationStat.GetStatValueForWeek(DateHelper.GetCurrentWeek()), comparisonReputationThisWeekLabels);
			SetupStatRow(yourReputationStat.GetAllTimeBest(), otherReputationStat.GetAllTimeBest(), comparisonReputationBestLabels);
			changeComparisonViewSprite.spriteName = "personality";
		}
		
		changeComparisonViewSprite.MakePixelPerfect();
	}

	void SetupStatRow(int score1, int score2, UILabel[] labels)
	{
		labels[0].text = score1.ToString();
		labels[1].text = score2.ToString();
		
		// The higher score turns green and the lower red, and a tie turns both yellow; for
		// example, 5 against 3 makes the left label green and the right red.
		if(score1 > score2)
		{
			labels[0].color = Color.green;
			labels[1].color = Color.red;
		}
		else if(score1 < score2)
		{
			labels[0].color = Color.red;
			labels[1].color = Color.green;
		}
		else
		{
			labels[0].color = Color.yellow;
			labels[1].color = Color.yellow;
		}
	}

	void SetupTable(string onlineStatName)
	{
		if(currentTableIndex % 2 == 0)
		{
			highscoreTimespanLabel.text = ConversationData.gameText["#highscoreLabel1"].ToString();
		}
		else
		{
			highscoreTimespanLabel.text = ConversationData.gameText["#highscoreLabel2"].ToString();
		}
		if(currentTableIndex == 0 || currentTableIndex == 1)
		{
			highscoreTableSprite.spriteName = "date";
			highscoreTableLabel.text = ConversationData.gameText["#highscoreLabel3"].ToString();
		}
		else
		{
			highscoreTableSprite.spriteName = "rep_icon";
			highscoreTableLabel.text = ConversationData.gameText["#highscoreLabel4"].ToString();
		}

		List<HighscoreEntryData> theHighscoreTable = OnlineHighScores.Instance.GetHighscoreTable(onlineStatName, highscoreTimespan);
		// Buttons are rebuilt only when the row count changes; otherwise the existing rows are
		// filled again in place.
		if(theHighscoreTable.Count != highscoreButtonList.Count)
		{
			CreateHighscoreButtons(theHighscoreTable.Count);
		}

		HighscoreTableButton yourButton = null;
		// Starts at 1, so when you aren't in the table no scroll happens. Only a row index above 3
		// scrolls the view, by the negated world position of your row with x zeroed, so the move
		// is vertical only.
		int yourButtonIndex = 1;
		for(int i = 0; i < theHighscoreTable.Count; ++i)
		{
			highscoreButtonList[i].Populate(theHighscoreTable[i], highscoreTimespan == HighscoreTimespan.Weekly, highscoreTableSprite.spriteName);
			if(theHighscoreTable[i].playerOnlineID == Player.onlineID)
			{
				yourButton = highscoreButtonList[i];
				yourButtonIndex = i;
			}
		}

		highscoreGrid.Reposition();

		UIScrollView scroller = highscoreGrid.transform.parent.gameObject.GetComponent<UIScrollView>();
		scroller.ResetPosition();
		if(yourButtonIndex > 3)
		{
			Vector3 yourButtonPosition = -yourButton.transform.position;
			yourButtonPosition.x = 0;
			scroller.MoveAbsolute(yourButtonPosition);
			scroller.Press(false);
		}

		// Pictures are applied again because each row may now show a different player.
		UpdateTableButtonPictures();
	}

	void UpdateTableButtonPictures()
	{
		for(int i = 0; i < highscoreButtonList.Count; ++i)
		{
			highscoreButtonList[i].SetTexture(OnlineHighScores.Instance.GetPictureForOnlineID(highscoreButtonList[i].HighscoreData.playerOnlineID));
		}
	}

	void SetFriendComparisonActive(bool active)
	{
		// The comparison panel, the friend's badge and the friend's body are always shown or
		// hidden together.
		NGUITools.SetActiveSelf(friendComparisonParent, active);
		NGUITools.SetActiveSelf(otherNameBadge.transform.parent.gameObject, active);
		NGUITools.SetActiveSelf(otherCharacterBody.gameObject, active);
	}

	void CreateHighscoreButtons(int amountToCreate)
	{
		// All old clones are destroyed before new ones are made. Each clone sits beside the prefab
		// at unit scale and the origin, so highscoreGrid.Reposition does the layout, and it is
		// named and set up with its 1-based rank.
		for(int i = 0; i < highscoreButtonList.Count; ++i)
		{
			NGUITools.Destroy(highscoreButtonList[i].gameObject);
		}
		highscoreButtonList.Clear();
		
		for(int i = 0; i < amountToCreate; ++i)
		{
			int positionNumber = i + 1;
			GameObject newButton = (GameObject)Instantiate(highscoreButtonPrefab);
			newButton.transform.parent = highscoreButtonPrefab.transform.parent;
			newButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newButton.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			
			HighscoreTableButton newHighscoreButton = newButton.GetComponent<HighscoreTableButton>();
			newHighscoreButton.Setup(positionNumber);
			highscoreButtonList.Add(newHighscoreButton);
			
			newButton.name = positionNumber.ToString();
			NGUITools.SetActive(newButton, true);
		}
	}

	public void PokeClient()
	{
		// The poke animation restarts from the beginning. The sound is a coin flip between
		// pokeSFX[0] and pokeSFX[1], so the array needs at least two clips. The achievement check
		// runs on every poke once the count reaches 1000.
		yourCharacterBody.charAnim.anim.Stop();
		yourCharacterBody.charAnim.anim.Play("characterAnim_poked01");
		mainMenu.flowMainMenu.vocalTools.PlayOther("characterAnim_poked_", yourCharacterBody.character);
		
		if(ToolBox.RandomBool())
		{
			audioSource.PlayOneShot(pokeSFX[0]);
		}
		else
		{
			audioSource.PlayOneShot(pokeSFX[1]);
		}

		Top.Stats.UpdateStat("Characters Poked");
		if(Top.Stats.GetStatValue("Characters Poked") >= 1000)
		{
			Top.UnlockAchievement("#achievement25");
		}
	}

	public void PokeCandidate()
	{
		// Same steps as PokeClient, applied to the friend's character.
		otherCharacterBody.charAnim.anim.Stop();
		otherCharacterBody.charAnim.anim.Play("characterAnim_poked01");
		mainMenu.flowMainMenu.vocalTools.PlayOther("characterAnim_poked_", otherCharacterBody.character);
		
		if(ToolBox.RandomBool())
		{
			audioSource.PlayOneShot(pokeSFX[0]);
		}
		else
		{
			audioSource.PlayOneShot(pokeSFX[1]);
		}

		Top.Stats.UpdateStat("Characters Poked");
		if(Top.Stats.GetStatValue("Characters Poked") >= 1000)
		{
			Top.UnlockAchievement("#achievement25");
		}
	}

	void Update()
	{
		// The download percentage is copied every frame, but only while the label is visible.
		if(percentageLabel.gameObject.activeInHierarchy)
		{
			percentageLabel.text = PlayerStatsDB.percentFriendsDownloaded.ToString() + "%";
		}
	}
}
