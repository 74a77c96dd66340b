/*
 * Drives the main menu and its side screens through a TestGame, by host commands and by direct
 * calls, then checks Player, Progression and Top statics and the encrypted save file.
 * Menu.WithSave builds a save from the live statics with the game's own serializer, lets a test
 * edit the JSON, writes it to slot A and walks from the title screen into the menu. Menu.TapUntil
 * then advances the host cat's messages until a condition holds. Most tests end by requiring
 * EngineLoop.exceptions to be empty, so any error logged on the way fails them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 11-22: character creation, the main menu hub and its start-of-session sequences, profile, saves,
// cloud save, level up, game complete, credits and the shop, driven from the host's start.
static class Menu
{
	/// <summary>
	/// Returns the first active object of type T, or null while no such object is loaded. The
	/// RunUntil waits depend on that null.
	/// </summary>
	public static T Live<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	/// <summary>
	/// Slot A's save in the persistent data folder. SaveJSONFile writes it by its bare name, and
	/// the tests read it back through LoadJSONFileEncrypted.
	/// </summary>
	public static string SavePath { get { return Application.persistentDataPath + "/GameA.txt"; } }

	/// <summary>The main menu after loading GameA.txt, written at the title screen by the game's own save code for a
	/// created player with one stereotype unlocked, after <paramref name="edit"/> changes the saved JSON.</summary>
	public static TestGame WithSave(Action<Dictionary<string, object>> edit = null)
	{
		// Starts at the title screen so the save is written before the menu loads and reads it.
		TestGame game = TestGame.AtTitleScreen();
		// statics a fresh start has (earlier tests in this process may have changed them)
		global::Top.startedNewGamePlus = false;
		global::Top.datesSinceRateGamePopup = 0;
		Player.createdCharacter = true;
		// Six months ahead is never the current month, so the birthday gift does not fire on the
		// way in unless a test sets the month itself.
		Player.character.birthdayMonth = DateTime.UtcNow.AddMonths(6).Month;
		Progression.UnlockProgression(1);
		// MiniJSON turns the save into a dictionary that edit can change key by key. MiniJSON
		// reads whole numbers back as long, which is why the tests convert saved values before
		// comparing them.
		var save = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Player.SaveToJSON());
		edit?.Invoke(save);
		SaveHelper.SaveJSONFile("GameA.txt", MiniJSON.Json.Serialize(save));
		// The host command path, as a tap on the title screen would take it.
		game.Command("call TitleScreen GoToMainMenu");
		// Waits up to 600 frames for the menu flow to exist and the loading screen to report
		// lastScreen 1. The extra 30 frames let the menu's start-of-session sequence begin.
		game.RunUntil(() => Live<FlowMainMenu>() != null && LoadingScreen.lastScreen == 1, 600);
		game.Run(30);
		return game;
	}

	/// <summary>
	/// The save's nested "top" object, which holds Top's statics such as levelUp and defeatedKitty.
	/// The indexer throws if the key is absent.
	/// </summary>
	public static Dictionary<string, object> Top(Dictionary<string, object> save) { return (Dictionary<string, object>)save["top"]; }

	/// <summary>Taps the host cat's clipboard (or HUD bubble) whenever it takes a tap, until done.</summary>
	public static void TapUntil(TestGame game, Func<bool> done, int maxFrames = 900)
	{
		// Captured once, so if MainMenu1 is replaced during the wait, the taps still go to this
		// instance's clipboard.
		KittySubscreen clipboard = Live<MainMenu1>().kittyScreen;
		game.RunUntil(() =>
		{
			// The clipboard takes priority over the HUD bubble. When neither can take a tap the
			// frame simply runs, and done is checked every frame.
			if (clipboard.gameObject.activeInHierarchy && clipboard.advanceButtonObject.activeSelf) game.Command("call KittySubscreen AdvanceColliderClicked");
			else if (global::Top.Kitty.gameObject.activeSelf) game.Command("call TopKittyMessage HideMessage");
			return done();
		}, maxFrames);
	}

	/// <summary>
	/// Read fresh on every access from Player's purse.
	/// </summary>
	public static uint Coins { get { return Player.GetCoins(); } }
}

public class JobsMenuCreateCharacterTests
{
	[Fact]
	public void NewPlayerCreatesTheirCharacterFromTheMainMenuAndIsSaved()
	{
		using TestGame game = TestGame.AtMainMenu();
		CreateCharacterFlow flow = Menu.Live<MainMenu1>().createCharacter;
		// For a player with no character, the creation flow opens by itself once the menu starts.
		game.RunUntil(() => flow.gameObject.activeSelf, 100);

		Menu.TapUntil(game, () => flow.screenName.gameObject.activeSelf);
		game.Command("set CreateScreenName.firstNameInput value Ada");
		game.Command("set CreateScreenName.lastNameInput value Byron");
		// Setting the input values does not raise the change event, so it is raised here before
		// the next button is checked.
		game.Command("call CreateScreenName InputBoxValueChanged");	// the inputs' change event
		game.Command("call CreateScreenName ChangeMonthDown");	// December
		game.Command("call CreateScreenName ChangeDayDown");	// the 31st
		game.Command("call CreateScreenName ChangeGenderUp");	// a man
		Assert.True(flow.nextButton.gameObject.activeSelf);
		game.Command("call CreateCharacterFlow NextScreen");
		Assert.Equal("Women", flow.screenGenderSex.likesLabel.text);	// whom a straight man likes
		game.Command("call CreateCharacterFlow NextScreen");
		// The argument is the button object itself. Button 3 is what later leaves stereotypeNumber
		// at 3.
		game.Command("call CreateScreenStereotype SelectStereotype CreateScreenStereotype.stereotypeButtons[3]");
		game.Command("call CreateCharacterFlow NextScreen");
		game.Command("call CreateScreenChoice SelectCharacter CreateScreenChoice.characterButton[1]");	// the second look
		// Capped at 20 presses. ChooseRight answers each personality question and NextScreen moves
		// on. The loop stops as soon as the are-you-sure screen shows, so the number of questions
		// need not be known here.
		for (int i = 0; i < 20 && !flow.screenAreYouSure.gameObject.activeSelf; i++)
		{
			if (flow.createPersonality.gameObject.activeSelf) game.Command("call CreateScreenPersonality ChooseRight");
			game.Command("call CreateCharacterFlow NextScreen");	// the quiz's intro and its questions
		}
		game.Command("call CreateScreenAreYouSure Continue");
		game.RunUntil(() => flow.nextButton.gameObject.activeSelf, 300);	// ID card
		for (int i = 0; i < 3; i++) game.Command("call CreateCharacterFlow NextScreen");	// phone, coins, clipboard
		// The host cat speaks before the online screen, and TapUntil clicks through it.
		Menu.TapUntil(game, () => flow.createOnline.gameObject.activeSelf);
		game.Command("call CreateCharacterFlow NextScreen");
		Menu.TapUntil(game, () => Player.createdCharacter);

		// Same, not Equal: the chosen look's Character object itself becomes Player.character.
		Assert.Same(flow.screenChoice.characterBody[1].character, Player.character);
		Assert.Equal("Ada Byron", Player.playerName);
		Assert.Equal(9, Player.character.horoscopeNumber);	// Capricorn
		Assert.Equal(3, Player.character.stereotypeNumber);
		Assert.Equal(0, Player.character.genderNumber);
		Assert.Equal(0, Player.character.sexualityNumber);
		// A newly created character starts with 100 coins.
		Assert.Equal(100u, Menu.Coins);
		// Read back from disk, so this checks the file the game wrote rather than the statics in
		// memory.
		var saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Menu.SavePath));
		Assert.True((bool)saved["createdCharacter"]);
		Assert.Equal("Ada Byron", saved["name"]);
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void WomanOnTheHeadDecorScreenColoursGlassesFromTheWomensTable()
	{
		using TestGame game = TestGame.AtMainMenu();
		CreateCharacterFlow flow = Menu.Live<MainMenu1>().createCharacter;
		game.RunUntil(() => flow.gameObject.activeSelf, 100);
		Menu.TapUntil(game, () => flow.screenName.gameObject.activeSelf);
		game.Command("set CreateScreenName.firstNameInput value Ada");
		game.Command("set CreateScreenName.lastNameInput value Byron");
		game.Command("call CreateScreenName ChangeDayUp");	// a woman, as the screen starts
		for (int i = 0; i < 2; i++) game.Command("call CreateCharacterFlow NextScreen");
		game.Command("call CreateScreenStereotype SelectStereotype CreateScreenStereotype.stereotypeButtons[3]");
		game.Command("call CreateCharacterFlow NextScreen");
		game.Command("call CreateScreenChoice SelectCharacter CreateScreenChoice.characterButton[1]");
		game.Command("call CreateScreenChoice EditCharacter");	// face
		for (int i = 0; i < 3; i++) game.Command("call CreateCharacterFlow NextScreen");	// hair, eyes, head decor
		// Removing the glasses first means GlassesDown wraps from "none" to the last pair.
		game.Command("call CreateScreenHeadDecor RemoveGlasses");
		game.Command("call CreateScreenHeadDecor GlassesDown");	// from none back to the last pair for the stereotype
		Assert.Equal(10, flow.playerCharacter.glasses);	// past the end of the men's glasses
		// Colouring a women's pair must use the women's colour table. The only check is that
		// nothing was logged as an exception.
		game.Command("call CreateScreenHeadDecor GlassesColourUp");
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuEditCharacterTests
{
	[Fact]
	public void EditedCharacterKeepsWhoseEyesAndHairTheyLike()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			var character = (Dictionary<string, object>)save["character"];
			character["eyeColourPreference"] = 3;
			character["hairColourPreference"] = 4;
		});
		// The preference survived the load before the edit flow starts.
		Assert.Equal(3, Player.character.eyeColourPreference);
		game.Command("call MainMenu1 ShowPlayerProfileScreen");
		game.Command("call PlayerProfileScreen EditCharacterGUI");
		game.Command("call PlayerProfileScreen EditCharacter");
		CreateCharacterFlow flow = Menu.Live<MainMenu1>().createCharacter;
		// Array.Resize keeps the buttons already there and fills the new slots with null, giving
		// the array a length of ten.
		Array.Resize(ref flow.screenStereotype.stereotypeButtons, 10);	// the scene's ten stereotype buttons
		game.Command("call CreateCharacterFlow NextScreen");	// the name screen, as it was
		// The label joins the text for #eyeColour03 with #eyeTypeText, showing that the loaded
		// preference 3 reached the screen.
		Assert.Equal(ConversationData.gameText["#eyeColour03"] + " " + ConversationData.gameText["#eyeTypeText"], flow.screenGenderSex.eyeColourLabel.text);
		for (int i = 0; i < 2; i++) game.Command("call CreateCharacterFlow NextScreen");	// stereotype, looks (their own is picked)
		for (int i = 0; i < 17; i++) game.Command("call CreateCharacterFlow NextScreen");	// quiz intro and 15 questions
		// Called directly on the screen instead of through a host command.
		flow.screenAreYouSure.Continue();
		game.RunUntil(() => flow.nextButton.gameObject.activeSelf, 300);	// ID card
		game.Command("call CreateCharacterFlow NextScreen");
		// On an edit, the flow closes after the ID card. A new player goes on to the phone, coins
		// and clipboard screens instead.
		Assert.False(flow.gameObject.activeSelf);

		// The flow edited its own playerCharacter, and that object is Player.character.
		Assert.Same(flow.playerCharacter, Player.character);
		Assert.Equal(3, Player.character.eyeColourPreference);
		Assert.Equal(4, Player.character.hairColourPreference);
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void SkippingTheQuizOnAnEditKeepsAllFiveTraits()
	{
		string[] traits = { "pActive", "pControl", "pIntro", "pOld", "pRom" };
		using TestGame game = Menu.WithSave(save => { foreach (string t in traits) ((Dictionary<string, object>)save["character"])[t] = true; });
		game.Command("call MainMenu1 ShowPlayerProfileScreen");
		game.Command("call PlayerProfileScreen EditCharacterGUI");
		game.Command("call PlayerProfileScreen EditCharacter");
		for (int i = 0; i < 3; i++) game.Command("call CreateCharacterFlow NextScreen");	// gender, stereotype, looks: the quiz's intro
		game.Command("call CreateScreenPersonalityStart Skip");
		Character c = Menu.Live<MainMenu1>().createCharacter.playerCharacter;
		// The skip leaves the traits the loaded character already had.
		Assert.True(c.pActive && c.pControl && c.pIntro && c.pOld && c.pRom);
	}
}

public class JobsMenuHubTests
{
	[Fact]
	public void ReturningPlayerGetsTheMenuWhichSavesMarksNewShopItemsAndPlayGoesToTheAgency()
	{
		// Deleted first so that the only save is the one WithSave writes.
		File.Delete(Menu.SavePath);
		using TestGame game = Menu.WithSave(save =>
		{
			// A save time in the past, so the check below can tell that the menu wrote a newer
			// one.
			save["datetime"] = DateTime.UtcNow.AddMinutes(-5).ToString();
			// At level 2 the shop has items newly unlocked, which is what marks the shop button as
			// new.
			save["level"] = 2;
		});
		MainMenu1 menu = Menu.Live<MainMenu1>();
		Assert.True(menu.guiPanel.gameObject.activeSelf);
		Assert.False(menu.createCharacter.gameObject.activeSelf);
		Assert.True((DateTime.UtcNow - Player.dateTime).TotalMinutes < 1);	// saved again on the way in
		Assert.True(menu.shopButtonNewIconGO.activeSelf);
		// At least one shop item is in the UnlockedNew state, matching the icon shown on the
		// button.
		Assert.Contains(ShopItemState.UnlockedNew, Progression.shopItemState);

		Assert.Empty(EngineLoop.exceptions);

		game.Command("call MainMenu1 NextAreaInFlow");	// Play: on to the agency through the loading screen
		Assert.Equal(2, global::Top.Instance.topStage);
		Assert.True(global::Top.Instance.loadingScreen.gameObject.activeSelf);
	}
}

public class JobsMenuDailyBonusTests
{
	[Fact]
	public void FourthDayInARowGivesThirtyCoinsThroughTheHostCatAndPopup()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			// Yesterday with a streak of 3: loading makes the streak 4. The fourth day's bonus is
			// 30 coins, so the purse goes from 5 to 35.
			save["datetime"] = DateTime.UtcNow.AddDays(-1).ToString();
			save["consecutivePlayDays"] = 3;
			save["coins"] = 5;
		});
		MainMenu1 menu = Menu.Live<MainMenu1>();
		Assert.Equal(4, Player.consecutivePlayDays);
		// The bonus arrives through the host cat's messages before the popup shows.
		Menu.TapUntil(game, () => menu.coinBonusPopup.gameObject.activeSelf);
		Assert.Equal("30", menu.coinBonusPopup.coinLabel.text);
		menu.coinBonusPopup.CoinFlyAnimationComplete();	// the coin animation's end event
		// Thirty frames for the coins to land and the menu to return.
		game.Run(30);
		Assert.Equal(35u, Menu.Coins);
		Assert.True(menu.guiPanel.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void BirthdayGivesAHundredCoinsOncePerYearAndAGapResetsTheStreak()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			var character = (Dictionary<string, object>)save["character"];
			// Today's month and day make it the birthday.
			character["birthdayMonth"] = DateTime.UtcNow.Month;
			character["birthdayDay"] = DateTime.UtcNow.Day;
			// A save three days old breaks the streak of 5, so it restarts at 1 and no daily bonus
			// is paid.
			save["datetime"] = DateTime.UtcNow.AddDays(-3).ToString();
			save["consecutivePlayDays"] = 5;
			save["coins"] = 0;
		});
		MainMenu1 menu = Menu.Live<MainMenu1>();
		Menu.TapUntil(game, () => menu.coinBonusPopup.gameObject.activeSelf);
		Assert.Equal("100", menu.coinBonusPopup.coinLabel.text);
		// lastBirthdayYear records the year the gift was given. Comparing against it is what
		// limits the gift to once per year.
		Assert.Equal(DateTime.UtcNow.Year, Player.lastBirthdayYear);
		menu.coinBonusPopup.CoinFlyAnimationComplete();
		game.Run(30);
		// back on the menu: the gift is given once, and the three-day gap gives no daily bonus
		Assert.Equal(100u, Menu.Coins);
		Assert.Equal(1, Player.consecutivePlayDays);
		Assert.False(menu.coinBonusPopup.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuRateGameTests
{
	[Fact]
	public void AfterThreeDatesTheRatePromptShowsAndNoStopsItForGood()
	{
		using TestGame game = Menu.WithSave(save => global::Top.datesSinceRateGamePopup = 3);
		MainMenu1 menu = Menu.Live<MainMenu1>();
		Assert.True(menu.rateGamePopup.gameObject.activeSelf);
		// Showing the prompt resets the counter to 0.
		Assert.Equal(0, global::Top.datesSinceRateGamePopup);

		game.Command("call RateGamePopup NoButton");
		game.Run(30);
		// After No, ratedGameStatus is -1. With the counter set back to 3, returning to the main
		// screen must not show the prompt again.
		Assert.Equal(-1, Player.ratedGameStatus);
		Assert.False(menu.rateGamePopup.gameObject.activeSelf);
		Assert.True(menu.guiPanel.gameObject.activeSelf);

		global::Top.datesSinceRateGamePopup = 3;
		menu.BackToMainScreen(true);
		Assert.False(menu.rateGamePopup.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuProfileTests
{
	/// <summary>The profile of a player whose avatar the menu has put online (they opted in).</summary>
	static TestGame AtProfileWithAvatarOnline()
	{
		// With onlineOptIn true, the menu uploads the avatar. Waiting for the one matchmaker
		// document makes sure it arrived before the profile opens.
		TestGame game = Menu.WithSave(save => save["onlineOptIn"] = true);
		game.RunUntil(() => JobsToolsTests.Docs(game, "matchmaker").Count == 1, 300);
		game.Command("call MainMenu1 ShowPlayerProfileScreen");
		return game;
	}

	[Fact]
	public void ProfileOptsOutOfOnlineAndTheAvatarLeavesTheDatabase()
	{
		using TestGame game = AtProfileWithAvatarOnline();
		PlayerProfileScreen profile = Menu.Live<MainMenu1>().playerProfileScreen;
		Assert.True(profile.gameObject.activeSelf);
		// The profile shows the player's own character.
		Assert.Equal(Player.character.customFirstName, profile.characterBody.character.customFirstName);

		// An online ID is set by hand so the opt-out has an ID to clear. The saved file then shows
		// it emptied.
		Player.onlineID = "online-1";
		game.Command("call PlayerProfileScreen ConfirmOnlineDisabled");
		var saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Menu.SavePath));
		Assert.False((bool)saved["onlineOptIn"]);
		Assert.Equal("", saved["onlineID"]);
		// The avatar's document disappears from the matchmaker database within 300 frames.
		game.RunUntil(() => JobsToolsTests.Docs(game, "matchmaker").Count == 0, 300);
	}

	[Fact]
	public void DeleteStartsOverWithCharacterCreationAndTheAvatarLeavesTheDatabase()
	{
		using TestGame game = AtProfileWithAvatarOnline();
		// A backup is made first, so the delete can be seen removing backups as well.
		SaveHelper.SaveRollingBackup();
		MainMenu1 menu = Menu.Live<MainMenu1>();
		game.Command("call PlayerProfileScreen DeleteProfileGUI");
		game.Command("call PlayerProfileScreen NewGame");
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.backup"));
		Assert.False(Player.createdCharacter);
		game.RunUntil(() => JobsToolsTests.Docs(game, "matchmaker").Count == 0, 300);	// the old avatar is gone
		// A different MainMenu1 instance must appear with character creation open. The menu is
		// reloaded, not reused.
		game.RunUntil(() => Menu.Live<MainMenu1>() != null && Menu.Live<MainMenu1>() != menu && Menu.Live<MainMenu1>().createCharacter.gameObject.activeSelf, 900);
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuSaveSlotTests
{
	[Fact]
	public void CorruptSaveAtStartIsSetAsideAndTheNewestBackupLoaded()
	{
		using TestGame game = TestGame.AtTitleScreen();
		global::Top.startedNewGamePlus = false;
		global::Top.datesSinceRateGamePopup = 0;
		// Top statics that a fresh start has, since earlier tests in this process may have set
		// them.
		global::Top.levelUp = global::Top.defeatedKitty = false;
		Player.createdCharacter = true;
		// not the birthday month, whose message would come before the menu's save
		Player.character.birthdayMonth = DateTime.UtcNow.AddMonths(6).Month;
		Progression.UnlockProgression(1);
		Player.level = 3;
		// Two backups are made, holding levels 3 and then 4. The 2 ms sleep gives them different
		// times so the newer one can be told apart.
		SaveHelper.SaveRollingBackup();
		System.Threading.Thread.Sleep(2);
		Player.level = 4;
		SaveHelper.SaveRollingBackup();
		// The save is overwritten with text that cannot be parsed.
		File.WriteAllText(Menu.SavePath, "not a save\n");
		// Level 1 in memory proves that the level 4 asserted later came from the backup on disk.
		Player.level = 1;

		game.Command("call TitleScreen GoToMainMenu");
		game.RunUntil(() => Menu.Live<FlowMainMenu>() != null && LoadingScreen.lastScreen == 1, 600);
		game.Run(30);
		Assert.Equal(4, Player.level);
		Assert.True(Player.createdCharacter);
		// Exactly one corrupt copy is set aside, and the save is rewritten holding the restored
		// level 4.
		Assert.Single(Directory.GetFiles(Application.persistentDataPath, "GameA.corrupt.*"));
		Assert.Equal(4, Convert.ToInt32(((Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Menu.SavePath)))["level"]));
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void SwitchingProfileLoadsTheSaveAgainAndKeepsIt()
	{
		using TestGame game = TestGame.AtMainMenu();
		game.Command("call Top Pause");
		game.Command("call DebugPauseScreen ExpoReset");	// a saved player with stats, back at the menu
		game.RunUntil(() => LoadingScreen.lastScreen == 1 && File.Exists(Menu.SavePath), 600);
		// Repeated twice, so loading the same save a second time is covered too.
		for (int i = 0; i < 2; i++)
		{
			game.Command("call MainMenu1 ShowPlayerProfileScreen");
			game.Command("call PlayerProfileScreen SwitchProfile");
			game.Command("call SwapProfileScreen LoadPlayer");
			game.Run(30);
		}
		// 3 is the queue size ExpoReset leaves, as the debug menu test also expects. It survives
		// both reloads.
		Assert.Equal(3, global::Top.queueSize);
		Assert.True(File.Exists(Menu.SavePath));
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "GameA.corrupt.*"));
	}
}

public class JobsMenuSaveLoadTests
{
	[Fact]
	public void SavedGameLoadsBackAndRollingBackupsKeepThree()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			save["coins"] = 77;
			save["level"] = 5;
			save["town"] = "Testville";
			save["xpTotal"] = 1234;
		});
		// Every edited value comes back through the loader: coins as uint, the town string and
		// xpTotal.
		Assert.Equal(77u, Player.GetCoins());
		Assert.Equal(5, Player.level);
		Assert.Equal("Testville", Player.playerTown);
		Assert.Equal(1234u, Player.xpTotal);
		// For level 5, the next-level XP is read from row 6, column 2 of level_thresholds.
		Assert.Equal(int.Parse(ConversationData.level_thresholds[6][2]), Player.nextLevelXP);
		// The stereotype unlocked in WithSave comes back as Vintage.
		Assert.Contains((int)StereoType.Vintage, Progression.stereotypesUnlocked);

		// Four backups are made 2 ms apart, and only the newest three are kept.
		for (int i = 0; i < 4; i++) { SaveHelper.SaveRollingBackup(); System.Threading.Thread.Sleep(2); }
		Assert.Equal(3, Directory.GetFiles(Application.persistentDataPath, "*.backup").Length);
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void CharactersVoicePitchLoadsBackAsSaved()
	{
		using TestGame game = Menu.WithSave(save => ((Dictionary<string, object>)save["character"])["speechPitch"] = 1.07);	// SpeechType draws 1 to 1.15
		// MiniJSON writes 1.07 as a double, and the loaded float must equal 1.07f.
		Assert.Equal(1.07f, Player.character.speechPitch);
	}
}

public class JobsMenuCloudSaveTests
{
	/// <summary>
	/// Overwrites the local save with a given name and datetime, the two fields the cloud merge is
	/// checked on. Everything else comes from the live statics.
	/// </summary>
	static void WriteLocal(string name, DateTime when)
	{
		var save = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Player.SaveToJSON());
		save["name"] = name;
		save["datetime"] = when.ToString();
		SaveHelper.SaveJSONFile("GameA.txt", MiniJSON.Json.Serialize(save));
	}

	/// <summary>
	/// Reads the player name out of the local save on disk.
	/// </summary>
	static string LocalName() { return (string)((Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Menu.SavePath)))["name"]; }

	[Fact]
	public void SignInKeepsTheNewerOfCloudAndLocalSave()
	{
		using TestGame game = TestGame.AtTitleScreen();
		Player.playerName = "Cloud";
		Player.SaveGame();	// local file and cloud snapshot
		game.Run(10);
		WriteLocal("Older local", DateTime.UtcNow.AddDays(-1));
		SocialStuff.ConnectedGoogle();	// signed in: download the snapshot and merge
		game.Run(10);
		// The cloud snapshot is newer than the day-old local file, so the merge writes the cloud
		// copy over it.
		Assert.Equal("Cloud", LocalName());

		WriteLocal("Newer local", DateTime.UtcNow.AddDays(1));
		SocialStuff.ConnectedGoogle();
		game.Run(10);
		Assert.Equal("Newer local", LocalName());
		// Deleting the local save leaves only the cloud copy to restore.
		File.Delete(Menu.SavePath);
		SocialStuff.ConnectedGoogle();	// the upload of the newer local is what comes back
		game.Run(10);
		Assert.Equal("Newer local", LocalName());
		Assert.Empty(EngineLoop.exceptions);
	}

	[Fact]
	public void SaveOverAnotherSessionsSnapshotReachesTheConflictHandlerWhichKeepsTheNewer()
	{
		using TestGame game = TestGame.AtTitleScreen();	// signed in: this session opened an empty cloud
		// Slot A's cloud snapshot is a file under CloudSaves in the persistent data folder. The
		// test writes to it to act as the other session.
		string snapshot = Path.Combine(Application.persistentDataPath, "CloudSaves", "GameA.snapshot");
		Directory.CreateDirectory(Path.GetDirectoryName(snapshot));
		var other = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Player.SaveToJSON());
		other["name"] = "Other device";
		// another session of the player saves to the same cloud meanwhile, first before this one, then with its clock ahead
		foreach (int minutes in new[] { -5, 5 })
		{
			File.WriteAllText(snapshot, MiniJSON.Json.Serialize(other));
			// Only the snapshot's write time changes between passes. Five minutes back, this save
			// overwrites it. Five minutes ahead, the conflict handler keeps the other device's
			// copy.
			File.SetLastWriteTimeUtc(snapshot, DateTime.UtcNow.AddMinutes(minutes));
			Player.playerName = "This device";
			Player.SaveGame();
			game.Run(10);
			Assert.Equal(minutes < 0 ? "This device" : "Other device", ((Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(snapshot)))["name"]);
		}
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuLevelUpTests
{
	[Fact]
	public void LevelUpShowsTheHostCatGrowsTheHouseAndUnlocksTheStereotypeChosenOnTheMap()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			save["level"] = 2;
			// levelUp is stored under the save's "top" object.
			Menu.Top(save)["levelUp"] = true;
		});
		MainMenu1 menu = Menu.Live<MainMenu1>();
		MapSubscreen map = menu.progressionScreen.mapScreen;
		// Allows up to 1500 frames of host-cat messages before the map shows.
		Menu.TapUntil(game, () => map.gameObject.activeSelf, 1500);
		// Hippy is picked on the map and confirmed, and the test later checks it was unlocked.
		map.StereotypeClicked((int)StereoType.Hippy);
		map.ContinueButtonClicked();
		// The level up ends when Top.levelUp clears.
		Menu.TapUntil(game, () => !global::Top.levelUp, 900);

		Assert.Contains((int)StereoType.Hippy, Progression.stereotypesUnlocked);
		Assert.Equal(2, Progression.houseLevel);
		// Exactly one backup exists, made during the level up.
		Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.backup"));
		Assert.NotEmpty(global::Top.queueList);
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuGameCompleteTests
{
	[Fact]
	public void BeatingTheHostCatRollsTheCreditsIntoANewTownAndNewGamePlus()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			save["level"] = 20;
			save["town"] = "Oldtown";
			Menu.Top(save)["defeatedKitty"] = true;
		});
		// topStage 4 with pause allowed shows that the end-of-game screen is live.
		Menu.TapUntil(game, () => global::Top.Instance.topStage == 4 && global::Top.allowPause);
		GameCompleteScreen credits = global::Top.Instance.completeScreen;
		Assert.False(credits.tapToContinueLabel.gameObject.activeSelf);
		game.RunUntil(() => credits.tapToContinueLabel.gameObject.activeSelf, 2400);	// the credits roll, then the taxi leaves
		Assert.NotEqual("Oldtown", Player.playerTown);
		game.Command("call GameCompleteScreen ReturnToMainMenu");

		// The completed run is counted and the level restarts at 1.
		Assert.Equal(1, Player.gameCompletedCount);
		Assert.Equal(1, Player.level);
		// The combined level adds the finished run's 20 to the new level 1, giving 21.
		Assert.Equal(21, Player.CombinedLevel());
		Assert.False(global::Top.defeatedKitty);
		Assert.True(global::Top.startedNewGamePlus);
		Assert.Equal(1, global::Top.Instance.topStage);	// back to the main menu
		// the menu saves the new game plus (with its tutorial shown), so a restart starts in the new town at level 1
		game.RunUntil(() => !global::Top.startedNewGamePlus, 600);
		var saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Menu.SavePath));
		// Compared as a tuple. The level is converted because MiniJSON returns it as a long.
		Assert.Equal((1L, Player.playerTown), (Convert.ToInt64(saved["level"]), (string)saved["town"]));
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuCreditsTests
{
	[Fact]
	public void CreditsFromThePauseMenuLoopUntilTappedBackToTheMenu()
	{
		using TestGame game = Menu.WithSave();
		// Called on the pause menu without opening it first.
		global::Top.pauseMenu.ShowCredits();
		Assert.Equal(5, global::Top.Instance.topStage);
		game.RunUntil(() => global::Top.Instance.completeScreen != null, 600);
		// The credits share the game-complete scene, whose blank stand-in's Initialize sets stage 4 (end of game):
		// the credits' own Populate is called directly, as Top.Flow(CreditsScreen) calls it.
		GameCompleteScreen credits = global::Top.Instance.completeScreen;
		credits.Populate(false);
		Assert.True(credits.tapToContinueLabel.gameObject.activeSelf);
		game.Run(60);
		// A negative x after 60 frames shows the credits moving left.
		Assert.True(credits.endCreditsMobile.transform.localPosition.x < 0);	// scrolling
		game.Command("call GameCompleteScreen ReturnToMainMenu");
		Assert.Equal(1, global::Top.Instance.topStage);	// back to the main menu
		// Watching the credits does not count as completing the game.
		Assert.Equal(0, Player.gameCompletedCount);
		Assert.Empty(EngineLoop.exceptions);
	}
}

public class JobsMenuShopTests
{
	[Fact]
	public void BuyingARestaurantSpendsCoinsAndOpensItAndTooFewCoinsBuyNothing()
	{
		using TestGame game = Menu.WithSave(save =>
		{
			save["level"] = 2;
			save["coins"] = 150;
		});
		ShopScreen shop = Menu.Live<MainMenu1>().shopScreen;
		game.Command("call MainMenu1 ShowShop");
		// The restaurant list is filled by hand after ShowShop, so shopButtonList holds the
		// restaurant buttons.
		game.Command("call ShopScreen FillRestaurantButtons");
		shop.shopButtonList[0].BuyItem();	// Le Petit Jardin, level 2, 100 coins
		// The button's BuyItem selects the item, and the shop's BuyItem completes the purchase:
		// 150 − 100 = 50.
		game.Command("call ShopScreen BuyItem");
		Assert.Equal(50u, Player.GetCoins());
		// Slot 11 in shopItemState holds that restaurant, and restaurant 2 joins
		// restaurantsUnlocked.
		Assert.Equal(ShopItemState.Purchased, Progression.shopItemState[11]);
		Assert.Contains(2, Progression.restaurantsUnlocked);

		game.Command("call ShopScreen BackToCategories");
		game.Command("call ShopScreen FillBlackBookButtons");
		shop.shopButtonList[0].BuyItem();	// Black book 1, 80 coins
		game.Command("call ShopScreen BuyItem");
		// Still 50, because the 80-coin book costs more than the purse holds, so neither the coins
		// nor the item's state change.
		Assert.Equal(50u, Player.GetCoins());
		Assert.NotEqual(ShopItemState.Purchased, Progression.shopItemState[32]);
		Assert.Empty(EngineLoop.exceptions);
	}
}
