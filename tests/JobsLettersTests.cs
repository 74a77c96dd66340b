using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// Jobs 23–30 (jobs.md): the mailbox and its letters, online high scores, online avatars, achievements.
public static class LettersHelp
{
	// The main menu once its first-load sequence has run (a new player: character creation is open)
	public static TestGame AtMainMenu()
	{
		TestGame game = TestGame.AtMainMenu();
		game.Run(60);
		return game;
	}

	// The player taps the host cat's messages away (a tutorial pauses the letter's typing)
	public static void CloseKittyMessages(TestGame game)
	{
		for (int i = 0; i < 10 && Top.IsKittyMessageOpen(); i++)
		{
			game.Run(30);
			game.Command("call TopKittyMessage HideMessage");
		}
	}

	public static Character NewCharacter()
	{
		Character character = ScriptableObject.CreateInstance<Character>();
		character.NewRandomCharacter();
		return character;
	}

	// A couple letter built as Analysis.CreateMatchedCoupleLetter builds it
	public static MatchedCoupleInformation CoupleLetter(DateTime sent)
	{
		MatchedCoupleInformation couple = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		couple.client = NewCharacter();
		couple.candidate = NewCharacter();
		couple.letterSendDateTime = sent;
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(couple.client, couple.candidate);
		couple.PopulateFromMatcher(matcher);
		couple.UpdateRelationshipStatus();
		return couple;
	}

	public static List<T> Live<T>(Component under) where T : Component
	{
		return under.GetComponentsInChildren<T>(true).Where(c => c.gameObject.activeSelf).ToList();
	}

	// An online player document as another game stored it
	public static void PostPlayer(TestGame game, string id, string facebookID, string name, Dictionary<string, int[]> stats, Dictionary<string, object> friends = null)
	{
		OnlinePlayer player = new OnlinePlayer();
		player.ID = id;
		player.facebookID = facebookID;
		player.onlineName = name;
		if (friends != null) player.friendDict = friends;
		foreach (KeyValuePair<string, int[]> stat in stats)
		{
			OnlineStat online = new OnlineStat();
			online.UpdateStatForWeek(DateHelper.GetLastWeek(), stat.Value[0]);
			online.UpdateStatForWeek(DateHelper.GetCurrentWeek(), stat.Value[1]);
			player.onlineStatDict.Add(stat.Key, online);
		}
		using HttpClient http = new HttpClient();
		Assert.True(http.PostAsync("http://127.0.0.1:" + game.db.Port + "/playerstats/", new ByteArrayContent(player.Save())).Result.IsSuccessStatusCode);
	}

	public static void SignIn(string id, string name, string friends)
	{
		Environment.SetEnvironmentVariable("STUB_PLAYER_ID", id);
		Environment.SetEnvironmentVariable("STUB_PLAYER_NAME", name);
		Environment.SetEnvironmentVariable("STUB_FRIENDS", friends);
	}
}

public class JobsLettersMailboxTests
{
	// Job 23: the mailbox lists the letters already sent, opens one (typed out, reward paid, stamp), deletes it
	[Fact]
	public void MailboxListsOpensRewardsAndDeletesLetters()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		MatchedCoupleInformation couple = LettersHelp.CoupleLetter(DateTime.UtcNow.AddDays(-3).AddHours(-2));
		MatchedCoupleInformation notYet = LettersHelp.CoupleLetter(DateTime.UtcNow.AddHours(1));
		Top.lettersPastCouples.Add(couple);
		Top.lettersPastCouples.Add(notYet);
		uint xpBefore = Player.xpTotal;

		game.Command("call MainMenu1 ShowMailSubscreen");
		game.Run(2);
		MailSubscreen mail = UnityEngine.Object.FindObjectOfType<MainMenu1>().mailSubscreen;
		MailItemButton button = Assert.Single(LettersHelp.Live<MailItemButton>(mail.grid));
		Assert.Same(couple, button.letterInfo);
		Assert.Equal("3 days ago", button.dateLabel.text);	// the letter's age
		Assert.False(button.deleteButton.gameObject.activeSelf);

