/*
 * Holds the base URLs of the matchmaker and player stats databases, plus a plain-HTTP form of the
 * matchmaker URL worked out on first use and cached.
 */
using UnityEngine;

public static class URL {

    private static string matchmakerDBHTTP = null;
    public static string matchmakerDBUnsecure { 
        get {
            if (string.IsNullOrEmpty(matchmakerDBHTTP)) {
                // Replace swaps every "https" in the string for "http".
                if (matchmakerDB.Contains("https")) {
                    matchmakerDBHTTP = matchmakerDB.Replace("https", "http");
                }
                else {
                    matchmakerDBHTTP = matchmakerDB;
                }
            }
            return matchmakerDBHTTP;
        }
    }

	public static readonly string matchmakerDB="https://stats-db.example/matchmaker/";
	public static readonly string playerStatsDB="https://stats-db.example/playerstats/";
}
