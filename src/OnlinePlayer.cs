/*
 * Holds one player's record from the stats database and converts it to and from JSON through
 * MiniJSON. Load(string) parses a full document, requires an "_id" key and passes the dictionary
 * to Load(dict), which overwrites only the fields present and builds a fresh OnlineStat for each
 * entry under "stats". Save writes every field back, leaving out an empty _id or _rev, and
 * serializes each stat through OnlineStat.Save. UpdateStat feeds the local weekly value into the
 * matching OnlineStat for the current week, creating that stat on first use. Any exception during
 * loading is caught and reported as a false return.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A player's document in the player stats database: names, level figures, the Facebook friends
/// (Facebook ID to online ID) and the weekly stats.
/// </summary>
public class OnlinePlayer {

    public string ID = string.Empty;
    public string rev = string.Empty;
    public string facebookID = string.Empty;
    public string onlineName = string.Empty;
    public string generatedName = string.Empty;
    public int currentXP;
    public int currentReputation;
    public int currentPrestige;
    public Dictionary<string, object> friendDict = new Dictionary<string, object>();
    public Dictionary<string, OnlineStat> onlineStatDict = new Dictionary<string, OnlineStat>();

    // Loads a whole document as returned by the database
    public bool Load(string json) {
        try {
            var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            // A document without "_id" is rejected before any field is touched, so a partial view
            // result cannot be loaded through this overload.
            return dict != null && dict.ContainsKey("_id") && Load(dict);
        }
        catch {
            return false;
        }
    }

    // Loads a whole document or the part of it a view returns; missing fields keep their values
    public bool Load(Dictionary<string, object> dict) {
        if (dict == null) {
            return false;
        }

        try {
            // GetString keeps the current value when the key is absent, and turns a present
            // non-string value, such as a JSON null, into an empty string.
            ID = GetString(dict, "_id", ID);
            rev = GetString(dict, "_rev", rev);
            facebookID = GetString(dict, "facebook_id", facebookID);
            onlineName = GetString(dict, "online_name", onlineName);
            generatedName = GetString(dict, "generated_name", generatedName);
            if (dict.ContainsKey("xp")) {
                // Convert.ToInt32 accepts the long or double that MiniJSON produces for numbers; a
                // value outside the int range throws, and the load returns false.
                currentXP = Convert.ToInt32(dict["xp"]);
            }
            if (dict.ContainsKey("reputation")) {
                currentReputation = Convert.ToInt32(dict["reputation"]);
            }
            if (dict.ContainsKey("prestige")) {
                currentPrestige = Convert.ToInt32(dict["prestige"]);
            }

            if (dict.ContainsKey("friends")) {
                // A "friends" value that is not an object makes the copy constructor throw, so the
                // load fails; fields assigned above keep their new values.
                friendDict = new Dictionary<string, object>(dict["friends"] as Dictionary<string, object>);
            }

            if (dict.ContainsKey("stats")) {
                var statsDict = dict["stats"] as Dictionary<string, object>;
                // The old stats are dropped first, so a failing entry leaves only the stats loaded
                // before it.
                onlineStatDict.Clear();
                foreach (var kvp in statsDict) {
                    OnlineStat stat = new OnlineStat();
                    if (!stat.Load(kvp.Value as Dictionary<string, object>)) {
                        return false;
                    }
                    onlineStatDict.Add(kvp.Key, stat);
                }
            }
        }
        catch {
            return false;
        }

        return true;
    }

    // Keys are written in a fixed order (friends and stats sorted) so an unchanged player saves to the same bytes
    public byte[] Save() {
        var dict = new Dictionary<string, object>();
        if (!string.IsNullOrEmpty(ID)) {
            dict.Add("_id", ID);
        }
        if (!string.IsNullOrEmpty(rev)) {
            dict.Add("_rev", rev);
        }
        dict.Add("facebook_id", facebookID);
        dict.Add("online_name", onlineName);
        dict.Add("generated_name", generatedName);
        dict.Add("xp", currentXP);
        dict.Add("reputation", currentReputation);
        dict.Add("prestige", currentPrestige);

        List<string> friendKeys = new List<string>(friendDict.Keys);
        friendKeys.Sort(string.CompareOrdinal);
        var friends = new Dictionary<string, object>();
        foreach (string key in friendKeys) {
            friends.Add(key, friendDict[key]);
        }
        dict.Add("friends", friends);

        List<string> statKeys = new List<string>(onlineStatDict.Keys);
        statKeys.Sort(string.CompareOrdinal);
        var stats = new Dictionary<string, object>();
        foreach (string key in statKeys) {
            stats.Add(key, onlineStatDict[key].Save());
        }
        dict.Add("stats", stats);

        return Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(dict));
    }

    // Copies this week's local value of a stat into the online stat of the current week
    public void UpdateStat(string localStatId, string onlineStatKey) {
        if (!onlineStatDict.ContainsKey(onlineStatKey)) {
            onlineStatDict.Add(onlineStatKey, new OnlineStat());
        }

        // Mathf.RoundToInt rounds the local weekly value to the nearest int, with halves going to
        // the even number: 12.5 becomes 12 and 13.5 becomes 14.
        int value = Mathf.RoundToInt(Top.Stats.GetStatValueWeekly(localStatId));
        onlineStatDict[onlineStatKey].UpdateStatForWeek(DateHelper.GetCurrentWeek(), value);
    }

    private static string GetString(Dictionary<string, object> dict, string key, string current) {
        if (dict.ContainsKey(key)) {
            string value = dict[key] as string;
            return value != null ? value : string.Empty;
        }
        return current;
    }
}
