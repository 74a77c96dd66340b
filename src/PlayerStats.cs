/*
 * Keeps named numeric counters for the player, each with a lifetime total and a weekly total, and
 * converts them to and from nested dictionaries for saving. GameStat holds one counter.
 * PlayerStats owns the counters in a dictionary keyed by ID and creates each one on its first
 * update. For IDs never updated it returns 0 or false. Every update or read first checks whether a
 * new UTC week has begun since the last access and, if so, zeroes all weekly totals. Awake also
 * creates the Analytics helper and links it back here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lifetime total is never reset here; only the weekly total can be cleared.
/// </summary>
public class GameStat {
	
	private static readonly int saveVersionNumber = 1;
	string statID;
	float totalVal;
	float weeklyVal;
	
	
	public string ID {
		get { return statID; }
	}
	
	public GameStat () { }
	public GameStat (string id) {
		statID = id;
	}
		
	public void Update () {
		totalVal++;
		weeklyVal++;
	}
	
	/// <summary>
	/// This adds the amount to both totals, so a negative amount lowers them.
	/// </summary>
	public void Update (float amount) {
		totalVal += amount;
		weeklyVal += amount;
	}
	
	public float GetValue () {
		return totalVal;
	}
	
	public float GetValueThisWeek () {
		return weeklyVal;
	}
	
	public void ResetWeekly () {
		weeklyVal = 0f;
	}
	
	public Dictionary<string, object> Save () {
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("version_number", saveVersionNumber);
		d.Add("id", statID);
		d.Add("totalVal", totalVal);
		d.Add("weeklyVal", weeklyVal);
		return d;
	}
	
	/// <summary>
	/// Every key that Save writes must be present, or the indexer throws KeyNotFoundException.
	/// Convert.ToSingle accepts whatever numeric type the deserializer produced, such as a double.
	/// </summary>
	public void Load (Dictionary<string, object> dict) {
		int loadVersionNumber = System.Convert.ToInt32(dict["version_number"]);
		statID = ((string)dict["id"]);
		totalVal = System.Convert.ToSingle(dict["totalVal"]);
		weeklyVal = System.Convert.ToSingle(dict["weeklyVal"]);
	}
}

public class PlayerStats : MonoBehaviour {

	private static readonly int saveVersionNumber = 2;
	
	private Analytics analytics;
	public Analytics Analytics {
		get { return analytics; }
	}
	/// <summary>
	/// Each GameStat is stored under its own ID.
	/// </summary>
	Dictionary<string, GameStat> saveStats = new Dictionary<string, GameStat>();
	/// <summary>
	/// This holds DateTime.MinValue until an access or a version-2 save sets it.
	/// </summary>
	DateTime lastAccessDateTime = DateTime.MinValue;
	
	void Awake () {
		analytics = new Analytics();
		analytics.playerStats = this;

		if (!Application.genuine) {
			analytics.PiratedGame();
		}
			
	}

	public void Clear () {
		saveStats.Clear();
	}

	public void UpdateStat (string statID) {
		// The week check runs before the update, so a stat first touched in a new week adds to a
		// weekly total that has just been zeroed.
		CheckAndUpdateAccessDateTime();
		
		// Adding new statID?
		if (!saveStats.ContainsKey(statID)) {
			// New stats start at 0 for both totals, so the first Update() makes each total 1.
			saveStats.Add(statID, new GameStat(statID));
		}
		saveStats[statID].Update();
	}
	
	public void UpdateStat (string statID, float amount) {
		CheckAndUpdateAccessDateTime();
		
		// Adding new statID?
		if (!saveStats.ContainsKey(statID)) {
			saveStats.Add(statID, new GameStat(statID));
		}
		saveStats[statID].Update(amount);
	}
	
	public float GetStatValue (string statID) {
		CheckAndUpdateAccessDateTime();
		
		if (saveStats.ContainsKey(statID)) {
			return saveStats[statID].GetValue();
		}
		return 0f;
	}
	
	/// <summary>
	/// Unlike GetStatValue, this tells a stat that exists with value 0 apart from one never
	/// recorded. statValue is left as it was when this returns false.
	/// </summary>
	public bool TryGetStatValue (string statID, ref float statValue) {
		CheckAndUpdateAccessDateTime();
		
		if (saveStats.ContainsKey(statID)) {
			statValue = saveStats[statID].GetValue();
			return true;
		}
		return false;
	}
	
	public float GetStatValueWeekly (string statID) {
		CheckAndUpdateAccessDateTime();
		
		if (saveStats.ContainsKey(statID)) {
			return saveStats[statID].GetValueThisWeek();
		}
		return 0f;
	}

	public bool TryGetStatValueWeekly (string statID, ref float statValue) {
		CheckAndUpdateAccessDateTime();
		
		if (saveStats.ContainsKey(statID)) {
			statValue = saveStats[statID].GetValueThisWeek();
			return true;
		}
		return false;
	}

	// Call this to make sure weekly stats are reset if it is a new week
	public void CheckAndUpdateAccessDateTime () {
		// Both times are reduced to weeks by DateHelper and compared only by order. The current
		// time is taken in UTC.
		DateTime thisWeek = DateHelper.GetWeekFromDateTime(DateTime.UtcNow);
		DateTime lastWeek = DateHelper.GetWeekFromDateTime(lastAccessDateTime);
		
		// New Week! Reset Weekly Values!
		if (thisWeek > lastWeek) {
			ResetWeekly();
		}
		
		lastAccessDateTime = DateTime.UtcNow;
	}
		
	// Reset
	public void ResetWeekly () {
		foreach (GameStat stat in saveStats.Values) {
			stat.ResetWeekly();
		}
	}
	
	public Dictionary<string, object> Save () {
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("version_number", saveVersionNumber);
		
		List<Dictionary<string, object>> statList = new List<Dictionary<string, object>>();
		foreach (GameStat stat in saveStats.Values) {
			statList.Add(stat.Save());
		}
		
		d.Add("stats", statList);
		// The access time is saved both as text and as ToBinary ticks, and Load passes both keys
		// to SaveHelper.
		d.Add("lastAccessDateTime", lastAccessDateTime.ToString());
		d.Add("lastAccessDateTime_ts", lastAccessDateTime.ToBinary());
		return d;
	}
	
	public void Load (Dictionary<string, object> dict) {
		int loadVersionNumber = System.Convert.ToInt32(dict["version_number"]);

		// Loaded stats are added to the existing ones without clearing. Call Clear first when
		// replacing data, because an ID already present makes Add throw.
		IList statList = dict["stats"] as IList;
		for (int i = 0; i < statList.Count; ++i) {
			Dictionary<string, object> statData = statList[i] as Dictionary<string, object>;
			GameStat stat = new GameStat();
			stat.Load(statData);
			saveStats.Add(stat.ID, stat);
		}
		
		// Saves older than version 2 have no access time, so lastAccessDateTime keeps its current
		// value.
		if (loadVersionNumber >= 2) {
			lastAccessDateTime = SaveHelper.LoadDateTimeFromJSON(dict, "lastAccessDateTime", "lastAccessDateTime_ts");
		}
	}

	public void PrintStats () {
		foreach (GameStat stat in saveStats.Values) {
			print(stat.ID + " = " + stat.GetValue() + " | Weekly = " + stat.GetValueThisWeek());
		}
	}
}