		button.OpenLetter();
		LetterSubscreen letter = mail.letterSubscreen;
		Assert.True(letter.gameObject.activeSelf);
		Assert.True(couple.letterRead);
		Assert.Equal(xpBefore + (uint)couple.GetXPFromRelationshipLevel(), Player.xpTotal);
		Assert.Equal(couple.GetGradeFromRelationshipLevel(), letter.stampLabel.text);
		LettersHelp.CloseKittyMessages(game);
		game.RunUntil(() => letter.closeButton.activeSelf || letter.tapIcon.activeSelf, 600);
		Assert.Equal(couple.BuildLetterString(), letter.mainTextLabel.text);

		mail.CloseButtonPressed();
		game.Run(2);
		button = Assert.Single(LettersHelp.Live<MailItemButton>(mail.grid));
		Assert.True(button.deleteButton.gameObject.activeSelf);
		button.DeleteLetter();
		mail.DeleteLetter();
		game.Run(2);
		Assert.Equal(new[] { notYet }, Top.lettersPastCouples);
		Assert.Empty(LettersHelp.Live<MailItemButton>(mail.grid));
		Assert.True(mail.noMessagesLabel.gameObject.activeSelf);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 23: a letter left while the tutorial still pauses its typing, opened again (now read, shown whole)
	[Fact]
	public void LetterReopenedDuringTheTutorialShowsWholeOnceTheTutorialCloses()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		MatchedCoupleInformation couple = LettersHelp.CoupleLetter(DateTime.UtcNow.AddDays(-1));
		Top.lettersPastCouples.Add(couple);
		game.Command("call MainMenu1 ShowMailSubscreen");
		game.Run(2);
		MailSubscreen mail = UnityEngine.Object.FindObjectOfType<MainMenu1>().mailSubscreen;
		LettersHelp.Live<MailItemButton>(mail.grid)[0].OpenLetter();
		Assert.True(Top.IsKittyMessageOpen());
		mail.CloseButtonPressed();
		game.Run(2);
		LettersHelp.Live<MailItemButton>(mail.grid)[0].OpenLetter();
		LettersHelp.CloseKittyMessages(game);
		game.Run(30);
		Assert.Equal(couple.BuildLetterString(), mail.letterSubscreen.mainTextLabel.text);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 23: a happy couple's letter counts its good letter and its kids once, however often it is reopened
	[Fact]
	public void ReopeningALetterCountsItsStatsOnce()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		MatchedCoupleInformation couple = LettersHelp.CoupleLetter(DateTime.UtcNow.AddDays(-3));
		couple.relationshipStatus = CoupleRelationshipStatus.Positive;
		couple.numberOfKids = 2;
		Top.lettersPastCouples.Add(couple);
		float goodLetters = Top.Stats.GetStatValue("Good Letters");
		float babies = Top.Stats.GetStatValue("Babies Made");

		game.Command("call MainMenu1 ShowMailSubscreen");
		game.Run(2);
		MailSubscreen mail = UnityEngine.Object.FindObjectOfType<MainMenu1>().mailSubscreen;
		for (int i = 0; i < 2; i++)
		{
			Assert.Single(LettersHelp.Live<MailItemButton>(mail.grid)).OpenLetter();
			LettersHelp.CloseKittyMessages(game);
			game.RunUntil(() => mail.letterSubscreen.closeButton.activeSelf || mail.letterSubscreen.tapIcon.activeSelf, 600);
			mail.CloseButtonPressed();
			game.Run(2);
		}
		Assert.Equal(goodLetters + 1, Top.Stats.GetStatValue("Good Letters"));
		Assert.Equal(babies + 2, Top.Stats.GetStatValue("Babies Made"));
	}
}

public class JobsLettersPastCoupleTests
{
	// Job 24: a paired-off date's analysis writes the couple's letter, due an hour later, told from both sides' levels
	[Fact]
	public void PairedOffDateSendsTheCoupleALetterAnHourLater()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		Top.client = LettersHelp.NewCharacter();
		Top.candidate = LettersHelp.NewCharacter();
		Top.queueList.Add(Top.client);
		Top.databaseList.Add(Top.candidate);
		game.Command("load FlowDate");
		game.Command("call FlowDate Flow 41");

