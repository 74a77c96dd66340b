/*
 * Builds HTTP Basic authorization header values for two databases by joining a key and a password
 * from PluginInterface with a colon, Base64-encoding the ASCII bytes of that text and prefixing
 * "Basic ". The two methods run the same steps and differ only in which credential pair they read.
 */
using Facebook;
using System;
using System.Text;

public class HighscoreEntryData
{
    public string playerOnlineID;
    public string playerName;
    public int currentRank;
    public int lastRank;
    public int currentScore;
    public int lastScore;
    public int bestScore;
    public bool useLastScore;
}

public static class OnlineHelper
{
    #region AUTHORIZATION

    //for the GameAMatchmaker db
    public static string GetMatchmakerDBAuthString()
    {
        string original = PluginInterface.GetMatchmakerDBKey() + ":" + PluginInterface.GetMatchmakerDBPass();
        // ASCII encoding turns any non-ASCII character in the key or password into '?' before
        // Base64.
        string base64 = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(original));
        return "Basic " + base64;
    }

    //for the GameAPlayerStats db
    public static string GetPlayerStatsDBAuthString()
    {
        string original = PluginInterface.GetPlayerStatsDBKey() + ":" + PluginInterface.GetPlayerStatsDBPass();
        string base64 = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(original));
        return "Basic " + base64;
    }

    #endregion
}
