// Stand-in for Android Native's saved-game snapshot types: GP_Snapshot, GP_SnapshotMeta and GP_SnapshotConflict.
public class GP_SnapshotMeta
{
	public string Title;
	/// <summary>Milliseconds since 1970 (UTC).</summary>
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public string stringData;
}

/// <summary>Two versions of one snapshot: this session's save (Snapshot) and the stored one another session wrote (ConflictingSnapshot); Resolve keeps the chosen one.</summary>
public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot { get; private set; }
	public GP_Snapshot ConflictingSnapshot { get; private set; }

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
	{
		Snapshot = snapshot;
		ConflictingSnapshot = conflictingSnapshot;
	}

	public void Resolve(GP_Snapshot snapshot)
	{
		GooglePlaySavedGamesManager.instance.Write(snapshot.meta.Title, snapshot.stringData);
	}
}