		MatchedCoupleInformation couple = Assert.Single(Top.lettersPastCouples);
		Assert.Same(Top.client, couple.client);
		Assert.Same(Top.candidate, couple.candidate);
		Assert.InRange(couple.letterSendDateTime, DateTime.UtcNow.AddMinutes(59), DateTime.UtcNow.AddMinutes(61));
		CoupleRelationshipStatus expected = couple.clientRelationshipLevel > 0
			? (couple.candidateRelationshipLevel > 0 ? CoupleRelationshipStatus.Positive : CoupleRelationshipStatus.CandidateNegative)
			: (couple.candidateRelationshipLevel > 0 ? CoupleRelationshipStatus.ClientNegative : CoupleRelationshipStatus.BothNegative);
		Assert.Equal(expected, couple.relationshipStatus);
		int level = couple.GetRelationshipLevelForCouple();
		Assert.Equal(int.Parse(ConversationData.letter_thresholds_scoring[level > 0 ? 5 + level : 6 + level][6]), couple.GetXPFromRelationshipLevel());
		Assert.EndsWith(Top.client.firstName + " and " + Top.candidate.firstName, couple.BuildLetterString());
		Assert.DoesNotContain(Top.candidate, Top.databaseList);
		Assert.Empty(EngineLoop.exceptions);
	}

	// Job 24: a happy couple's chance of sending a gift is the gift column of the client's level, not a score threshold
	[Fact]
	public void HappyCouplesGiftChanceIsTheGiftProbabilityOfTheClientsLevel()
	{
		using TestGame game = TestGame.AtTitleScreen();
		MatchedCoupleInformation couple = LettersHelp.CoupleLetter(DateTime.UtcNow);
		couple.relationshipStatus = CoupleRelationshipStatus.Positive;
		couple.clientRelationshipLevel = 3;
		string[][] table = ConversationData.letter_thresholds_scoring;
		Assert.Equal(int.Parse(table[8][Array.IndexOf(table[0], "gift probability")]), couple.GetGiftProbabilityFromClient());
	}
}

public class JobsLettersAvatarDateTests
{
	// Job 25: a non-genuine build fetches no avatar (the piracy check stays in force): though the player's avatar
	// online holds a date new to them, the retriever gives up at once and no letter comes
	[Fact]
	public void PiracyCheckStopsTheAvatarDownloadAndNoDateBecomesALetter()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		Player.createdCharacter = true;
		Player.character.onlineID = "my-avatar";
		Character online = ScriptableObject.CreateInstance<Character>();
		online.OnlineImport(Player.character.OnlineExport());
		online.avatarDates = Dates(DateEntry(DateType.PairedOff, string.Empty));
		string doc = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "_id", "my-avatar" }, { "character_data", Cryptography.Encrypt(online.OnlineExport()) } });
		using (HttpClient http = new HttpClient())
			Assert.True(http.PostAsync("http://127.0.0.1:" + game.db.Port + "/matchmaker/", new StringContent(doc)).Result.IsSuccessStatusCode);

		MainMenu1.GetLetters();
		game.Run(30);
		Assert.Null(UnityEngine.Object.FindObjectOfType<AvatarInformationRetriever>());
		Assert.Empty(Top.lettersAvatar);
	}

	// Job 25: the download merges the avatar's dates online with those the player already has: each date is kept once
	[Fact]
	public void MergingTheOnlineDatesWithTheLocalOnesKeepsEachDateOnce()
	{
		using TestGame game = TestGame.AtTitleScreen();
		AvatarDateEntry known = DateEntry(DateType.PairedOff, string.Empty), online = DateEntry(DateType.Rejected, string.Empty), local = DateEntry(DateType.Failed, string.Empty);
		Character downloaded = ScriptableObject.CreateInstance<Character>();
		downloaded.avatarDates = Dates(known, online);
		Player.character.avatarDates = Dates(known, local);
		new AvatarDates().MergeCharacterDates(downloaded, Player.character);
		AvatarDates merged = new AvatarDates();
		merged.UpdateDates(downloaded);
		Assert.Equal(new[] { DateType.PairedOff, DateType.Rejected, DateType.Failed }, Enumerable.Range(0, merged.dateEntries.size).Select(i => merged.dateEntries[i].dateResult));
	}

	static AvatarDateEntry DateEntry(DateType result, string dish)
	{
		AvatarDateEntry entry = new AvatarDateEntry();
		entry.playerID = "another-player";
		entry.otherCharacterDataStr = LettersHelp.NewCharacter().OnlineExport();
		entry.restaurantNumber = 2;
		entry.dishKeyStr = dish;
		entry.likedDish = true;
		entry.dateResult = result;
		entry.clientCompatibility = 3;
		entry.candidateCompatibility = 4;
		return entry;
	}

	static string Dates(params AvatarDateEntry[] entries)
	{
		AvatarDates dates = new AvatarDates();
		foreach (AvatarDateEntry entry in entries) dates.dateEntries.Add(entry);
		return dates.WriteDatesToString();
	}
}

