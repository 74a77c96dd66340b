/*
 * Holds one table's weekly and all-time best rank, and turns them into a string-keyed dictionary
 * for the save file and back.
 */
using System.Collections.Generic;
using System;

public class OnlineHighscoreRank
{
    private static readonly int saveVersionNumber = 1;

    public string tableName;
    /// <summary>
    /// Int32.MaxValue is both the starting value and what OnlineHighscoreSaveData returns for an
    /// unknown table.
    /// </summary>
    public int weeklyRank = Int32.MaxValue;
    public int bestRank = Int32.MaxValue;

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict.Add("version_number", saveVersionNumber);
        dict.Add("tableName", tableName);
        dict.Add("weeklyRank", weeklyRank);
        dict.Add("bestRank", bestRank);

        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        int version_number = Convert.ToInt32(dict["version_number"]);

        tableName = (string)dict["tableName"];
        // Convert.ToInt32 accepts a boxed long or double as well as an int, where a direct cast
        // would throw.
        weeklyRank = Convert.ToInt32(dict["weeklyRank"]);
        bestRank = Convert.ToInt32(dict["bestRank"]);
    }
}
