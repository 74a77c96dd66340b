/*
 * Signs in to the game service, unlocks achievements, and syncs one cloud save named "GameA" with
 * the local file of the same name. Initialize connects. On connect, ConnectedGoogle subscribes to
 * the saved-games events and asks for the save list. The first snapshot is then loaded, and
 * UpdateSaveFile keeps whichever copy has the newer "datetime" field. Every path, whether it
 * succeeds, fails or disconnects, ends in CloudSaveFinishedDownloading, which sets
 * cloudSaveFilesDownloaded and raises SaveFilesDownloaded. Achievement lookups read
 * achievementIDColumn, which Initialize sets, so Initialize must run first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class SocialStuff
{
	/// <summary>
	/// Index of the achievement-table column that holds the game-service ID. It stays 0 until
	/// Initialize sets it to 6, so a lookup made earlier reads the first column instead.
	/// </summary>
	static int achievementIDColumn;

	// The following variables, functions are for Cloud Save handling.
	public delegate void EventHandler();
	/// <summary>
	/// Raised only by CloudSaveFinishedDownloading, so listeners hear once per finished sync
	/// attempt, whether it succeeded or not.
	/// </summary>
	public static EventHandler 	SaveFilesDownloaded;

	public static string achievementListName = string.Empty;	// For "Show Achievements" UI
	public static string iCloudButtonName = string.Empty;		// Also for "Show Achievements" UI	

	/// <summary>
	/// Starts true, is cleared when a save list arrives, and is set again when that sync attempt
	/// ends.
	/// </summary>
	public static bool cloudSaveFilesDownloaded = true;		// Set once the cloud save file has been handled
	
	public static bool DRMFree = false;						// For Amazon Devices
		
	// Initialize the specific game service manager
	public static void Initialize()
	{
		Debug.Log("Social: Google");
		UM_GameServiceManager.OnPlayerConnected += ConnectedGoogle;
		// A disconnect also ends the cloud step, so anything waiting on SaveFilesDownloaded is
		// released and the local file is left untouched.
		UM_GameServiceManager.OnPlayerDisconnected += CloudSaveFinishedDownloading;		// Unable to connect, download the local saveFile
		SA_Singleton<UM_GameServiceManager>.instance.Connect();
		achievementIDColumn = 6;

		// Override the Achievements UI string with the translations
		// Override iCloud "No Thanks" button translation
		achievementListName = ConversationData.gameText["#achievementsText2"].ToString();
		iCloudButtonName = ConversationData.gameText["#iCloud2"].ToString();
	}
	
	static void LoadAchievements()
	{
		Social.LoadAchievements(ProcessLoadedAchievements);
	}

	/// <summary>
	/// For each achievement unlocked locally, this scans the service's achievements that are not
	/// yet completed and resends the unlock when the IDs match. The break stops at the first match
	/// for each hash. An empty array only logs, then finds no matches.
	/// </summary>
	static void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
		if (achievements.Length == 0)
			Debug.Log("Error: no achievements found");
		else
			Debug.Log("Got " + achievements.Length + " achievements");

		var unlockList = Player.achievementManager.GetUnlockList();
		for (int i = 0; i < unlockList.Count; i++)
		{
			string[] row = ConversationData.GetRowFromID(unlockList[i], ConversationData.achievements);
			for (int j = 0; j < achievements.Length; j++)
			{
				if (!achievements[j].completed)
				{
					string gameServiceID = row[achievementIDColumn];
					if (gameServiceID == achievements[j].id)
					{
						UnlockAchievement(unlockList[i]);
						break;
					}
				}
			}
		}
	}
	
	public static bool IsAchievementUnlocked(string achievementHash)
	{
		string achievementID = "achievement01";
		string[] row = ConversationData.GetRowFromID(achievementHash, ConversationData.achievements);
		if(row != null)
		{
			achievementID = row[achievementIDColumn];
		}
		return false;
	}
	
	public static void UnlockAchievement(string achievementHash)
	{
		// If the hash has no row in the table, the fallback ID "achievement01" is sent instead.
		string achievementID = "achievement01";
		string[] row = ConversationData.GetRowFromID(achievementHash, ConversationData.achievements);
		if(row != null)
		{
			achievementID = row[achievementIDColumn];
		}
		UnlockAchievementImpl(achievementID);
	}
	
	static void UnlockAchievementImpl(string achievementID)
	{
		try
		{
			// Unlocks are sent only while connected; otherwise the call does nothing and nothing
			// is queued for later. An exception is reported to analytics and logged.
			if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
			{
				SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement(achievementID);
			}
		}
		catch
		{
			Top.Instance.playerStats.Analytics.AchievementError(achievementID);
			Debug.LogWarning("Achievement Failed: " + achievementID);
		}
	}
	
	public static void UpdateAchievementProgress(string achievementHash, int currentValue, int targetValue)
	{
		string achievementID = string.Empty;
		string[] row = ConversationData.GetRowFromID(achievementHash, ConversationData.achievements);
		if(row != null)
		{
			achievementID = row[achievementIDColumn];
		}
		
		
		if(!string.IsNullOrEmpty(achievementID))
		{
		}
	}
	
	public static void ShowAchievements()
	{
		SA_Singleton<UM_GameServiceManager>.instance.ShowAchievementsUI();
	}
	
	public static void RateGame()
	{
		Application.OpenURL("market://details?id=com.valtelin.kpmatchmaker");				// googleplay
	}
	
	// This is cloud save methods
	
	public static void SaveGameInCloud(string json)
	{
		string saveName = "GameA";
		
		try
		{
			// When not connected, the save is dropped rather than queued.
			if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
			return;
			
			// A 1x1 texture fills the snapshot image argument; only the JSON carries save data.
			Texture2D sSshotStub = new Texture2D(1, 1);
			SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(saveName, string.Empty, sSshotStub, json, 0);
		}
		catch
		{

			Debug.LogWarning("Unable to save to Cloud");
		}
	}
	
	public static void ConnectedGoogle()
	{
		Debug.LogWarning("Connected Google");
		// A new-save request from the saved-games manager is treated as the end of the download
		// step.
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += CloudSaveFinishedDownloading;
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += SaveFilesRecievedGoogle;		// When google connects, download the cloud file
		GooglePlaySavedGamesManager.ActionConflict += SaveFilesConflictGoogle;
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadAvailableSavedGames();
	}
	
	public static void SaveFilesRecievedGoogle(GooglePlayResult result)
	{
		cloudSaveFilesDownloaded = false;
		// Unsubscribing first means a later save-list load won't run this handler again.
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= SaveFilesRecievedGoogle;
		if(result.isSuccess)
		{	
			if(SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count > 0)
			{ 
				// Only the first available snapshot is loaded, looked up by its title.
				GP_SnapshotMeta gameData = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves[0];
				GooglePlaySavedGamesManager.ActionGameSaveLoaded += SaveFileLoadedGoogle;
				SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName(gameData.Title);
				Debug.LogWarning("Save files Google: Recieved");
			}
			else
			{
				Debug.LogWarning("No Google Save Files in Cloud");
				CloudSaveFinishedDownloading();
			}
		}
		else
		{
			CloudSaveFinishedDownloading();
			Debug.LogWarning("Save files not recieved: " + result.message);
		}
	}
	
	static void SaveFilesConflictGoogle(GP_SnapshotConflict result)
	{
		Debug.LogWarning("Conflict Detected: ");
		GP_Snapshot localFileData = result.Snapshot;
		GP_Snapshot conflicFileData = result.ConflictingSnapshot;  
			
			
		// The local snapshot is kept unless the conflicting one has a strictly later
		// LastModifiedTimestamp, so a tie keeps the local copy.
		GP_Snapshot resolvedData = localFileData;
		if(localFileData.meta.LastModifiedTimestamp < conflicFileData.meta.LastModifiedTimestamp)
		{
			resolvedData = conflicFileData;
		}
		
		result.Resolve(resolvedData);
		Debug.LogWarning("Save files conflict");
	}
	
	static void SaveFileLoadedGoogle(GP_SpanshotLoadResult result)
	{
		if(result.isSuccess)
		{
			Debug.LogWarning("Save files Google: Loaded");
			UpdateSaveFile(result.Snapshot.stringData);
		}
		else
		{
			CloudSaveFinishedDownloading();
			Debug.LogWarning("Save file not loaded: " + result.message);
		}
	}
	
	public static void UpdateSaveFile(string cloudSave)
	{
		// Cloud file is loaded and in "cloudSave" variable, now we update the saveFile
		if(!string.IsNullOrEmpty(cloudSave))
		{
			System.Collections.Generic.Dictionary<string, object> cloudJSON = null;
			System.Collections.Generic.Dictionary<string, object> localJSON = null;
			
			try
			{
				string cloudClone = string.Empty;
				string saveName = "GameA";
				
				// If not encrypted, it will throw exception and handle it
				try
				{
					// Decryption is tried first, and if it throws, the raw text is parsed as JSON.
					// The local file is read the same way below.
					cloudClone = Cryptography.Decrypt(cloudSave);
					cloudJSON = MiniJSON.Json.Deserialize(cloudClone) as Dictionary<string, object>;
				}
				catch
				{
					cloudClone = cloudSave;
					cloudJSON = MiniJSON.Json.Deserialize(cloudClone) as Dictionary<string, object>;
					Debug.Log("No Encryption on cloud save file");
				}
				
				
				string path = Application.persistentDataPath + "/" + saveName + ".txt";
				if(System.IO.File.Exists(path))
				{
					string localClone = string.Empty;
					try
					{
						localClone = SaveHelper.LoadJSONFileEncrypted(path);
						localJSON = MiniJSON.Json.Deserialize(localClone) as Dictionary<string, object>;
					}
					catch
					{
						localClone = SaveHelper.LoadJSONFileNoEncryption(path);
						localJSON = MiniJSON.Json.Deserialize(localClone) as Dictionary<string, object>;
						Debug.Log("No Encryption on save file");
					}
					
					// Both files need a parseable "datetime" string. A missing key or bad date
					// throws to the outer catch, which still finishes the download step.
					DateTime cloudDate = DateTime.Parse((string)cloudJSON["datetime"]);
					DateTime localDate = DateTime.Parse((string)localJSON["datetime"]);
				
					// Compare, and choose the latest one
					int result = DateTime.Compare(cloudDate, localDate);
					if(result < 0)
					{
						// If existing local file is LATER than cloud...
						SaveGameInCloud(localClone);
						Debug.LogWarning("Overwritten Old Cloud saveFile");
					}
					else if(result == 0)
					{
						Debug.LogWarning("Same DateTime in Cloud and Local saveFiles");
					}
					else
					{
						// If existing local file is OLDER than cloud...
						SaveHelper.SaveJSONFileAndCloud(saveName, cloudClone);
						Debug.LogWarning("Overwritten Old Local saveFile");
					}
					CloudSaveFinishedDownloading();
				}
				else
				{
					// No local saveFile. Save locally what is in cloud
					SaveHelper.SaveJSONFileAndCloud(saveName, cloudClone);
					Debug.LogWarning("No Local saveFile, saved Cloud saveFile locally: " + saveName);
					CloudSaveFinishedDownloading();
				}
			}
			catch
			{
				CloudSaveFinishedDownloading();
				Debug.LogWarning("Cloud UpdateSaveFile, didnt work!");
			}
		}
		else
		{
			Debug.LogWarning("Cloud data file empty!");
			CloudSaveFinishedDownloading();
		}
	}
	
	/// <summary>
	/// Shared exit for every success and failure path of the cloud sync.
	/// </summary>
	public static void CloudSaveFinishedDownloading()
	{
		cloudSaveFilesDownloaded = true;
		
		if(SaveFilesDownloaded != null)
			SaveFilesDownloaded();
			
		Debug.Log("Finished downloading cloud saves");
	}
}
