// Stand-in for Android Native's GooglePlaySavedGamesManager: cloud snapshots kept as files under Application.persistentDataPath/CloudSaves.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	/// <summary>Raised by the platform's saved-games screen when the player asks for a new save; that screen is never shown here.</summary>
	public static event Action ActionNewGameSaveRequest;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SnapshotConflict> ActionConflict;

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

	static string Folder { get { return Path.Combine(Application.persistentDataPath, "CloudSaves"); } }

	static string PathOf(string name) { return Path.Combine(Folder, name + ".snapshot"); }

	static GP_SnapshotMeta MetaOf(string file)
	{
		GP_SnapshotMeta meta = new GP_SnapshotMeta();
		meta.Title = Path.GetFileNameWithoutExtension(file);
		meta.LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeMilliseconds();
		return meta;
	}

	/// <summary>Lists the stored snapshots, newest first.</summary>
	public void LoadAvailableSavedGames()
	{
		AvailableGameSaves.Clear();
		if (Directory.Exists(Folder))
		{
			foreach (string file in Directory.GetFiles(Folder, "*.snapshot"))
				AvailableGameSaves.Add(MetaOf(file));
		}
		AvailableGameSaves.Sort((a, b) => b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp));
		Debug.Log("Cloud save: " + AvailableGameSaves.Count + " snapshot(s) available");
		if (ActionAvailableGameSavesLoaded != null)
			ActionAvailableGameSavesLoaded(new GooglePlayResult(true, "Success"));
	}

	public void LoadSpanshotByName(string name)
	{
		GP_Snapshot snapshot = null;
		string message = "Snapshot not found: " + name;
		string file = PathOf(name);
		if (File.Exists(file))
		{
			snapshot = new GP_Snapshot();
			snapshot.meta = MetaOf(file);
			snapshot.stringData = File.ReadAllText(file);
			message = "Success";
		}
		Debug.Log("Cloud save: load " + name + ": " + message);
		if (ActionGameSaveLoaded != null)
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(snapshot, message));
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
	{
		Write(name, data);
	}

	internal void Write(string name, string data)
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllText(PathOf(name), data);
		Debug.Log("Cloud save: snapshot " + name + " written");
	}
}