public class JobsLettersStudioNewsTests
{
	// Job 26: a non-genuine build asks the news server nothing (the piracy check stays; letters.example is not
	// mapped either); a news letter already kept shows in the online tab, pays nothing and cannot be deleted
	[Fact]
	public void NewsLetterIsNotFetchedAndAKeptOneCannotBeDeleted()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		Player.createdCharacter = true;
		MainMenu1.GetLetters();
		game.Run(2);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ValteLinInformationRetriever>());
		Assert.Empty(Top.lettersValteLin);

		ValteLinInformation news = ScriptableObject.CreateInstance<ValteLinInformation>();
		news.letterText = "News from the studio.";
		Top.lettersValteLin.Add(news);
		uint xpBefore = Player.xpTotal;
		game.Command("call MainMenu1 ShowMailSubscreen");
		MailSubscreen mail = UnityEngine.Object.FindObjectOfType<MainMenu1>().mailSubscreen;
		mail.OnlineLetters();
		game.Run(2);
		MailItemButton button = Assert.Single(LettersHelp.Live<MailItemButton>(mail.grid));
		button.OpenLetter();
		LettersHelp.CloseKittyMessages(game);
		game.RunUntil(() => mail.letterSubscreen.closeButton.activeSelf, 600);
		Assert.Equal("News from the studio.", mail.letterSubscreen.mainTextLabel.text);
		Assert.True(news.letterRead);
		Assert.Equal(xpBefore, Player.xpTotal);
		Assert.False(button.deleteButton.gameObject.activeSelf);
	}
}

public class JobsLettersLeaderboardTests
{
	// Job 27: the first update in a new week writes the weekly letter on last week's ranks among friends, with
	// 10 coins a place above last (at least 5), and saves this week's ranks
	[Fact]
	public void NewWeekUpdateSendsTheWeeklyRankLetterWithBonusCoins()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		LettersHelp.SignIn("1001", "Ann Player", "2002:Bob Friend");
		try
		{
			LettersHelp.PostPlayer(game, "bob-online", "2002", "Bob Friend",
				new Dictionary<string, int[]> { { "matches_made", new[] { 7, 7 } }, { "reputation", new[] { 1, 0 } } });
			LettersHelp.PostPlayer(game, "ann-online", "1001", "Ann Player",
				new Dictionary<string, int[]> { { "matches_made", new[] { 3, 0 } }, { "reputation", new[] { 5, 0 } } },
				new Dictionary<string, object> { { "2002", "bob-online" } });
			Player.onlineID = "ann-online";
			Player.facebookID = "1001";
			Player.character.customFirstName = "Ann";	// the first name given at character creation (job 11)
			Player.highscoreSaveData.lastDailyUpdateTime = DateTime.UtcNow.AddDays(-7);

			OnlineHighScores.Instance.UpdateLocalData();
			game.RunUntil(() => !OnlineHighScores.Instance.PerformingAutoUpdate, 3000);

			FacebookInformation letter = Assert.Single(Top.lettersFacebook);
			Assert.Equal(5 + 10, letter.bonusCoins);
			// it greets the player, and tells each table's final place and its coins, with the neighbour
			Assert.StartsWith("Dear Ann,", letter.letterText);
			Assert.Contains("You finished the week top of Reputation and earn 10 coins! Not even Bob Friend could catch you.", letter.letterText);
			Assert.Contains("In Couples Made you came last (2nd): 5 coins. Bob Friend is the one to beat there.", letter.letterText);
			Assert.Contains("See you at the top, Ann!", letter.letterText);
			Assert.DoesNotContain("@", letter.letterText);
			Assert.Equal(2, Player.highscoreSaveData.GetWeeklyRank("matches_made"));
			Assert.InRange(Player.highscoreSaveData.lastDailyUpdateTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
		}
		finally { LettersHelp.SignIn(null, null, null); }
	}
}

