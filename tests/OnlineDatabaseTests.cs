/*
 * Two xUnit tests run the game's online jobs against a StatsDbServer started inside the test,
 * advancing them one frame at a time through EngineLoop. StartGame resets the engine, starts the
 * server and points the game at it through STUB_ environment variables. It then builds only the
 * data, Top and Player state those jobs read. One test uploads an avatar and downloads it again as
 * a candidate in another game; the other creates a player document, ranks it against a friend and
 * updates it, reading the stored document back over HTTP with GetPlayerDocument. RunUntil pumps
 * frames until a callback fires or a job's component is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using StatsDb;
using UnityEngine;
using Xunit;

public class OnlineDatabaseTests
{
	[Fact]
	public void UploadedAvatarComesBackAsADatabaseCharacter()
	{
		using StatsDbServer server = StartGame();
		Character avatar = ScriptableObject.CreateInstance<Character>();
		// A female, edgy, bisexual real avatar with custom names, so the download can be matched
		// to it.
		avatar.NewSpecificCharacter((int)Gender.Female, (int)StereoType.Edgy, (int)Sexuality.Bisexual, 2);
		avatar.realAvatar = true;
		avatar.customFirstName = "Upla";
		avatar.customLastName = "Oded";

		OnlineCharacter upload = Top.go.AddComponent<OnlineCharacter>();
		upload.UploadDatabaseCharacter(avatar);
		// Waiting for null relies on Unity's equality, which reports a destroyed component as null
		// once the job removes itself.
		RunUntil(() => upload == null);
		// A non-empty onlineID shows the server accepted the upload and assigned it an ID.
		Assert.False(string.IsNullOrEmpty(avatar.onlineID));

		Progression.NewGame();	// another player's game, which has not used it
		Character candidate = ScriptableObject.CreateInstance<Character>();
		OnlineCharacter download = Top.go.AddComponent<OnlineCharacter>();
		// Asks for the same gender, stereotype and sexuality, so the uploaded avatar is the
		// character expected back.
		download.GetDatabaseCharacter(candidate, (int)Gender.Female, (int)StereoType.Edgy, (int)Sexuality.Bisexual, 1, false, true);
		RunUntil(() => download == null);

		Assert.True(candidate.realAvatar);
		Assert.Equal(avatar.onlineID, candidate.onlineID);
		Assert.Equal("Upla", candidate.customFirstName);
		Assert.Equal(avatar.firstName + " " + avatar.lastName, candidate.firstName + " " + candidate.lastName);
		// Downloading the avatar must also record it as used in this game.
		Assert.True(Progression.usedAvatarInfo.ContainsID(avatar.onlineID));
	}

	[Fact]
	public void PlayerDocumentIsCreatedUpdatedAndRankedAgainstFriends()
	{
		using StatsDbServer server = StartGame();
		// These variables give the player Facebook ID 1001, a name, and one friend with ID 2002
		// named Bob Friend.
		Environment.SetEnvironmentVariable("STUB_PLAYER_ID", "1001");
		Environment.SetEnvironmentVariable("STUB_PLAYER_NAME", "Ann Player");
		Environment.SetEnvironmentVariable("STUB_FRIENDS", "2002:Bob Friend");

		// A friend who already plays, matched by Facebook ID
		OnlinePlayer friend = new OnlinePlayer();
		friend.ID = "bob-online";
		friend.facebookID = "2002";
		friend.onlineName = "Bob Friend";
		OnlineStat friendMatches = new OnlineStat();
		// Seven matches this week, against the player's three, put Bob first in the table later.
		friendMatches.UpdateStatForWeek(DateHelper.GetCurrentWeek(), 7);
		friend.onlineStatDict.Add("matches_made", friendMatches);
		using (HttpClient http = new HttpClient())
			Assert.True(http.PostAsync("http://127.0.0.1:" + server.Port + "/playerstats/", new ByteArrayContent(friend.Save())).Result.IsSuccessStatusCode);

		GameObject online = new GameObject("online");
		online.AddComponent<PlayerStatsDB>();
		online.AddComponent<OnlineHighScores>();
		// Three matches are made before the player document exists, so the created document must
		// carry them.
		for (int i = 0; i < 3; i++)
			Top.Stats.UpdateStat("Matches Made");

		bool? created = null;
		// The callback sets the nullable flag, and RunUntil waits until it is no longer null.
		OnlineHighScores.Instance.RetrievedData = success => created = success;
		OnlineHighScores.Instance.GetPlayer(true);
		RunUntil(() => created != null);
		Assert.True(created);
		OnlinePlayer stored = GetPlayerDocument(server);
		Assert.Equal(Player.character.onlineID, stored.ID);
		Assert.Equal("1001", stored.facebookID);
		// friendDict maps the friend's Facebook ID to his online ID, which shows the friend list
		// was matched against stored players.
		Assert.Equal("bob-online", (string)stored.friendDict["2002"]);
		Assert.Equal(3, stored.onlineStatDict["matches_made"].GetStatValueForWeek(DateHelper.GetCurrentWeek()));

		bool? friendsRetrieved = null;
		OnlineHighScores.Instance.RetrievedData = success => friendsRetrieved = success;
		OnlineHighScores.Instance.GetFriends();
		RunUntil(() => friendsRetrieved != null);
		List<HighscoreEntryData> table = OnlineHighScores.Instance.GetHighscoreTable("matches_made", HighscoreTimespan.Weekly);
		Assert.Equal(2, table.Count);
		Assert.Equal(("Bob Friend", 7, 1), (table[0].playerName, table[0].currentScore, table[0].currentRank));
		// The player has 3 matches against Bob's 7, so the player ranks 2.
		Assert.Equal((Player.onlineID, 3, 2), (table[1].playerOnlineID, table[1].currentScore, table[1].currentRank));

		Top.Stats.UpdateStat("Matches Made");
		bool? updated = null;
		PlayerStatsDB.Instance.FinishedWorking = success => updated = success;
		PlayerStatsDB.Instance.UpdatePlayer(false, false);
		RunUntil(() => updated != null);
		Assert.True(updated);
		stored = GetPlayerDocument(server);
		// A revision starting with 2- shows the same document was written a second time, and the
		// count rises from 3 to 4.
		Assert.StartsWith("2-", stored.rev);
		Assert.Equal(4, stored.onlineStatDict["matches_made"].GetStatValueForWeek(DateHelper.GetCurrentWeek()));
		// Only the player variables are cleared here, because each StartGame sets STUB_HOSTS and
		// the data path again.
		foreach (string setting in new[] { "STUB_PLAYER_ID", "STUB_PLAYER_NAME", "STUB_FRIENDS" })
			Environment.SetEnvironmentVariable(setting, null);
	}

	// The online database, the game's data and the little of Top the online jobs use
	static StatsDbServer StartGame()
	{
		EngineLoop.Reset();
		StatsDbServer server = StatsDbServer.Start();
		Environment.SetEnvironmentVariable("STUB_HOSTS", server.HostMap);
		Environment.SetEnvironmentVariable("STUB_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("online-db-test").FullName);

		GameObject data = new GameObject("data");
		data.AddComponent<CharacterData>().Initialize();
		data.AddComponent<ConversationData>().Initialize();
		data.AddComponent<ProbabilityData>().Initialize();

		// Top without its start-up (which builds the whole first scene)
		GameObject topObject = new GameObject("top");
		// Adding Top to an inactive object keeps Unity from calling its Awake, so only the fields
		// set below are filled in.
		topObject.SetActive(false);
		Top.Instance = topObject.AddComponent<Top>();
		Top.Instance.playerStats = new GameObject("stats").AddComponent<PlayerStats>();
		Top.go = new GameObject("go");
		Top.hasInternet = true;

		Progression.NewGame();
		Top.queueList = new List<Character>();
		Top.databaseList = new List<Character>();
		Top.client = NewCharacter();
		Top.candidate = NewCharacter();
		Player.character = NewCharacter();
		Player.onlineOptIn = true;
		// The IDs start empty, so the player test's first GetPlayer has to create the document and
		// fill them in.
		Player.onlineID = string.Empty;
		Player.facebookID = string.Empty;
		return server;
	}

	static Character NewCharacter()
	{
		Character character = ScriptableObject.CreateInstance<Character>();
		character.NewRandomCharacter();
		return character;
	}

	static OnlinePlayer GetPlayerDocument(StatsDbServer server)
	{
		OnlinePlayer player = new OnlinePlayer();
		using (HttpClient http = new HttpClient())
			Assert.True(player.Load(http.GetStringAsync("http://127.0.0.1:" + server.Port + "/playerstats/" + Player.onlineID).Result));
		return player;
	}

	// Runs frames until the job is done, for at most 20 seconds
	static void RunUntil(Func<bool> done)
	{
		// Each pass runs one frame, then sleeps 2 ms so the server and network work get time;
		// after 20 seconds the assertion fails the test instead of letting it loop forever.
		Stopwatch clock = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(clock.Elapsed.TotalSeconds < 20, "the online job did not finish");
			EngineLoop.Frame();
			Thread.Sleep(2);
		}
	}
}
