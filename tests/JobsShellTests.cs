using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-10 (the shell around the game): language, loading between areas, host-cat messages, pause menu,
// options, screenshot, quit, stat counters and analytics. Start, title screen and title -> main menu are in
// HostStartTests and DataStartTests.
public class JobsShellTests
{
	static string KittyText(SmallKitty kitty) { return kitty.bubble.bubbleText.text; }

	/// <summary>What the game logs (analytics events, opened pages...) while the action runs.</summary>
	internal static string Logged(Action action)
	{
		TextWriter old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	// Job 1: the internet check, run again when the game comes back to the front.
	[Fact]
	public void InternetCheckOnResumeReportsALostNetwork()
	{
		using TestGame game = TestGame.AtTitleScreen();
		Assert.True(Top.hasInternet);

		// The machine loses its network while the game is in the background.
		Environment.SetEnvironmentVariable("STUB_HOSTS", "");
		Top.Instance.SendMessage("OnApplicationPause", false);
		game.RunUntil(() => !Top.hasInternet, 60);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 3.
	[Fact]
	public void LanguageButtonSwitchesToSpanishAndBackAndIsRemembered()
	{
		using TestGame game = TestGame.AtTitleScreen();
		TitleScreen title = UnityEngine.Object.FindObjectOfType<TitleScreen>();
		Assert.Equal(GameLanguage.English, ConversationData.currentTranslationLanguage);
		Assert.Equal("Español", title.languageText.text);

		game.Command("call TitleScreen ChangeLanguage");
		game.Run(5);

		Assert.Equal(GameLanguage.Spanish, ConversationData.currentTranslationLanguage);
		Assert.Equal("Retro", ConversationData.gameText["#stereo01"]);
		Assert.NotNull(ConversationData.translated_first_names);
		Assert.Equal("English", title.languageText.text);
		Assert.True(title.uiToHideGO.activeSelf);
		Assert.False(title.changeLanguageParentGO.activeSelf);
		Assert.Equal((int)GameLanguage.Spanish, PlayerPrefs.GetInt("GameLanguage"));

		game.Command("call TitleScreen ChangeLanguage");
		game.Run(5);

		Assert.Equal(GameLanguage.English, ConversationData.currentTranslationLanguage);
		Assert.Equal("Vintage", ConversationData.gameText["#stereo01"]);
		Assert.Equal((int)GameLanguage.English, PlayerPrefs.GetInt("GameLanguage"));
		Assert.Empty(EngineLoop.exceptions);
	}

	// Jobs 1-3: what a start takes from the last session (language, volumes), else from the device.
	[Fact]
	public void StartTakesTheSavedLanguageAndVolumesElseTheDevicesLanguage()
	{
		Application.systemLanguage = SystemLanguage.Spanish;
		try
		{
			using TestGame game = TestGame.AtTitleScreen();
			Assert.Equal(GameLanguage.Spanish, ConversationData.currentTranslationLanguage);
			Assert.Equal((int)GameLanguage.Spanish, PlayerPrefs.GetInt("GameLanguage"));

			// The player chose English and turned the music down; the game starts again on the same device.
			PlayerPrefs.SetInt("GameLanguage", (int)GameLanguage.English);
			PlayerPrefs.SetFloat("volumeMusic", 0.5f);
			EngineLoop.Reset();
			Application.LoadLevel(0);
			game.RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleScreen>()?.uiToHideGO.activeSelf == true, 300);
			Assert.Equal(GameLanguage.English, ConversationData.currentTranslationLanguage);
			Assert.Equal(0.5f, Top.volumeMusic);
			Assert.Equal(0.5f, Top.musicAudiosource.volume);
			Assert.Empty(EngineLoop.exceptions);
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	// Job 4: main menu -> dating agency through the loading screen and its host-cat tip.
	[Fact]
	public void NextAreaLoadsTheAgencyBehindTheLoadingScreenWithATip()
	{
		using TestGame game = TestGame.AtMainMenu();
		LoadingScreen loading = Top.Instance.loadingScreen;
		// The agency needs an open stereotype: the player's first choice on the map (job 19).
		Progression.UnlockProgression(1);

		game.Run(30);	// the menu has come in
		game.Command("call MainMenu1 NextAreaInFlow");	// Play
		Assert.Contains(loading.loadingLabel.text, ConversationData.loading_lines.Skip(1).Select(r => ConversationData.gameText[r[0]]));
		// The hearts have covered the screen: the host cat gives a tip.
		game.RunUntil(() => loading.loadingLabelTween.gameObject.activeSelf, 120);
		Assert.Contains(KittyText(loading.kitty), ConversationData.kitty_tips.Skip(1).Select(r => ConversationData.gameText[r[0]]));
		Assert.False(Top.allowPause);

		game.RunUntil(() => LoadingScreen.lastScreen == 2, 600);
		Assert.Equal(2, Top.Instance.topStage);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<FlowDatingAgency>());
		Assert.Null(UnityEngine.Object.FindObjectOfType<FlowMainMenu>());
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 4: the transition that covers a change inside a screen (no load) calls its caller back once.
	[Fact]
	public void TransitionWithoutLoadCallsBackOnceAndUncovers()
	{
		using TestGame game = TestGame.AtMainMenu();
		int calls = 0;

		Top.DoGameTransition(() => calls++);
		game.Run(300);

		Assert.Equal(1, calls);
		Assert.False(Top.Instance.loadingScreen.gameObject.activeSelf);
		Assert.True(Top.allowPause);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 5.
	[Fact]
	public void TutorialShowsOnceGoesThroughItsChainAndReportsItsBase()
	{
		using TestGame game = TestGame.AtMainMenu();
		TopKittyMessage kitty = Top.Kitty;
		var finished = new List<string>();
		Top.SetTutorialCallback(h => finished.Add(h));

		Top.ShowTutorialMessage("#tutorial12");
		Assert.True(Top.IsKittyMessageOpen());
		Assert.Equal(ConversationData.gameText["#tutorial12"], KittyText(kitty.smallKittyDialogue));
		Assert.True(Player.tutorial.HasSeenMessage("#tutorial12"));
		// A tap before the host cat is in is ignored.
		kitty.HideMessage();
		Assert.True(Top.IsKittyMessageOpen());

		game.Run(30);
		kitty.HideMessage();
		Assert.Equal(ConversationData.gameText["#tutorial12a"], KittyText(kitty.smallKittyDialogue));
		Assert.Empty(finished);
		game.Run(30);
		kitty.HideMessage();

		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal(new[] { "#tutorial12" }, finished);

		// Seen once: not shown again.
		Top.ShowTutorialMessage("#tutorial12");
		Assert.False(Top.IsKittyMessageOpen());

		// Tutorials turned off: the caller goes on at once.
		Top.Instance.showTutorials = false;
		Top.ShowTutorialMessage("#tutorial15");
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal(new[] { "#tutorial12", "#tutorial15" }, finished);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 5: HUD messages take their face from the HUD sheet.
	[Fact]
	public void HudMessageShowsItsTextAndFace()
	{
		using TestGame game = TestGame.AtMainMenu();
		string[] row = ConversationData.kitty_hud_messages[1];

		Top.Kitty.ShowHUD(row[0]);
		game.Run(30);

		Assert.True(Top.IsKittyMessageOpen());
		Assert.Equal(ToolBox.UpperCaseFirst(ConversationData.gameText[row[0]]), KittyText(Top.Kitty.smallKittyDialogue));
		Assert.Equal(row[3], Top.Kitty.GetHUDExpression(row[0]));
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 6.
	[Fact]
	public void PauseFreezesTimeAndBrowsesTipsByCategory()
	{
		using TestGame game = TestGame.AtMainMenu();
		PauseMenu pause = Top.pauseMenu;

		Top.Instance.Pause();

		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.gameObject.activeSelf);
		Assert.True(pause.creditsButton.gameObject.activeSelf);
		Assert.Equal(ConversationData.gameText["#kittyPauseBubble"], KittyText(pause.kitty));

		// Level 1 opens tips 1-5; their categories in sheet order: 2, 3, 1.
		pause.ChangeTipCategoryUp();
		Assert.Equal(ConversationData.gameText["#tipcat02"], pause.tipCategoryLabel.text);
		string first = KittyText(pause.kitty);
		pause.NextTip();
		string second = KittyText(pause.kitty);
		Assert.Equal(new[] { "#kittytip01", "#kittytip04" }.Select(k => ConversationData.gameText[k]).OrderBy(s => s), new[] { first, second }.OrderBy(s => s));

		pause.ChangeTipCategoryDown();
		Assert.Equal(ConversationData.gameText["#pauseTipAll"], pause.tipCategoryLabel.text);
		pause.ChangeTipCategoryDown();
		Assert.Equal(ConversationData.gameText["#tipcat01"], pause.tipCategoryLabel.text);
		// Tip 6 of category 1 opens at level 3.
		Assert.Equal(ConversationData.gameText["#kittytip03"], KittyText(pause.kitty));

		Assert.Contains("privacy-policy", Logged(pause.PrivacyPolicy));

		Top.Instance.UnPause();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pause.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 7, from the title screen's options button.
	[Fact]
	public void OptionsChangeVolumesAndRevertAnUnconfirmedResolution()
	{
		using TestGame game = TestGame.AtTitleScreen();
		try
		{
			game.Command("call TitleScreen ShowOptionsScreen");
			OptionsPauseScreen options = Top.pauseMenu.optionsScreen;
			Assert.True(options.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("1024 x 768", options.resolutionLabel.text);

			game.Command("call PauseMenu SfxDown");
			Assert.Equal(0.88f, Top.volumeSFX, 3);
			Assert.Equal(0.88f, PlayerPrefs.GetFloat("volumeSFX"), 3);
			Assert.Equal(0.88f, AudioListener.volume, 3);
			Assert.Equal("9", options.sfxLabel.text);

			game.Command("call OptionsPauseScreen ResolutionUp");
			game.Command("call OptionsPauseScreen ApplySelectedResolution");
			Assert.Equal(1280, Screen.width);
			Assert.True(options.revertButtons.activeSelf);
			Assert.StartsWith("Keep these settings?", KittyText(options.smallKitty));
			game.Run(150);
			Assert.Equal("5", options.countdownLabel.text);

			// Not confirmed in ten seconds: back to the old resolution.
			game.Run(150);
			Assert.Equal(1024, Screen.width);
			Assert.True(options.homeButtons.activeSelf);

			game.Command("call OptionsPauseScreen BackToPauseMenu");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Top.pauseMenu.gameObject.activeSelf);
			Assert.Empty(EngineLoop.exceptions);
		}
		finally
		{
			Screen.SetResolution(1024, 768, false);
		}
	}

	// Job 7: rules: a kept resolution stays; volumes stop at mute and at the top.
	[Fact]
	public void KeptResolutionStaysAndVolumesStopAtTheirEnds()
	{
		using TestGame game = TestGame.AtTitleScreen();
		try
		{
			game.Command("call TitleScreen ShowOptionsScreen");
			OptionsPauseScreen options = Top.pauseMenu.optionsScreen;
			options.ResolutionDown();
			options.ApplySelectedResolution();
			options.KeepResolution();
			game.Run(400);
			Assert.Equal(800, Screen.width);
			Assert.False(options.revertButtons.activeSelf);

			for (int i = 0; i < 12; i++) Top.pauseMenu.VoxDown();
			Assert.Equal(0f, Top.volumeVox);
			Assert.True(options.muteVoxCross.gameObject.activeSelf);
			Top.pauseMenu.MusicUp();
			Assert.Equal(0.98f, Top.volumeMusic, 3);
			Assert.Equal("10", options.musicLabel.text);
			Assert.Empty(EngineLoop.exceptions);
		}
		finally
		{
			Screen.SetResolution(1024, 768, false);
		}
	}

	// Job 8.
	[Fact]
	public void ScreenshotShowsAFittedPreviewThenTheShareButtons()
	{
		using TestGame game = TestGame.AtMainMenu();
		Top.Instance.Pause();
		ScreenshotScreen shot = Top.pauseMenu.screenshotScreen;

		Top.pauseMenu.TakeScreenShot();
		Assert.True(shot.gameObject.activeSelf);
		Assert.False(shot.saveButton.gameObject.activeSelf);
		game.Run(2);

		Texture preview = shot.previewTexture.mainTexture;
		Assert.Equal(Screen.width, preview.width);
		Assert.Equal(Screen.height, preview.height);
		// 1024 x 768 scaled to the 400-high frame.
		Assert.Equal(400, shot.previewTexture.height);
		Assert.Equal(533, shot.previewTexture.width);
		Assert.Equal(603, shot.pictureFrameSprite.width);
		Assert.True(shot.saveButton.gameObject.activeSelf);
		Assert.True(Top.Instance.GetComponentInChildren<Camera>().enabled);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 9.
	[Fact]
	public void QuitScreenSaysGoodbyeGoesBackOrQuits()
	{
		using TestGame game = TestGame.AtMainMenu();
		Top.Instance.Pause();
		Top.pauseMenu.QuitGameScreen();
		QuitGameScreen quit = Top.pauseMenu.quitGameScreen;
		Assert.True(quit.gameObject.activeSelf);
		Assert.StartsWith("Leaving already?", KittyText(quit.smallKitty));

		// From the main menu, back goes straight back to the game.
		quit.BackToPauseMenu();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Top.pauseMenu.gameObject.activeSelf);

		Top.Instance.Pause();
		Top.pauseMenu.QuitGameScreen();
		quit.QuitGame();
		Assert.True(EngineLoop.quitRequested);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 10: the piracy check at start, the counters the game's events feed, the analytics they reach.
	[Fact]
	public void StatsCountLifetimeAndWeeklyAndAPiratedCopyIsReported()
	{
		TestGame game = null;
		string startLog = Logged(() => game = TestGame.AtTitleScreen());
		using (game)
		{
			Assert.Contains("Flurry: Pirate Played Game", startLog);
			Assert.Contains("Unity Analytics: Pirate Played Game", startLog);

			Top.Stats.UpdateStat("Dates Completed");
			Top.Stats.UpdateStat("Dates Completed");
			Top.Stats.UpdateStat("Reputation", 3.5f);
			Assert.Equal(2f, Top.Stats.GetStatValue("Dates Completed"));
			Assert.Equal(2f, Top.Stats.GetStatValueWeekly("Dates Completed"));
			Assert.Equal(3.5f, Top.Stats.GetStatValue("Reputation"));
			Assert.Equal(0f, Top.Stats.GetStatValue("Rejections"));

			string log = Logged(() => Top.Stats.Analytics.LevelUp(3));
			Assert.Contains("Level Up {Level=3, Dates Completed=2}", log);
		}
	}

	// Job 10: a new week clears the weekly counts but keeps the lifetime ones, also across a save.
	[Fact]
	public void ANewWeekClearsWeeklyCountsOnly()
	{
		EngineLoop.Reset();
		PlayerStats stats = new GameObject("stats").AddComponent<PlayerStats>();
		stats.UpdateStat("Matches Made", 4f);
		Dictionary<string, object> saved = stats.Save();
		saved["lastAccessDateTime_ts"] = DateTime.UtcNow.AddDays(-8).ToBinary();
		saved["lastAccessDateTime"] = DateTime.UtcNow.AddDays(-8).ToString();

		PlayerStats loaded = new GameObject("loaded").AddComponent<PlayerStats>();
		loaded.Load(saved);

		Assert.Equal(4f, loaded.GetStatValue("Matches Made"));
		Assert.Equal(0f, loaded.GetStatValueWeekly("Matches Made"));
	}
}