public class JobsLettersHighScoresTests
{
	// Job 28: opting in from the high-score screen logs in, creates the player online and shows the friends' table
	[Fact]
	public void LoginFromTheHighScoreScreenShowsTheFriendsTable()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		LettersHelp.SignIn("1001", "Ann Player", "2002:Bob Friend");
		Player.onlineOptIn = true;
		try
		{
			LettersHelp.PostPlayer(game, "bob-online", "2002", "Bob Friend",
				new Dictionary<string, int[]> { { "matches_made", new[] { 0, 7 } }, { "reputation", new[] { 0, 2 } } });
			game.Command("call MainMenu1 ShowOnlineScreen");
			OnlineHighScoresScreen screen = UnityEngine.Object.FindObjectOfType<MainMenu1>().onlineScreen;
			Assert.True(screen.loginParent.activeSelf);

			game.Command("call OnlineHighScoresScreen FacebookLoginClicked");
			game.RunUntil(() => LettersHelp.Live<HighscoreTableButton>(screen).Count == 2, 3000);
			List<HighscoreTableButton> rows = LettersHelp.Live<HighscoreTableButton>(screen).OrderBy(r => int.Parse(r.rankLabel.text)).ToList();
			Assert.Equal(("Bob Friend", "7"), (rows[0].nameLabel.text, rows[0].currentScoreLabel.text));
			Assert.Equal(ConversationData.gameText["#highscoreLabelMe"], rows[1].nameLabel.text);
			Assert.False(string.IsNullOrEmpty(Player.onlineID));
			Assert.Equal("1001", Player.facebookID);

			screen.ChangeTableUp();
			screen.ChangeTableUp();
			Assert.Equal(ConversationData.gameText["#highscoreLabel4"], screen.highscoreTableLabel.text);
			Assert.Equal("2", LettersHelp.Live<HighscoreTableButton>(screen).Single(r => r.rankLabel.text == "1").currentScoreLabel.text);
		}
		finally { LettersHelp.SignIn(null, null, null); }
	}
}

public class JobsLettersAvatarSharingTests
{
	// Job 29: the player's avatar goes online (giving it an ID); a later upload keeps the dates other players wrote; a
	// character dated here goes online for other players but does not come back to this game
	[Fact]
	public void OwnAvatarUploadKeepsDatesOtherPlayersWroteOnline()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		Player.onlineOptIn = true;
		OnlineCharacter upload = Top.go.AddComponent<OnlineCharacter>();
		upload.UpdateLocalPlayer();
		game.RunUntil(() => upload == null, 3000);
		string id = Player.character.onlineID;
		Assert.False(string.IsNullOrEmpty(id));
		// kept in the save, so a later session updates this document instead of adding another
		var saved = (Dictionary<string, object>)MiniJSON.Json.Deserialize(SaveHelper.LoadJSONFileEncrypted(Application.persistentDataPath + "/GameA.txt"));
		Assert.Equal(id, ((Dictionary<string, object>)saved["character"])["onlineID"]);

		// another game dated the avatar (Analysis.UpdateAvatarDates writes one entry and uploads it)
		Character used = ScriptableObject.CreateInstance<Character>();
		used.OnlineImport(Player.character.OnlineExport());
		used.onlineID = id;
		used.realAvatar = true;
		AvatarDates dates = new AvatarDates();
		AvatarDateEntry entry = new AvatarDateEntry { playerID = "another-player", otherCharacterDataStr = LettersHelp.NewCharacter().OnlineExport(), dateResult = DateType.Rejected };
		dates.dateEntries.Add(entry);
		used.avatarDates = dates.WriteDatesToString();
		upload = Top.go.AddComponent<OnlineCharacter>();
		upload.UploadDatabaseCharacter(used);
		game.RunUntil(() => upload == null, 3000);

