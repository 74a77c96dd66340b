/*
 * Keeps the player's progress in static fields and moves it through a game's life. NewPlayer
 * resets it, along with shared state on Top, to starting values. UpdateLevel and UpdateReputation
 * advance the level and the reputation tier, and the tier sets how long to wait between queued
 * clients. SaveToJSON and LoadSaveFile turn everything into a MiniJSON dictionary and back,
 * delegating nested sections to Top, Progression, tutorial, achievements and highscores. Coins can
 * only be reached through the add, remove and check methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Player : MonoBehaviour
{

	/// <summary>
	/// Written into every save as "version_number". LoadSaveFile reads later keys only when the
	/// stored number is high enough: 2 for play days and rating status, 3 for the cloud filename.
	/// Raise this when adding keys, and gate their reads the same way.
	/// </summary>
	private static readonly int saveVersionNumber = 4;
	public static int consecutivePlayDays = 1;
	public static int ratedGameStatus = 0;
	public static string saveName;
	public static DateTime dateTime;
	public static int gameCompletedCount = 0;
	public static DateTime lastClientCreatedDateTime;
	public static DateTime lastDownloadedAvatar;
	public static TimeSpan nextQueueClientTimespan;
	public static int reputationTotal;
	public static int reputationLevel;
	public static int level;
	public static string playerName;
	public static string playerTown = string.Empty;
	/// <summary>
	/// A permutation of 0..9, reshuffled on a new game and on each game completion, and saved as a
	/// list.
	/// </summary>
	public static int[] playerTownOrder = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
	public static bool createdCharacter = false;
	public static int lastBirthdayYear = 0;
	public static Character character;
	/// <summary>
	/// Unsigned and private; the shown code changes it only through AddCoins and RemoveCoins.
	/// </summary>
	private static UInt32 coins;
	public static UInt32 xpTotal = 0;
	/// <summary>
	/// XP total needed for the next level. At level 20 it is pushed 1,000,000 past the last
	/// threshold.
	/// </summary>
	public static int nextLevelXP = 0;
	public static string appLoadVersion;
	public static string facebookID = string.Empty;
	public static string facebookName = string.Empty;
	public static string onlineID = string.Empty;
	public static bool onlineOptIn = true;
	public static string cloudSaveFilename = "GameA";

	public static Tutorial tutorial = new Tutorial();

	public static OnlineHighscoreSaveData highscoreSaveData = new OnlineHighscoreSaveData();

	public static AchievementManager achievementManager = new AchievementManager();

	public Player()
	{
	}

	public static void NewPlayer(string saveFilename)
	{
		Top.gameLoaded = true;
		saveName = saveFilename;
		SetGameSeed();
		Progression.NewGame();

		// Volumes start at 0.98, and any value already stored in PlayerPrefs replaces its default
		// before SetupAudio applies them.
		Top.volumeMusic = 0.98f;
		Top.volumeSFX = 0.98f;
		Top.volumeVox = 0.98f;

		if (PlayerPrefs.HasKey("volumeSFX"))
		{
			Top.volumeSFX = PlayerPrefs.GetFloat("volumeSFX");
		}

		if (PlayerPrefs.HasKey("volumeMusic"))
		{
			Top.volumeMusic = PlayerPrefs.GetFloat("volumeMusic");
		}

		if (PlayerPrefs.HasKey("volumeVox"))
		{
			Top.volumeVox = PlayerPrefs.GetFloat("volumeVox");
		}

		Top.pauseMenu.SetupAudio();

		character = ScriptableObject.CreateInstance<Character>();
		character.NewRandomCharacter();

		createdCharacter = false;
		playerName = "Player 1";
		lastBirthdayYear = 0;

		Top.Stats.Clear();

		coins = 0;

		gameCompletedCount = 0;
		level = 1;
		xpTotal = 0;
		reputationTotal = 30;
		reputationLevel = 2;
		Top.datesSinceLiar = 0;
		// Row level + 1, column 2 of the threshold table gives the XP for the next level. At level
		// 1 that is row 2, the XP needed to reach level 2.
		nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
		consecutivePlayDays = 1;
		ratedGameStatus = 0;

		lastClientCreatedDateTime = DateTime.UtcNow;
		// Uses the reputationLevel of 2 set just above, so the first interval is 45 minutes.
		UpdateQueueClientTimespan();

		Top.skipLobby = false;
		Top.refillLobby = true;
		Top.clientChosen = false;
		Top.dateVenue = 1;
		Top.queueSize = 1;

		Top.lettersPastCouples.Clear();
		Top.lettersAvatar.Clear();
		Top.lettersFacebook.Clear();
		Top.lettersValteLin.Clear();

		Top.lastClientSpeechType = -1;
		Top.lastCandidateSpeechType = -1;
		Top.chosenCandidateIndex = 0;
		if (Top.queueList != null)
		{
			Top.queueList.Clear();
		}
		if (Top.databaseList != null)
		{
			Top.databaseList.Clear();
		}

		Top.client = ScriptableObject.CreateInstance<Character>();
		Top.client.NewRandomCharacter();
		Top.candidate = ScriptableObject.CreateInstance<Character>();
		Top.candidate.NewRandomCharacter();

		Top.levelUp = false;
		Top.defeatedKitty = false;

		Top.lastPlayDateTime = DateTime.MaxValue;

		tutorial.Setup();

		Debug.Log("New Character: " + saveName);

		achievementManager.Clear();

		playerTown = TownNameGenerator.GenerateTownName();
		ToolBox.ShuffleThisArray(ref playerTownOrder);

		facebookID = string.Empty;
		onlineID = string.Empty;
		facebookName = string.Empty;
		highscoreSaveData = new OnlineHighscoreSaveData();
		lastDownloadedAvatar = DateTime.UtcNow;

		// The lobby and database are built only if Progression.NewGame left at least one
		// stereotype unlocked.
		if (Progression.stereotypesUnlocked.Count > 0)
		{
			CreateCharacters.MakeLobby();
			CreateCharacters.MakeDatabase(true);
		}
	}

	public static void UpdateLevelAndReputation()
	{
		UpdateLevel();
		UpdateReputation();
	}

	public static void UpdateLevel()
	{
		// A loop, so one call can climb several levels when xpTotal passes more than one
		// threshold. It stops at level 20 whatever the XP.
		while ((nextLevelXP <= xpTotal) && (level < 20))
		{
			level++;
			// CombinedLevel is 2 only on the first playthrough at level 2, so only that level-up
			// resets the client creation time.
			if (CombinedLevel() == 2)
			{
				lastClientCreatedDateTime = DateTime.UtcNow;
			}

			if (level == 20)
			{
				// Same rule as LoadSaveFile: at level 19 nextLevelXP already holds the row-20
				// threshold, and adding 1,000,000 here matches the value a reload computes for
				// level 20.
				nextLevelXP += 1000000;
			}
			else
			{
				nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
			}
		}
	}

	public static void UpdateReputation()
	{
		// The level is taken before the clamp below. A total of 130 gives level 5 and is then
		// stored as 100.
		reputationLevel = GetReputationLevelFromTotal(reputationTotal);

		TimeSpan newSpan = GetQueueClientTimespan();

		// Only a shorter interval is applied here. After a drop in reputation the old, shorter
		// interval stays until UpdateQueueClientTimespan is called.
		if (newSpan < nextQueueClientTimespan)
		{
			nextQueueClientTimespan = newSpan;
		}

		// Don't let too much negative or positive reputation accrue
		reputationTotal = Mathf.Clamp(reputationTotal, 0, 100);
	}

	public static int CombinedLevel()
	{
		// Each completed game counts as 20 levels. For example, one completion at level 3 gives
		// 23.
		return (gameCompletedCount * 20) + level;
	}

	public static int DatesCompleted()
	{
		return (int)Top.Stats.GetStatValue("Dates Completed");
	}

	/// <summary>
	/// Resets level, XP, house level and the client queue. Coins, reputation and town name carry
	/// over into the next playthrough.
	/// </summary>
	public static void GameCompleted()
	{
		gameCompletedCount++;
		level = 1;
		xpTotal = 0;
		nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);

		Progression.houseLevel = 1;
		Top.queueList.Clear();

		ToolBox.ShuffleThisArray(ref playerTownOrder);
	}

	/// <summary>
	/// Bands of 20: below 20 (including negatives) gives 1, 20–39 gives 2, 40–59 gives 3, 60–79
	/// gives 4, and 80 or more gives 5. For example, 45 gives 3.
	/// </summary>
	public static int GetReputationLevelFromTotal(int repTotal)
	{
		if (repTotal <= 0)
			return 1;

		if (repTotal < 20)
			return 1;
		if (repTotal < 40)
			return 2;
		if (repTotal < 60)
			return 3;
		if (repTotal < 80)
			return 4;
		if (repTotal <= 100)
			return 5;

		if (repTotal > 100)
			return 5;

		return 1;
	}

	public static void UpdateQueueClientTimespan()
	{
		nextQueueClientTimespan = GetQueueClientTimespan();
	}

	public static TimeSpan GetQueueClientTimespan()
	{
		// Higher reputation gives a shorter wait, from 60 minutes at level 1 down to 1 minute at
		// level 5. An unknown level falls back to 60.
		switch (reputationLevel)
		{
			case 1:
				return TimeSpan.FromMinutes(60.0);
			case 2:
				return TimeSpan.FromMinutes(45.0);
			case 3:
				return TimeSpan.FromMinutes(25.0);
			case 4:
				return TimeSpan.FromMinutes(10.0);
			case 5:
				return TimeSpan.FromMinutes(1.0);
			default:
				return TimeSpan.FromMinutes(60.0);
		}
	}

	public static void SaveGame()
	{
		string saveString = SaveToJSON();
		SaveHelper.SaveJSONFileAndCloud(saveName, saveString);

		// dateTime was set inside SaveToJSON, so this logs the time of the save just written.
		Debug.Log("Save Complete @: " + dateTime.ToString("U") + "");

		achievementManager.UpdateSocialAchievementProgress();
	}

	public static string SaveToJSON()
	{
		System.GC.Collect();

		// Stamped here, so the same time is stored in the save and kept in memory.
		dateTime = DateTime.UtcNow;

		var data = new Dictionary<string, object>();

		//calculated at time of save
		data.Add("version_number", saveVersionNumber);
		// Each DateTime is stored both as text and as ToBinary, and LoadDateTimeFromJSON is given
		// both keys when reading it back.
		data.Add("datetime", dateTime.ToString());
		data.Add("datetime_ts", dateTime.ToBinary());
		data.Add("gameVersion", CurrentBundleVersion.version);

		data.Add("consecutivePlayDays", consecutivePlayDays);
		data.Add("ratedGameStatus", ratedGameStatus);

		data.Add("lastDownloadedAvatar", lastDownloadedAvatar.ToString());
		data.Add("lastDownloadedAvatar_ts", lastDownloadedAvatar.ToBinary());

		data.Add("character", character.Save());

		data.Add("name", playerName);

		data.Add("lastBirthdayYear", lastBirthdayYear);

		data.Add("createdCharacter", createdCharacter);

		data.Add("town", playerTown);

		data.Add("lastClientCreatedDateTime", lastClientCreatedDateTime.ToString());
		data.Add("lastClientCreatedDateTime_ts", lastClientCreatedDateTime.ToBinary());
		data.Add("nextQueueClientTimespan", nextQueueClientTimespan.ToString());

		data.Add("coins", coins);

		data.Add("gameCompletedCount", gameCompletedCount);
		data.Add("level", level);
		data.Add("reputationTotal", reputationTotal);
		data.Add("reputationLevel", reputationLevel);
		data.Add("xpTotal", xpTotal);

		data.Add("facebookName", facebookName);
		data.Add("facebookID", facebookID);
		data.Add("onlineID", onlineID);
		data.Add("onlineOptIn", onlineOptIn);

		// The array is copied into a List before it goes into the dictionary to be serialized.
		List<int> tList = new List<int>(playerTownOrder);
		data.Add("townOrder", tList);

		//game state managment
		data.Add("top", Top.Save());

		data.Add("online_highscores", highscoreSaveData.Save());
		data.Add("progression", Progression.Save());
		data.Add("tutorials", tutorial.Save());
		data.Add("achievements", achievementManager.Save());

		data.Add("cloud_save_filename", cloudSaveFilename);

		string json = MiniJSON.Json.Serialize(data);

		return json;
	}

	/// <summary>
	/// Tries the encrypted file first. Any exception, including one thrown partway through
	/// LoadSaveFile, falls back to the unencrypted file and loads again. If that also fails, the
	/// exception propagates to the caller.
	/// </summary>
	public static void LoadGame(string saveFilename)
	{
		saveName = saveFilename;

		try
		{
			string json = SaveHelper.LoadJSONFileEncrypted(saveFilename);
			LoadSaveFile(json);
		}
		catch
		{
			string json = SaveHelper.LoadJSONFileNoEncryption(saveFilename);
			LoadSaveFile(json);
			Debug.LogWarning("Not Encrypted save file!");
		}
	}

	public static void LoadSaveFile(string json)
	{
		// Every key read through the indexer must be present, or a KeyNotFoundException is thrown.
		// Only the version-gated keys below are optional.
		var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

		//calculated at time of save/load
		int saveVersionNumberLoaded = Convert.ToInt32(dict["version_number"]);
		dateTime = SaveHelper.LoadDateTimeFromJSON(dict, "datetime", "datetime_ts");
		appLoadVersion = (string)dict["gameVersion"];

		lastDownloadedAvatar = SaveHelper.LoadDateTimeFromJSON(dict, "lastDownloadedAvatar", "lastDownloadedAvatar_ts");

		// Loads into the existing character object, so character must already have been created,
		// for example by NewPlayer.
		character.Load(dict["character"] as Dictionary<string, object>);

		playerName = (string)dict["name"];

		lastBirthdayYear = Convert.ToInt32(dict["lastBirthdayYear"]);

		createdCharacter = (bool)dict["createdCharacter"];

		playerTown = (string)dict["town"];

		lastClientCreatedDateTime = SaveHelper.LoadDateTimeFromJSON(dict, "lastClientCreatedDateTime", "lastClientCreatedDateTime_ts");
		nextQueueClientTimespan = TimeSpan.Parse((string)dict["nextQueueClientTimespan"]);

		coins = Convert.ToUInt32(dict["coins"]);

		gameCompletedCount = Convert.ToInt32(dict["gameCompletedCount"]);
		level = Convert.ToInt32(dict["level"]);
		reputationTotal = Convert.ToInt32(dict["reputationTotal"]);
		reputationLevel = Convert.ToInt32(dict["reputationLevel"]);
		xpTotal = Convert.ToUInt32(dict["xpTotal"]);

		facebookName = (string)dict["facebookName"];
		facebookID = (string)dict["facebookID"];
		onlineID = (string)dict["onlineID"];
		onlineOptIn = (bool)dict["onlineOptIn"];

		playerTownOrder = ToolBox.ConvertIListToIntList(dict["townOrder"] as IList).ToArray();

		// Save game state managment
		Top.Load(dict["top"] as Dictionary<string, object>);

		highscoreSaveData = new OnlineHighscoreSaveData();
		highscoreSaveData.Load(dict["online_highscores"] as Dictionary<string, object>);

		Progression.Load(dict["progression"] as Dictionary<string, object>);
		tutorial.Load(dict["tutorials"] as Dictionary<string, object>);

		achievementManager.Load(dict["achievements"] as Dictionary<string, object>);

		// Saves older than version 2 leave consecutivePlayDays and ratedGameStatus at their
		// current in-memory values.
		if (saveVersionNumberLoaded >= 2)
		{
			consecutivePlayDays = Convert.ToInt32(dict["consecutivePlayDays"]);
			ratedGameStatus = Convert.ToInt32(dict["ratedGameStatus"]);
		}

		if (saveVersionNumberLoaded >= 3)
		{
			cloudSaveFilename = (string)dict["cloud_save_filename"];
		}
		else
		{
			cloudSaveFilename = "GameA";
		}

		// nextLevelXP is not saved but rebuilt from level. Below 20 it is the next row's
		// threshold; at 20 it is the current row's threshold plus 1,000,000.
		if (level < 20)
		{
			nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
		}
		else
		{
			nextLevelXP = int.Parse(ConversationData.level_thresholds[level][2]) + 1000000;
		}

		// Re-applies every purchase recorded in the loaded shop state.
		for (int i = 0; i < Progression.shopItemState.Length; i++)
		{
			if (Progression.shopItemState[i] == ShopItemState.Purchased)
			{
				ShopScreen.UnlockItem(i);
			}
		}

		// Reseeds using the playerName just loaded.
		SetGameSeed();
		Top.lastPlayDateTime = dateTime;
		Top.gameLoaded = true;

		Top.Stats.CheckAndUpdateAccessDateTime();

		Progression.RemoveOldUsedAvatars();

		Top.RemoveErroneousAvatarCharacters();

		Debug.Log("Load Completed! Last saved: " + dateTime.ToString("U") + "");

		System.GC.Collect();
	}

	public static bool HasEnoughCoins(int amount)
	{
		// The int is compared with the uint as a long, so a negative amount always passes.
		return coins >= amount;
	}

	public static void AddCoins(UInt32 coinsToAdd)
	{
		coins += coinsToAdd;
		// Every addition is also counted in the "Money Earned" stat; removals are not.
		Top.Stats.UpdateStat("Money Earned", (float)coinsToAdd);
	}

	public static void RemoveCoins(UInt32 coinsToRemove)
	{
		coins -= coinsToRemove;
	}

	public static UInt32 GetCoins()
	{
		return coins;
	}

	private static void SetGameSeed()
	{
		// Builds a seed from the seconds since a fixed start date plus one, the player name and
		// the device identifier. The string hash becomes Unity's random seed, so the seed changes
		// every second and differs by player and device.
		TimeSpan timeSpan = DateTime.UtcNow - new DateTime(2010, 1, 1);
		int ts = (int)timeSpan.TotalSeconds + 1;

		string seed = ts + playerName + SystemInfo.deviceUniqueIdentifier;
		UnityEngine.Random.seed = seed.GetHashCode();
	}
}
