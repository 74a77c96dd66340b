// Stand-in for the Google Play expansion-file (OBB) downloader: this is not Android, so there is no expansion file to fetch.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return false;
	}

	/// <summary>No external storage outside Android.</summary>
	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		Debug.LogWarning("GooglePlayDownloader: not running on Android, no expansion file to fetch");
	}
}
