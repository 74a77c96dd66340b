// Stand-in for Android Native's GooglePlaySavedGamesManager: cloud snapshots kept as files in a folder (STUB_CLOUD_PATH, default
// Application.persistentDataPath/CloudSaves) that several sessions may share; a save that finds the stored snapshot changed since
// this session opened it raises ActionConflict with both.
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

	// each snapshot file as this session last listed, loaded or wrote it
	readonly Dictionary<string, string> opened = new Dictionary<string, string>();

	static string Folder
	{
		get
		{
			string shared = Environment.GetEnvironmentVariable("STUB_CLOUD_PATH");
			return string.IsNullOrEmpty(shared) ? Path.Combine(Application.persistentDataPath, "CloudSaves") : shared;
		}
	}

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
			{
				AvailableGameSaves.Add(MetaOf(file));
				opened[file] = File.ReadAllText(file);
			}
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
			snapshot.stringData = opened[file] = File.ReadAllText(file);
			message = "Success";
		}
		Debug.Log("Cloud save: load " + name + ": " + message);
		if (ActionGameSaveLoaded != null)
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(snapshot, message));
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
	{
		string file = PathOf(name);
		string stored = File.Exists(file) ? File.ReadAllText(file) : null;
		string seen;
		opened.TryGetValue(file, out seen);
		if (stored != null && stored != seen && ActionConflict != null)
		{
			Debug.Log("Cloud save: snapshot " + name + " changed since this session opened it");
			GP_Snapshot mine = new GP_Snapshot();
			mine.meta.Title = name;
			mine.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			mine.stringData = data;
			GP_Snapshot theirs = new GP_Snapshot();
			theirs.meta = MetaOf(file);
			theirs.stringData = stored;
			ActionConflict(new GP_SnapshotConflict(mine, theirs));
			return;
		}
		Write(name, data);
	}

	internal void Write(string name, string data)
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllText(PathOf(name), data);
		opened[PathOf(name)] = data;
		Debug.Log("Cloud save: snapshot " + name + " written");
	}
}