		Player.character.customFirstName = "Renamed";
		upload = Top.go.AddComponent<OnlineCharacter>();
		upload.UpdateLocalPlayer();
		game.RunUntil(() => upload == null, 3000);
		Assert.Equal(id, Player.character.onlineID);

		Dictionary<string, object> doc;
		using (HttpClient http = new HttpClient())
			doc = MiniJSON.Json.Deserialize(http.GetStringAsync("http://127.0.0.1:" + game.db.Port + "/matchmaker/" + id).Result) as Dictionary<string, object>;
		Character stored = ScriptableObject.CreateInstance<Character>();
		Assert.True(stored.OnlineImport(Cryptography.Decrypt((string)doc["character_data"])));
		Assert.Equal("Renamed", stored.customFirstName);
		AvatarDates storedDates = new AvatarDates();
		storedDates.UpdateDates(stored);
		Assert.True(storedDates.dateEntries.size == 1 && storedDates.dateEntries[0].Compare(entry));

		// a paired-off date: its analysis uploads the candidate as a new avatar, online for other games, which this game
		// counts as used, so a refill asking for the candidate's kind does not download it back
		FlowDate fd = JobsDateTests.StartDate(game, 1);
		fd.taxiToRestaurant.NextScreenInFlow();
		game.Run(5);
		JobsDateTests.Play(game, fd.restaurantFlow, () => fd.taxiHome.gameObject.activeInHierarchy);
		JobsDateTests.RideHome(game, fd.taxiHome, b => b.Button1());	// ask out, then confirm
		Character candidate = Top.candidate;
		fd.winScreen.NextScreenInFlow();
		game.RunUntil(() => !string.IsNullOrEmpty(candidate.onlineID), 900);
		Assert.Equal(DateType.PairedOff, fd.analysisScreen.howDateWent);
		Assert.Contains(JobsToolsTests.Docs(game, "matchmaker"), row => (string)row["id"] == candidate.onlineID);
		Character refill = ScriptableObject.CreateInstance<Character>();
		OnlineCharacter download = Top.go.AddComponent<OnlineCharacter>();
		download.GetDatabaseCharacter(refill, candidate.genderNumber, candidate.stereotypeNumber, candidate.sexualityNumber, 1, false, true);
		game.RunUntil(() => download == null, 3000);
		Assert.NotEqual(candidate.onlineID, refill.onlineID);
	}
}

public class JobsLettersAchievementTests
{
	// Job 30: an unlock shows the popup and pays its coins once; all thirty unlock the meta-achievement; the list shows them
	[Fact]
	public void UnlockPaysOnceAndTheListShowsIt()
	{
		using TestGame game = LettersHelp.AtMainMenu();
		AchievementPopup popup = Top.Instance.achievementPopup;
		uint coins = Player.GetCoins();
		Top.UnlockAchievement("#achievement25");
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(ConversationData.gameText["#achievement25"], popup.achievementLabel.text);
		game.RunUntil(() => !popup.gameObject.activeSelf, 900);
		uint reward = uint.Parse(ConversationData.GetRowFromID("#achievement25", ConversationData.achievements)[5]);
		Assert.Equal(coins + reward, Player.GetCoins());

		Top.UnlockAchievement("#achievement25");
		Assert.False(popup.gameObject.activeSelf);
		for (int i = 1; i <= 30; i++)
			Top.UnlockAchievement(string.Format("#achievement{0:00}", i));
		Assert.True(Player.achievementManager.IsUnlocked("#achievement31"));

		game.Command("call MainMenu1 ShowAchievementsScreen");
		AchievementsScreen screen = UnityEngine.Object.FindObjectOfType<MainMenu1>().achievementsScreen;
		List<AchievementListItem> items = LettersHelp.Live<AchievementListItem>(screen.itemPrefab.transform.parent);
		Assert.Equal(AchievementManager.totalNumberOfAchievements + 1, items.Count);
		Assert.All(items, item => Assert.True(item.tickSprite.gameObject.activeSelf));
	}
}
