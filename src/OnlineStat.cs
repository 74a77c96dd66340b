using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The weekly history of one online stat, kept by the Monday that starts each week.
/// </summary>
public class OnlineStat {

    private const string weekFormat = "yyyy-MM-dd";

    private Dictionary<DateTime, int> weekValues = new Dictionary<DateTime, int>();

    public int GetStatValueForWeek(DateTime week) {
        int value;
        if (weekValues.TryGetValue(DateHelper.GetWeekFromDateTime(week), out value)) {
            return value;
        }
        return 0;
    }

    // A stat with no weeks yet has a best of 0
    public int GetAllTimeBest() {
        bool first = true;
        int best = 0;
        foreach (int value in weekValues.Values) {
            if (first || value > best) {
                best = value;
                first = false;
            }
        }
        return best;
    }

    public void UpdateStatForWeek(DateTime week, int value) {
        weekValues[DateHelper.GetWeekFromDateTime(week)] = value;
    }

    // Weeks are written oldest first so the same history always gives the same JSON
    public Dictionary<string, object> Save() {
        List<DateTime> weeks = new List<DateTime>(weekValues.Keys);
        weeks.Sort();

        var weekDict = new Dictionary<string, object>();
        foreach (DateTime week in weeks) {
            weekDict.Add(week.ToString(weekFormat, CultureInfo.InvariantCulture), weekValues[week]);
        }

        var dict = new Dictionary<string, object>();
        dict.Add("weeks", weekDict);
        return dict;
    }

    public bool Load(Dictionary<string, object> dict) {
        weekValues.Clear();
        if (dict == null) {
            return false;
        }
        if (dict.ContainsKey("weeks")) {
            var weekDict = dict["weeks"] as Dictionary<string, object>;
            if (weekDict == null) {
                return false;
            }
            foreach (var kvp in weekDict) {
                DateTime week = DateTime.ParseExact(kvp.Key, weekFormat, CultureInfo.InvariantCulture);
                weekValues[week] = Convert.ToInt32(kvp.Value);
            }
        }
        return true;
    }
}
