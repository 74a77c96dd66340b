// Stand-in for Android Native's Google Play result types: GooglePlayResult and the snapshot load result GP_SpanshotLoadResult (the vendor's spelling).
public class GooglePlayResult
{
	public bool isSuccess { get; private set; }
	public string message { get; private set; }

	public GooglePlayResult(bool success, string message)
	{
		isSuccess = success;
		this.message = message;
	}
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot { get; private set; }

	public GP_SpanshotLoadResult(GP_Snapshot snapshot, string message) : base(snapshot != null, message)
	{
		Snapshot = snapshot;
	}
}
