/*
 * Keeps the time of the last daily leaderboard update and one rank entry per table name, found by
 * a linear search on tableName. UpdateTableRank is the only method that adds an entry, and it
 * reuses any existing entry with the same name. Save writes the time and every entry's own
 * dictionary, and Load reads that same layout back.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class OnlineHighscoreSaveData
{
    private static readonly int saveVersionNumber = 1;

    public DateTime lastDailyUpdateTime;
    //ranks in each table
    public List<OnlineHighscoreRank> tableRanks = new List<OnlineHighscoreRank>();

    public OnlineHighscoreSaveData()
    {
        // A new save starts at the current time, so UpdateLocalData's first run on the same UTC
        // day takes the StatsOnly path, not Daily or Weekly.
        lastDailyUpdateTime = DateTime.UtcNow;
    }

    public int GetWeeklyRank(string tableName)
    {
        for (int i = 0; i < tableRanks.Count; i++)
        {
            if (tableRanks[i].tableName == tableName)
            {
                return tableRanks[i].weeklyRank;
            }
        }

        // An unknown table gives the same value as an entry never updated, so callers cannot tell
        // the two apart.
        return Int32.MaxValue;
    }

    public int GetBestRank(string tableName)
    {
        for (int i = 0; i < tableRanks.Count; i++)
        {
            if (tableRanks[i].tableName == tableName)
            {
                return tableRanks[i].bestRank;
            }
        }

        return Int32.MaxValue;
    }

    /// <summary>
    /// Overwrites both ranks together; OnFriendsRetrievedForLocalUpdate passes the results of
    /// GetRankInTable for the weekly and all-time boards.
    /// </summary>
    public void UpdateTableRank(string tableName, int weeklyRank, int bestRank)
    {
        OnlineHighscoreRank rankData = null;

        for (int i = 0; i < tableRanks.Count; i++)
        {
            if (tableRanks[i].tableName == tableName)
            {
                rankData = tableRanks[i];
                break;
            }
        }

        //make the data if it doesn't exist
        if (rankData == null)
        {
            rankData = new OnlineHighscoreRank();
            rankData.tableName = tableName;
            tableRanks.Add(rankData);
        }

        rankData.weeklyRank = weeklyRank;
        rankData.bestRank = bestRank;
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict.Add("version_number", saveVersionNumber);
        // The time is written twice, as readable text and as the ToBinary value, which also keeps
        // DateTimeKind; Load hands both keys to SaveHelper.LoadDateTimeFromJSON.
        dict.Add("lastDailyUpdateTime", lastDailyUpdateTime.ToString());
        dict.Add("lastDailyUpdateTime_ts", lastDailyUpdateTime.ToBinary());

        List<Dictionary<string, object>> tableList = new List<Dictionary<string, object>>();
        for (int i = 0; i < tableRanks.Count; i++)
        {
            tableList.Add(tableRanks[i].Save());
        }

        dict.Add("tables", tableList);

        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        int version_number = Convert.ToInt32(dict["version_number"]);

        lastDailyUpdateTime = SaveHelper.LoadDateTimeFromJSON(dict, "lastDailyUpdateTime", "lastDailyUpdateTime_ts");

        // Requires a "tables" key holding a list: a missing key throws, and a non-list value gives
        // null and then fails on Count.
        IList tableDicts = dict["tables"] as IList;
        // Loaded entries are appended to whatever tableRanks already holds, so this expects a
        // freshly built instance.
        for (int i = 0; i < tableDicts.Count; i++)
        {
            OnlineHighscoreRank tableRank = new OnlineHighscoreRank();
            tableRank.Load(tableDicts[i] as Dictionary<string, object>);
            tableRanks.Add(tableRank);
        }
    }
}
