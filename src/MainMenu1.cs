/*
 * Runs the main menu: it hides every subscreen, then either opens the profile load flow or, once
 * the game is loaded, brings the menu back with initialLoad set to true. On that initial return, a
 * prioritised chain picks at most one event to show: character creation, the rate-game popup, the
 * birthday chain, the daily bonus, a level-up, game completion, the new game plus intro, or the
 * normal entrance. Kitty message callbacks then chain one step into the next. The level-up path
 * runs message, house animation, progression screen, LevelUpComplete and back to
 * BackToMainScreen(true). The class also refreshes the mailbox flag and the shop's new-item icon,
 * and saves the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class MainMenu1 : MonoBehaviour
{
	/// <summary>
	/// Progression index chosen on the progression screen, held until LevelUpComplete unlocks it;
	/// -1 means nothing is pending, and it is reset to -1 after each unlock.
	/// </summary>
	private int temporaryProgressionIndex = -1;
	public FlowMainMenu flowMainMenu;
	
	public MainMenuAnimation menuAnimation;
	
	public NameBadge namebadge;	
	public UISprite background;
	public UISprite mailboxSprite;
	public MailSubscreen mailSubscreen;
	public ShopScreen shopScreen;
	public ProgressionSubscreen progressionScreen;
	public PlayerProfileScreen playerProfileScreen;
	public KittySubscreen kittyScreen;
	public OnlineHighScoresScreen onlineScreen;
	public AchievementsScreen achievementsScreen;
	public RateGamePopup rateGamePopup;
	public CoinBonusPopup coinBonusPopup;
	
	public MailBox mailBox;
	
	public KittyHouse house;
	public CreateCharacterFlow createCharacter;
	public UIPanel guiPanel;
	
	public GameObject shopButtonNewIconGO;
	public GameObject mailboxNewIconGO;
	public UIButton friendsButton; //used for DRM free hack
	
	public AudioSource audioSource;
	public AudioClip hudAppear;
	public AudioClip startGame;
	public AudioClip backAudio;
	public AudioClip moneyAudio;
	public AudioClip openMailboxAudio;
	public AudioClip openShopAudio;
	public AudioClip[] selectionClip;
	public AudioClip[] continueClip;
	public AudioClip[] browseClip;

	/// <summary>
	/// Play order for the three selection and continue clips; selectionClip and continueClip
	/// therefore need at least three entries each.
	/// </summary>
	private int[] clips = new int[3]{0,1,2};
	private int clipSelected =0;
	private KittyMessageUI kittyMessageUI;

	/// <summary>
	/// Read only when the game is not yet loaded: true opens the profile switcher, false loads
	/// profile slot 0 directly.
	/// </summary>
	public bool showProfileSelect = false;
	
	public GameObject mobileStuff;
	public GameObject pcStuff;
	
	/// <summary>
	/// Limits the daily bonus to once per lifetime of this component, even though
	/// BackToMainScreen(true) runs again after a level-up completes.
	/// </summary>
	private bool shownDailyMessage = false;
	
	public void Populate()
	{
		if (!SocialStuff.DRMFree)
		{
			NGUITools.SetActive(friendsButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(friendsButton.gameObject, false);
		}

		PlayMusic();
		
		// Make a common message UI we can use for stuff
		kittyMessageUI = KittyMessageUI.MakeDefault();
		kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
		
		// Screens are hidden and the menu widgets are posed at their off-screen start frame before
		// anything is shown, so the later intro animations start from a clean state.
		TurnOffScreens();
		
		house.ChangeHouse(Progression.houseLevel);
		menuAnimation.SetAllOffscreen();
		
		if(!Top.gameLoaded)
		{
			ShowLoadScreen();
		}
		else
		{
			// The half-second delay comes before the initial-load branch of BackToMainScreen picks
			// which event to show.
			StartCoroutine(MenuFirstLoadCoroutine());
		}
		// Assigned here because the level-up flow depends on the house animation ending;
		// HouseAnimationFinished is where that flow continues.
		house.AnimationFinished = HouseAnimationFinished;
		GetLetters();
		
	}
	
	public IEnumerator MenuFirstLoadCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		BackToMainScreen(true);

	}
	
	public void NextAreaInFlow()
	{
		audioSource.PlayOneShot(startGame);
		flowMainMenu.NextArea();
	}
	
	public void CreateACharacter()
	{
		menuAnimation.SetAllOffscreen();

		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, true);
		// A player with no character yet gets the first-run flow; an existing player gets the
		// regular editor.
		if (!Player.createdCharacter)
		{
			createCharacter.PopulateFirstRun();
		}
		else
		{
			createCharacter.Populate();
		}
	}
	
	public void ShowShop()
	{
		// The guard means repeated taps on an open shop do not repopulate it or replay the
		// tutorial and sound.
		if (!shopScreen.gameObject.activeSelf)
		{
			NGUITools.SetActive(mailSubscreen.gameObject, false);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(playerProfileScreen.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);

			shopScreen.Populate();
			Top.ShowTutorialMessage("#tutorial10");
			audioSource.PlayOneShot(openShopAudio);

		}

	}

	public void ShowPlayerProfileScreen()
	{
		NGUITools.SetActive(achievementsScreen.gameObject, false);
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		playerProfileScreen.Populate();
	}
	
	public void ShowOnlineScreen()
	{
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);

		onlineScreen.Populate();
		PlaySelectionSFX();
	}

	public void ShowAchievementsScreen()
	{
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);

		achievementsScreen.Populate();
	}

	private void ShowLoadScreen()
	{
		if (showProfileSelect)
		{
			NGUITools.SetActive(mailSubscreen.gameObject, false);
			NGUITools.SetActive(shopScreen.gameObject, false);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);
			NGUITools.SetActive(kittyScreen.gameObject, false);
			playerProfileScreen.SwitchProfile();
			// The house is reset to level 1 while no profile is chosen.
			house.ChangeHouse(1);			
		}
		else
		{
			namebadge.Populate();
			playerProfileScreen.swapProfileScreen.LoadPlayerExternal(0);
		}
	}
	
	public void BackToMainScreenNoArgs()
	{
		BackToMainScreen(false);
	}
	
	public void BackToMainScreenWithSFX()
	{
		audioSource.PlayOneShot(backAudio);
		BackToMainScreen(false);
	}
	
	public void BackToMainScreen(bool initialLoad)
	{	
		// Every subscreen and both platform-specific groups are hidden before the main GUI panel
		// is re-enabled, so exactly the main screen remains.
		TurnOffScreens();
		NGUITools.SetActive(pcStuff, false);
		NGUITools.SetActive(mobileStuff, false);
		
		NGUITools.SetActive(guiPanel.gameObject, true);

		// Save Player's progress if we are past the first load
		bool savePlayer = false;
		
		// The predicates below have side effects: rate-game resets its counter, birthday records
		// the year, and daily bonus updates the streak. Because this is an else-if chain, each one
		// is only evaluated when every earlier case failed, and at most one event runs per initial
		// load.
		if (initialLoad)
		{
			// No stereotype is unlocked yet, so this is a fresh profile: either create the
			// character, or go on to the first progression message.
			if (Progression.stereotypesUnlocked.Count == 0)
			{
				if (!Player.createdCharacter)
				{
					CreateACharacter();
				}
				else
				{
					AfterNewProfileCreated();
				}

			}
			else if (ShouldShowRateGamePopup())
			{
				rateGamePopup.Populate();
			}
			else if (ShouldShowBirthdayMessage())
			{
				ShowBirthdayMessage();
			}
			else if (ShouldShowDailyBonusMessage())
			{
				ShowDailyBonusMessage();
			}
			else if (Top.levelUp == true)
			{
				Top.kittyButton.PlayAnimateOut();
				StartLevelUpSequence();
			}
			else if (Top.defeatedKitty == true)
			{
				Top.kittyButton.PlayAnimateOut();
				
				GameCompleted();
			}
			else if (Top.startedNewGamePlus == true)
			{
				Top.kittyButton.PlayAnimateOut();
				if (!Player.tutorial.HasSeenMessage("#tutorial44"))
				{
					Top.ShowTutorialMessage("#tutorial44");
					Top.SetTutorialCallback(OnTutorialMessageFinished);
				}
				else
				{
					StartCoroutine(BringInUI(0.5f));
					StartCoroutine(SetupMailCoroutine());
					Top.kittyButton.UpdateCoinsToPlayerTotal();
				}
				// Cleared and saved on both branches, so the new game plus intro runs only once, even
				// if the tutorial message is shown instead.
				Top.startedNewGamePlus = false;
				savePlayer = true;
			}
			else
			{
				// Normal entrance: the first tutorial if it is unseen, else a later tutorial only
				// when exactly one date has been completed. The UI then slides in either way.
				if (!Player.tutorial.HasSeenMessage("#tutorial02"))
				{
					Top.ShowTutorialMessage("#tutorial02");
				}
				else if (!Player.tutorial.HasSeenMessage("#tutorial62") && Player.DatesCompleted() == 1)
				{
					Top.ShowTutorialMessage("#tutorial62");
				}

				StartCoroutine(BringInUI(0.75f));
				StartCoroutine(SetupMailCoroutine());
				Top.kittyButton.UpdateCoinsToPlayerTotal();
				
				// Get all the achievements
				Player.achievementManager.SyncOfflineAchievements();
				savePlayer = true;
			}
		}
		else
		{
			// Returning from a subscreen snaps the widgets straight to their final pose instead of
			// replaying the intro.
			menuAnimation.SetAllOnscreen();
			menuAnimation.PlayButtonPulsate();
			savePlayer = true;
		}
		
		// These refreshes run on every path, including the event branches that show no UI.
		SetupMail();
		namebadge.Populate();
		
		house.ChangeHouse(Progression.houseLevel);
		
		
		UpdateShopState();
		
		if (savePlayer)
		{
			// A failed save is only logged, so the menu keeps working without a saved file.
			try
			{
				Player.SaveGame();
			}
			catch(Exception e)
			{
				Debug.LogWarning("Unable to save game");
			}
		}
	}
	
	private void TurnOffScreens()
	{
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		NGUITools.SetActive(kittyScreen.gameObject, false);
			
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(onlineScreen.gameObject, false);
		NGUITools.SetActive(achievementsScreen.gameObject, false);
		NGUITools.SetActive(rateGamePopup.gameObject, false);		
		NGUITools.SetActive(coinBonusPopup.gameObject, false);
	}
	
	public void ShowMailSubscreen()
	{
		// Opening is guarded by activeSelf, so the letter list is built once per opening.
		if (!mailSubscreen.gameObject.activeSelf)
		{
			NGUITools.SetActive(mailSubscreen.gameObject, true);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(shopScreen.gameObject, false);
			NGUITools.SetActive(playerProfileScreen.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);
			Top.ShowTutorialMessage("#tutorial08");
			audioSource.PlayOneShot(openMailboxAudio);
			mailSubscreen.AllLetters();
		}
	}
	
	public void HideMailSubscreen()
	{
		if (mailSubscreen.gameObject.activeSelf)
		{
			// The online player record is refreshed only when an online ID exists and the stats
			// database reports no job in progress.
			if (!String.IsNullOrEmpty(Player.onlineID) && !PlayerStatsDB.Instance.IsWorking)
				OnlineHighScores.Instance.GetPlayer(false);

			BackToMainScreen(false);
		}
	}
	
	private void SetupMail()
	{	
		if (HasMail())
		{
			mailBox.FlagUp();
			NGUITools.SetActive(mailboxNewIconGO, true);
		}
		else
		{
			// With no mail, the flag is toggled only when it is up, so a flag that is already down
			// is not flipped up. The new-mail icon is hidden only on this path.
			if (mailBox.flagUp == true)
			{
				mailBox.ToggleFlag();
				NGUITools.SetActive(mailboxNewIconGO, false);
			}
		}
	}
	
	private IEnumerator SetupMailCoroutine()
	{
		// A second check five seconds later can raise the flag for mail that became available
		// after the first check. It is skipped if the flag is already up or the mailbox is open.
		yield return new WaitForSeconds(5.0f);
		if (!mailBox.flagUp && !mailSubscreen.gameObject.activeSelf)
		{
			SetupMail();
		}
	}
	
	private bool HasMail()
	{
		// Past-couple and Facebook letters count only once their send time has passed in UTC; the
		// other two lists count as soon as they are unread. The scan stops at the first match.
		for (int i=0; i < Top.lettersPastCouples.Count; i++)
		{
			if (Top.lettersPastCouples[i].letterSendDateTime <= DateTime.UtcNow && Top.lettersPastCouples[i].letterRead == false)
			{
				return true;
			}
		}
		
		for (int i=0; i < Top.lettersAvatar.Count; i++)
		{
			if (Top.lettersAvatar[i].letterRead == false)
			{
				return true;
			}
		}
		for (int i=0; i < Top.lettersFacebook.Count; i++)
		{
			if (Top.lettersFacebook[i].letterSendDateTime <= DateTime.UtcNow && Top.lettersFacebook[i].letterRead == false)
			{
				return true;
			}
		}
		for (int i=0; i < Top.lettersValteLin.Count; i++)
		{
			if (Top.lettersValteLin[i].letterRead == false)
			{
				return true;
			}
		}
		
		return false;
	}	

	private void StartLevelUpSequence()
	{
		ShowLevelUpMessage();
	}
	
	
	private void ShowLevelUpMessage()
	{		
		// Find our level message row
		int row = 1;
		// Row 0 is skipped. If no row matches the player's level with type "level", row 1 is used
		// as a fallback. Column 0 of the chosen row is the text hash.
		for (int i=1; i < ConversationData.kitty_level_unlock.Length; i++)
		{			
			int myLevel = int.Parse(ConversationData.kitty_level_unlock[i][1]);
			
			if (myLevel == Player.level && ConversationData.kitty_level_unlock[i][2] == "level")
			{
				row = i;
				break;
			}
		}

		string hash = ConversationData.kitty_level_unlock[row][0];
		string message = ConversationData.gameText[hash];
		
		kittyScreen.ShowKittyClipboard(ConversationData.kitty_level_unlock[row][0], message, OnLevelUpMessageFinished);
	}
	
	/// <summary>
	/// Stores the chosen index for LevelUpComplete, then re-enters the initial-load chain, which
	/// now falls through to the normal entrance because levelUp has been cleared.
	/// </summary>
	public void ProgressionScreenFinished(int progressionIndex)
	{
		temporaryProgressionIndex = progressionIndex;
		LevelUpComplete();
		BackToMainScreen(true);
	}

	private void OnLevelUpMessageFinished(string hash)
	{	
		kittyScreen.Hide();
		
		// The house is animated only while its level is at most 20.
		if (Progression.houseLevel <= 20)
			house.AnimateHouse(Player.level);
	}
	
	private void HouseAnimationFinished()
	{
		// The next step depends on the new level. At level 20 a special message leads to
		// ProgressionScreenFinished(20). After a completed game, the progression screen is
		// skipped. Otherwise the progression screen opens.
		if (Player.level == 20)
		{
			kittyScreen.ShowKittyLevel20Message(Level20KittyMessageFinished);
		}
		else if (Player.gameCompletedCount > 0)
		{
			LevelUpComplete();
			BackToMainScreen(true);
		}
		else
		{
			progressionScreen.Populate();
		}
	}
	
	private void ShowProgressionScreenAfterMessage(string hash)
	{
		kittyScreen.Hide();
		progressionScreen.Populate();
	}
	
	private void LevelUpComplete()
	{
		// Unlocks the pending progression, if any, then syncs the house level to the player's
		// level and clears the level-up flag.
		if (temporaryProgressionIndex >= 0)
		{
			Progression.UnlockProgression(temporaryProgressionIndex);
			temporaryProgressionIndex = -1;
		}
		
		Progression.houseLevel = Player.level;
		Top.levelUp = false;
		
		CreateCharacters.MakeDatabase(true);
		// At level 20 the queue is cleared and set to a single slot, and the kitty lobby replaces
		// the normal lobby.
		if (Player.level == 20)
		{
			Top.queueList.Clear();
			Top.queueSize = 1;
			CreateCharacters.MakeLobbyKitty();
		}
		else
		{
			CreateCharacters.MakeLobby();
		}
		
		// A level-up is sent to analytics only when the combined level is above 1.
		if (Player.CombinedLevel() > 1)
		{
			Top.Stats.Analytics.LevelUp(Player.CombinedLevel());
		}
		
		// Save the player
		try
		{
			// Writes a rolling backup; a failure is only logged.
			SaveHelper.SaveRollingBackup();
		}
		catch(Exception e)
		{
			Debug.LogWarning("Unable to save game");
		}
	}

	private void AfterNewProfileCreated()
	{
		// Find our next new area message
		string hash = ConversationData.GetRowFromID("#kittylevel40", ConversationData.kitty_level_unlock)[0];
		string message = ConversationData.gameText[hash];
		
		// The clipboard callback hides the kitty and opens the progression screen for the first
		// unlock.
		kittyScreen.ShowKittyClipboard("#kittylevel40", message, ShowProgressionScreenAfterMessage);
	}

	private void OnTutorialMessageFinished(string hash)
	{
		// The callback is cleared first, so later tutorial messages do not land here.
		Top.SetTutorialCallback(null);
		if (hash == "#tutorial44")
		{
			StartCoroutine(BringInUI(0.2f));
		}
	}

	private void Level20KittyMessageFinished(string hash)
	{
		kittyScreen.Hide();
		ProgressionScreenFinished(20);
	}
	
	private void GameCompleted()
	{
		kittyScreen.ShowGameCompleteMessage(OnGameCompletedMessageFinished);
	}
	
	private void OnGameCompletedMessageFinished(string hash)
	{
		kittyScreen.Hide();
		flowMainMenu.GameOverScreen();
	}
	
	
	private void ShowBirthdayMessage()
	{
		Top.kittyButton.UpdateCoinsToPlayerTotal();
		// Each message end calls OnBirthdayMessageFinished, which picks the next message from the
		// hash that just finished.
		Top.Kitty.MessageFinished = OnBirthdayMessageFinished;
		
		string hash = "#kittyplayerbday01";
		string message = ConversationData.gameText[hash];
		message = message.Replace("@PlayerFirstName", Player.character.customFirstName);
		
		string expression = Top.Kitty.GetHUDExpression(hash);
		
		Top.Kitty.ShowMessage(hash, message, expression, kittyMessageUI);
	}
	
	/// <summary>
	/// Birthday chain 01 → 02 → 03 → 04, each triggered by the previous message ending. The popup
	/// at 04 grants the 100 coins, as it does the daily bonus.
	/// </summary>
	private void OnBirthdayMessageFinished(string hash)
	{
		if (hash == "#kittyplayerbday01")
		{
			string newHash = "#kittyplayerbday02";
			string newMessage = ConversationData.gameText[newHash];
			
			string newExpression = Top.Kitty.GetHUDExpression(newHash);
			
			Top.Kitty.ShowMessage(newHash, newMessage, newExpression, kittyMessageUI);
		}
		else if (hash == "#kittyplayerbday02")
		{
			string newHash = "#kittyplayerbday03";
			string newMessage = ConversationData.gameText[newHash];
			// The third message shows the fixed amount of 100 and plays the money sound along with
			// it.
			newMessage = newMessage.Replace("@Coins", 100.ToString());
			
			string newExpression = Top.Kitty.GetHUDExpression(newHash);
			
			Top.Kitty.ShowMessage(newHash, newMessage, newExpression, kittyMessageUI);
			
			audioSource.PlayOneShot(moneyAudio);
		}
		else if (hash == "#kittyplayerbday03")
		{
			string newHash = "#kittyplayerbday04";
			string newMessage = ConversationData.gameText[newHash];
			
			string newExpression = Top.Kitty.GetHUDExpression(newHash);
			
			Top.Kitty.ShowMessage(newHash, newMessage, newExpression, kittyMessageUI);
		}
		else if (hash == "#kittyplayerbday04")
		{
			// Show the popup
			Top.Kitty.MessageFinished = null;
			coinBonusPopup.Populate(100);
		}
	}
	
	private void ShowDailyBonusMessage()
	{
		Top.kittyButton.UpdateCoinsToPlayerTotal();
		Top.Kitty.MessageFinished = OnDailyBonusMessageFinished;
		
		string hash = string.Empty;
		
		// A streak of exactly 2 days still uses the one-day text; 3 or more days use the
		// multiple-days text.
		if (Player.consecutivePlayDays > 2)
		{
			hash = "#kitty_return_game_multiple_days";
		}
		else
		{
			hash = "#kitty_return_game_one_day";
		}
			
		// The text is taken from a numbered variant of the base key, while the expression is
		// looked up from the base key's row in kitty_introduction.
		string variationHash = hash + TopKittyMessage.GetVariationKey(6);
		
		string message = ConversationData.gameText[variationHash];
		message = message.Replace("@PlayerFirstName", Player.character.customFirstName);
		message = message.Replace("@days", ToolBox.GetNumberAsOrdinal(Player.consecutivePlayDays));
		string expression = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[hash]][3];
		
		// The base hash is passed, not the variant key, so OnDailyBonusMessageFinished can
		// recognise the first message by its base key.
		Top.Kitty.ShowMessage(hash, message, expression, kittyMessageUI);
	}
	
	private void OnDailyBonusMessageFinished(string hash)
	{
		// Ten coins for each day after the first, capped at 50. For example, 2 days gives 10, 4
		// days gives 30, and 7 days gives min(60, 50) = 50.
		int bonus = Mathf.Min((Player.consecutivePlayDays-1)*10, 50);
		// The first message leads to the bonus message; any other hash, in practice the bonus
		// message, ends the chain with the popup.
		if (hash == "#kitty_return_game_multiple_days" || hash == "#kitty_return_game_one_day")
		{
			// Show the next message
			string newHash = "#kittydailybonus01";
			string newMessage = ConversationData.gameText[newHash];
			newMessage = newMessage.Replace("@Coins", bonus.ToString());
			
			string newExpression = Top.Kitty.GetHUDExpression(newHash);
			
			Top.Kitty.ShowMessage(newHash, newMessage, newExpression, kittyMessageUI);
		}
		else
		{
			// Show the popup
			Top.Kitty.MessageFinished = null;
			coinBonusPopup.Populate(bonus);
		}
	}
	
	private bool ShouldShowBirthdayMessage()
	{
		// Compares against the UTC date. Recording the year here means the message shows at most
		// once per calendar year.
		DateTime currentDate = DateTime.UtcNow;
		
		if (currentDate.Month == Player.character.birthdayMonth 
			&& currentDate.Day == Player.character.birthdayDay
			&& Player.lastBirthdayYear < currentDate.Year)
		{
			Player.lastBirthdayYear = currentDate.Year;
			
			return true;
		}
		
		return false;
	}
	
	private bool ShouldShowRateGamePopup()
	{		
		// The counter is reset when the popup is chosen, so it needs three more before it can
		// appear again.
		if (Player.ratedGameStatus == 0 && Top.datesSinceRateGamePopup >= 3)
		{
			Top.datesSinceRateGamePopup = 0;
			return true;
		}
		
		return false;
	}
	
	private bool ShouldShowDailyBonusMessage()
	{	
		if (!shownDailyMessage)
		{
			DateTime currentUtcDate = DateHelper.ResetTime(DateTime.UtcNow);
			DateTime lastPlayDate = DateHelper.ResetTime(Player.dateTime);
			
			// Dates are compared with the time cleared. For example, last played on the 10th: on
			// the 11th the span is 1 and the streak grows, and on the 13th the span is 3 and the
			// streak resets to 1. A same-day return changes nothing.
			if (currentUtcDate != lastPlayDate)
			{
				TimeSpan span = currentUtcDate - lastPlayDate;
				if (span.TotalDays > 1)
				{
					// Reset the counter
					Player.consecutivePlayDays = 1;
				}
				else if (span.TotalDays == 1)
				{
					Player.consecutivePlayDays++;
				}
				
				// The streak is updated even when false is returned. A reset streak of 1 shows no
				// message.
				if (Player.consecutivePlayDays >= 2)
				{
					shownDailyMessage = true;
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void UpdateShopState()
	{

		for (int i=0; i < ConversationData.progression_unlocks.Length; i++)
		{
			int reqLevel = 0;

			// Rows whose first column is not a number are skipped. Each other row whose level is
			// reached may move its item from Locked to UnlockedNew.
			if (int.TryParse(ConversationData.progression_unlocks[i][0], out reqLevel) && Player.level >= reqLevel)
			{
				// Table row i maps to shop state index i-1.
				int progressionIndex = i-1;

				if (Progression.shopItemState[progressionIndex] == ShopItemState.Locked)
				{
					bool locked = false;
					// An optional eighth column holds the index of a prerequisite item. The unlock
					// waits until that item is Purchased.
					if (ConversationData.progression_unlocks[i].Length >= 8)
					{
						int reqIndex = int.Parse(ConversationData.progression_unlocks[i][7]);

						if (Progression.shopItemState[reqIndex] != ShopItemState.Purchased)
						{
							locked = true;
						}
					}

					if (!locked)
					{
						Progression.shopItemState[progressionIndex] = ShopItemState.UnlockedNew;
					}
				}
			}
		}

		bool anyNew = false;
		for (int i=0; i < Progression.shopItemState.Length; i++)
		{
			if (Progression.shopItemState[i] == ShopItemState.UnlockedNew)
			{
				NGUITools.SetActive(shopButtonNewIconGO, true);
				anyNew = true;
				break;
			}
		}
		
		// This final call also hides the icon when no item is UnlockedNew.
		NGUITools.SetActive(shopButtonNewIconGO, anyNew);
	}

	private IEnumerator BringInUI(float delay)
	{
		// After the delay the widgets animate in. The play button's pulse starts 0.75 seconds
		// later, once the intro has had time to play.
		yield return new WaitForSeconds(delay);
		menuAnimation.PlayAllUI();
		menuAnimation.MailboxIn();
		audioSource.PlayOneShot(hudAppear);
		yield return new WaitForSeconds(0.75f);
		menuAnimation.PlayButtonPulsate();
	}
	
	void PlayMusic()
	{
		// The volume is reapplied on every call. A stopped main theme is resumed; a missing,
		// stopped or different clip is replaced by the looping main theme. A main theme that is
		// already playing is left alone.
		Top.musicAudiosource.volume = 0.8f * Top.volumeMusic;
		if(Top.musicAudiosource.isPlaying == false && Top.musicAudiosource.clip != null && Top.musicAudiosource.clip.name == "mu_main_theme")
		{
			Top.musicAudiosource.Play();
		}
		else
		if(!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "mu_main_theme"))
		{
			Top.musicAudiosource.Stop();
			Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_main_theme") as AudioClip;
			Top.musicAudiosource.loop = true;
			Top.musicAudiosource.Play();
		}
	}

	public static void GetLetters()
	{
		// Lookups only start once a character exists. Each call adds new retriever components to
		// Top.go.
		if (Player.createdCharacter)
		{
			ValteLinInformationRetriever mrtMessageRetriever = Top.go.AddComponent<ValteLinInformationRetriever>();
			mrtMessageRetriever.RetrieveMessage();

			Character character = ScriptableObject.CreateInstance<Character>();
			AvatarInformationRetriever avatarInformationRetriever = Top.go.AddComponent<AvatarInformationRetriever>();
			avatarInformationRetriever.RetrieveAvatar(character);

			OnlineHighScores.Instance.UpdateLocalData();
		}
		
		Debug.Log("Checked for Letters");
	}
	
	public void PlaySelectionSFX()
	{
		// Shared by both selection and continue sounds. When the counter wraps past the third
		// entry, the play order is reshuffled before it is used.
		clipSelected++;
		if (clipSelected >= clips.Length){
			clipSelected =0;
			ToolBox.ShuffleThisArray(ref clips);
		}
		audioSource.PlayOneShot(selectionClip[clips[clipSelected]]);
		
	}
	
	public void PlayContinueSFX()
	{
		clipSelected++;
		if (clipSelected >= clips.Length){
			clipSelected =0;
			ToolBox.ShuffleThisArray(ref clips);
		}
		
		audioSource.PlayOneShot(continueClip[clips[clipSelected]]);
		
	}
	
	public void QuitGameButton()
	{
		// The game is paused first, then the pause screen shows the requested page.
		Top.Instance.Pause();
		Top.Instance.pauseScreen.QuitGameScreen();
	}
	
	public void OptionsButton()
	{
		Top.Instance.Pause();
		Top.Instance.pauseScreen.OptionsScreen();
	}
	
}
